using System;
using System.ComponentModel;

namespace Infralution.VirtualData
{
    /// <summary>
    /// Describes a field of a virtual record as a property, so that data bound controls can read
    /// and set it
    /// </summary>
    public class VirtualRecordPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Create a property for the named field
        /// </summary>
        public VirtualRecordPropertyDescriptor(string fieldName) : base(fieldName, null)
        {
        }

        public override Type ComponentType
        {
            get { return typeof(VirtualRecord); }
        }

        public override Type PropertyType
        {
            get { return typeof(object); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override object GetValue(object component)
        {
            return ((VirtualRecord)component).GetValue(Name);
        }

        public override void SetValue(object component, object value)
        {
            ((VirtualRecord)component).SetValue(Name, value);
            OnValueChanged(component, EventArgs.Empty);
        }

        /// <summary>
        /// A field has no default to reset to
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException("A field has no default value");
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
