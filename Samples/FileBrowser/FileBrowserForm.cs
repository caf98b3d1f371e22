/*
 * Shows, in a file list, the contents of the directory selected in a folder tree beside it. A
 * change in the tree selection only restarts a short timer, and the list is repointed when the
 * timer fires, so moving quickly through folders loads just the last one. The list's layout is
 * read from an XML settings file at construction and written back on close. F12 mirrors the whole
 * layout between left and right.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.FolderTree;

namespace Infralution.Controls.VirtualTree.Samples.FileBrowser
{
    public partial class FileBrowserForm : Form
    {
        public FileBrowserForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the file list that the saved layout
            // is read into.
            LoadUserSettings();
        }
        /// <summary>
        /// Get the path of the settings file
        /// </summary>
        protected string SettingsFile()
        {
            // Builds the path in steps: the per-user application data folder, then a fixed
            // subfolder that is created here if missing, then the file name. Callers therefore get
            // a path whose folder exists.
            String settingsDir = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            settingsDir += Path.DirectorySeparatorChar + "Infralution";
            if (!Directory.Exists(settingsDir))
            {
                Directory.CreateDirectory(settingsDir);
            }
            settingsDir +=
                Path.DirectorySeparatorChar + "FileBrowserSettings.xml";
            return settingsDir;
        }

        /// <summary>
        /// Save user settings to a file
        /// </summary>
        private void SaveUserSettings()
        {
            XmlTextWriter writer =
                new XmlTextWriter(SettingsFile(), System.Text.Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            try
            {
                // The file list writes its own state under a root element with this name, and
                // LoadUserSettings later hands that element back to ReadXml.
                _fileList.WriteXml(writer, "FileBrowserSettings");
            }
            finally
            {
                writer.Close();
            }
        }
        /// <summary>
        /// Load user settings from a file
        /// </summary>
        private void LoadUserSettings()
        {
            string settingsFile = SettingsFile();
            if (File.Exists(settingsFile))
            {
                XmlTextReader reader =
                    new XmlTextReader(settingsFile);
                try
                {
                    reader.XmlResolver = null;
                    // Skips the XML declaration and whitespace so the reader is on the root
                    // element when ReadXml starts.
                    reader.MoveToContent();
                    _fileList.ReadXml(reader);
                }
                catch (XmlException)
                {
                    // A corrupt or truncated file leaves the default layout, and the next close
                    // writes the file again.
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            SaveUserSettings();
        }

        private void _folderTree_SelectionChanged(object sender, EventArgs e)
        {
            // force a slight delay before switching the list to help
            // with performance (allows user to scroll through multiple
            // folders without listing whole hierarchy)
            _selectionTimer.Enabled = false;
            // Turning the timer off and on restarts its 200 ms countdown. If three folders are
            // selected 100 ms apart, only the third is listed, 200 ms after it was chosen.
            _selectionTimer.Enabled = true;
        }

        private void _selectionTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped at once, so the list is rebuilt once per pause in selection.
            _selectionTimer.Enabled = false;
            object selectedItem = _folderTree.SelectedItem;
            if (selectedItem is DirectoryInfo)
            {
                _fileList.RootDirectory = selectedItem as DirectoryInfo;
            }
            else
            {
                // No selection, or a selected item that is not a directory, empties the list.
                _fileList.RootDirectory = null;
            }
        }

        protected override bool ProcessCmdKey(
            ref System.Windows.Forms.Message msg,
            System.Windows.Forms.Keys keyData)
        {
            if (keyData == System.Windows.Forms.Keys.F12 )
            {
                this.SuspendLayout();
                // Each press flips the text direction and moves the tree and splitter to the
                // matching side.
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    this.RightToLeft = RightToLeft.No;
                    _folderTree.Dock = DockStyle.Left;
                    _splitter.Dock = DockStyle.Left;
                }
                else
                {
                    this.RightToLeft = RightToLeft.Yes;
                    _folderTree.Dock = DockStyle.Right;
                    _splitter.Dock = DockStyle.Right;
                }
                this.ResumeLayout();
            }
            // The key is still passed on, so F12 is not consumed here.
            return base.ProcessCmdKey(ref msg, keyData);
        }
   }
}
