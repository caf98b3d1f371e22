using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

namespace Infralution.Controls.VirtualTree.Samples.CustomTypeEditor
{
	/// <summary>
	/// Main form for the Custom Type Editor sample control
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{

        #region Construction
        
        /// <summary>
		/// Constructor sets up the test parts and binds them to the tree
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

            // create the live data
            Part root = new Part(null,"Car",30);
            // Each Part adds itself to its parent's ChildParts when constructed, so the tree is
            // built here and the parent's list keeps the unassigned children alive.
            Part engine = new Part(root, "Engine", 10);
            Part cylinder = new Part(engine,"Cylinder",50);
            new Part(cylinder,"Piston",80);
            new Part(cylinder, "Valve",20);
            new Part(engine,"Radiator",78);
            new Part(engine,"Water Pump",22);
            new Part(engine,"Fan",35);
            new Part(engine,"Oil Filter",5);
            Part body = new Part(root,"Body",43);
            new Part(body,"Door",67);
            new Part(body,"Bonnet",27);
            // Only the root is bound. The tree reaches the other parts through the ChildParts and
            // ParentPart properties named in the row binding.
            _virtualTree.DataSource = root;
		}
        #endregion

        #region Methods
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Respond to hot keys (for testing)
        /// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F12)
			{
				// F12 toggles right-to-left layout so the tree and the painted bars can be checked
				// mirrored. The key is still passed to the base so normal handling goes on.
				RightToLeft = RightToLeft == RightToLeft.Yes ? RightToLeft.No : RightToLeft.Yes;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
        #endregion
    }
}
