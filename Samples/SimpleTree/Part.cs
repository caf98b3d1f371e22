using System.Collections;

namespace Infralution.Controls.VirtualTree.Samples.SimpleTree
{
	/// <summary>
	/// Represents a part in our simple tree.
	/// </summary>
	public class Part
	{
		#region Private Members
		private Part _parentPart;
		private string _name;
		private ArrayList _childParts = new ArrayList();
		#endregion

		#region Constructors
		/// <summary>
		/// Create the part
		/// </summary>
		/// <param name="parent">The parent part</param>
		/// <param name="name">The name of the part</param>
		public Part(Part parent, string name)
		{
			_parentPart = parent;
			_name = name;
			// A root part has no parent and is added to no child list.
			if (_parentPart != null)
			{
				parent._childParts.Add(this);
			}
		}
		#endregion

		#region Public Properties
        /// <summary>
        /// Get or set the parent part
        /// </summary>
		public Part ParentPart
		{
			get {return _parentPart;}
            // Only the parent reference changes; neither parent's ChildParts list is updated.
            set { _parentPart = value; }
		}

		/// <summary>
		/// Returns a list of child parts that are owned by this part
		/// </summary>
		public IList ChildParts
		{
			// This is the live list, so adding or removing through it changes this part's
			// children.
			get {return _childParts;}
		}

		/// <summary>
		/// Returns the name of the part
		/// </summary>
		public string Name
		{
			get {return _name;}
		}
		#endregion
	}
}
