namespace Infralution.Controls.VirtualTree.Samples.CustomWidget
{
    public partial class MainForm
    {
        private CustomTree _virtualTree;
        private System.Windows.Forms.Label explanationLabel;
        private ObjectRowBinding rowBindingPart;
        private Column colMain;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ObjectCellBinding objectCellBinding1 = new ObjectCellBinding();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.colMain = new Column();
            this.explanationLabel = new System.Windows.Forms.Label();
            this._virtualTree = new CustomTree();
            this.rowBindingPart = new ObjectRowBinding();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // colMain
            // 
            this.colMain.AutoSizePolicy = ColumnAutoSizePolicy.AutoIncrease;
            this.colMain.Caption = "Item";
            this.colMain.DataField = "__MAIN__";
            this.colMain.Movable = false;
            this.colMain.Name = "colMain";
            this.colMain.Width = 30;
            // 
            // explanationLabel
            // 
            this.explanationLabel.Location = new System.Drawing.Point(16, 8);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Size = new System.Drawing.Size(344, 40);
            this.explanationLabel.TabIndex = 1;
            this.explanationLabel.Text = "This sample illustrates implementing a custom CellWidget.  This sample illustrates changing the CellWidget style as the mouse tracks over it.";
            // 
            // _virtualTree
            // 
            this._virtualTree.CellHotStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._virtualTree.CellHotStyle.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._virtualTree.Columns.Add(this.colMain);
            this._virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._virtualTree.Location = new System.Drawing.Point(10, 55);
            this._virtualTree.Name = "_virtualTree";
            this._virtualTree.RowBindings.Add(this.rowBindingPart);
            this._virtualTree.SelectionMode = SelectionMode.MainCellText;
            this._virtualTree.ShowColumnHeaders = false;
            this._virtualTree.Size = new System.Drawing.Size(372, 261);
            this._virtualTree.TabIndex = 0;
            this._virtualTree.TextSearchEnabled = true;
            // 
            // rowBindingPart
            // 
            this.rowBindingPart.AllowDrag = true;
            this.rowBindingPart.AllowDropAboveRow = true;
            this.rowBindingPart.AllowDropBelowRow = true;
            this.rowBindingPart.AllowDropOnRow = true;
            objectCellBinding1.Column = this.colMain;
            objectCellBinding1.Field = "Name";
            this.rowBindingPart.CellBindings.Add(objectCellBinding1);
            this.rowBindingPart.ChildProperty = "ChildParts";
            this.rowBindingPart.Name = "rowBindingPart";
            this.rowBindingPart.ParentProperty = "ParentPart";
            this.rowBindingPart.TypeName = "Infralution.Controls.VirtualTree.Samples.CustomWidget.Part";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 326);
            this.Controls.Add(this.explanationLabel);
            this.Controls.Add(this._virtualTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(10, 55, 10, 10);
            this.Text = "Virtual Tree -Custom Widget Sample";
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
