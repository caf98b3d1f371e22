// Stands in for the tree control's row and cell bindings, which read the rows' children and cell
// values from the items' properties. Only the members the samples call.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace Infralution.Controls.VirtualTree
{
    /// <summary>
    /// Tells the tree how to show the rows of some kind of item
    /// </summary>
    public abstract class RowBinding
    {
        /// <summary>
        /// True if this binding shows the item, held in a list of the given ITypedList name
        /// </summary>
        internal abstract bool BindsTo(object item, string listName);

        internal abstract IList GetChildren(Row row);

        internal abstract object GetParent(object item);

        internal abstract void GetCellData(Row row, Column column, CellData data);

        internal abstract void GetRowData(Row row, RowData data);

        /// <summary>
        /// Store a value edited in a cell in the row's item
        /// </summary>
        public abstract void SetCellValue(Row row, Column column, object oldValue, object newValue);
    }

    /// <summary>
    /// Binds rows to the properties of their items
    /// </summary>
    public class ObjectRowBinding : RowBinding
    {
        private readonly CellBindingList _cellBindings = new CellBindingList();

        public string Name { get; set; }

        /// <summary>
        /// The full or short name of the type of item bound
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// The ITypedList name of the lists holding the items bound
        /// </summary>
        public string TypedListName { get; set; }

        /// <summary>
        /// The property giving the children list, or "this" where the item is the list
        /// </summary>
        public string ChildProperty { get; set; }

        /// <summary>
        /// The property giving the parent item
        /// </summary>
        public string ParentProperty { get; set; }

        public RowChildPolicy ChildPolicy { get; set; }
        public Image Image { get; set; }
        public Image ExpandedImage { get; set; }
        public bool AllowDrag { get; set; }
        public bool AllowDropAboveRow { get; set; }
        public bool AllowDropBelowRow { get; set; }
        public bool AllowDropOnRow { get; set; }

        public CellBindingList CellBindings
        {
            get { return _cellBindings; }
        }

        internal override bool BindsTo(object item, string listName)
        {
            Type type = item.GetType();
            if (!String.IsNullOrEmpty(TypeName) && (TypeName == type.FullName || TypeName == type.Name))
                return true;
            return !String.IsNullOrEmpty(TypedListName) && TypedListName == listName;
        }

        internal override IList GetChildren(Row row)
        {
            if (ChildProperty == "this")
                return row.Item as IList;
            return GetPropertyValue(row.Item, ChildProperty) as IList;
        }

        internal override object GetParent(object item)
        {
            return GetPropertyValue(item, ParentProperty);
        }

        /// <summary>
        /// Set the item's ParentProperty, where the binding names one
        /// </summary>
        internal void SetParent(object item, object parent)
        {
            PropertyDescriptor property = GetProperty(item, ParentProperty);
            if (property != null)
                property.SetValue(item, parent);
        }

        internal override void GetCellData(Row row, Column column, CellData data)
        {
            data.Binding = GetCellBinding(column);
            if (data.Binding == null) return;
            data.Property = GetProperty(row.Item, data.Binding.Field);
            if (data.Property != null)
                data.Value = data.Property.GetValue(row.Item);
        }

        /// <summary>
        /// Set the property the column's cell binding names
        /// </summary>
        public override void SetCellValue(Row row, Column column, object oldValue, object newValue)
        {
            ObjectCellBinding cellBinding = GetCellBinding(column);
            PropertyDescriptor property = (cellBinding == null) ? null : GetProperty(row.Item, cellBinding.Field);
            if (property != null)
                property.SetValue(row.Item, newValue);
        }

        internal ObjectCellBinding GetCellBinding(Column column)
        {
            foreach (ObjectCellBinding cellBinding in _cellBindings)
            {
                if (cellBinding.Column == column) return cellBinding;
            }
            return null;
        }

        internal override void GetRowData(Row row, RowData data)
        {
            data.Image = Image;
            data.ExpandedImage = ExpandedImage;
        }

        internal static PropertyDescriptor GetProperty(object item, string name)
        {
            return String.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(item)[name];
        }

        private static object GetPropertyValue(object item, string name)
        {
            PropertyDescriptor property = GetProperty(item, name);
            return (property == null) ? null : property.GetValue(item);
        }
    }

    /// <summary>
    /// Binds a column's cells to a property of the row's item
    /// </summary>
    public class ObjectCellBinding
    {
        private readonly Style _style = new Style();
        private bool _drawPreviewBorder = true;
        private bool _showText = true;
        private Size _previewSize = new Size(20, 14);

        public Column Column { get; set; }
        public CellEditor Editor { get; set; }

        /// <summary>
        /// The property shown in the cell
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// A composite format for the value ("{0:dd MMM yyyy}"), or fixed text
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// If true the value is painted by its property's UITypeEditor, where that can paint
        /// </summary>
        public bool ShowPreview { get; set; }

        /// <summary>
        /// The size of the preview; (0, 0) fills the cell inside the style's padding
        /// </summary>
        public Size PreviewSize { get { return _previewSize; } set { _previewSize = value; } }

        public bool DrawPreviewBorder { get { return _drawPreviewBorder; } set { _drawPreviewBorder = value; } }
        public bool FormatValueText { get; set; }

        /// <summary>
        /// If false only the preview is shown
        /// </summary>
        public bool ShowText { get { return _showText; } set { _showText = value; } }

        /// <summary>
        /// The style of the cells; its padding surrounds the preview
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }
    }

    /// <summary>
    /// The row bindings of a tree, tried in order
    /// </summary>
    public class RowBindingList : Collection<RowBinding>
    {
    }

    /// <summary>
    /// The cell bindings of a row binding
    /// </summary>
    public class CellBindingList : Collection<ObjectCellBinding>
    {
    }
}
