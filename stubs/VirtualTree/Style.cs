// Stands in for the tree control's Style: a set of drawing attributes whose unset values come from
// a parent style. Only the members the samples call.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Infralution.Controls
{
    /// <summary>
    /// How a background image is drawn
    /// </summary>
    public enum ImageDrawMode
    {
        Tile
    }

    /// <summary>
    /// Drawing attributes for a part of a control
    /// </summary>
    public class Style
    {
        private readonly Style _parent;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Create a style with no parent
        /// </summary>
        public Style() : this(null)
        {
        }

        /// <summary>
        /// Create a style whose unset attributes are read from the parent
        /// </summary>
        public Style(Style parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Raised when an attribute of this style is set or reset
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public Font Font { get { return Get<Font>(); } set { Set(value); } }
        public Color ForeColor { get { return Get<Color>(); } set { Set(value); } }
        public Color BackColor { get { return Get<Color>(); } set { Set(value); } }
        public Color BorderColor { get { return Get<Color>(); } set { Set(value); } }
        public Border3DStyle BorderStyle { get { return Get<Border3DStyle>(); } set { Set(value); } }
        public int BorderWidth { get { return Get<int>(); } set { Set(value); } }
        public Border3DSide BorderSide { get { return Get<Border3DSide>(); } set { Set(value); } }
        public Color GradientColor { get { return Get<Color>(); } set { Set(value); } }
        public byte AlphaBlend { get { return Get<byte>(); } set { Set(value); } }
        public StringAlignment HorzAlignment { get { return Get<StringAlignment>(); } set { Set(value); } }
        public Padding Padding { get { return Get<Padding>(); } set { Set(value); } }

        /// <summary>
        /// True if any attribute is set on this style itself
        /// </summary>
        public bool ShouldSerialize()
        {
            return _values.Count > 0;
        }

        /// <summary>
        /// Clear the attributes set on this style, so that all come from the parent again
        /// </summary>
        public void Reset()
        {
            _values.Clear();
            OnPropertyChanged(null);
        }

        private T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            if (_values.TryGetValue(name, out value))
                return (T)value;
            return (_parent == null) ? default(T) : _parent.Get<T>(name);
        }

        private void Set(object value, [CallerMemberName] string name = null)
        {
            _values[name] = value;
            OnPropertyChanged(name);
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
