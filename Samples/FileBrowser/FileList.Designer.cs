namespace Infralution.Controls.VirtualTree.Samples.FileBrowser
{
    partial class FileList
    {
        private Column _nameColumn;
        private Column _sizeColumn;
        private Column _dateModifiedColumn;
        private Column _dateCreatedColumn;
        private Column _attributesColumn;
        private Column _typeColumn;
        private ObjectRowBinding _folderBinding;
        private ObjectRowBinding _fileBinding;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding5 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding6 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding7 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding8 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding9 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding10 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding11 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            this._nameColumn = new Infralution.Controls.VirtualTree.Column();
            this._typeColumn = new Infralution.Controls.VirtualTree.Column();
            this._dateModifiedColumn = new Infralution.Controls.VirtualTree.Column();
            this._dateCreatedColumn = new Infralution.Controls.VirtualTree.Column();
            this._attributesColumn = new Infralution.Controls.VirtualTree.Column();
            this._sizeColumn = new Infralution.Controls.VirtualTree.Column();
            this._folderBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this._fileBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _nameColumn
            // 
            this._nameColumn.Caption = "Name";
            this._nameColumn.MinWidth = 50;
            this._nameColumn.Name = "_nameColumn";
            this._nameColumn.Width = 200;
            // 
            // _typeColumn
            // 
            this._typeColumn.Caption = "Type";
            this._typeColumn.Name = "_typeColumn";
            // 
            // _dateModifiedColumn
            // 
            this._dateModifiedColumn.Caption = "Date Modified";
            this._dateModifiedColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._dateModifiedColumn.Name = "_dateModifiedColumn";
            // 
            // _dateCreatedColumn
            // 
            this._dateCreatedColumn.Active = false;
            this._dateCreatedColumn.Caption = "Date Created";
            this._dateCreatedColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._dateCreatedColumn.Name = "_dateCreatedColumn";
            // 
            // _attributesColumn
            // 
            this._attributesColumn.Active = false;
            this._attributesColumn.Caption = "Attributes";
            this._attributesColumn.Name = "_attributesColumn";
            this._attributesColumn.Width = 80;
            // 
            // _sizeColumn
            // 
            this._sizeColumn.Caption = "Size";
            this._sizeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._sizeColumn.Name = "_sizeColumn";
            this._sizeColumn.Width = 80;
            // 
            // _folderBinding
            // 
            objectCellBinding1.Column = this._nameColumn;
            objectCellBinding1.Field = "Name";
            objectCellBinding2.Column = this._typeColumn;
            objectCellBinding2.Format = "Folder";
            objectCellBinding3.Column = this._dateModifiedColumn;
            objectCellBinding3.Field = "LastWriteTime";
            objectCellBinding3.Format = "{0:dd/MM/yyyy hh:mm tt}";
            objectCellBinding4.Column = this._dateCreatedColumn;
            objectCellBinding4.Field = "CreationTime";
            objectCellBinding4.Format = "{0:dd/MM/yyyy hh:mm tt}";
            objectCellBinding5.Column = this._attributesColumn;
            objectCellBinding5.Field = "Attributes";
            this._folderBinding.CellBindings.Add(objectCellBinding1);
            this._folderBinding.CellBindings.Add(objectCellBinding2);
            this._folderBinding.CellBindings.Add(objectCellBinding3);
            this._folderBinding.CellBindings.Add(objectCellBinding4);
            this._folderBinding.CellBindings.Add(objectCellBinding5);
            this._folderBinding.ChildPolicy = Infralution.Controls.VirtualTree.RowChildPolicy.Auto;
            this._folderBinding.Name = "_folderBinding";
            this._folderBinding.TypeName = "System.IO.DirectoryInfo";
            // 
            // _fileBinding
            // 
            objectCellBinding6.Column = this._nameColumn;
            objectCellBinding6.Field = "Name";
            objectCellBinding7.Column = this._typeColumn;
            objectCellBinding7.Format = "File";
            objectCellBinding8.Column = this._dateModifiedColumn;
            objectCellBinding8.Field = "LastWriteTime";
            objectCellBinding8.Format = "{0:dd/MM/yyyy hh:mm tt}";
            objectCellBinding9.Column = this._dateCreatedColumn;
            objectCellBinding9.Field = "CreationTime";
            objectCellBinding9.Format = "{0:dd/MM/yyyy hh:mm tt}";
            objectCellBinding10.Column = this._sizeColumn;
            objectCellBinding10.Field = "Length";
            objectCellBinding10.Format = "{0:#,0,} KB";
            objectCellBinding11.Column = this._attributesColumn;
            objectCellBinding11.Field = "Attributes";
            this._fileBinding.CellBindings.Add(objectCellBinding6);
            this._fileBinding.CellBindings.Add(objectCellBinding7);
            this._fileBinding.CellBindings.Add(objectCellBinding8);
            this._fileBinding.CellBindings.Add(objectCellBinding9);
            this._fileBinding.CellBindings.Add(objectCellBinding10);
            this._fileBinding.CellBindings.Add(objectCellBinding11);
            this._fileBinding.Name = "_fileBinding";
            this._fileBinding.TypeName = "System.IO.FileInfo";
            // 
            // FileList
            // 
            this.Columns.Add(this._nameColumn);
            this.Columns.Add(this._typeColumn);
            this.Columns.Add(this._dateModifiedColumn);
            this.Columns.Add(this._dateCreatedColumn);
            this.Columns.Add(this._sizeColumn);
            this.Columns.Add(this._attributesColumn);
            this.EnableDragSelect = true;
            this.RowBindings.Add(this._folderBinding);
            this.RowBindings.Add(this._fileBinding);
            this.RowStyle.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.RowStyle.BorderSide = System.Windows.Forms.Border3DSide.Right;
            this.ShowRootRow = false;
            this.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Windows;
            this.TextSearchEnabled = true;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
