using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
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

        public static RowWidget RowWidget(VirtualTree tree, int index)
        {
            Row row = tree.RowAt(index);
            return tree.GetRowWidgets().Find(w => w.Row == row);
        }

        public static void ClickGlyph(VirtualTree tree, int index)
        {
            Rectangle glyph = RowWidget(tree, index).GlyphBounds;
            Click(tree, new Point(glyph.Left + glyph.Width / 2, glyph.Top + glyph.Height / 2));
        }

        public static void ClickText(VirtualTree tree, int index)
        {
            Rectangle glyph = RowWidget(tree, index).GlyphBounds;
            Click(tree, new Point(glyph.Right + 30, glyph.Top + glyph.Height / 2));
        }

        /// <summary>
        /// Paint the tree as it is on screen
        /// </summary>
        public static Bitmap Render(VirtualTree tree)
        {
            Bitmap bitmap = new Bitmap(tree.Width, tree.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Invoke(tree, "OnPaint", new PaintEventArgs(graphics, new Rectangle(Point.Empty, tree.Size)));
            }
            return bitmap;
        }

        /// <summary>
        /// The number of pixels of the colour in the area
        /// </summary>
        public static int CountPixels(Bitmap bitmap, Rectangle area, Color color)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb()) count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Drag the right edge of a column's header across by the given distance
        /// </summary>
        public static void DragHeaderEdge(VirtualTree tree, Column column, int distance)
        {
            int edge = column.Left + column.DisplayWidth;
            Invoke(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, edge, 5, 0));
            Invoke(tree, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, edge + distance, 5, 0));
            Invoke(tree, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, edge + distance, 5, 0));
        }

        public static void Click(VirtualTree tree, Point point)
        {
            Invoke(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            Invoke(tree, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
        }

        /// <summary>
        /// Run the message loop until the condition holds, for a second at most
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(1);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Do something that opens windows, answering each as it shows until the answer says it is
        /// done
        /// </summary>
        public static void Answer(Action action, Func<Form, bool> answer)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (open.Visible && timer.Enabled && answer(open)) timer.Stop();
                    }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Click the button of a window that shows the text, once the window's messages are read
        /// again, so that a window the click opens is answered too
        /// </summary>
        public static void ClickButton(Control window, string text)
        {
            foreach (Control control in window.Controls)
            {
                if (control is Button && control.Text.Replace("&", "") == text)
                    control.BeginInvoke(new MethodInvoker(((Button)control).PerformClick));
                else
                    ClickButton(control, text);
            }
        }

        public static void Press(Control control, Keys key)
        {
            Invoke(control, "OnKeyDown", new KeyEventArgs(key));
        }

        public static void Type(Control control, string text)
        {
            foreach (char c in text)
            {
                Invoke(control, "OnKeyPress", new KeyPressEventArgs(c));
            }
        }

        /// <summary>
        /// Send a command key to a form, as Windows Forms does before the focused control sees it
        /// </summary>
        public static void PressCommandKey(Form form, Keys key)
        {
            Message message = new Message();
            form.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { message, key });
        }

        public static void Invoke(Control control, string method, object args)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { args });
        }
    }
}
