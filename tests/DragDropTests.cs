/*
 * Drives drops in the SimpleTree sample by calling the tree's drag handlers directly, then checks
 * each part's ChildParts and the selection. With Engine and Body expanded, Door dropped on the
 * middle of Engine becomes Engine's last child. Fan dropped near the top of Radiator goes in
 * before it. Engine dropped on its own grandchild Piston is refused. Each drop changes the rows
 * shown, so every row index is counted from the list shown at that step.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.SimpleTree;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    public class DragDropTests
    {
        [Fact]
        public void PartsDropOnAboveOrBelowOtherPartsButNotOnTheirOwnChildren()
        {
            using (MainForm form = new MainForm())
            {
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                Part car = (Part)tree.DataSource;
                Part engine = (Part)car.ChildParts[0];
                Part body = (Part)car.ChildParts[1];
                ClickGlyph(tree, 2);
                ClickGlyph(tree, 1);
                Assert.Equal(new[] { "Car", "Engine", "Cylinder", "Radiator", "Water Pump", "Fan", "Oil Filter", "Body",
                    "Door", "Bonnet" }, Shown(tree));

                // Row 8 is Door and row 1 is Engine. Half the row height lands on Engine itself,
                // so Door moves there as the last child and the selection follows it.
                Assert.True(Drag(tree, 8, 1, 0.5));
                Assert.Equal(new[] { "Cylinder", "Radiator", "Water Pump", "Fan", "Oil Filter", "Door" }, Names(engine));
                Assert.Equal(new[] { "Bonnet" }, Names(body));
                Assert.Same(engine, ((Part)tree.SelectedItem).ParentPart);
                Assert.Equal("Door", ((Part)tree.SelectedItem).Name);

                // After the first move, row 5 is Fan and row 3 is Radiator. A tenth of the height
                // lands above Radiator, so Fan is inserted before it.
                Assert.True(Drag(tree, 5, 3, 0.1));
                Assert.Equal(new[] { "Cylinder", "Fan", "Radiator", "Water Pump", "Oil Filter", "Door" }, Names(engine));

                ClickGlyph(tree, 2);
                // Expanding Cylinder puts Piston at row 3, below Engine, so this drop would place
                // Engine inside its own branch; it is refused and nothing moves.
                Assert.False(Drag(tree, 1, 3, 0.5));
                Assert.Equal("Piston", Shown(tree)[3]);
                Assert.Same(car, engine.ParentPart);
            }
        }

        /// <summary>
        /// Drag a row over another, at a fraction of its height, and drop it there
        /// </summary>
        /// <returns>True if the tree took the drop</returns>
        private static bool Drag(VirtualTree tree, int row, int target, double height)
        {
            tree.DragRow = tree.RowAt(row);
            Rectangle bounds = RowWidget(tree, target).Bounds;
            Point point = tree.PointToScreen(new Point(bounds.Left + 60, bounds.Top + (int)(bounds.Height * height)));
            // Key state 1 marks the left button as held. The effect starts at None, so a Move
            // result can only come from the handlers.
            DragEventArgs e = new DragEventArgs(new DataObject("part"), 1, point.X, point.Y, DragDropEffects.Move, DragDropEffects.None);
            Invoke(tree, "OnDragOver", e);
            Invoke(tree, "OnDragDrop", e);
            tree.DragRow = null;
            return e.Effect == DragDropEffects.Move;
        }

        private static string[] Names(Part part)
        {
            return part.ChildParts.Cast<Part>().Select(child => child.Name).ToArray();
        }
    }
}
