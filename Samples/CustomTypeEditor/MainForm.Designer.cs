namespace Infralution.Controls.VirtualTree.Samples.CustomTypeEditor
{
	partial class MainForm
	{
		private Infralution.Controls.VirtualTree.VirtualTree _virtualTree;
		private System.Windows.Forms.Label explanationLabel;
		private Infralution.Controls.VirtualTree.ObjectRowBinding rowBindingPart;
		private Infralution.Controls.VirtualTree.Column colMain;
		private Infralution.Controls.VirtualTree.Column colStockLevel;
		private Infralution.Controls.VirtualTree.CellEditor _stockEditor;
		private Infralution.Controls.UniversalEditBox _stockEditBox;

		/// <summary> 
        /// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		#region Windows Form Designer generated code
		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.colMain = new Infralution.Controls.VirtualTree.Column();
            this.colStockLevel = new Infralution.Controls.VirtualTree.Column();
            this._stockEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this._stockEditBox = new Infralution.Controls.UniversalEditBox();
            this._virtualTree = new Infralution.Controls.VirtualTree.VirtualTree();
            this.rowBindingPart = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.explanationLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // colMain
            // 
            this.colMain.AutoSizePolicy = Infralution.Controls.VirtualTree.ColumnAutoSizePolicy.Content;
            this.colMain.Caption = "Item";
            this.colMain.DataField = "__MAIN__";
            this.colMain.Hidable = false;
            this.colMain.MinWidth = 50;
            this.colMain.Movable = false;
            this.colMain.Name = "colMain";
            this.colMain.Width = 50;
            // 
            // colStockLevel
            // 
            this.colStockLevel.Caption = "Stock Level";
            this.colStockLevel.MinWidth = 100;
            this.colStockLevel.Name = "colStockLevel";
            // 
            // _stockEditor
            // 
            this._stockEditor.Control = this._stockEditBox;
            // 
            // _stockEditBox
            // 
            this._stockEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._stockEditBox.Location = new System.Drawing.Point(0, 0);
            this._stockEditBox.Name = "_stockEditBox";
            this._stockEditBox.PreviewWidth = 40;
            this._stockEditBox.Size = new System.Drawing.Size(195, 20);
            this._stockEditBox.TabIndex = 0;
            // 
            // _virtualTree
            // 
            this._virtualTree.Columns.Add(this.colMain);
            this._virtualTree.Columns.Add(this.colStockLevel);
            this._virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._virtualTree.Editors.Add(this._stockEditor);
            this._virtualTree.Location = new System.Drawing.Point(10, 50);
            this._virtualTree.Name = "_virtualTree";
            this._virtualTree.RowBindings.Add(this.rowBindingPart);
            this._virtualTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.MultiRow;
            this._virtualTree.Size = new System.Drawing.Size(372, 266);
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
            objectCellBinding2.Column = this.colStockLevel;
            objectCellBinding2.DrawPreviewBorder = false;
            objectCellBinding2.Editor = this._stockEditor;
            objectCellBinding2.Field = "StockLevel";
            objectCellBinding2.PreviewSize = new System.Drawing.Size(0, 0);
            objectCellBinding2.ShowPreview = true;
            objectCellBinding2.ShowText = false;
            objectCellBinding2.Style.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.rowBindingPart.CellBindings.Add(objectCellBinding1);
            this.rowBindingPart.CellBindings.Add(objectCellBinding2);
            this.rowBindingPart.ChildProperty = "ChildParts";
            this.rowBindingPart.Name = "rowBindingPart";
            this.rowBindingPart.ParentProperty = "ParentPart";
            this.rowBindingPart.TypeName = "Infralution.Controls.VirtualTree.Samples.CustomTypeEditor.Part";
            // 
            // explanationLabel
            // 
            this.explanationLabel.Location = new System.Drawing.Point(16, 8);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Size = new System.Drawing.Size(344, 32);
            this.explanationLabel.TabIndex = 1;
            this.explanationLabel.Text = "This sample illustrates using a custom UITypeEditor to paint and edit cell data " +
                "(the Stock Level Progress bar)";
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
            this.Padding = new System.Windows.Forms.Padding(10, 50, 10, 10);
            this.Text = "Virtual Tree - Custom Type Editor Sample";
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
