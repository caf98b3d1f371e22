// Stands in for the tree control the samples are written against: a Control that shows a hierarchy of
// items in rows and columns, read through its events or its row bindings. Only the members the
// samples call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// A tree of rows with columns, which reads only the rows on screen from their lists
    /// </summary>
    public partial class VirtualTree : Control, ISupportInitialize
    {
        internal const int IndentWidth = 16;

        private readonly ColumnList _columns = new ColumnList();
        private readonly RowBindingList _rowBindings = new RowBindingList();
        private readonly CellEditorList _editors = new CellEditorList();
        private readonly VScrollBar _vScrollBar = new VScrollBar();
        private Dictionary<Row, RowWidget> _rowWidgets = new Dictionary<Row, RowWidget>();
        private object _dataSource;
        private Row _rootRow;
        private Row _selectedRow;
        private bool _showRootRow = true;
        private bool _showColumnHeaders = true;
        private int _headerHeight = 20;
        private int _rowHeight = 18;
        private Style _treeStyle;
        private Style _rowStyle;
        private Style _rowOddStyle;
        private Style _rowSelectedStyle;
        private Style _headerStyle;
        private Style _headerHotStyle;
        private Style _headerPressedStyle;
        private CellWidget _hotCellWidget;
        private string _searchText = String.Empty;
        private int _lastSearchKeyTime;

        public VirtualTree()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            AllowDrop = true;
            _vScrollBar.Dock = DockStyle.Right;
            _vScrollBar.Visible = false;
            _vScrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_vScrollBar);
            InitializeStyles();
        }

        #region Events

        public event GetChildrenHandler GetChildren;
        public event GetParentHandler GetParent;
        public event GetCellDataHandler GetCellData;
        public event GetRowDataHandler GetRowData;
        public event EventHandler SelectionChanged;
        public event TextSearchHandler TextSearch;

        #endregion

        #region Properties

        public ColumnList Columns
        {
            get { return _columns; }
        }

        public RowBindingList RowBindings
        {
            get { return _rowBindings; }
        }

        public CellEditorList Editors
        {
            get { return _editors; }
        }

        /// <summary>
        /// The item shown as the root row
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _rootRow = (value == null) ? null : new Row(this, null, value, 0);
                if (_rootRow != null)
                    _rootRow.Expanded = true;
                _selectedRow = null;
                UpdateRows();
            }
        }

        /// <summary>
        /// If false the root's children are shown as the top rows
        /// </summary>
        public bool ShowRootRow
        {
            get { return _showRootRow; }
            set
            {
                _showRootRow = value;
                UpdateRows();
            }
        }

        public bool ShowColumnHeaders
        {
            get { return _showColumnHeaders; }
            set
            {
                _showColumnHeaders = value;
                UpdateRows();
            }
        }

        public int HeaderHeight
        {
            get { return _headerHeight; }
            set
            {
                _headerHeight = value;
                UpdateRows();
            }
        }

        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                _rowHeight = value;
                UpdateRows();
            }
        }

        public SelectionMode SelectionMode { get; set; }
        public bool AllowMultiSelect { get; set; }
        public bool EnableDragSelect { get; set; }
        public Color LineColor { get; set; }
        public LineStyle LineStyle { get; set; }
        public StyleTemplate StyleTemplate { get; set; }
        public ImageDrawMode BackgroundImageMode { get; set; }
        public bool UseThemedHeaders { get; set; }

        /// <summary>
        /// If true the columns whose AutoSizePolicy is FillWidth take the width the others leave
        /// </summary>
        public bool AutoFitColumns { get; set; }

        /// <summary>
        /// If true, typed text selects the first row shown whose main cell starts with it
        /// </summary>
        public bool TextSearchEnabled { get; set; }

        /// <summary>
        /// The item of the selected row, or null
        /// </summary>
        public object SelectedItem
        {
            get { return (_selectedRow == null) ? null : _selectedRow.Item; }
        }

        public Style RowStyle
        {
            get { return _rowStyle; }
        }

        public Style RowOddStyle
        {
            get { return _rowOddStyle; }
        }

        public Style HeaderStyle
        {
            get { return _headerStyle; }
        }

        public Style HeaderHotStyle
        {
            get { return _headerHotStyle; }
        }

        public Style HeaderPressedStyle
        {
            get { return _headerPressedStyle; }
        }

        internal Style RowSelectedStyle
        {
            get { return _rowSelectedStyle; }
        }

        internal Row SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                if (value == _selectedRow) return;
                _selectedRow = value;
                Invalidate();
                if (SelectionChanged != null)
                    SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The columns shown, in order
        /// </summary>
        internal List<Column> ActiveColumns
        {
            get
            {
                List<Column> columns = new List<Column>();
                foreach (Column column in _columns)
                {
                    if (column.Active) columns.Add(column);
                }
                return columns;
            }
        }

        /// <summary>
        /// The column holding the glyphs and icons: the first shown
        /// </summary>
        internal Column MainColumn
        {
            get
            {
                List<Column> columns = ActiveColumns;
                return (columns.Count == 0) ? null : columns[0];
            }
        }

        #endregion

        #region Rows

        /// <summary>
        /// Get the children list of a row: from the GetChildren event where it has a handler,
        /// otherwise from the row's binding
        /// </summary>
        protected internal virtual IList GetChildrenForRow(Row row)
        {
            if (GetChildren != null)
            {
                GetChildrenEventArgs e = new GetChildrenEventArgs(row);
                GetChildren(this, e);
                return e.Children;
            }
            return (row.Binding == null) ? null : row.Binding.GetChildren(row);
        }

        /// <summary>
        /// Fill in the data for a row: through the GetRowData event where it has a handler,
        /// otherwise from the row's binding
        /// </summary>
        protected internal virtual void OnGetRowData(Row row, RowData rowData)
        {
            if (GetRowData != null)
            {
                GetRowData(this, new GetRowDataEventArgs(row, rowData));
            }
            else if (row.Binding != null)
            {
                row.Binding.GetRowData(row, rowData);
            }
        }

        internal RowData GetRowDataForRow(Row row)
        {
            RowData rowData = new RowData();
            OnGetRowData(row, rowData);
            return rowData;
        }

        /// <summary>
        /// Get the data of a cell: through the GetCellData event where it has a handler, otherwise
        /// from the row's binding
        /// </summary>
        internal CellData GetCellDataForRow(Row row, Column column)
        {
            CellData cellData = new CellData();
            if (GetCellData != null)
            {
                GetCellData(this, new GetCellDataEventArgs(row, column, cellData));
            }
            else if (row.Binding != null)
            {
                row.Binding.GetCellData(row, column, cellData);
            }
            return cellData;
        }

        /// <summary>
        /// Get the first row binding for the row's item: by its type's name, or by the ITypedList
        /// name of the list holding it
        /// </summary>
        public RowBinding GetBindingForRow(Row row)
        {
            ITypedList list = (row.ParentRow == null) ? null : row.ParentRow.ChildList as ITypedList;
            return GetBindingForItem(row.Item, (list == null) ? null : list.GetListName(null));
        }

        private RowBinding GetBindingForItem(object item, string listName)
        {
            foreach (RowBinding binding in _rowBindings)
            {
                if (binding.BindsTo(item, listName)) return binding;
            }
            return null;
        }

        /// <summary>
        /// Get the parent of an item: through the GetParent event where it has a handler, otherwise
        /// from its binding's ParentProperty
        /// </summary>
        private object GetParentOfItem(object item)
        {
            if (GetParent != null)
            {
                GetParentEventArgs e = new GetParentEventArgs(item);
                GetParent(this, e);
                return e.Parent;
            }
            RowBinding binding = GetBindingForItem(item, null);
            return (binding == null) ? null : binding.GetParent(item);
        }

        /// <summary>
        /// Find the row of an item, expanding the rows above it
        /// </summary>
        /// <returns>The row, or null if the item is not in the tree</returns>
        public Row FindRow(object item)
        {
            if (_rootRow == null) return null;
            ArrayList path = new ArrayList();
            for (object pathItem = item; pathItem != null && !pathItem.Equals(_dataSource); pathItem = GetParentOfItem(pathItem))
            {
                path.Insert(0, pathItem);
            }
            Row row = _rootRow;
            foreach (object pathItem in path)
            {
                row.Expanded = true;
                int index = (row.ChildList == null) ? -1 : row.ChildList.IndexOf(pathItem);
                if (index < 0) return null;
                row = row.ChildRow(index);
            }
            UpdateRows();
            return row;
        }

        /// <summary>
        /// The number of rows that can be shown by scrolling
        /// </summary>
        internal int VisibleRowCount
        {
            get
            {
                if (_rootRow == null) return 0;
                return (_showRootRow ? 1 : 0) + _rootRow.VisibleCount;
            }
        }

        /// <summary>
        /// The row at the given position among those that can be shown
        /// </summary>
        internal Row RowAt(int index)
        {
            if (_showRootRow)
            {
                if (index == 0) return _rootRow;
                index--;
            }
            return _rootRow.VisibleRow(index);
        }

        /// <summary>
        /// The position of a row among those that can be shown
        /// </summary>
        internal int IndexOfRow(Row row)
        {
            if (row.ParentRow == null) return _showRootRow ? 0 : -1;
            return IndexOfRow(row.ParentRow) + 1 + row.ParentRow.RowsBefore(row);
        }

        /// <summary>
        /// Expand or collapse a row; collapsing a row that holds the selection selects it
        /// </summary>
        internal void SetExpanded(Row row, bool expanded)
        {
            if (!expanded && _selectedRow != null && _selectedRow != row && _selectedRow.IsWithin(row))
                SelectedRow = row;
            row.Expanded = expanded;
            UpdateRows();
        }

        #endregion

        #region Styles

        /// <summary>
        /// Create the styles of the tree. Called once while the tree is constructed.
        /// </summary>
        protected virtual void InitializeStyles()
        {
            _treeStyle = new Style();
            _treeStyle.Font = Font;
            _treeStyle.ForeColor = SystemColors.WindowText;
            _treeStyle.BackColor = SystemColors.Window;
            _rowStyle = new Style(_treeStyle);
            _rowOddStyle = new Style(_rowStyle);
            _rowSelectedStyle = new Style(_rowStyle);
            _rowSelectedStyle.BackColor = SystemColors.Highlight;
            _rowSelectedStyle.ForeColor = SystemColors.HighlightText;
            Style header = new Style(_treeStyle);
            header.BackColor = SystemColors.Control;
            header.ForeColor = SystemColors.ControlText;
            _headerStyle = new Style(header);
            _headerHotStyle = new Style(_headerStyle);
            _headerPressedStyle = new Style(_headerStyle);
            foreach (Style style in new Style[] { _rowStyle, _rowOddStyle, _headerStyle })
            {
                style.PropertyChanged += new PropertyChangedEventHandler(OnRowStyleChanged);
            }
        }

        /// <summary>
        /// Repaint the tree when a style it draws with changes
        /// </summary>
        protected virtual void OnRowStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _treeStyle.Font = Font;
            UpdateRows();
        }

        #endregion

        #region Painting

        /// <summary>
        /// Create the widget that draws a cell
        /// </summary>
        protected internal virtual CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            return new CellWidget(rowWidget, column);
        }

        private int RowsTop
        {
            get { return _showColumnHeaders ? _headerHeight : 0; }
        }

        private int FirstRowIndex
        {
            get { return _vScrollBar.Visible ? _vScrollBar.Value : 0; }
        }

        /// <summary>
        /// The number of rows that fit wholly in the tree
        /// </summary>
        private int RowsPerPage
        {
            get { return Math.Max(1, (ClientSize.Height - RowsTop) / _rowHeight); }
        }

        /// <summary>
        /// The width of the rows: the tree's less its scroll bar's
        /// </summary>
        private int RowsWidth
        {
            get { return ClientSize.Width - (_vScrollBar.Visible ? _vScrollBar.Width : 0); }
        }

        /// <summary>
        /// Lay out the rows again after they, the data or the size change
        /// </summary>
        internal void UpdateRows()
        {
            int count = VisibleRowCount;
            _vScrollBar.Visible = count > RowsPerPage;
            _vScrollBar.Maximum = Math.Max(0, count - 1);
            _vScrollBar.LargeChange = RowsPerPage;
            _vScrollBar.Value = Math.Min(_vScrollBar.Value, Math.Max(0, count - RowsPerPage));
            Invalidate();
        }

        /// <summary>
        /// The widgets of the rows on screen, keeping the widgets of rows that stay on screen
        /// </summary>
        internal List<RowWidget> GetRowWidgets()
        {
            Dictionary<Row, RowWidget> widgets = new Dictionary<Row, RowWidget>();
            List<RowWidget> result = new List<RowWidget>();
            int width = RowsWidth;
            int count = VisibleRowCount;
            for (int index = FirstRowIndex, y = RowsTop; index < count && y < ClientSize.Height; index++, y += _rowHeight)
            {
                Row row = RowAt(index);
                RowWidget widget;
                if (!_rowWidgets.TryGetValue(row, out widget))
                    widget = new RowWidget(this, row);
                widget.Index = index;
                widget.Bounds = new Rectangle(0, y, width, _rowHeight);
                widgets[row] = widget;
                result.Add(widget);
            }
            _rowWidgets = widgets;
            return result;
        }

        /// <summary>
        /// Set where each shown column is drawn. Columns that size to their content are made wide
        /// enough for the rows on screen; with AutoFitColumns a FillWidth column takes the width left.
        /// </summary>
        private void LayoutColumns(Graphics graphics, List<RowWidget> rowWidgets)
        {
            Rectangle rows = new Rectangle(0, 0, RowsWidth, 1);
            List<Column> columns = ActiveColumns;
            int left = 0;
            foreach (Column column in columns)
            {
                column.DisplayWidth = Math.Max(column.Width, column.MinWidth);
                if (column.AutoSizePolicy != ColumnAutoSizePolicy.Manual && column.AutoSizePolicy != ColumnAutoSizePolicy.FillWidth)
                {
                    foreach (RowWidget rowWidget in rowWidgets)
                    {
                        column.DisplayWidth = Math.Max(column.DisplayWidth, rowWidget.GetCellWidget(column).GetPreferredWidth(graphics));
                    }
                }
                left += column.DisplayWidth;
            }
            Column fill = columns.Find(column => column.AutoSizePolicy == ColumnAutoSizePolicy.FillWidth);
            if (AutoFitColumns && fill != null && left < rows.Width)
                fill.DisplayWidth += rows.Width - left;
            left = 0;
            foreach (Column column in columns)
            {
                column.Left = Mirror(new Rectangle(left, 0, column.DisplayWidth, 1), rows).Left;
                left += column.DisplayWidth;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            using (Brush brush = new SolidBrush(_rowStyle.BackColor))
            {
                graphics.FillRectangle(brush, ClientRectangle);
            }
            if (MainColumn == null) return;
            List<RowWidget> rowWidgets = GetRowWidgets();
            LayoutColumns(graphics, rowWidgets);
            foreach (RowWidget rowWidget in rowWidgets)
            {
                rowWidget.Paint(graphics);
            }
            PaintDropMark(graphics, rowWidgets);
            if (_showColumnHeaders)
                PaintHeaders(graphics);
            base.OnPaint(e);
        }

        /// <summary>
        /// True where the tree is laid out right to left, mirrored
        /// </summary>
        private bool Mirrored
        {
            get { return RightToLeft == RightToLeft.Yes; }
        }

        /// <summary>
        /// Mirror a rectangle placed from the left within another, where the tree is laid out
        /// right to left
        /// </summary>
        internal Rectangle Mirror(Rectangle bounds, Rectangle within)
        {
            if (Mirrored)
                bounds.X = within.Left + within.Right - bounds.Right;
            return bounds;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            Invalidate();
        }

        /// <summary>
        /// Draw text on one line, centred vertically, in the style's font, colour and alignment
        /// </summary>
        internal void DrawText(Graphics graphics, string text, Style style, Rectangle bounds, StringAlignment alignment)
        {
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush brush = new SolidBrush(style.ForeColor))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = alignment;
                format.Trimming = StringTrimming.EllipsisCharacter;
                if (Mirrored)
                    format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                graphics.DrawString(text, style.Font, brush, bounds, format);
                if (style.Font.Underline)
                {
                    // Mono's GDI+ leaves the underline out, so it is drawn here
                    SizeF size = graphics.MeasureString(text, style.Font);
                    int width = Math.Min(bounds.Width, (int)size.Width);
                    int side = Mirrored ? 2 - (int)alignment : (int)alignment;
                    int left = bounds.Left + (bounds.Width - width) * side / 2;
                    int y = bounds.Top + (bounds.Height + (int)size.Height) / 2 - 2;
                    using (Pen pen = new Pen(style.ForeColor))
                    {
                        graphics.DrawLine(pen, left + 2, y, left + width - 2, y);
                    }
                }
            }
        }

        #endregion

        #region Mouse and keyboard

        /// <summary>
        /// The widget of the row on screen at the given point, or null
        /// </summary>
        internal RowWidget RowWidgetAt(Point point)
        {
            foreach (RowWidget rowWidget in GetRowWidgets())
            {
                if (rowWidget.Bounds.Contains(point)) return rowWidget;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (HeaderMouseDown(e)) return;
            RowWidget rowWidget = RowWidgetAt(e.Location);
            if (rowWidget == null) return;
            StartDrag(rowWidget.Row, e);
            CellWidget cellWidget = rowWidget.CellWidgetAt(e.Location);
            if (rowWidget.GlyphBounds.Contains(e.Location) && rowWidget.Row.Expandable)
                SetExpanded(rowWidget.Row, !rowWidget.Row.Expanded);
            else if (rowWidget.Row != _selectedRow || cellWidget == null || !EditCell(rowWidget.Row, cellWidget.Column))
                SelectedRow = rowWidget.Row;
        }

        /// <summary>
        /// Tell the cells as the mouse moves into and out of them
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (HeaderMouseMove(e)) return;
            DragRowIfMoved(e);
            RowWidget rowWidget = RowWidgetAt(e.Location);
            SetHotCellWidget((rowWidget == null) ? null : rowWidget.CellWidgetAt(e.Location), e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHotCellWidget(null, null);
        }

        private void SetHotCellWidget(CellWidget cellWidget, MouseEventArgs e)
        {
            if (cellWidget == _hotCellWidget) return;
            if (_hotCellWidget != null)
                _hotCellWidget.OnMouseLeave(EventArgs.Empty);
            _hotCellWidget = cellWidget;
            if (cellWidget != null)
                cellWidget.OnMouseEnter(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_vScrollBar.Visible)
                _vScrollBar.Value = Math.Max(0, Math.Min(_vScrollBar.Maximum - RowsPerPage + 1, _vScrollBar.Value - Math.Sign(e.Delta) * 3));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (_rootRow == null) return;
            Row row = _selectedRow;
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    int index = (row == null) ? 0 : IndexOfRow(row) + ((e.KeyCode == Keys.Up) ? -1 : 1);
                    if (index >= 0 && index < VisibleRowCount)
                    {
                        SelectedRow = RowAt(index);
                        EnsureVisible(index);
                    }
                    break;
                case Keys.Right:
                case Keys.Add:
                case Keys.Oemplus:
                    if (row != null && row.Expandable) SetExpanded(row, true);
                    break;
                case Keys.Left:
                case Keys.Subtract:
                case Keys.OemMinus:
                    if (row != null) SetExpanded(row, false);
                    break;
                case Keys.F2:
                    if (row != null) ActiveColumns.Find(column => EditCell(row, column));
                    break;
            }
        }

        /// <summary>
        /// Search for the text typed in quick succession: raise TextSearch with the first row shown
        /// whose main cell text starts with it, then select the row the event gives
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!TextSearchEnabled || _rootRow == null || Char.IsControl(e.KeyChar)) return;
            if (Environment.TickCount - _lastSearchKeyTime > 1000)
                _searchText = String.Empty;
            _searchText += e.KeyChar;
            Row found = null;
            int count = VisibleRowCount;
            for (int index = 0; index < count && found == null; index++)
            {
                Row row = RowAt(index);
                if (GetCellDataForRow(row, MainColumn).Text.StartsWith(_searchText, StringComparison.CurrentCultureIgnoreCase))
                    found = row;
            }
            TextSearchEventArgs args = new TextSearchEventArgs(_searchText, found);
            if (TextSearch != null)
                TextSearch(this, args);
            if (args.Row != null)
            {
                SelectedRow = args.Row;
                EnsureVisible(IndexOfRow(args.Row));
            }
            // the next character continues the text if it comes soon after this search ends
            _lastSearchKeyTime = Environment.TickCount;
            e.Handled = true;
        }

        /// <summary>
        /// Scroll so that the row at the given position is wholly on screen
        /// </summary>
        internal void EnsureVisible(int index)
        {
            if (!_vScrollBar.Visible) return;
            if (index < _vScrollBar.Value)
                _vScrollBar.Value = index;
            else if (index >= _vScrollBar.Value + RowsPerPage)
                _vScrollBar.Value = index - RowsPerPage + 1;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateRows();
        }

        #endregion

        #region ISupportInitialize

        // The tree reads its settings as it draws, so initialisation needs no batching.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
    }
}
