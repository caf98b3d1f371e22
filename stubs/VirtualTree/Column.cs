// Stands in for the tree control's Column and its collection. Only the members the samples call.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// How a column's width follows its content
    /// </summary>
    public enum ColumnAutoSizePolicy
    {
        Manual,
        Content,
        AutoIncrease,
        ExpandAndShrink,
        Full,
        FillWidth
    }

    /// <summary>
    /// A column of the tree
    /// </summary>
    public class Column
    {
        private int _width = 100;
        private bool _active = true;
        private bool _movable = true;
        private bool _hidable = true;
        private bool _sortable = true;
        private bool _resizable = true;
        private readonly Style _cellStyle = new Style();

        public string Name { get; set; }
        public string Caption { get; set; }
        public string DataField { get; set; }
        public bool Movable { get { return _movable; } set { _movable = value; } }
        public bool Hidable { get { return _hidable; } set { _hidable = value; } }
        public ColumnAutoSizePolicy AutoSizePolicy { get; set; }
        public bool Pinned { get; set; }

        /// <summary>
        /// If true a click on the header sorts the rows by the column
        /// </summary>
        public bool Sortable { get { return _sortable; } set { _sortable = value; } }

        /// <summary>
        /// If true the header's edge can be dragged to set the width
        /// </summary>
        public bool Resizable { get { return _resizable; } set { _resizable = value; } }

        public ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// The style of the column's cells: its HorzAlignment aligns their text
        /// </summary>
        public Style CellStyle
        {
            get { return _cellStyle; }
        }

        /// <summary>
        /// The width set for the column. A column whose AutoSizePolicy is not Manual is shown wide
        /// enough for the content of the rows on screen.
        /// </summary>
        public int Width { get { return _width; } set { _width = value; } }

        /// <summary>
        /// The column is never shown narrower than this
        /// </summary>
        public int MinWidth { get; set; }

        /// <summary>
        /// Only active columns are shown
        /// </summary>
        public bool Active { get { return _active; } set { _active = value; } }

        /// <summary>
        /// Where the column is drawn, set each time the tree lays out its columns
        /// </summary>
        internal int Left;
        internal int DisplayWidth;
    }

    /// <summary>
    /// The columns of a tree, in display order
    /// </summary>
    public class ColumnList : Collection<Column>
    {
    }
}
