// Stands in for the tree control's CellEditor and its editing of cells in place: the editor's control
// is put over the cell, and the value it holds is stored when the edit ends. Only the members the
// samples call.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// Edits cells through a control
    /// </summary>
    public class CellEditor
    {
        private bool _useCellHeight = true;

        /// <summary>
        /// The control placed over the cell
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// If false the control keeps its own height
        /// </summary>
        public bool UseCellHeight { get { return _useCellHeight; } set { _useCellHeight = value; } }
    }

    /// <summary>
    /// The cell editors of a tree
    /// </summary>
    public class CellEditorList : Collection<CellEditor>
    {
    }

    public partial class VirtualTree
    {
        private Control _editControl;
        private Row _editRow;
        private Column _editColumn;
        private CellData _editData;

        /// <summary>
        /// Raised to store a value edited in a cell; without a handler the row's binding stores it
        /// </summary>
        public event SetCellValueHandler SetCellValue;

        /// <summary>
        /// Put the editor of the cell's binding over the cell, holding the cell's value
        /// </summary>
        /// <returns>False if the cell has no editor</returns>
        internal bool EditCell(Row row, Column column)
        {
            ObjectRowBinding binding = row.Binding as ObjectRowBinding;
            ObjectCellBinding cellBinding = (binding == null) ? null : binding.GetCellBinding(column);
            if (cellBinding == null || cellBinding.Editor == null || cellBinding.Editor.Control == null) return false;
            EndEdit(true);
            EnsureVisible(IndexOfRow(row));
            Rectangle bounds = GetRowWidgets().Find(widget => widget.Row == row).GetCellWidget(column).Bounds;
            _editControl = cellBinding.Editor.Control;
            if (!cellBinding.Editor.UseCellHeight)
                bounds.Height = _editControl.Height;
            _editRow = row;
            _editColumn = column;
            _editData = GetCellDataForRow(row, column);
            UniversalEditBox editBox = _editControl as UniversalEditBox;
            if (editBox != null)
            {
                editBox.Edit(row.Item, _editData.Property);
                editBox.ValueCommitted += OnEditorValueCommitted;
            }
            PropertyInfo valueProperty = _editControl.GetType().GetProperty("Value");
            if (valueProperty != null)
                valueProperty.SetValue(_editControl, ConvertValue(_editData.Value, valueProperty.PropertyType), null);
            else
                _editControl.Text = _editData.Text;
            _editControl.Bounds = bounds;
            _editControl.Leave += OnEditorLeave;
            Controls.Add(_editControl);
            _editControl.Show();
            _editControl.Focus();
            return true;
        }

        /// <summary>
        /// Take the editor away, storing the value it holds if asked: through the SetCellValue event
        /// where it has a handler, otherwise through the row's binding
        /// </summary>
        internal void EndEdit(bool commit)
        {
            Control control = _editControl;
            if (control == null) return;
            _editControl = null;
            control.Leave -= OnEditorLeave;
            UniversalEditBox editBox = control as UniversalEditBox;
            if (editBox != null)
                editBox.ValueCommitted -= OnEditorValueCommitted;
            Controls.Remove(control);
            if (commit)
            {
                PropertyInfo valueProperty = control.GetType().GetProperty("Value");
                object value = (valueProperty != null) ? valueProperty.GetValue(control, null) : control.Text;
                Type type = (_editData.Property != null) ? _editData.Property.PropertyType : typeof(object);
                object newValue = ConvertValue(value, type);
                if (!Equals(newValue, _editData.Value))
                {
                    if (SetCellValue != null)
                        SetCellValue(this, new SetCellValueEventArgs(_editRow, _editColumn, _editData.Value, newValue));
                    else
                        _editRow.Binding.SetCellValue(_editRow, _editColumn, _editData.Value, newValue);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Enter commits an edit, Escape cancels it
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (_editControl != null && (keyData == Keys.Enter || keyData == Keys.Escape))
            {
                EndEdit(keyData == Keys.Enter);
                Focus();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void OnEditorLeave(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        private void OnEditorValueCommitted(object sender, EventArgs e)
        {
            EndEdit(true);
            Focus();
        }

        /// <summary>
        /// Convert a value to the given type: text through the type's converter
        /// </summary>
        private static object ConvertValue(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is string) return TypeDescriptor.GetConverter(type).ConvertFromString((string)value);
            return Convert.ChangeType(value, type);
        }
    }
}
