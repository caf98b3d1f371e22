using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

namespace Tests
{
    /// <summary>
    /// Reaches a form's tree and works it as a user does, through its mouse and key handlers
    /// </summary>
    static class TreeDriver
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// The main cell text of each row that can be shown, in order
        /// </summary>
        public static string[] Shown(VirtualTree tree)
        {
            List<string> texts = new List<string>();
            for (int index = 0; index < tree.VisibleRowCount; index++)
            {
                texts.Add(tree.GetCellDataForRow(tree.RowAt(index), tree.MainColumn).Text);
            }
            return texts.ToArray();
        }

        public static void ClickGlyph(VirtualTree tree, int index)
        {
            Row row = tree.RowAt(index);
            Rectangle glyph = tree.GetRowWidgets().Find(w => w.Row == row).GlyphBounds;
            Click(tree, new Point(glyph.Left + glyph.Width / 2, glyph.Top + glyph.Height / 2));
        }

        public static void ClickText(VirtualTree tree, int index)
        {
            Row row = tree.RowAt(index);
            Rectangle glyph = tree.GetRowWidgets().Find(w => w.Row == row).GlyphBounds;
            Click(tree, new Point(glyph.Right + 30, glyph.Top + glyph.Height / 2));
        }

        public static void Click(VirtualTree tree, Point point)
        {
            Invoke(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            Invoke(tree, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
        }

        public static void Press(Control control, Keys key)
        {
            Invoke(control, "OnKeyDown", new KeyEventArgs(key));
        }

        private static void Invoke(Control control, string method, object args)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { args });
        }
    }
}
