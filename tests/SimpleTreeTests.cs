/*
 * Works the SimpleTree sample's tree of car parts through its mouse and key handlers. It checks
 * expanding and collapsing by glyph and keys, and that each click or arrow key that selects a new
 * part raises SelectionChanged once. It also checks that FindRow opens the rows above a deep part,
 * that typed letters select a shown part by how its name starts, and that F12 mirrors the form and
 * moves the glyphs into the right half.
 */
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.SimpleTree;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    public class SimpleTreeTests
    {
        [Fact]
        public void TheRowBindingShowsThePartsWhichExpandCollapseAndSelect()
        {
            using (MainForm form = new MainForm())
            {
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                int selectionChanges = 0;
                tree.SelectionChanged += delegate { selectionChanges++; };
                Assert.Equal(new[] { "Car", "Engine", "Body" }, Shown(tree));

                ClickGlyph(tree, 2);
                Assert.Equal(new[] { "Car", "Engine", "Body", "Door", "Bonnet" }, Shown(tree));
                ClickText(tree, 3);
                Press(tree, Keys.Down);
                Assert.Equal("Bonnet", ((Part)tree.SelectedItem).Name);
                // One change for clicking Door and one for moving down to Bonnet.
                Assert.Equal(2, selectionChanges);

                Press(tree, Keys.Up);
                Press(tree, Keys.Up);
                // Two Ups go from Bonnet to Door to Body, and Left then collapses Body.
                Press(tree, Keys.Left);
                Assert.Equal(new[] { "Car", "Engine", "Body" }, Shown(tree));
            }
        }

        [Fact]
        public void FindRowExpandsTheRowsAboveAnItemThroughItsParentProperty()
        {
            using (MainForm form = new MainForm())
            {
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                Part car = (Part)tree.DataSource;
                // Piston is the first child of Cylinder, which is the first child of Engine.
                Part piston = (Part)((Part)((Part)car.ChildParts[0]).ChildParts[0]).ChildParts[0];

                Row row = tree.FindRow(piston);

                Assert.Same(piston, row.Item);
                // Engine and Cylinder are opened to reach it, so Piston is row 3, after Car,
                // Engine and Cylinder.
                Assert.Equal(3, tree.IndexOfRow(row));
                Assert.Equal(new[] { "Car", "Engine", "Cylinder", "Piston", "Valve", "Radiator", "Water Pump", "Fan",
                    "Oil Filter", "Body" }, Shown(tree));
                // A part with no parent that is not in the tree gives null.
                Assert.Null(tree.FindRow(new Part(null, "Wheel")));
            }
        }

        [Fact]
        public void TypingTheStartOfAShownPartSelectsIt()
        {
            using (MainForm form = new MainForm())
            {
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                ClickGlyph(tree, 1);

                // Of the parts shown after expanding Engine, only Water Pump starts with W, and
                // the lower-case letters still match it.
                Type(tree, "wa");

                Assert.Equal("Water Pump", ((Part)tree.SelectedItem).Name);
            }
        }

        [Fact]
        public void F12TurnsTheFormAndTreeRightToLeftAndBack()
        {
            using (MainForm form = new MainForm())
            {
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");

                PressCommandKey(form, Keys.F12);
                Render(tree);
                Assert.Equal(RightToLeft.Yes, form.RightToLeft);
                // With the layout mirrored, row 0's glyph sits in the right half of the client
                // area.
                Assert.True(RowWidget(tree, 0).GlyphBounds.Left > tree.ClientSize.Width / 2);

                PressCommandKey(form, Keys.F12);
                Render(tree);
                Assert.Equal(RightToLeft.No, form.RightToLeft);
                Assert.True(RowWidget(tree, 0).GlyphBounds.Left < tree.ClientSize.Width / 2);
            }
        }
    }
}
