namespace Infralution.Controls.VirtualTree.Samples.FileBrowser
{
    partial class FileBrowserForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private FolderTree.FolderTree _folderTree;
        private FileList _fileList;
        private System.Windows.Forms.Splitter _splitter;
        private System.Windows.Forms.Timer _selectionTimer;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infralution.Controls.VirtualTree.Samples.FolderTree.Computer computer1 = new Infralution.Controls.VirtualTree.Samples.FolderTree.Computer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBrowserForm));
            this._splitter = new System.Windows.Forms.Splitter();
            this._selectionTimer = new System.Windows.Forms.Timer(this.components);
            this._fileList = new Infralution.Controls.VirtualTree.Samples.FileBrowser.FileList();
            this._folderTree = new Infralution.Controls.VirtualTree.Samples.FolderTree.FolderTree();
            ((System.ComponentModel.ISupportInitialize)(this._fileList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._folderTree)).BeginInit();
            this.SuspendLayout();
            // 
            // _splitter
            // 
            this._splitter.Location = new System.Drawing.Point(232, 0);
            this._splitter.Name = "_splitter";
            this._splitter.Size = new System.Drawing.Size(2, 266);
            this._splitter.TabIndex = 1;
            this._splitter.TabStop = false;
            // 
            // _selectionTimer
            // 
            this._selectionTimer.Interval = 200;
            this._selectionTimer.Tick += new System.EventHandler(this._selectionTimer_Tick);
            // 
            // _fileList
            // 
            this._fileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fileList.EnableDragSelect = true;
            this._fileList.Location = new System.Drawing.Point(234, 0);
            this._fileList.Name = "_fileList";
            this._fileList.RootDirectory = null;
            this._fileList.ShowRootRow = false;
            this._fileList.Size = new System.Drawing.Size(446, 266);
            this._fileList.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Windows;
            this._fileList.TabIndex = 2;
            this._fileList.TextSearchEnabled = true;
            // 
            // _folderTree
            // 
            this._folderTree.AllowMultiSelect = false;
            this._folderTree.DataSource = computer1;
            this._folderTree.Dock = System.Windows.Forms.DockStyle.Left;
            this._folderTree.HeaderHeight = 0;
            this._folderTree.LineColor = System.Drawing.SystemColors.ControlDark;
            this._folderTree.LineStyle = Infralution.Controls.VirtualTree.LineStyle.VertLine;
            this._folderTree.Location = new System.Drawing.Point(0, 0);
            this._folderTree.Name = "_folderTree";
            this._folderTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.SingleCell;
            this._folderTree.ShowColumnHeaders = false;
            this._folderTree.Size = new System.Drawing.Size(232, 266);
            this._folderTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Windows;
            this._folderTree.TabIndex = 0;
            this._folderTree.TextSearchEnabled = true;
            this._folderTree.SelectionChanged += new System.EventHandler(this._folderTree_SelectionChanged);
            // 
            // FileBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(680, 266);
            this.Controls.Add(this._fileList);
            this.Controls.Add(this._splitter);
            this.Controls.Add(this._folderTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FileBrowserForm";
            this.Text = "Virtual Tree - File Browser Sample";
            ((System.ComponentModel.ISupportInitialize)(this._fileList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._folderTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        [System.STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.Run(new FileBrowserForm());
        }
    }
}
