/*
 * Lists the folders and files directly inside one root directory as rows of a tree control, and
 * directory rows get their own contents the same way. Setting the root directory rebinds the
 * control. The control then asks GetChildrenForRow for each directory row's children and
 * OnGetRowData for each row's icons. Children are sorted by comparers that read the control's
 * current sort column at each comparison, so the order follows whichever column the user sorted.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using Infralution.Controls.VirtualTree;

namespace Infralution.Controls.VirtualTree.Samples.FileBrowser
{

    /// <summary>
    /// File list based on the Virtual Tree 
    /// </summary>
    public partial class FileList : Infralution.Controls.VirtualTree.VirtualTree
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FileList()
        {
            InitializeComponent();
        }

        DirectoryInfo _rootDirectory = null;

        /// <summary>
        /// The root directory to show files for
        /// </summary>
        public DirectoryInfo RootDirectory
        {
            get
            {
                return _rootDirectory;
            }
            set
            {
                // A null value leaves the control with no data source, and the setter does not
                // check that the directory exists.
                _rootDirectory = value;
                DataSource = _rootDirectory;
            }
        }

        /// <summary>
        /// Called to get the children for a row in the item tree
        /// </summary>
        protected override IList GetChildrenForRow(Row row)
        {
            // Returning null gives the row no children; file rows and directories that no longer
            // exist end here.
            if (!(row.Item is DirectoryInfo))
            {
                return null;
            }
            DirectoryInfo info = row.Item as DirectoryInfo;
            if (!info.Exists)
            {
                return null;
            }
            // list all directories then files - make sure we handle any 
            // security exceptions!
            try
            {
                ArrayList dirs = new ArrayList();
                try 
                {
                    // Each listing has its own catch, so a folder whose subfolders cannot be read
                    // still shows its files, and the reverse.
                    dirs.AddRange(info.GetDirectories());
                }
                catch (UnauthorizedAccessException)
                {
                    // ignore directories we have no access to
                }    
                           
                // sort as per requested sort column 
                dirs.Sort(new DirectoryInfoComparer(this));
                
                ArrayList files = new ArrayList();
                try
                {
                    files.AddRange(info.GetFiles());
                }
                catch (UnauthorizedAccessException)
                {
                    // ignore files we have no access to
                }
                files.Sort(new FileInfoComparer(this));
                // Only a descending sort on the Type column puts files ahead of folders; every
                // other sort keeps folders first. Neither comparer has a Type branch, so within
                // each group that sort falls back to names, here in descending order.
                if (SortColumn == _typeColumn 
                    && _typeColumn.SortDirection == ListSortDirection.Descending)
                {
                    files.AddRange(dirs);
                    return files;
                }
                else 
                {
                    dirs.AddRange(files);
                    return dirs;
                }
            }
            catch 
            {
                // Any other failure while listing or sorting leaves the row with no children
                // instead of escaping into the control.
                return null;
            }
        }

        /// <summary>
        /// Returns row data for the row
        /// </summary>
        protected override void OnGetRowData(Row row, RowData rowData)
        {
            if (row.Item is FileInfo)
            {
                // Icons are looked up by full path at small size, so each file row can show an
                // icon for its own type.
                rowData.Icon = SystemIcon.GetFileIcon(
                    (row.Item as FileInfo).FullName, SystemIcon.IconSize.Small, false);
            }
            else if (row.Item is DirectoryInfo) 
            {
                rowData.Icon = SystemIcon.GetFolderIcon(
                    (row.Item as DirectoryInfo).FullName, SystemIcon.IconSize.Small, false);
                // Folders get a second icon, requested with the last argument true, for their
                // expanded state.
                rowData.ExpandedIcon = SystemIcon.GetFolderIcon(
                    (row.Item as DirectoryInfo).FullName, SystemIcon.IconSize.Small, true);
            }
        }

        #region Column sorting
        /// <summary>
        /// Implements comparer for sorting FileInfo by a given column 
        /// </summary>
        private class FileInfoComparer : IComparer
        {
            public FileInfoComparer(FileList fileList)
            {
                _fileList = fileList;
            }
            public int Compare(Object x, Object y)
            {
                FileInfo a = x as FileInfo;
                FileInfo b = y as FileInfo;
                int result = 0;
                // Read on each call rather than stored, so one comparer reflects the sort column
                // in effect when the sort runs.
                Column sortColumn = _fileList.SortColumn;
                if (sortColumn == _fileList._dateCreatedColumn)
                {
                    result = a.CreationTime.CompareTo(b.CreationTime);
                }
                else if (sortColumn == _fileList._dateModifiedColumn)
                {
                    result = a.LastWriteTime.CompareTo(b.LastWriteTime);
                }
                else if (sortColumn == _fileList._sizeColumn)
                {
                    // Sorts on the exact byte length, not the rounded KB text shown. Files of
                    // 1,536 and 1,999 bytes both display as 2 KB, but the 1,536-byte file still
                    // sorts first.
                    result = a.Length.CompareTo(b.Length);
                }
                else if (sortColumn == _fileList._attributesColumn)
                {
                    result = a.Attributes.CompareTo(b.Attributes);
                }
                else
                {
                    // The Type column, the Name column and no sort column all land here, so with
                    // nothing sorted the rows are in ascending name order.
                    result = a.Name.CompareTo(b.Name);
                }
                if ((sortColumn != null) 
                    && (sortColumn.SortDirection == ListSortDirection.Descending))
                {
                    // Descending order is made by negating the ascending result. With Name
                    // descending, "a.txt" against "b.txt" turns a negative result positive, so
                    // b.txt comes first.
                    result = -result;                
                }
                return result;
            }
            FileList _fileList;
        }

        /// <summary>
        /// Implements comparer for sorting DirectoryInfo by a given column 
        /// </summary>
        private class DirectoryInfoComparer : IComparer
        {
            public DirectoryInfoComparer(FileList fileList)
            {
                _fileList = fileList;
            }
            public int Compare(Object x, Object y)
            {
                DirectoryInfo a = x as DirectoryInfo;
                DirectoryInfo b = y as DirectoryInfo;
                int result = 0;
                Column sortColumn = _fileList.SortColumn;
                if (sortColumn == _fileList._dateCreatedColumn)
                {
                    result = a.CreationTime.CompareTo(b.CreationTime);
                }
                else if (sortColumn == _fileList._dateModifiedColumn)
                {
                    result = a.LastWriteTime.CompareTo(b.LastWriteTime);
                }
                else if (sortColumn == _fileList._attributesColumn)
                {
                    result = a.Attributes.CompareTo(b.Attributes);
                }
                else
                {
                    // With no size branch, sorting by Size orders folders by name, ascending or
                    // descending with the column.
                    result = a.Name.CompareTo(b.Name);
                }
                if ((sortColumn != null)
                    && (sortColumn.SortDirection == ListSortDirection.Descending))
                {
                    result = -result;
                }
                return result;
            }
            FileList _fileList;
        }
        #endregion
    }

}
