using System;
using System.Collections;
using System.IO;

using Infralution.Controls.VirtualTree;

namespace Infralution.Controls.VirtualTree.Samples.FolderTree
{

    /// <summary>
    /// Folder tree based on the Virtual Tree: the computer, the root folders of its drives and
    /// their subfolders
    /// </summary>
    public class FolderTree : Infralution.Controls.VirtualTree.VirtualTree
    {
        private Column _nameColumn = new Column();

        /// <summary>
        /// Default constructor
        /// </summary>
        public FolderTree()
        {
            _nameColumn.Caption = "Name";
            _nameColumn.Name = "_nameColumn";
            _nameColumn.AutoSizePolicy = ColumnAutoSizePolicy.AutoIncrease;
            Columns.Add(_nameColumn);
            AddBinding(typeof(Computer));
            AddBinding(typeof(DirectoryInfo));
        }

        /// <summary>
        /// Show the Name of the items of the given type in the name column
        /// </summary>
        private void AddBinding(Type type)
        {
            ObjectRowBinding binding = new ObjectRowBinding();
            binding.TypeName = type.FullName;
            ObjectCellBinding cellBinding = new ObjectCellBinding();
            cellBinding.Column = _nameColumn;
            cellBinding.Field = "Name";
            binding.CellBindings.Add(cellBinding);
            RowBindings.Add(binding);
        }

        /// <summary>
        /// Called to get the children for a row in the folder tree: the drives of the computer,
        /// or the subfolders of a folder sorted by name
        /// </summary>
        protected override IList GetChildrenForRow(Row row)
        {
            if (row.Item is Computer)
            {
                return (row.Item as Computer).Drives;
            }
            DirectoryInfo info = row.Item as DirectoryInfo;
            if (info == null)
            {
                return null;
            }
            try
            {
                ArrayList dirs = new ArrayList(info.GetDirectories());
                dirs.Sort(new DirectoryNameComparer());
                return dirs;
            }
            catch (UnauthorizedAccessException)
            {
                // a folder we have no access to shows no subfolders
                return null;
            }
            catch (IOException)
            {
                // nor does one that can't be read
                return null;
            }
        }

        /// <summary>
        /// Returns row data for the row: the closed and open folder icons
        /// </summary>
        protected override void OnGetRowData(Row row, RowData rowData)
        {
            if (row.Item is DirectoryInfo)
            {
                rowData.Icon = SystemIcon.GetFolderIcon(
                    (row.Item as DirectoryInfo).FullName, SystemIcon.IconSize.Small, false);
                rowData.ExpandedIcon = SystemIcon.GetFolderIcon(
                    (row.Item as DirectoryInfo).FullName, SystemIcon.IconSize.Small, true);
            }
        }

        /// <summary>
        /// Orders folders by name
        /// </summary>
        private class DirectoryNameComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                return (x as DirectoryInfo).Name.CompareTo((y as DirectoryInfo).Name);
            }
        }
    }

}
