/*
 * Checks that the custom tree draws the cell under the mouse in its hot style and stops once the
 * mouse leaves, by counting hot-colour pixels in Engine's row of freshly rendered bitmaps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree.Samples.CustomWidget;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    public class CustomWidgetTests
    {
        [Fact]
        public void TheCellUnderTheMouseDrawsInTheHotStyleUntilTheMouseLeaves()
        {
            using (MainForm form = new MainForm())
            {
                CustomTree tree = Field<CustomTree>(form, "_virtualTree");
                Render(tree);
                Rectangle engine = RowWidget(tree, 1).Bounds;
                Color hot = tree.CellHotStyle.ForeColor;
                Assert.Equal(SystemColors.HotTrack, hot);
                Assert.True(tree.CellHotStyle.Font.Underline);
                Assert.Equal(0, CountPixels(Render(tree), engine, hot));

                // A move to x 60, 5 pixels into Engine's row, puts the mouse over one of its
                // cells.
                Invoke(tree, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 60, engine.Top + 5, 0));
                Assert.NotEqual(0, CountPixels(Render(tree), engine, hot));

                Invoke(tree, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal(0, CountPixels(Render(tree), engine, hot));
            }
        }
    }
}
