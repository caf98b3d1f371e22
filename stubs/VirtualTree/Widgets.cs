// Stands in for the tree control's RowWidget and CellWidget, which draw the rows and cells on screen.
// Only the members the samples call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// Draws a row on screen and holds the widgets of its cells
    /// </summary>
    public class RowWidget
    {
        private readonly VirtualTree _tree;
        private readonly Row _row;
        private readonly Dictionary<Column, CellWidget> _cellWidgets = new Dictionary<Column, CellWidget>();

        /// <summary>
        /// Where the row is drawn and its position among the rows shown, set before each paint
        /// </summary>
        internal Rectangle Bounds;
        internal int Index;

        internal RowWidget(VirtualTree tree, Row row)
        {
            _tree = tree;
            _row = row;
        }

        public VirtualTree Tree
        {
            get { return _tree; }
        }

        public Row Row
        {
            get { return _row; }
        }

        internal bool Selected
        {
            get { return _tree.SelectedRow == _row; }
        }

        /// <summary>
        /// The style of the row: odd rows have their own
        /// </summary>
        internal Style RowStyle
        {
            get { return (Index % 2 == 1) ? _tree.RowOddStyle : _tree.RowStyle; }
        }

        /// <summary>
        /// The space left of the glyph in the main column
        /// </summary>
        internal int Indent
        {
            get { return (_row.Level - (_tree.ShowRootRow ? 0 : 1)) * VirtualTree.IndentWidth; }
        }

        /// <summary>
        /// Where the expand glyph is drawn and clicked
        /// </summary>
        internal Rectangle GlyphBounds
        {
            get
            {
                Rectangle main = GetCellWidget(_tree.MainColumn).Bounds;
                return _tree.Mirror(new Rectangle(main.Left + Indent, main.Top, VirtualTree.IndentWidth, main.Height), main);
            }
        }

        internal CellWidget GetCellWidget(Column column)
        {
            CellWidget widget;
            if (!_cellWidgets.TryGetValue(column, out widget))
            {
                widget = _tree.CreateCellWidget(this, column);
                _cellWidgets[column] = widget;
            }
            return widget;
        }

        /// <summary>
        /// The widget of the cell at the given point, or null
        /// </summary>
        internal CellWidget CellWidgetAt(Point point)
        {
            foreach (Column column in _tree.ActiveColumns)
            {
                CellWidget widget = GetCellWidget(column);
                if (widget.Bounds.Contains(point)) return widget;
            }
            return null;
        }

        internal void Paint(Graphics graphics)
        {
            Style style = Selected ? _tree.RowSelectedStyle : RowStyle;
            using (Brush brush = new SolidBrush(style.BackColor))
            {
                graphics.FillRectangle(brush, Bounds);
            }
            foreach (Column column in _tree.ActiveColumns)
            {
                GetCellWidget(column).Paint(graphics);
            }
        }
    }

    /// <summary>
    /// Draws a cell on screen
    /// </summary>
    public class CellWidget
    {
        private readonly RowWidget _rowWidget;
        private readonly Column _column;

        public CellWidget(RowWidget rowWidget, Column column)
        {
            _rowWidget = rowWidget;
            _column = column;
        }

        public VirtualTree Tree
        {
            get { return _rowWidget.Tree; }
        }

        internal Column Column
        {
            get { return _column; }
        }

        internal Rectangle Bounds
        {
            get { return new Rectangle(_column.Left, _rowWidget.Bounds.Top, _column.DisplayWidth, _rowWidget.Bounds.Height); }
        }

        /// <summary>
        /// The style the cell is drawn with while its row is not selected
        /// </summary>
        public virtual Style GetUnselectedStyle()
        {
            return _rowWidget.RowStyle;
        }

        /// <summary>
        /// Called when the mouse moves into the cell
        /// </summary>
        public virtual void OnMouseEnter(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Called when the mouse leaves the cell
        /// </summary>
        public virtual void OnMouseLeave(EventArgs e)
        {
        }

        /// <summary>
        /// Repaint the cell
        /// </summary>
        public void Invalidate()
        {
            Tree.Invalidate(Bounds);
        }

        /// <summary>
        /// The width the cell needs to show all its content
        /// </summary>
        internal int GetPreferredWidth(Graphics graphics)
        {
            string text = Tree.GetCellDataForRow(_rowWidget.Row, _column).Text;
            int width = (int)graphics.MeasureString(text, GetUnselectedStyle().Font).Width + 4;
            return (_column == Tree.MainColumn) ? width + ContentLeft : width;
        }

        /// <summary>
        /// Paint the cell. Its parts are placed from the left, then mirrored where the tree is laid
        /// out right to left.
        /// </summary>
        internal void Paint(Graphics graphics)
        {
            bool selected = _rowWidget.Selected;
            Style style = selected ? Tree.RowSelectedStyle : GetUnselectedStyle();
            Rectangle cell = Bounds;
            if (!selected)
            {
                using (Brush brush = new SolidBrush(style.BackColor))
                {
                    graphics.FillRectangle(brush, cell);
                }
            }
            Rectangle content = cell;
            if (_column == Tree.MainColumn)
            {
                PaintGlyphAndIcon(graphics, style, cell);
                content.X += ContentLeft;
                content.Width -= ContentLeft;
            }
            CellData data = Tree.GetCellDataForRow(_rowWidget.Row, _column);
            UITypeEditor editor = data.PreviewEditor;
            if (editor != null)
            {
                int previewWidth = PaintPreview(graphics, style, Tree.Mirror(content, cell), data, editor);
                if (!data.Binding.ShowText) return;
                content.X += previewWidth;
                content.Width -= previewWidth;
            }
            Tree.DrawText(graphics, data.Text, style, Tree.Mirror(content, cell), _column.CellStyle.HorzAlignment);
        }

        /// <summary>
        /// Paint the value through its editor, inside the binding's padding
        /// </summary>
        /// <returns>The width the preview takes from the cell's content</returns>
        private int PaintPreview(Graphics graphics, Style style, Rectangle bounds, CellData data, UITypeEditor editor)
        {
            ObjectCellBinding binding = data.Binding;
            Padding padding = binding.Style.Padding;
            Rectangle area = new Rectangle(bounds.X + padding.Left, bounds.Y + padding.Top,
                bounds.Width - padding.Horizontal, bounds.Height - padding.Vertical);
            Rectangle preview = area;
            if (!binding.PreviewSize.IsEmpty)
            {
                preview = Tree.Mirror(new Rectangle(area.X + 1, area.Y + (area.Height - binding.PreviewSize.Height) / 2,
                    binding.PreviewSize.Width, binding.PreviewSize.Height), area);
            }
            editor.PaintValue(new PaintValueEventArgs(null, data.Value, graphics, preview));
            if (binding.DrawPreviewBorder)
            {
                using (Pen pen = new Pen(style.ForeColor))
                {
                    graphics.DrawRectangle(pen, preview.X, preview.Y, preview.Width - 1, preview.Height - 1);
                }
            }
            return padding.Left + preview.Width + 3;
        }

        /// <summary>
        /// Where the text starts in the main column: after the indent, the glyph and the icon
        /// </summary>
        private int ContentLeft
        {
            get { return _rowWidget.Indent + VirtualTree.IndentWidth + 18; }
        }

        private void PaintGlyphAndIcon(Graphics graphics, Style style, Rectangle cell)
        {
            Row row = _rowWidget.Row;
            Rectangle glyph = _rowWidget.GlyphBounds;
            if (row.Expandable)
            {
                Rectangle box = new Rectangle(glyph.Left + 3, glyph.Top + (glyph.Height - 9) / 2, 8, 8);
                using (Pen pen = new Pen(style.ForeColor))
                {
                    graphics.DrawRectangle(pen, box);
                    graphics.DrawLine(pen, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                    if (!row.Expanded)
                        graphics.DrawLine(pen, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                }
            }
            RowData data = Tree.GetRowDataForRow(row);
            Rectangle iconBounds = Tree.Mirror(new Rectangle(cell.Left + _rowWidget.Indent + VirtualTree.IndentWidth,
                glyph.Top + (glyph.Height - 16) / 2, 16, 16), cell);
            Icon icon = (row.Expanded && data.ExpandedIcon != null) ? data.ExpandedIcon : data.Icon;
            Image image = (row.Expanded && data.ExpandedImage != null) ? data.ExpandedImage : data.Image;
            if (icon != null)
                graphics.DrawIcon(icon, iconBounds);
            else if (image != null)
                graphics.DrawImage(image, iconBounds);
        }
    }
}
