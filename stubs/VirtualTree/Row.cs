// Stands in for the tree control's Row, RowData and CellData. A row reads its children list only when
// it is drawn or expanded, and a child row only when it comes on screen, so lists of any length can
// be bound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// A row of the tree: an item and its place in the hierarchy
    /// </summary>
    public class Row
    {
        private readonly VirtualTree _tree;
        private readonly Row _parentRow;
        private readonly object _item;
        private int _childIndex;
        private IList _childList;
        private bool _childListRead;
        private bool _expanded;
        private RowBinding _binding;
        private bool _bindingFound;
        private Dictionary<int, Row> _childRows = new Dictionary<int, Row>();

        /// <summary>
        /// The child rows that are expanded, in order: only they add rows below their own
        /// </summary>
        private List<Row> _expandedChildRows = new List<Row>();

        internal Row(VirtualTree tree, Row parentRow, object item, int childIndex)
        {
            _tree = tree;
            _parentRow = parentRow;
            _item = item;
            _childIndex = childIndex;
        }

        /// <summary>
        /// The item the row shows
        /// </summary>
        public object Item
        {
            get { return _item; }
        }

        internal Row ParentRow
        {
            get { return _parentRow; }
        }

        /// <summary>
        /// The position of the item in its parent's children list
        /// </summary>
        internal int ChildIndex
        {
            get { return _childIndex; }
        }

        /// <summary>
        /// The depth of the row: 0 for the root row
        /// </summary>
        internal int Level
        {
            get { return (_parentRow == null) ? 0 : _parentRow.Level + 1; }
        }

        internal RowBinding Binding
        {
            get
            {
                if (!_bindingFound)
                {
                    _binding = _tree.GetBindingForRow(this);
                    _bindingFound = true;
                }
                return _binding;
            }
        }

        /// <summary>
        /// The list of the item's children, read from the tree the first time it is needed
        /// </summary>
        internal IList ChildList
        {
            get
            {
                if (!_childListRead)
                    SetChildList(_tree.ReadChildren(this));
                return _childList;
            }
        }

        internal int ChildCount
        {
            get { return (ChildList == null) ? 0 : ChildList.Count; }
        }

        /// <summary>
        /// True if the row shows the expand glyph
        /// </summary>
        internal bool Expandable
        {
            get
            {
                ObjectRowBinding binding = Binding as ObjectRowBinding;
                if (!_childListRead && binding != null && binding.ChildPolicy == RowChildPolicy.AlwaysExpandable)
                    return true;
                return ChildCount > 0;
            }
        }

        /// <summary>
        /// Expanding reads the children again; collapsing forgets them and their rows.
        /// </summary>
        internal bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (value == _expanded) return;
                _childRows.Clear();
                _expandedChildRows.Clear();
                SetChildList(null);
                _childListRead = false;
                _expanded = value && ChildCount > 0;
                if (_parentRow != null)
                    _parentRow.SetExpandedChildRows();
            }
        }

        /// <summary>
        /// The row of the child at the given position in the children list
        /// </summary>
        internal Row ChildRow(int index)
        {
            Row row;
            if (!_childRows.TryGetValue(index, out row))
            {
                row = new Row(_tree, this, ChildList[index], index);
                _childRows[index] = row;
            }
            return row;
        }

        /// <summary>
        /// Read the children list again after it changed. The rows of children that are expanded
        /// or selected are kept where their items are still in the list.
        /// </summary>
        internal void Reload()
        {
            SetChildList(_tree.ReadChildren(this));
            Dictionary<int, Row> childRows = new Dictionary<int, Row>();
            foreach (Row row in _childRows.Values)
            {
                if (!row._expanded && row != _tree.SelectedRow) continue;
                int index = (_childList == null) ? -1 : _childList.IndexOf(row.Item);
                if (index < 0 || childRows.ContainsKey(index)) continue;
                row._childIndex = index;
                childRows[index] = row;
            }
            _childRows = childRows;
            SetExpandedChildRows();
            _expanded = _expanded && ChildCount > 0;
        }

        /// <summary>
        /// Note which of the child rows are expanded
        /// </summary>
        private void SetExpandedChildRows()
        {
            List<Row> rows = new List<Row>();
            foreach (Row row in _childRows.Values)
            {
                if (row._expanded) rows.Add(row);
            }
            rows.Sort(delegate(Row a, Row b) { return a.ChildIndex.CompareTo(b.ChildIndex); });
            _expandedChildRows = rows;
        }

        /// <summary>
        /// Hold the children list; one that tells of its changes has the row read it again then
        /// </summary>
        private void SetChildList(IList list)
        {
            IBindingList bindingList = _childList as IBindingList;
            if (bindingList != null)
                bindingList.ListChanged -= OnChildListChanged;
            _childList = list;
            _childListRead = true;
            bindingList = list as IBindingList;
            if (bindingList != null)
                bindingList.ListChanged += OnChildListChanged;
        }

        private void OnChildListChanged(object sender, ListChangedEventArgs e)
        {
            Reload();
            _tree.UpdateRows();
        }

        /// <summary>
        /// The number of rows shown below this row: its children and theirs, while expanded
        /// </summary>
        internal int VisibleCount
        {
            get
            {
                if (!_expanded) return 0;
                int count = ChildCount;
                foreach (Row row in _expandedChildRows)
                {
                    count += row.VisibleCount;
                }
                return count;
            }
        }

        /// <summary>
        /// The row shown at the given position below this row
        /// </summary>
        internal Row VisibleRow(int index)
        {
            int before = 0;
            foreach (Row row in _expandedChildRows)
            {
                int position = row.ChildIndex + before;
                if (index < position) break;
                if (index == position) return row;
                if (index <= position + row.VisibleCount) return row.VisibleRow(index - position - 1);
                before += row.VisibleCount;
            }
            return ChildRow(index - before);
        }

        /// <summary>
        /// The number of rows shown between this row and the given child row
        /// </summary>
        internal int RowsBefore(Row childRow)
        {
            int count = childRow.ChildIndex;
            foreach (Row row in _expandedChildRows)
            {
                if (row.ChildIndex >= childRow.ChildIndex) break;
                count += row.VisibleCount;
            }
            return count;
        }

        /// <summary>
        /// True if this row is the given row or lies below it
        /// </summary>
        internal bool IsWithin(Row row)
        {
            return this == row || (_parentRow != null && _parentRow.IsWithin(row));
        }

        internal List<Row> ExpandedChildRows
        {
            get { return _expandedChildRows; }
        }
    }

    /// <summary>
    /// The data shown for a row as a whole
    /// </summary>
    public class RowData
    {
        public Icon Icon { get; set; }
        public Icon ExpandedIcon { get; set; }

        // the row binding's images, used where no icon is given
        internal Image Image;
        internal Image ExpandedImage;
    }

    /// <summary>
    /// The data shown in a cell
    /// </summary>
    public class CellData
    {
        public object Value { get; set; }

        // the cell binding and the property the value was read through, if any
        internal ObjectCellBinding Binding;
        internal PropertyDescriptor Property;

        internal string Text
        {
            get
            {
                if (Binding != null && Binding.Format != null) return String.Format(Binding.Format, Value);
                if (Property != null) return Property.Converter.ConvertToString(Value);
                return Convert.ToString(Value);
            }
        }

        /// <summary>
        /// The editor that paints a preview of the value, where the binding shows one and the
        /// property's UITypeEditor can paint
        /// </summary>
        internal UITypeEditor PreviewEditor
        {
            get
            {
                if (Binding == null || !Binding.ShowPreview || Property == null) return null;
                UITypeEditor editor = Property.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                return (editor != null && editor.GetPaintValueSupported()) ? editor : null;
            }
        }
    }
}
