// Stands in for the tree control's events, their arguments and its enumerations. Only the members
// the samples call.
using System;
using System.Collections;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// How rows are selected
    /// </summary>
    public enum SelectionMode
    {
        MultiRow,
        MainCellText,
        SingleCell,
        MultiSelect,
        One
    }

    /// <summary>
    /// The lines drawn between rows and columns
    /// </summary>
    public enum LineStyle
    {
        None,
        VertLine
    }

    /// <summary>
    /// The set of default styles the tree starts from
    /// </summary>
    public enum StyleTemplate
    {
        Default,
        Windows
    }

    /// <summary>
    /// When a row shows the expand glyph
    /// </summary>
    public enum RowChildPolicy
    {
        /// <summary>When its children list is not empty</summary>
        Auto,
        /// <summary>Always, without reading its children until it is expanded</summary>
        AlwaysExpandable
    }

    public delegate void GetChildrenHandler(object sender, GetChildrenEventArgs e);
    public delegate void GetParentHandler(object sender, GetParentEventArgs e);
    public delegate void GetCellDataHandler(object sender, GetCellDataEventArgs e);
    public delegate void GetRowDataHandler(object sender, GetRowDataEventArgs e);
    public delegate void TextSearchHandler(object sender, TextSearchEventArgs e);
    public delegate void SetCellValueHandler(object sender, SetCellValueEventArgs e);

    /// <summary>
    /// Asks for the children list of a row
    /// </summary>
    public class GetChildrenEventArgs : EventArgs
    {
        private readonly Row _row;

        public GetChildrenEventArgs(Row row)
        {
            _row = row;
        }

        public Row Row { get { return _row; } }
        public IList Children { get; set; }
    }

    /// <summary>
    /// Asks for the parent of an item (null: a child of the root)
    /// </summary>
    public class GetParentEventArgs : EventArgs
    {
        private readonly object _item;

        public GetParentEventArgs(object item)
        {
            _item = item;
        }

        public object Item { get { return _item; } }
        public object Parent { get; set; }
    }

    /// <summary>
    /// Asks for the data shown in a cell
    /// </summary>
    public class GetCellDataEventArgs : EventArgs
    {
        private readonly Row _row;
        private readonly Column _column;
        private readonly CellData _cellData;

        public GetCellDataEventArgs(Row row, Column column, CellData cellData)
        {
            _row = row;
            _column = column;
            _cellData = cellData;
        }

        public Row Row { get { return _row; } }
        public Column Column { get { return _column; } }
        public CellData CellData { get { return _cellData; } }
    }

    /// <summary>
    /// Asks for the data shown for a row as a whole, such as its icon
    /// </summary>
    public class GetRowDataEventArgs : EventArgs
    {
        private readonly Row _row;
        private readonly RowData _rowData;

        public GetRowDataEventArgs(Row row, RowData rowData)
        {
            _row = row;
            _rowData = rowData;
        }

        public Row Row { get { return _row; } }
        public RowData RowData { get { return _rowData; } }
    }

    /// <summary>
    /// Tells of text typed into the tree, with the row the tree found for it; a handler may give
    /// another row
    /// </summary>
    public class TextSearchEventArgs : EventArgs
    {
        private readonly string _text;

        public TextSearchEventArgs(string text, Row row)
        {
            _text = text;
            Row = row;
        }

        public string Text { get { return _text; } }
        public Row Row { get; set; }
    }

    /// <summary>
    /// Asks for a value edited in a cell to be stored
    /// </summary>
    public class SetCellValueEventArgs : EventArgs
    {
        private readonly Row _row;
        private readonly Column _column;
        private readonly object _oldValue;
        private readonly object _newValue;

        public SetCellValueEventArgs(Row row, Column column, object oldValue, object newValue)
        {
            _row = row;
            _column = column;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        public Row Row { get { return _row; } }
        public Column Column { get { return _column; } }
        public object OldValue { get { return _oldValue; } }
        public object NewValue { get { return _newValue; } }
    }
}
