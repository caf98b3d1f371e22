using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Infralution.Controls.VirtualTree;

namespace Infralution.Controls.VirtualTree.Samples.ProgrammaticBinding
{
    /// <summary>
    /// This sample illustrates how programmatic binding can be used to
    /// bind a virtual tree to a simple tree data structure that does
    /// not provide CurrencyManager support.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private VirtualTree _virtualTree;
        private System.Windows.Forms.Label explanationLabel;
        private Column colMain;
        /// <summary>
        /// This is loaded once from an embedded resource and shared by every row that shows it.
        /// </summary>
        private Icon _carIcon = new Icon(typeof(MainForm), "Car.ico");
        private System.ComponentModel.Container components = null;

        public MainForm()
        {
            // This must run first because it creates _virtualTree, which is used below.
            InitializeComponent();

            // create the data
            Part car = new Part(null, "Car");
            // Each part stays reachable through its parent's child list.
            Part engine = new Part(car, "Engine");
            Part cylinder = new Part(engine, "Cylinder");
            new Part(cylinder, "Piston");
            new Part(cylinder, "Valve");
            new Part(engine, "Radiator");
            new Part(engine, "Water Pump");
            new Part(engine, "Fan");
            new Part(engine, "Oil Filter");
            Part body = new Part(car, "Body");
            new Part(body, "Door");
            new Part(body, "Bonnet");

            // bind the root part to the tree
            _virtualTree.DataSource = car;

        }

        [STAThread]
        static void Main() 
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// The get children implementation is used to get the child parts given
        /// a particular parent part.
        /// </summary>
        private void _virtualTree_GetChildren(object sender, GetChildrenEventArgs e)
        {
            Part part = e.Row.Item as Part;
            // The part's own list is handed over rather than a copy.
            e.Children = part.ChildParts;
        }

        /// <summary>
        /// The get parent implementation is used to get the parent part of a
        /// particular part.
        /// </summary>
        private void _virtualTree_GetParent(object sender, GetParentEventArgs e)
        {
            Part part = e.Item as Part;
            // The root returns null here, which marks it as top level.
            e.Parent = part.ParentPart;
        }

        /// <summary>
        /// The get cell data event is used to return the name of the component or
        /// subassembly.
        /// </summary>
        private void _virtualTree_GetCellData(object sender, GetCellDataEventArgs e)
        {
            Part part = e.Row.Item as Part;
            // colMain is the only column, and it shows just the name.
            if (e.Column == colMain)
            {
                e.CellData.Value = part.Name;
            }
        }

        /// <summary>
        /// The get row data event is used to return an icon for the row - 
        /// this is an example of how additional types of data can be displayed
        /// in particular rows.
        /// </summary>
        private void _virtualTree_GetRowData(object sender, GetRowDataEventArgs e)
        {
            Part part = e.Row.Item as Part;

            // if this is the car then we set the icon
            if (part.Name == "Car")
            {
                e.RowData.Icon = _carIcon;
            }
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.colMain = new Infralution.Controls.VirtualTree.Column();
            this._virtualTree = new Infralution.Controls.VirtualTree.VirtualTree();
            this.explanationLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // colMain
            // 
            this.colMain.AutoSizePolicy = Infralution.Controls.VirtualTree.ColumnAutoSizePolicy.ExpandAndShrink;
            this.colMain.Caption = "Item";
            this.colMain.DataField = "__MAIN__";
            this.colMain.Movable = false;
            this.colMain.Name = "colMain";
            this.colMain.Width = 30;
            // 
            // _virtualTree
            // 
            this._virtualTree.AllowDrop = true;
            this._virtualTree.Columns.Add(this.colMain);
            this._virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._virtualTree.Location = new System.Drawing.Point(10, 50);
            this._virtualTree.Name = "_virtualTree";
            this._virtualTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.MultiSelect;
            this._virtualTree.ShowColumnHeaders = false;
            this._virtualTree.Size = new System.Drawing.Size(372, 266);
            this._virtualTree.TabIndex = 0;
            this._virtualTree.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(this._virtualTree_GetChildren);
            this._virtualTree.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(this._virtualTree_GetCellData);
            this._virtualTree.GetRowData += new Infralution.Controls.VirtualTree.GetRowDataHandler(this._virtualTree_GetRowData);
            this._virtualTree.GetParent += new Infralution.Controls.VirtualTree.GetParentHandler(this._virtualTree_GetParent);
            // 
            // explanationLabel
            // 
            this.explanationLabel.Location = new System.Drawing.Point(16, 8);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Size = new System.Drawing.Size(352, 32);
            this.explanationLabel.TabIndex = 1;
            this.explanationLabel.Text = "This sample illustrates using programmatic binding to bind a simple tree to appli" +
                "cation data";
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(392, 326);
            this.Controls.Add(this.explanationLabel);
            this.Controls.Add(this._virtualTree);
            this.DockPadding.Bottom = 10;
            this.DockPadding.Left = 10;
            this.DockPadding.Right = 10;
            this.DockPadding.Top = 50;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "Virtual Tree - Programmatic Binding Sample";
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Allow F12 to be used to toggle the right to left formatting option.  This is a quick
        /// way to test your code to ensure it supports right to left formatting.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F12)
            {
                RightToLeft = (RightToLeft == RightToLeft.Yes) ? RightToLeft.No : RightToLeft.Yes;
            }
            // F12 is still passed on after toggling, so base handling also runs.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>
    /// This is a simple part class with a parent a name and a list of
    /// sub-parts.
    /// </summary>
    public class Part
    {
        private Part _parentPart;
        private string _name;
        private ArrayList _childParts = new ArrayList();
            
        /// <summary>
        /// Constructs a new part
        /// </summary>
        public Part(Part parent, string name)
        {
            _parentPart = parent;
            _name = name;
            // A null parent marks a root part, which belongs to no child list.
            if (_parentPart != null)
            {
                // Constructing a part with a parent is what links it into the tree, so parents
                // must be created before their children.
                parent._childParts.Add(this);
            }
        }

        /// <summary>
        /// Gets or sets the parent part.
        /// </summary>
        public Part ParentPart
        {
            get { return _parentPart; }
            set { _parentPart = value; }
        }

        /// <summary>
        /// Gets the list of child parts.
        /// </summary>
        public IList ChildParts
        {
            get { return _childParts; }
        }

        /// <summary>
        /// Gets the name as the display text.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

    }
}
