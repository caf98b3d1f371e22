// Stands in for the tree control's column headers: painting, sorting by a click on a header,
// resizing by dragging a header's edge, and keeping the columns' layout in XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Infralution.Controls.VirtualTree
{
    public partial class VirtualTree
    {
        private const int ResizeMargin = 4;
        private Column _sortColumn;
        private Column _resizeColumn;
        private int _resizeStartX;
        private int _resizeStartWidth;
        private Column _hotHeader;
        private Column _pressedHeader;

        /// <summary>
        /// The column the rows are sorted by. Setting it reads the children of the expanded rows
        /// again.
        /// </summary>
        public Column SortColumn
        {
            get { return _sortColumn; }
            set
            {
                _sortColumn = value;
                if (_rootRow != null)
                    ReloadExpanded(_rootRow);
                UpdateRows();
            }
        }

        private static void ReloadExpanded(Row row)
        {
            if (!row.Expanded) return;
            row.Reload();
            foreach (Row child in row.ExpandedChildRows)
            {
                ReloadExpanded(child);
            }
        }

        /// <summary>
        /// Get a row's children list, sorting it by the sort column where it is an IBindingList
        /// that can sort itself
        /// </summary>
        internal IList ReadChildren(Row row)
        {
            IList list = GetChildrenForRow(row);
            IBindingList bindingList = list as IBindingList;
            if (_sortColumn == null || bindingList == null || !bindingList.SupportsSorting || list.Count == 0) return list;
            ITypedList typedList = list as ITypedList;
            ObjectRowBinding binding = GetBindingForItem(list[0], (typedList == null) ? null : typedList.GetListName(null)) as ObjectRowBinding;
            ObjectCellBinding cellBinding = (binding == null) ? null : binding.GetCellBinding(_sortColumn);
            PropertyDescriptor property = (cellBinding == null || cellBinding.Field == null) ? null
                : ListBindingHelper.GetListItemProperties(list).Find(cellBinding.Field, false);
            if (property != null)
                bindingList.ApplySort(property, _sortColumn.SortDirection);
            return list;
        }

        private Column FindColumn(string name)
        {
            foreach (Column column in _columns)
            {
                if (column.Name == name) return column;
            }
            return null;
        }

        #region Mouse

        /// <summary>
        /// True if the point is on the column headers
        /// </summary>
        private bool InHeaders(Point point)
        {
            return _showColumnHeaders && point.Y < _headerHeight;
        }

        private Column HeaderAt(Point point)
        {
            if (!InHeaders(point)) return null;
            return ActiveColumns.Find(column => point.X >= column.Left && point.X < column.Left + column.DisplayWidth);
        }

        /// <summary>
        /// The resizable column whose header edge is at the point: its right edge, or its left edge
        /// where the tree is laid out right to left
        /// </summary>
        private Column ResizeEdgeAt(Point point)
        {
            if (!InHeaders(point)) return null;
            return ActiveColumns.Find(column => column.Resizable &&
                Math.Abs(point.X - (Mirrored ? column.Left : column.Left + column.DisplayWidth)) <= ResizeMargin);
        }

        private bool HeaderMouseDown(MouseEventArgs e)
        {
            if (!InHeaders(e.Location)) return false;
            _resizeColumn = ResizeEdgeAt(e.Location);
            _resizeStartX = e.X;
            _resizeStartWidth = (_resizeColumn == null) ? 0 : _resizeColumn.DisplayWidth;
            _pressedHeader = (_resizeColumn == null) ? HeaderAt(e.Location) : null;
            Invalidate();
            return true;
        }

        private bool HeaderMouseMove(MouseEventArgs e)
        {
            if (_resizeColumn != null)
            {
                int moved = Mirrored ? _resizeStartX - e.X : e.X - _resizeStartX;
                _resizeColumn.Width = Math.Max(_resizeColumn.MinWidth, _resizeStartWidth + moved);
                Invalidate();
                return true;
            }
            Cursor = (ResizeEdgeAt(e.Location) != null) ? Cursors.VSplit : Cursors.Default;
            Column hotHeader = HeaderAt(e.Location);
            if (hotHeader != _hotHeader)
            {
                _hotHeader = hotHeader;
                Invalidate();
            }
            return InHeaders(e.Location);
        }

        /// <summary>
        /// A click on a sortable header sorts by its column, or flips the sort direction of the
        /// sort column
        /// </summary>
        private void HeaderMouseUp(MouseEventArgs e)
        {
            Column pressed = _pressedHeader;
            _pressedHeader = null;
            _resizeColumn = null;
            if (pressed != null && pressed == HeaderAt(e.Location) && pressed.Sortable)
            {
                if (pressed == _sortColumn)
                {
                    pressed.SortDirection = (pressed.SortDirection == ListSortDirection.Ascending)
                        ? ListSortDirection.Descending : ListSortDirection.Ascending;
                }
                SortColumn = pressed;
            }
            Invalidate();
        }

        #endregion

        private void PaintHeaders(Graphics graphics)
        {
            using (Brush brush = new SolidBrush(_headerStyle.BackColor))
            {
                graphics.FillRectangle(brush, 0, 0, ClientSize.Width, _headerHeight);
            }
            foreach (Column column in ActiveColumns)
            {
                Style style = (column == _pressedHeader) ? _headerPressedStyle : ((column == _hotHeader) ? _headerHotStyle : _headerStyle);
                Rectangle bounds = new Rectangle(column.Left, 0, column.DisplayWidth, _headerHeight);
                if (style.GradientColor.IsEmpty)
                {
                    using (Brush brush = new SolidBrush(style.BackColor))
                    {
                        graphics.FillRectangle(brush, bounds);
                    }
                }
                else
                {
                    using (Brush brush = new LinearGradientBrush(bounds, style.BackColor, style.GradientColor, LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, bounds);
                    }
                }
                if (style.BorderColor.IsEmpty)
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
                else
                    ControlPaint.DrawBorder(graphics, bounds, style.BorderColor, ButtonBorderStyle.Solid);
                Rectangle text = Mirror(new Rectangle(bounds.Left + 2, 0, bounds.Width - 16, _headerHeight), bounds);
                DrawText(graphics, column.Caption, style, text, StringAlignment.Near);
                if (column == _sortColumn)
                    PaintSortGlyph(graphics, style, Mirror(new Rectangle(bounds.Right - 12, _headerHeight / 2 - 2, 8, 4), bounds));
            }
        }

        /// <summary>
        /// A triangle pointing up for an ascending sort, down for a descending one
        /// </summary>
        private void PaintSortGlyph(Graphics graphics, Style style, Rectangle bounds)
        {
            bool ascending = _sortColumn.SortDirection == ListSortDirection.Ascending;
            int tip = ascending ? bounds.Top : bounds.Bottom;
            int foot = ascending ? bounds.Bottom : bounds.Top;
            using (Brush brush = new SolidBrush(style.ForeColor))
            {
                graphics.FillPolygon(brush, new Point[] {
                    new Point(bounds.Left, foot), new Point(bounds.Right, foot), new Point(bounds.Left + bounds.Width / 2, tip) });
            }
        }

        #region XML

        /// <summary>
        /// Write the columns' widths, active states and positions, and the sort, under an element
        /// of the given name
        /// </summary>
        public void WriteXml(XmlWriter writer, string rootName)
        {
            writer.WriteStartElement(rootName);
            if (_sortColumn != null)
            {
                writer.WriteAttributeString("SortColumn", _sortColumn.Name);
                writer.WriteAttributeString("SortDirection", _sortColumn.SortDirection.ToString());
            }
            for (int position = 0; position < _columns.Count; position++)
            {
                Column column = _columns[position];
                writer.WriteStartElement("Column");
                writer.WriteAttributeString("Name", column.Name);
                writer.WriteAttributeString("Width", XmlConvert.ToString(column.Width));
                writer.WriteAttributeString("Active", XmlConvert.ToString(column.Active));
                writer.WriteAttributeString("Position", XmlConvert.ToString(position));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Apply what WriteXml wrote to the columns of the same names; the reader is on its element
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlElement root = (XmlElement)new XmlDocument().ReadNode(reader);
            Dictionary<Column, int> positions = new Dictionary<Column, int>();
            foreach (XmlElement element in root.GetElementsByTagName("Column"))
            {
                Column column = FindColumn(element.GetAttribute("Name"));
                if (column == null) continue;
                column.Width = XmlConvert.ToInt32(element.GetAttribute("Width"));
                column.Active = XmlConvert.ToBoolean(element.GetAttribute("Active"));
                positions[column] = XmlConvert.ToInt32(element.GetAttribute("Position"));
            }
            List<Column> columns = _columns.OrderBy(column => positions.ContainsKey(column) ? positions[column] : _columns.IndexOf(column)).ToList();
            _columns.Clear();
            columns.ForEach(_columns.Add);
            Column sortColumn = FindColumn(root.GetAttribute("SortColumn"));
            if (sortColumn != null)
                sortColumn.SortDirection = (ListSortDirection)Enum.Parse(typeof(ListSortDirection), root.GetAttribute("SortDirection"));
            SortColumn = sortColumn;
        }

        #endregion
    }
}
