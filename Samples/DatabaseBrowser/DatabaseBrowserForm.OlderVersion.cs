/*
 * Shows vehicles and their incidents from a vehicle database in a virtual tree, and lets the user
 * edit cells in place through shared cell editors. The constructor opens the database, restores
 * the saved tree layout from an XML file and only then assigns the root recordset. Closing the
 * form saves the layout to the same file and then closes the database. Edits come back through the
 * SetCellValue event, which writes the value through the row's binding and then refreshes the
 * record's recordset.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using Infralution.VirtualData;
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.DatabaseBrowser;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{

    /// <summary>
    /// Sample form demonstrating advanced features
    /// </summary>
    public class DatabaseBrowserForm : System.Windows.Forms.Form
    {
        #region Private Member Variables
        /// <summary> Virtual tree displaying the vehicle information </summary>
        private VirtualTree _virtualTree;
        /// <summary> Universal edit box to edit columns with rich text and images </summary>
        private Infralution.Controls.UniversalEditBox _universalEditBox;
        /// <summary> Control used to edit speed </summary>
        private System.Windows.Forms.NumericUpDown _speedEditorControl;
        /// <summary> Control used to edit images </summary>
        private Infralution.Controls.UniversalEditBox _imageEditorControl;

        /// <summary> Cell editor for the universal edit box </summary>
        private CellEditor universalEditor;
        /// <summary> Cell editor used to edit photos </summary>
        private CellEditor imageEditor;
        /// <summary> Cell editor used to edit speed </summary>
        private CellEditor speedEditor;

        /// <summary>
        /// Vehicle rows show NumberPlate, Color, Model and Photo, and take their child rows from
        /// Incidents only if the row can be expanded.
        /// </summary>
        private ObjectRowBinding rowBindingVehicle;
        /// <summary>
        /// Pinned, and cannot be hidden or moved. It starts as the sort column and shows the number
        /// plate for vehicles and the date for incidents.
        /// </summary>
        private Column colMain;
        private Column colColor;
        private Column colModel;
        private Column colPhoto;
        /// <summary>
        /// Incident rows show Date, Location and Speed, and set no child property.
        /// </summary>
        private ObjectRowBinding rowBindingIncident;
        private Column colLocation;
        /// <summary>
        /// Edited with a NumericUpDown that allows one decimal place and a maximum of 300.
        /// </summary>
        private Column colSpeed;
        /// <summary>
        /// Bound to the VehicleRecordset type with ChildProperty "this", so the hidden root's
        /// children are the recordset's own records.
        /// </summary>
        private ObjectRowBinding rowBindingVehicles;

        /// <summary> Required designer variable </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Dispose of resources
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer method - do not modify
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseBrowserForm));
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding5 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding6 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding7 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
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
            this.colMain.AutoSizePolicy = Infralution.Controls.VirtualTree.ColumnAutoSizePolicy.WhenFormShown;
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
            this._imageEditorControl.PreviewWidth = 193;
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
            this._virtualTree.BackgroundImageMode = Infralution.Controls.ImageDrawMode.Stretch;
            this._virtualTree.Columns.Add(this.colMain);
            this._virtualTree.Columns.Add(this.colModel);
            this._virtualTree.Columns.Add(this.colColor);
            this._virtualTree.Columns.Add(this.colPhoto);
            this._virtualTree.Columns.Add(this.colLocation);
            this._virtualTree.Columns.Add(this.colSpeed);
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
            this._virtualTree.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this._virtualTree.RowStyle.AlphaBlend = ((System.Byte)(150));
            this._virtualTree.ShowRootRow = false;
            this._virtualTree.Size = new System.Drawing.Size(648, 390);
            this._virtualTree.SortColumn = this.colMain;
            this._virtualTree.TabIndex = 4;
            this._virtualTree.UseThemedHeaders = false;
            this._virtualTree.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(this._virtualTree_SetCellValue);
            // 
            // rowBindingVehicles
            // 
            this.rowBindingVehicles.ChildProperty = "this";
            this.rowBindingVehicles.Name = "rowBindingVehicles";
            this.rowBindingVehicles.TypeName = "VehicleRecordset";
            // 
            // rowBindingVehicle
            // 
            objectCellBinding1.Column = this.colMain;
            objectCellBinding1.Field = "NumberPlate";
            objectCellBinding2.Column = this.colColor;
            objectCellBinding2.Editor = this.universalEditor;
            objectCellBinding2.Field = "Color";
            objectCellBinding2.Format = null;
            objectCellBinding2.ShowPreview = true;
            objectCellBinding3.Column = this.colModel;
            objectCellBinding3.Editor = this.universalEditor;
            objectCellBinding3.Field = "Model";
            objectCellBinding4.Column = this.colPhoto;
            objectCellBinding4.DrawPreviewBorder = false;
            objectCellBinding4.Editor = this.imageEditor;
            objectCellBinding4.Field = "Photo";
            objectCellBinding4.PreviewSize = new System.Drawing.Size(22, 24);
            objectCellBinding4.ShowPreview = true;
            objectCellBinding4.ShowText = false;
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding1);
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding2);
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding3);
            this.rowBindingVehicle.CellBindings.Add(objectCellBinding4);
            this.rowBindingVehicle.ChildPolicy = Infralution.Controls.VirtualTree.RowChildPolicy.IfExpandable;
            this.rowBindingVehicle.ChildProperty = "Incidents";
            this.rowBindingVehicle.ExpandedIcon = ((System.Drawing.Icon)(resources.GetObject("rowBindingVehicle.ExpandedIcon")));
            this.rowBindingVehicle.Icon = ((System.Drawing.Icon)(resources.GetObject("rowBindingVehicle.Icon")));
            this.rowBindingVehicle.Name = "rowBindingVehicle";
            this.rowBindingVehicle.TypedListName = "Vehicle";
            // 
            // rowBindingIncident
            // 
            objectCellBinding5.Column = this.colMain;
            objectCellBinding5.Field = "Date";
            objectCellBinding5.Format = "{0:dd MMM yyyy}";
            objectCellBinding6.Column = this.colLocation;
            objectCellBinding6.Editor = this.universalEditor;
            objectCellBinding6.Field = "Location";
            objectCellBinding7.Column = this.colSpeed;
            objectCellBinding7.Editor = this.speedEditor;
            objectCellBinding7.Field = "Speed";
            this.rowBindingIncident.CellBindings.Add(objectCellBinding5);
            this.rowBindingIncident.CellBindings.Add(objectCellBinding6);
            this.rowBindingIncident.CellBindings.Add(objectCellBinding7);
            this.rowBindingIncident.ExpandedIcon = ((System.Drawing.Icon)(resources.GetObject("rowBindingIncident.ExpandedIcon")));
            this.rowBindingIncident.Icon = ((System.Drawing.Icon)(resources.GetObject("rowBindingIncident.Icon")));
            this.rowBindingIncident.Name = "rowBindingIncident";
            this.rowBindingIncident.TypedListName = "Incident";
            // 
            // DatabaseBrowserForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(648, 390);
            this.Controls.Add(this._virtualTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DatabaseBrowserForm";
            this.Text = "Virtual Tree - Database Browser Sample";
            ((System.ComponentModel.ISupportInitialize)(this._speedEditorControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // enable XP themes
            Application.EnableVisualStyles();
            Application.Run( new DatabaseBrowserForm() );
        }

        /// <summary>
        /// Construct a new instance
        /// </summary>
        public DatabaseBrowserForm()
        {
            InitializeComponent();
            // Must come before the recordset is created.
            VehicleDatabase.Open();
            // The layout is restored while layout is suspended and before DataSource is set, so
            // the first rows appear with the restored layout.
            _virtualTree.SuspendLayout();
            LoadUserSettings();
            _virtualTree.DataSource = new VehicleRecordset();
            _virtualTree.ResumeLayout();
        }

        #region Persistence routines
        /// <summary>
        /// Find out the settings file name
        /// </summary>
        protected string SettingsFile()
        {
            // Example result: the user's application data folder, then Infralution, then
            // DatabaseBrowserSettings.xml.
            string settingsFile = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            settingsFile += Path.DirectorySeparatorChar + "Infralution";
            // The folder is created here, even when the path is only being read, so that
            // SaveUserSettings can create the file inside it.
            if (!Directory.Exists(settingsFile))
            {
                Directory.CreateDirectory(settingsFile);
            }
            settingsFile += Path.DirectorySeparatorChar + "DatabaseBrowserSettings.xml";
            return (settingsFile);
        }

        /// <summary>
        /// Save the user settings
        /// </summary>
        private void SaveUserSettings()
        {
            // Creates the settings file, or overwrites an existing one, encoded as UTF-8.
            XmlTextWriter stream = new XmlTextWriter(SettingsFile(), System.Text.Encoding.UTF8);
            stream.Formatting = Formatting.Indented;
            stream.WriteStartDocument();
            try
            {
                // The whole tree layout is written under one root element named
                // DatabaseBrowserSettings.
                _virtualTree.WriteXml(stream, "DatabaseBrowserSettings");
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Load the user settings
        /// </summary>
        private void LoadUserSettings()
        {
            string settingsFile = SettingsFile();
            // With no settings file, as on the first run, the designer layout stays unchanged.
            if (File.Exists(settingsFile))
            {
                XmlTextReader stream = new XmlTextReader(settingsFile);
                try
                {
                    // External entities and DTD references in the file are not resolved.
                    stream.XmlResolver = null;
                    // Skips the XML declaration and whitespace so that ReadXml starts at the root
                    // element.
                    stream.MoveToContent();
                    _virtualTree.ReadXml(stream);
                }
                catch (XmlException)
                {
                    // A corrupt or truncated file leaves the default layout, and the next close
                    // writes the file again.
                }
                finally
                {
                    stream.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// Called when the form is closed
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Settings are saved after the base handler runs, and the database is closed only
            // after that, even when the save fails.
            base.OnClosed (e);

            try
            {
                // save user settings
                SaveUserSettings();
            }
            finally
            {
                // close the database
                VehicleDatabase.Close();
            }
        }

        /// <summary>
        /// Called when a command key is pressed
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F12 switches the form between left-to-right and right-to-left layout on each press.
            if (keyData == Keys.F12)
            {
                RightToLeft = (RightToLeft == RightToLeft.Yes) ? RightToLeft.No : RightToLeft.Yes;
            }
            // The key is still passed to the base handler, so F12 is not consumed here.
            return (base.ProcessCmdKey (ref msg, keyData));
        }

        /// <summary>
        /// Called to set the value of cell in the virtual tree
        /// </summary>
        /// <param name="sender">the virtual tree</param>
        /// <param name="e">arguments to the SetCellValue event</param>
        private void _virtualTree_SetCellValue(object sender, SetCellValueEventArgs e)
        {
            // update the underlying data source
            RowBinding binding = _virtualTree.GetBindingForRow(e.Row);
            // Each row binding writes the value into the field its cell binding names, so vehicle
            // and incident rows are updated by their own bindings.
            binding.SetCellValue(e.Row, e.Column, e.OldValue, e.NewValue);

            // refresh the recordset so the change is shown
            VirtualRecord record = e.Row.Item as VirtualRecord;
            // Runs after the write, so the data read again already holds the new value.
            record.VirtualRecordset.Refresh();
        }
    }
}
