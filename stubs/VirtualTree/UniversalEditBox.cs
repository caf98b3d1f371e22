// Stands in for the control library's UniversalEditBox, which edits a value of any type: typed text
// through the type's converter, standard values from a list, and the type's UITypeEditor, modal or
// drop-down, from a button. Only the members the samples call.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infralution.Controls
{
    /// <summary>
    /// Edits a value of any type
    /// </summary>
    public class UniversalEditBox : Control, IWindowsFormsEditorService
    {
        private const int ButtonWidth = 18;
        private readonly TextBox _textBox = new TextBox();
        private BorderStyle _borderStyle;
        private int _previewWidth = 20;
        private bool _showText = true;
        private object _value;
        private object _instance;
        private PropertyDescriptor _property;
        private Form _dropDown;

        public UniversalEditBox()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            _textBox.BorderStyle = BorderStyle.None;
            Controls.Add(_textBox);
        }

        /// <summary>
        /// Raised when a value picked from the list or returned by the UITypeEditor is taken
        /// </summary>
        internal event EventHandler ValueCommitted;

        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; PerformLayout(); Invalidate(); }
        }

        /// <summary>
        /// The width of the value's preview
        /// </summary>
        public int PreviewWidth
        {
            get { return _previewWidth; }
            set { _previewWidth = value; PerformLayout(); }
        }

        /// <summary>
        /// If false only the preview is shown
        /// </summary>
        public bool ShowText
        {
            get { return _showText; }
            set { _showText = value; PerformLayout(); }
        }

        /// <summary>
        /// The type of value edited where the value is null
        /// </summary>
        public Type ValueType { get; set; }

        /// <summary>
        /// The value edited; typed text is converted when it is read
        /// </summary>
        public object Value
        {
            get
            {
                if (_textBox.Modified)
                {
                    _textBox.Modified = false;
                    try
                    {
                        _value = Converter.ConvertFromString(new Context(this), _textBox.Text);
                    }
                    catch (Exception)
                    {
                        // Text that the converter refuses leaves the value as it was
                    }
                }
                return _value;
            }
            set
            {
                _value = value;
                _textBox.Text = Converter.ConvertToString(new Context(this), value);
                _textBox.Modified = false;
                PerformLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Edit a property of an item: its editor and converter are used
        /// </summary>
        internal void Edit(object instance, PropertyDescriptor property)
        {
            _instance = instance;
            _property = property;
        }

        private Type EditType
        {
            get
            {
                if (_value != null) return _value.GetType();
                if (ValueType != null) return ValueType;
                return (_property != null) ? _property.PropertyType : typeof(object);
            }
        }

        private UITypeEditor Editor
        {
            get
            {
                object editor = (_property != null) ? _property.GetEditor(typeof(UITypeEditor)) : TypeDescriptor.GetEditor(EditType, typeof(UITypeEditor));
                return editor as UITypeEditor;
            }
        }

        private TypeConverter Converter
        {
            get { return (_property != null) ? _property.Converter : TypeDescriptor.GetConverter(EditType); }
        }

        private bool HasPreview
        {
            get
            {
                UITypeEditor editor = Editor;
                return editor != null && editor.GetPaintValueSupported(new Context(this));
            }
        }

        private int BorderWidth
        {
            get { return (_borderStyle == BorderStyle.None) ? 0 : ((_borderStyle == BorderStyle.FixedSingle) ? 1 : 2); }
        }

        /// <summary>
        /// Where the preview is painted: beside the text, or over all the box where no text is shown
        /// </summary>
        private Rectangle PreviewBounds
        {
            get
            {
                int border = BorderWidth;
                int width = _showText ? _previewWidth : ButtonBounds.Left - border - 2;
                return new Rectangle(border + 1, border + 1, width, Height - 2 * border - 2);
            }
        }

        /// <summary>
        /// The edit style of the UITypeEditor; DropDown also where the type has standard values
        /// </summary>
        private UITypeEditorEditStyle EditStyle
        {
            get
            {
                Context context = new Context(this);
                UITypeEditor editor = Editor;
                UITypeEditorEditStyle style = (editor == null) ? UITypeEditorEditStyle.None : editor.GetEditStyle(context);
                if (style == UITypeEditorEditStyle.None && Converter.GetStandardValuesSupported(context))
                    style = UITypeEditorEditStyle.DropDown;
                return style;
            }
        }

        /// <summary>
        /// Where the button that opens the editor or the list is drawn and clicked
        /// </summary>
        private Rectangle ButtonBounds
        {
            get
            {
                int border = BorderWidth;
                int width = (EditStyle == UITypeEditorEditStyle.None) ? 0 : ButtonWidth;
                return new Rectangle(Width - border - width, border, width, Height - 2 * border);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int left = HasPreview ? PreviewBounds.Right + 2 : BorderWidth + 1;
            _textBox.Visible = _showText;
            _textBox.Bounds = new Rectangle(left, (Height - _textBox.Height) / 2, ButtonBounds.Left - left, _textBox.Height);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ButtonBounds.Contains(e.Location))
                EditValue();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_borderStyle != BorderStyle.None)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
            Rectangle button = ButtonBounds;
            UITypeEditorEditStyle editStyle = EditStyle;
            if (editStyle == UITypeEditorEditStyle.DropDown)
            {
                ControlPaint.DrawComboButton(e.Graphics, button, ButtonState.Normal);
            }
            else if (editStyle == UITypeEditorEditStyle.Modal)
            {
                ControlPaint.DrawButton(e.Graphics, button, ButtonState.Normal);
                TextRenderer.DrawText(e.Graphics, "...", Font, button, SystemColors.ControlText);
            }
            if (HasPreview)
            {
                Rectangle preview = PreviewBounds;
                Editor.PaintValue(new PaintValueEventArgs(new Context(this), Value, e.Graphics, preview));
                e.Graphics.DrawRectangle(SystemPens.WindowText, preview.X, preview.Y, preview.Width - 1, preview.Height - 1);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (_showText) _textBox.Focus();
        }

        /// <summary>
        /// Edit the value through the UITypeEditor, or pick one of the type's standard values
        /// </summary>
        private void EditValue()
        {
            Context context = new Context(this);
            object value = Value;
            object newValue = value;
            UITypeEditor editor = Editor;
            if (editor != null && editor.GetEditStyle(context) != UITypeEditorEditStyle.None)
            {
                newValue = editor.EditValue(context, context, value);
            }
            else
            {
                ListBox list = new ListBox();
                list.BorderStyle = BorderStyle.None;
                foreach (object standardValue in Converter.GetStandardValues(context))
                {
                    list.Items.Add(standardValue);
                }
                list.SelectedItem = value;
                list.Height = Math.Min(list.Items.Count, 8) * list.ItemHeight + 4;
                list.Click += delegate { CloseDropDown(); };
                DropDownControl(list);
                if (list.SelectedItem != null) newValue = list.SelectedItem;
            }
            if (!Equals(newValue, value))
            {
                Value = newValue;
                if (ValueCommitted != null) ValueCommitted(this, EventArgs.Empty);
            }
        }

        #region IWindowsFormsEditorService

        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(FindForm());
        }

        /// <summary>
        /// Show the control in a window below the box until CloseDropDown is called or the
        /// window is left
        /// </summary>
        public void DropDownControl(Control control)
        {
            Form dropDown = new Form();
            dropDown.FormBorderStyle = FormBorderStyle.None;
            dropDown.ShowInTaskbar = false;
            dropDown.StartPosition = FormStartPosition.Manual;
            dropDown.Location = PointToScreen(new Point(0, Height));
            dropDown.ClientSize = new Size(Math.Max(Width, control.Width), control.Height);
            control.Dock = DockStyle.Fill;
            dropDown.Controls.Add(control);
            dropDown.Deactivate += delegate { CloseDropDown(); };
            _dropDown = dropDown;
            dropDown.Show(FindForm());
            while (dropDown.Visible)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            dropDown.Controls.Remove(control);
            dropDown.Dispose();
        }

        public void CloseDropDown()
        {
            if (_dropDown != null) _dropDown.Hide();
        }

        #endregion

        /// <summary>
        /// Tells the converter and the UITypeEditor what is edited, and gives the editor service
        /// </summary>
        private class Context : ITypeDescriptorContext
        {
            private readonly UniversalEditBox _box;

            public Context(UniversalEditBox box)
            {
                _box = box;
            }

            public IContainer Container { get { return null; } }
            public object Instance { get { return _box._instance; } }
            public PropertyDescriptor PropertyDescriptor { get { return _box._property; } }

            public object GetService(Type serviceType)
            {
                return (serviceType == typeof(IWindowsFormsEditorService)) ? _box : null;
            }

            public bool OnComponentChanging()
            {
                return true;
            }

            public void OnComponentChanged()
            {
            }
        }
    }
}
