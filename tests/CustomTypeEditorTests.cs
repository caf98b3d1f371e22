/*
 * Drives the custom type editor sample's form and checks the stock level column both as drawn and
 * as stored. Bars are measured in rendered bitmaps by counting blue pixels along one line of
 * pixels across a row, so every measure needs the tree rendered first, which also sets the row
 * bounds the measures and clicks use. Edits go through the edit box placed over Engine's Stock
 * Level cell: typed text uses its text box and Enter, and the dialog is opened from its button and
 * answered by a delegate each test supplies.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls;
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
                // Row 1 is Engine; once it is open, row 2 is Cylinder, so the second click opens
                // Cylinder and brings Piston and Valve into view.
                ClickGlyph(tree, 1);
                ClickGlyph(tree, 2);
                Bitmap bitmap = Render(tree);
                Column stockLevel = Field<Column>(form, "colStockLevel");
                // Bars are expected to span the column's display width less 6 pixels, so with a
                // display width of 106 barArea is 100.
                int barArea = stockLevel.DisplayWidth - 6;

                Assert.Equal(new[] { "Car", "Engine", "Cylinder", "Piston", "Valve", "Radiator", "Water Pump", "Fan",
                    "Oil Filter", "Body" }, Shown(tree));
                // Row 3 is Piston (level 80) and row 8 is Oil Filter (level 5). Multiplying before
                // dividing keeps the integer result: with barArea 100 these give 80 and 5, whereas
                // 80 / 100 alone would be 0.
                Assert.Equal(80 * barArea / 100, BarLength(bitmap, RowWidget(tree, 3).Bounds));
                Assert.Equal(5 * barArea / 100, BarLength(bitmap, RowWidget(tree, 8).Bounds));
            }
        }

        [Fact]
        public void EditingAStockLevelStoresWhatTheDialogGivesOnOkOnly()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                Part engine = (Part)tree.RowAt(1).Item;
                // Bounds are read once and reused after the edit, since Engine stays in row 1.
                Rectangle engineRow = RowWidget(tree, 1).Bounds;
                int barBefore = BarLength(Render(tree), engineRow);
                string dialogText = null;
                int dialogLevel = 0;

                EditStockLevel(form, tree, delegate(StockLevelForm dialog)
                {
                    dialogText = Field<Label>(dialog, "_label").Text;
                    dialogLevel = dialog.StockLevel;
                    dialog.StockLevel = 60;
                    return DialogResult.OK;
                });
                Assert.Equal("Stock levels for: Engine", dialogText);
                Assert.Equal(10, dialogLevel);
                Assert.Equal(60, engine.StockLevel);
                // Moving from level 10 to 60 must draw a longer bar than the one measured before
                // the edit.
                Assert.True(BarLength(Render(tree), engineRow) > barBefore);

                EditStockLevel(form, tree, delegate(StockLevelForm dialog)
                {
                    dialog.StockLevel = 90;
                    // Cancel with a changed value must leave the stored 60 in place.
                    return DialogResult.Cancel;
                });
                Assert.Equal(60, engine.StockLevel);
            }
        }

        [Fact]
        public void TypedTextThatIsNoNumberLeavesTheStockLevelAsItWas()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                Part engine = (Part)tree.RowAt(1).Item;

                // Text that is no number must leave Engine at its starting 10, while a number is
                // stored as given.
                TypeStockLevel(form, tree, "abc");
                Assert.Equal(10, engine.StockLevel);
                TypeStockLevel(form, tree, "25");
                Assert.Equal(25, engine.StockLevel);
            }
        }

        /// <summary>
        /// Select Engine and click its Stock Level cell, putting the edit box over it
        /// </summary>
        private static UniversalEditBox OpenStockEditBox(MainForm form, VirtualTree tree)
        {
            // Rendering sets the row bounds that the cell click below is aimed at.
            Render(tree);
            ClickText(tree, 1);
            Rectangle cell = RowWidget(tree, 1).GetCellWidget(Field<Column>(form, "colStockLevel")).Bounds;
            Click(tree, new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2));
            UniversalEditBox editBox = Field<UniversalEditBox>(form, "_stockEditBox");
            // The edit box must now sit on the tree, showing that the click opened it over the
            // cell.
            Assert.Same(tree, editBox.Parent);
            return editBox;
        }

        /// <summary>
        /// Type the text in Engine's Stock Level edit box and press Enter
        /// </summary>
        private static void TypeStockLevel(MainForm form, VirtualTree tree, string text)
        {
            TextBox textBox = Field<TextBox>(OpenStockEditBox(form, tree), "_textBox");
            textBox.Text = text;
            // Setting Text in WinForms clears Modified, so it is set again to make the change look
            // typed.
            textBox.Modified = true;
            Invoke(tree, "ProcessDialogKey", Keys.Enter);
        }

        /// <summary>
        /// Open Engine's Stock Level edit box, click its button, and answer the dialog that opens
        /// </summary>
        private static void EditStockLevel(MainForm form, VirtualTree tree, Func<StockLevelForm, DialogResult> answer)
        {
            UniversalEditBox editBox = OpenStockEditBox(form, tree);
            Answer(delegate
            {
                // The press lands 5 pixels inside the right edge at half height, where the box's
                // button is.
                Invoke(editBox, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, editBox.Width - 5, editBox.Height / 2, 0));
            },
            delegate(Form open)
            {
                StockLevelForm dialog = open as StockLevelForm;
                // Returning false leaves any other form to go on waiting.
                if (dialog == null) return false;
                // Setting DialogResult on a modal form closes it and hands that result back to the
                // code that showed it.
                dialog.DialogResult = answer(dialog);
                return true;
            });
        }

        private static int BarLength(Bitmap bitmap, Rectangle row)
        {
            return CountPixels(bitmap, new Rectangle(row.Left, row.Top + row.Height / 2, row.Width, 1), Color.Blue);
        }
    }
}
