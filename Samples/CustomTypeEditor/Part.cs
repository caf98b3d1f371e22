using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Forms.VisualStyles;

namespace Infralution.Controls.VirtualTree.Samples.CustomTypeEditor
{
    /// <summary>
    /// Represents a part used in the Custom Type Editor sample
    /// </summary>
    public class Part
    {
        #region Fields
        private Part _parentPart;
        private string _name;
        private ArrayList _childParts = new ArrayList();
        private int _stockLevel;
        #endregion

        #region Construction
        /// <summary>
        /// Create a new part and add it to the children of its parent
        /// </summary>
        public Part(Part parent, string name, int stockLevel)
        {
            _parentPart = parent;
            _name = name;
            _stockLevel = stockLevel;
            // A null parent marks the root, which has no child list to join.
            if (_parentPart != null)
            {
                parent._childParts.Add(this);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get/Set the Parent Part
        /// </summary>
        public Part ParentPart
        {
            get { return _parentPart; }
            // Only the reference changes here. The ChildParts lists of the old and new parents are
            // left as they are.
            set { _parentPart = value; }
        }

        /// <summary>
        /// Get the child parts
        /// </summary>
        public IList ChildParts
        {
            // This returns the live list, not a copy, so adding or removing through it changes
            // what the tree shows.
            get { return _childParts; }
        }
        /// <summary>
        /// Get the part name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Get/Set StockLevel
        /// </summary>
        [ Editor(typeof(StockLevelEditor), typeof(UITypeEditor)) ]
        public int StockLevel
        {
            get { return _stockLevel; }
            // There is no range check here. Painting caps the bar at 100, and the edit dialog
            // clamps values into 0 to its maximum.
            set { _stockLevel = value; }
        }
        #endregion
    }
}
