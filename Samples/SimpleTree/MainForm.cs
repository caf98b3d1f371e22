/*
 * Builds a small hierarchy of Part objects in memory and binds its root to a VirtualTree. The
 * tree's object row binding shows each part's Name in its single column and follows ChildParts and
 * ParentPart to move through the hierarchy. Dragging parts, and dropping them above, below or onto
 * rows, is switched on. Main starts the form, and F12 flips the right-to-left layout.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace Infralution.Controls.VirtualTree.Samples.SimpleTree
{
	/// <summary>
	/// Simple sample showing and example of drag and drop using Object Bindings
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private VirtualTree _virtualTree;
		private System.Windows.Forms.Label explanationLabel;
		private Infralution.Controls.VirtualTree.ObjectRowBinding rowBindingPart;
		private Infralution.Controls.VirtualTree.Column colMain;
		private System.ComponentModel.IContainer components;

		public MainForm()
		{
			InitializeComponent();

			// create the root and a couple of sub parts
			Part car = new Part(null, "Car");
			// Each Part constructor adds itself to its parent's child list, so creating parts is
			// enough to build the hierarchy. Only parts that later serve as parents need a local
			// variable.
			Part engine = new Part(car, "Engine");
			Part cylinder = new Part(engine, "Cylinder");
			// The new part is not stored because the cylinder's child list already holds it.
			new Part(cylinder, "Piston");
			new Part(cylinder, "Valve");
			new Part(engine, "Radiator");
			new Part(engine, "Water Pump");
			new Part(engine, "Fan");
			new Part(engine, "Oil Filter");
			Part body = new Part(car, "Body");
			new Part(body, "Door");
			new Part(body, "Bonnet");

			// bind the virtual tree
			_virtualTree.DataSource = car;
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            Infralution.Controls.VirtualTree.ObjectCellBinding mainCellBinding = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            this.colMain = new Infralution.Controls.VirtualTree.Column();
            this._virtualTree = new Infralution.Controls.VirtualTree.VirtualTree();
            this.rowBindingPart = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.explanationLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // colMain
            //
            this.colMain.AutoSizePolicy = Infralution.Controls.VirtualTree.ColumnAutoSizePolicy.Full;
            this.colMain.Caption = "Item";
            this.colMain.DataField = "__MAIN__";
            this.colMain.Movable = false;
            this.colMain.Name = "colMain";
            this.colMain.Width = 30;
            // 
            // _virtualTree
            //
            this._virtualTree.Columns.Add(this.colMain);
            this._virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._virtualTree.Location = new System.Drawing.Point(10, 50);
            this._virtualTree.Name = "_virtualTree";
            this._virtualTree.RowBindings.Add(this.rowBindingPart);
            this._virtualTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.One;
            this._virtualTree.ShowColumnHeaders = false;
            this._virtualTree.Size = new System.Drawing.Size(369, 266);
            this._virtualTree.TabIndex = 0;
            this._virtualTree.TextSearchEnabled = true;
            // 
            // rowBindingPart
            //
            this.rowBindingPart.AllowDrag = true;
            this.rowBindingPart.AllowDropAboveRow = true;
            this.rowBindingPart.AllowDropBelowRow = true;
            this.rowBindingPart.AllowDropOnRow = true;
            mainCellBinding.Column = this.colMain;
            mainCellBinding.Field = "Name";
            this.rowBindingPart.CellBindings.Add(mainCellBinding);
            this.rowBindingPart.ChildProperty = "ChildParts";
            this.rowBindingPart.Name = "rowBindingPart";
            this.rowBindingPart.ParentProperty = "ParentPart";
            this.rowBindingPart.TypeName = "Infralution.Controls.VirtualTree.Samples.SimpleTree.Part";
            // 
            // explanationLabel
            // 
            this.explanationLabel.Location = new System.Drawing.Point(16, 8);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Size = new System.Drawing.Size(344, 32);
            this.explanationLabel.TabIndex = 1;
            this.explanationLabel.Text = "This sample illustrates using Virtual Tree as a simple Tree using Object Binding " +
                    "- with drag and drop enabled";
            // 
            // MainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 326);
            this.Controls.Add(this.explanationLabel);
            this.Controls.Add(this._virtualTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(10, 50, 10, 10);
            this.Text = "Virtual Tree - Simple Tree Sample";
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Process <c>RightToLeft</c> toggle command (F12)
        /// </summary>
        /// <param name="msg">The Windows Message info</param>
        /// <param name="keyData">The key that was pressed</param>
        /// <returns>True if the key was processed, otherwise false</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F12 switches between right-to-left and left-to-right layout. The key is still passed
            // on to the base method, so it is not marked as handled here.
            if (keyData == Keys.F12)
                RightToLeft = this.RightToLeft == RightToLeft.Yes ? 
                  System.Windows.Forms.RightToLeft.No : System.Windows.Forms.RightToLeft.Yes;

            return base.ProcessCmdKey(ref msg, keyData);
        }
	}
}
