/*
 * Shows vehicles from the sample database as top-level tree rows, each expandable to its
 * incidents, and lets the user edit cells and search by number plate. The constructor opens the
 * database before any recordset is built, restores the tree's saved settings from an XML file,
 * then sets a VehicleRecordset as the data source. OnClosed writes those settings back and then
 * closes the database. Text search queries the database rather than scanning loaded rows.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
    public class DatabaseBrowserForm : System.Windows.Forms.Form

    {
        private VirtualTree _virtualTree;
        private Infralution.Controls.UniversalEditBox _universalEditBox;
        /// <summary>
        /// Edits Speed cells with one decimal place, up to a maximum of 300.
        /// </summary>
        private System.Windows.Forms.NumericUpDown _speedEditorControl;
        private Infralution.Controls.UniversalEditBox _imageEditorControl;
        /// <summary>
        /// One editor shared by the Color, Model and Location cells.
        /// </summary>
        private Infralution.Controls.VirtualTree.CellEditor universalEditor;
        private Infralution.Controls.VirtualTree.CellEditor imageEditor;
        private Infralution.Controls.VirtualTree.CellEditor speedEditor;
        /// <summary>
        /// Binds Vehicle rows: the number plate in the main column, editable Color, Model and Photo
        /// cells, and children from the Incidents property, always shown as expandable.
        /// </summary>
        private Infralution.Controls.VirtualTree.ObjectRowBinding rowBindingVehicle;
        private Infralution.Controls.VirtualTree.Column colMain;
        private Infralution.Controls.VirtualTree.Column colColor;
        private Infralution.Controls.VirtualTree.Column colModel;
        private Infralution.Controls.VirtualTree.Column colPhoto;
        /// <summary>
        /// Binds Incident rows: the date in the main column as day, abbreviated month and year,
        /// with editable Location and Speed.
        /// </summary>
        private Infralution.Controls.VirtualTree.ObjectRowBinding rowBindingIncident;
        private Infralution.Controls.VirtualTree.Column colLocation;
        private Infralution.Controls.VirtualTree.Column colSpeed;
        /// <summary>
        /// Matches rows by the VehicleRecordset type, which is the type of the item assigned as
        /// DataSource to the hidden root row.
        /// </summary>
        private Infralution.Controls.VirtualTree.ObjectRowBinding rowBindingVehicles;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseBrowserForm));
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding;
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding1;
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding2;
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding3;
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding4;
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding5;
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding6;
            this.colMain = new Infralution.Controls.VirtualTree.Column();
            this.colColor = new Infralution.Controls.VirtualTree.Column();
            this.universalEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this._universalEditBox = new Infralution.Controls.UniversalEditBox();
            this.colModel = new Infralution.Controls.VirtualTree.Column();
            this.colPhoto = new Infralution.Controls.VirtualTree.Column();
            this.imageEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this._imageEditorControl = new Infralution.Controls.UniversalEditBox();
            this.colLocation = new Infralution.Controls.VirtualTree.Column();
            this.colSpeed = new Infralution.Controls.VirtualTree.Column();
            this.speedEditor = new Infralution.Controls.VirtualTree.CellEditor();
            this._speedEditorControl = new System.Windows.Forms.NumericUpDown();
            this._virtualTree = new Infralution.Controls.VirtualTree.VirtualTree();
            this.rowBindingVehicles = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowBindingVehicle = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowBindingIncident = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            ((System.ComponentModel.ISupportInitialize)(this._speedEditorControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // colMain
            // 
            this.colMain.AutoSizePolicy = Infralution.Controls.VirtualTree.ColumnAutoSizePolicy.FillWidth;
            this.colMain.Caption = "Vehicle / Incident";
            this.colMain.DataField = "__MAIN__";
            this.colMain.Hidable = false;
            this.colMain.MinWidth = 80;
            this.colMain.Movable = false;
            this.colMain.Name = "colMain";
            this.colMain.Pinned = true;
            this.colMain.Width = 158;
            // 
            // colColor
            // 
            this.colColor.Caption = "Color";
            this.colColor.DataField = "Color";
            this.colColor.Name = "colColor";
            this.colColor.Width = 109;
            // 
            // universalEditor
            // 
            this.universalEditor.Control = this._universalEditBox;
            this.universalEditor.UseCellHeight = false;
            // 
            // _universalEditBox
            // 
            this._universalEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._universalEditBox.Location = new System.Drawing.Point(0, 0);
            this._universalEditBox.Name = "_universalEditBox";
            this._universalEditBox.Size = new System.Drawing.Size(193, 20);
            this._universalEditBox.TabIndex = 0;
            // 
            // colModel
            // 
            this.colModel.Caption = "Model";
            this.colModel.DataField = "Model";
            this.colModel.Name = "colModel";
            this.colModel.Width = 109;
            // 
            // colPhoto
            // 
            this.colPhoto.Caption = "Photo";
            this.colPhoto.DataField = "Photo";
            this.colPhoto.Name = "colPhoto";
            this.colPhoto.Resizable = false;
            this.colPhoto.Sortable = false;
            this.colPhoto.Width = 50;
            // 
            // imageEditor
            // 
            this.imageEditor.Control = this._imageEditorControl;
            // 
            // _imageEditorControl
            // 
            this._imageEditorControl.Location = new System.Drawing.Point(0, 0);
            this._imageEditorControl.Name = "_imageEditorControl";
            this._imageEditorControl.PreviewWidth = 175;
            this._imageEditorControl.ShowText = false;
            this._imageEditorControl.Size = new System.Drawing.Size(195, 20);
            this._imageEditorControl.TabIndex = 0;
            this._imageEditorControl.ValueType = typeof(System.Drawing.Image);
            // 
            // colLocation
            // 
            this.colLocation.Caption = "Location";
            this.colLocation.DataField = "Location";
            this.colLocation.Name = "colLocation";
            this.colLocation.Width = 109;
            // 
            // colSpeed
            // 
            this.colSpeed.Caption = "Speed";
            this.colSpeed.DataField = "Speed";
            this.colSpeed.Name = "colSpeed";
            this.colSpeed.Width = 109;
            // 
            // speedEditor
            // 
            this.speedEditor.Control = this._speedEditorControl;
            // 
            // _speedEditorControl
            // 
            this._speedEditorControl.DecimalPlaces = 1;
            this._speedEditorControl.Location = new System.Drawing.Point(0, 0);
            this._speedEditorControl.Maximum = new System.Decimal(new int[] {
            300,
            0,
            0,
            0});
            this._speedEditorControl.Name = "_speedEditorControl";
            this._speedEditorControl.Size = new System.Drawing.Size(120, 20);
            this._speedEditorControl.TabIndex = 0;
            // 
            // _virtualTree
            // 
            this._virtualTree.AutoFitColumns = true;
            this._virtualTree.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_virtualTree.BackgroundImage")));
            this._virtualTree.BackgroundImageMode = Infralution.Controls.ImageDrawMode.Tile;
            this._virtualTree.Columns.Add(this.colMain);
            this._virtualTree.Columns.Add(this.colModel);
            this._virtualTree.Columns.Add(this.colColor);
            this._virtualTree.Columns.Add(this.colPhoto);
            this._virtualTree.Columns.Add(this.colLocation);
            this._virtualTree.Columns.Add(this.colSpeed);
            this._virtualTree.Cursor = System.Windows.Forms.Cursors.Default;
            this._virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._virtualTree.Editors.Add(this.universalEditor);
            this._virtualTree.Editors.Add(this.speedEditor);
            this._virtualTree.Editors.Add(this.imageEditor);
            this._virtualTree.HeaderHeight = 20;
            this._virtualTree.HeaderHotStyle.BackColor = System.Drawing.Color.AliceBlue;
            this._virtualTree.HeaderPressedStyle.BackColor = System.Drawing.Color.SteelBlue;
            this._virtualTree.HeaderPressedStyle.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this._virtualTree.HeaderPressedStyle.BorderWidth = 1;
            this._virtualTree.HeaderPressedStyle.GradientColor = System.Drawing.Color.LightBlue;
            this._virtualTree.HeaderStyle.BackColor = System.Drawing.Color.LightBlue;
            this._virtualTree.HeaderStyle.BorderColor = System.Drawing.Color.CornflowerBlue;
            this._virtualTree.HeaderStyle.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this._virtualTree.HeaderStyle.BorderWidth = 1;
            this._virtualTree.HeaderStyle.ForeColor = System.Drawing.Color.MidnightBlue;
            this._virtualTree.HeaderStyle.GradientColor = System.Drawing.Color.SteelBlue;
            this._virtualTree.Location = new System.Drawing.Point(0, 0);
            this._virtualTree.Name = "_virtualTree";
            this._virtualTree.RowBindings.Add(this.rowBindingVehicles);
            this._virtualTree.RowBindings.Add(this.rowBindingVehicle);
            this._virtualTree.RowBindings.Add(this.rowBindingIncident);
            this._virtualTree.RowHeight = 28;
            this._virtualTree.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(((byte) (240)), ((byte) (240)), ((byte) (240)));
            this._virtualTree.RowStyle.AlphaBlend = ((byte) (150));
            this._virtualTree.ShowRootRow = false;
            this._virtualTree.Size = new System.Drawing.Size(648, 390);
            this._virtualTree.SortColumn = this.colMain;
            this._virtualTree.TabIndex = 4;
            this._virtualTree.TextSearchEnabled = true;
            this._virtualTree.UseThemedHeaders = false;
            this._virtualTree.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(this._virtualTree_SetCellValue);
            this._virtualTree.TextSearch += new Infralution.Controls.VirtualTree.TextSearchHandler(this._virtualTree_TextSearch);
            // 
            // rowBindingVehicles
            // 
            this.rowBindingVehicles.ChildProperty = "this";
            this.rowBindingVehicles.Name = "rowBindingVehicles";
            this.rowBindingVehicles.TypeName = "VehicleRecordset";
            // 
            // rowBindingVehicle
            // 
            objectCellBinding = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            objectCellBinding.Column = this.colMain;
            objectCellBinding.Field = "NumberPlate";
            objectCellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            objectCellBinding1.Column = this.colColor;
            objectCellBinding1.Editor = this.universalEditor;
            objectCellBinding1.Field = "Color";
            objectCellBinding1.Format = null;
            objectCellBinding1.FormatValueText = false;
            objectCellBinding1.ShowPreview = true;
            objectCellBinding2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            objectCellBinding2.Column = this.colModel;
            objectCellBinding2.Editor = this.universalEditor;
            objectCellBinding2.Field = "Model";
            objectCellBinding3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            objectCellBinding3.Column = this.colPhoto;
            objectCellBinding3.DrawPreviewBorder = false;
            objectCellBinding3.Editor = this.imageEditor;
            objectCellBinding3.Field = "Photo";
            objectCellBinding3.PreviewSize = new System.Drawing.Size(0, 0);
            objectCellBinding3.ShowPreview = true;
            objectCellBinding3.ShowText = false;
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding);
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding1);
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding2);
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding3);
            this.rowBindingVehicle.ChildPolicy = Infralution.Controls.VirtualTree.RowChildPolicy.AlwaysExpandable;
            this.rowBindingVehicle.ChildProperty = "Incidents";
            this.rowBindingVehicle.ExpandedImage = ((System.Drawing.Image)(resources.GetObject("rowBindingVehicle.ExpandedImage")));
            this.rowBindingVehicle.Image = ((System.Drawing.Image)(resources.GetObject("rowBindingVehicle.Image")));
            this.rowBindingVehicle.Name = "rowBindingVehicle";
            this.rowBindingVehicle.TypedListName = "Vehicle";
            // 
            // rowBindingIncident
            // 
            objectCellBinding4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            objectCellBinding4.Column = this.colMain;
            objectCellBinding4.Field = "Date";
            objectCellBinding4.Format = "{0:dd MMM yyyy}";
            objectCellBinding5 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            objectCellBinding5.Column = this.colLocation;
            objectCellBinding5.Editor = this.universalEditor;
            objectCellBinding5.Field = "Location";
            objectCellBinding6 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            objectCellBinding6.Column = this.colSpeed;
            objectCellBinding6.Editor = this.speedEditor;
            objectCellBinding6.Field = "Speed";
            this.rowBindingIncident.CellBindings.Add(objectCellBinding4);
            this.rowBindingIncident.CellBindings.Add(objectCellBinding5);
            this.rowBindingIncident.CellBindings.Add(objectCellBinding6);
            this.rowBindingIncident.ExpandedImage = ((System.Drawing.Image)(resources.GetObject("rowBindingIncident.ExpandedImage")));
            this.rowBindingIncident.Image = ((System.Drawing.Image)(resources.GetObject("rowBindingIncident.Image")));
            this.rowBindingIncident.Name = "rowBindingIncident";
            this.rowBindingIncident.TypedListName = "Incident";
            // 
            // DatabaseBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 390);
            this.Controls.Add(this._virtualTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DatabaseBrowserForm";
            this.Text = "Virtual Tree - Database Browser Sample";
            ((System.ComponentModel.ISupportInitialize)(this._speedEditorControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before the first control is created.
            Application.EnableVisualStyles();
            Application.Run(new DatabaseBrowserForm());
        }

        /// <summary>
        /// Create a new instance of the form
        /// </summary>
        public DatabaseBrowserForm()
        {
            // Open must follow this and come before any recordset is built, because the
            // VehicleRecordset constructor reads VehicleDatabase.Connection, which is null until
            // Open runs.
            InitializeComponent();

            // open the sample database
            VehicleDatabase.Open();

            _virtualTree.SuspendLayout();

            // load user settings
            LoadUserSettings();

            // set our virtual recordset for the tree and we are ready to go
            _virtualTree.DataSource = new VehicleRecordset();
            _virtualTree.ResumeLayout();
        }

        /// <summary>
        /// The location to store the settings for this sample.
        /// </summary>
        protected string SettingsFile()
        {
            // create the folder for storing settings if not already done
            string folderName =
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // The folder is created if missing on every call, so both load and save can rely on
            // it; the result is the application data folder plus
            // SampleSoftware\DatabaseBrowserSettings.xml.
            folderName += Path.DirectorySeparatorChar + "SampleSoftware";
            if (!Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }

            // return the full path 
            folderName += Path.DirectorySeparatorChar + "DatabaseBrowserSettings.xml";
            return folderName;
        }

        /// <summary>
        /// Save the user settings
        /// </summary>
        private void SaveUserSettings()
        {
            // Opening the writer replaces any existing file; the tree writes its state under a
            // root element named DatabaseBrowserSettings.
            XmlTextWriter xmlWriter = new XmlTextWriter(SettingsFile(), Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument();
            try
            {
                _virtualTree.WriteXml(xmlWriter, "DatabaseBrowserSettings");
            }
            finally
            {
                xmlWriter.Close();
            }
        }

        /// <summary>
        /// Load user settings
        /// </summary>
        private void LoadUserSettings()
        {
            // With no file, as on a first run, the designer defaults stay.
            string fileName = SettingsFile();
            if (File.Exists(fileName))
            {
                XmlTextReader xmlReader = new XmlTextReader(fileName);
                // Only XmlException is handled below; any other exception from reading passes out
                // to the form constructor.
                try
                {
                    // DTDs are refused and no resolver is set, so the reader fetches no external
                    // entities or documents.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    xmlReader.XmlResolver = null;
                    xmlReader.MoveToContent();
                    _virtualTree.ReadXml(xmlReader);
                }
                catch (XmlException)
                {
                    // A corrupt or truncated file leaves the default layout, and the next close
                    // writes the file again.
                }
                finally
                {
                    xmlReader.Close();
                }
            }
        }

        /// <summary>
        /// Save and close
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Handlers of the Closed event run inside this call, so they still see the database
            // open.
            base.OnClosed(e);
            // Settings are saved before the database is closed, which happens even when the save
            // fails. After the close, VehicleDatabase.Connection is null.
            try
            {
                SaveUserSettings();
            }
            finally
            {
                VehicleDatabase.Close();
            }
        }

        /// <summary>
        /// Allow command keys to be processed. Call the base class so that tab key can move between controls
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F12 flips RightToLeft and then falls through, so the base class still processes the
            // key and its result is returned.
            if (keyData == Keys.F12)
            {
                // toggle RightToLeft to test the layout
                RightToLeft = RightToLeft == RightToLeft.Yes ? RightToLeft.No : RightToLeft.Yes;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Update changed values
        /// </summary>
        void _virtualTree_SetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
        {
            // when we are updating the cell value we use the CellBinding object to set that value directly
            // in the destination data source
            _virtualTree.GetBindingForRow(e.Row).SetCellValue(e.Row, e.Column, e.OldValue, e.NewValue);

            // refresh the virtual recordset to reflect changes to data
            (e.Row.Item as VirtualData.VirtualRecord).VirtualRecordset.Refresh();
        }

        /// <summary>
        /// Handle text searching by finding the first matching record from the database and ensure it is visible
        /// </summary>
        void _virtualTree_TextSearch(object sender, TextSearchEventArgs e)
        {
            // A new recordset queries the database itself, so it finds matches among all vehicles,
            // not only the rows the tree has loaded.
            VehicleRecordset search = new VehicleRecordset();
            // Doubling each double quote keeps the text inside the quoted LIKE literal, and null
            // becomes empty, which matches every plate; for example ABC gives NumberPlate LIKE
            // "ABC%".
            string searchText = (e.Text ?? String.Empty).Replace("\"", "\"\"");
            search.WhereClause = String.Format("NumberPlate LIKE \"{0}%\"", searchText);
            // Sorting by plate makes search[0] the lowest matching plate; with no match, e.Row is
            // left unchanged.
            search.SortField = "NumberPlate";
            if (search.Count > 0)
            {
                e.Row = _virtualTree.FindRow(search[0]);
            }
        }
    }
}
