using System.Drawing;
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.CustomTypeEditor;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    public class CustomTypeEditorTests
    {
        [Fact]
        public void EachPartShowsAStockLevelBarAsLongAsItsLevel()
        {
            using (MainForm form = new MainForm())
            {
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                ClickGlyph(tree, 1);
                ClickGlyph(tree, 2);
                Bitmap bitmap = Render(tree);
                Column stockLevel = Field<Column>(form, "colStockLevel");
                int barArea = stockLevel.DisplayWidth - 6;

                Assert.Equal(new[] { "Car", "Engine", "Cylinder", "Piston", "Valve", "Radiator", "Water Pump", "Fan",
                    "Oil Filter", "Body" }, Shown(tree));
                Assert.Equal(80 * barArea / 100, BarLength(bitmap, RowWidget(tree, 3).Bounds));
                Assert.Equal(5 * barArea / 100, BarLength(bitmap, RowWidget(tree, 8).Bounds));
            }
        }

        private static int BarLength(Bitmap bitmap, Rectangle row)
        {
            return CountPixels(bitmap, new Rectangle(row.Left, row.Top + row.Height / 2, row.Width, 1), Color.Blue);
        }
    }
}
