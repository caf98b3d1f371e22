// Stands in for the tree control's drag and drop of rows through their ObjectRowBindings: a dragged
// row's item moves out of its parent's children list into another, above, below or on a row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// Where a dragged row goes relative to the row under the mouse
    /// </summary>
    internal enum DropPosition
    {
        Above,
        On,
        Below
    }

    public partial class VirtualTree
    {
        private Row _dragStartRow;
        private Point _dragStartPoint;
        private Row _dropRow;
        private DropPosition _dropPosition;

        /// <summary>
        /// The row being dragged, while a drag lasts
        /// </summary>
        internal Row DragRow;

        /// <summary>
        /// Note where the mouse went down on a row whose binding allows it to be dragged
        /// </summary>
        private void StartDrag(Row row, MouseEventArgs e)
        {
            ObjectRowBinding binding = row.Binding as ObjectRowBinding;
            bool canDrag = e.Button == MouseButtons.Left && binding != null && binding.AllowDrag && row.ParentRow != null;
            _dragStartRow = canDrag ? row : null;
            _dragStartPoint = e.Location;
        }

        /// <summary>
        /// Drag the row once the mouse has moved far enough with the button down
        /// </summary>
        private void DragRowIfMoved(MouseEventArgs e)
        {
            if (_dragStartRow == null || e.Button != MouseButtons.Left) return;
            Size moved = new Size(Math.Abs(e.X - _dragStartPoint.X), Math.Abs(e.Y - _dragStartPoint.Y));
            if (moved.Width <= SystemInformation.DragSize.Width && moved.Height <= SystemInformation.DragSize.Height) return;
            DragRow = _dragStartRow;
            _dragStartRow = null;
            try
            {
                DoDragDrop(GetCellDataForRow(DragRow, MainColumn).Text, DragDropEffects.Move);
            }
            finally
            {
                // Under Mono a drop can reach OnDragDrop after DoDragDrop has returned: it ends that drag
                if (_dropRow == null) DragRow = null;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragStartRow = null;
            HeaderMouseUp(e);
        }

        /// <summary>
        /// Find where the dragged row would go and mark it
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            Point point = PointToClient(new Point(e.X, e.Y));
            RowWidget rowWidget = RowWidgetAt(point);
            _dropRow = null;
            if (rowWidget != null)
            {
                int y = point.Y - rowWidget.Bounds.Top;
                int height = rowWidget.Bounds.Height;
                _dropPosition = (y < height / 4) ? DropPosition.Above : ((y >= height * 3 / 4) ? DropPosition.Below : DropPosition.On);
                if (CanDrop(rowWidget.Row, _dropPosition))
                    _dropRow = rowWidget.Row;
            }
            e.Effect = (_dropRow == null) ? DragDropEffects.None : DragDropEffects.Move;
            Invalidate();
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            _dropRow = null;
            Invalidate();
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            Row target = _dropRow;
            _dropRow = null;
            if (target != null && DragRow != null)
                MoveRow(DragRow, target, _dropPosition);
            DragRow = null;
            Invalidate();
        }

        /// <summary>
        /// True if the dragged row may go there: the target's binding allows it, and the target is
        /// not the dragged row or below it
        /// </summary>
        private bool CanDrop(Row target, DropPosition position)
        {
            ObjectRowBinding binding = target.Binding as ObjectRowBinding;
            if (DragRow == null || binding == null || target.IsWithin(DragRow)) return false;
            if (position == DropPosition.On) return binding.AllowDropOnRow;
            if (target.ParentRow == null) return false;
            return (position == DropPosition.Above) ? binding.AllowDropAboveRow : binding.AllowDropBelowRow;
        }

        /// <summary>
        /// Move the row's item out of its parent's children list: on the target as its last child,
        /// or into the target's parent's list before or after it. The item's ParentProperty is set to
        /// its new parent and the moved row is selected.
        /// </summary>
        private void MoveRow(Row row, Row target, DropPosition position)
        {
            object item = row.Item;
            Row oldParent = row.ParentRow;
            Row newParent = (position == DropPosition.On) ? target : target.ParentRow;
            ChildListOf(oldParent).Remove(item);
            IList list = ChildListOf(newParent);
            if (position == DropPosition.On)
                list.Add(item);
            else
                list.Insert(list.IndexOf(target.Item) + ((position == DropPosition.Below) ? 1 : 0), item);
            ((ObjectRowBinding)row.Binding).SetParent(item, newParent.Item);
            oldParent.Reload();
            newParent.Reload();
            Row moved = FindRow(item);
            SelectedRow = moved;
            EnsureVisible(IndexOfRow(moved));
        }

        private static IList ChildListOf(Row row)
        {
            return ((ObjectRowBinding)row.Binding).GetChildren(row);
        }

        /// <summary>
        /// Mark where the dragged row would go: a line above or below a row, or a frame round it
        /// </summary>
        private void PaintDropMark(Graphics graphics, List<RowWidget> rowWidgets)
        {
            RowWidget rowWidget = rowWidgets.Find(widget => widget.Row == _dropRow);
            if (rowWidget == null) return;
            Rectangle bounds = rowWidget.Bounds;
            using (Pen pen = new Pen(ForeColor, 2))
            {
                if (_dropPosition == DropPosition.On)
                    graphics.DrawRectangle(pen, bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2);
                else
                {
                    int y = (_dropPosition == DropPosition.Above) ? bounds.Top + 1 : bounds.Bottom - 1;
                    graphics.DrawLine(pen, bounds.Left, y, bounds.Right, y);
                }
            }
        }
    }
}
