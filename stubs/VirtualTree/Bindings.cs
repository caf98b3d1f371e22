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

        internal override void GetCellData(Row row, Column column, CellData data)
        {
            foreach (ObjectCellBinding cellBinding in _cellBindings)
            {
                if (cellBinding.Column == column)
                {
                    PropertyDescriptor property = GetProperty(row.Item, cellBinding.Field);
                    if (property != null)
                    {
                        data.Value = property.GetValue(row.Item);
                        data.Converter = property.Converter;
                    }
                    data.Format = cellBinding.Format;
                    return;
                }
            }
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
        public Column Column { get; set; }

        /// <summary>
        /// The property shown in the cell
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// A composite format for the value ("{0:dd MMM yyyy}"), or fixed text
        /// </summary>
        public string Format { get; set; }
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
