/*
 * Checks the tree the ProgrammaticBinding sample's handlers build. Only Car has an icon. Engine's
 * glyph expands it, and clicking Cylinder's text then pressing Right opens Piston and Valve.
 * Collapsing Engine hides its whole expanded branch, leaving the three top rows.
 */
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.ProgrammaticBinding;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    public class ProgrammaticBindingTests
    {
        [Fact]
        public void TheFormsHandlersBuildTheTreeWhichExpandsAndCollapses()
        {
            using (MainForm form = new MainForm())
            {
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                Assert.Equal(new[] { "Car", "Engine", "Body" }, Shown(tree));
                Assert.NotNull(tree.GetRowDataForRow(tree.RowAt(0)).Icon);
                Assert.Null(tree.GetRowDataForRow(tree.RowAt(1)).Icon);

                ClickGlyph(tree, 1);
                ClickText(tree, 2);
                Press(tree, System.Windows.Forms.Keys.Right);
                Assert.Equal(new[] { "Car", "Engine", "Cylinder", "Piston", "Valve", "Radiator", "Water Pump", "Fan",
                    "Oil Filter", "Body" }, Shown(tree));

                ClickGlyph(tree, 1);
                Assert.Equal(new[] { "Car", "Engine", "Body" }, Shown(tree));
            }
        }
    }
}
