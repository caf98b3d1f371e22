/*
 * Edits the database browser sample through its in-cell editors, then closes it and starts again
 * on the same test database, so each check reads what was stored and not what the open form still
 * holds. Typed edits go through the shared edit box's text box and Enter, the speed through its
 * numeric control, and the photo through the file dialog opened from the image edit box. It also
 * checks finding a plate by typing, and that column widths and sort order carry from one start to
 * the next.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.DatabaseBrowser;
using Xunit;
using static Tests.DatabaseBrowserTests;
using static Tests.TreeDriver;

namespace Tests
{
    public class DatabaseEditTests
    {
        [Fact]
        public void EditsOfVehiclesAndIncidentsAreStoredAndShownAfterARestart()
        {
            using (TestDatabase database = new TestDatabase())
            {
                AddVehicle(database.Connect(), "KKK-100", Model.Nissan, Color.Red, new DateTime(2026, 12, 14));
                using (DatabaseBrowserForm form = Start())
                {
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    form.Show();
                    // Row 0 is the only vehicle; its model and colour are replaced by typing.
                    TypeInCell(form, tree, 0, "colModel", "Toyota");
                    TypeInCell(form, tree, 0, "colColor", "Blue");
                    Assert.Equal("Toyota", Text(tree, form, 0, "colModel"));
                    // Opening row 0 puts its one incident at row 1.
                    ClickGlyph(tree, 0);
                    TypeInCell(form, tree, 1, "colLocation", "Airport");
                    EditCell(form, tree, 1, "colSpeed");
                    // The speed editor is a NumericUpDown whose value is set directly, and Enter
                    // then commits it.
                    Field<NumericUpDown>(form, "_speedEditorControl").Value = 123.5m;
                    Invoke(tree, "ProcessDialogKey", Keys.Enter);
                    form.Close();
                }
                using (DatabaseBrowserForm form = Start())
                {
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    ClickGlyph(tree, 0);
                    Assert.Equal("Toyota", Text(tree, form, 0, "colModel"));
                    Assert.Equal("Blue", Text(tree, form, 0, "colColor"));
                    Assert.Equal("Airport", Text(tree, form, 1, "colLocation"));
                    Assert.Equal("123.5", Text(tree, form, 1, "colSpeed"));
                }
            }
        }

        [Fact]
        public void APhotoPickedFromAFileIsStoredAsJpegAndShown()
        {
            using (TestDatabase database = new TestDatabase())
            {
                // A new folder name per run keeps runs apart and lets the whole folder be deleted
                // afterwards.
                string folder = Path.Combine(Path.GetTempPath(), "photo" + Guid.NewGuid().ToString("N"));
                string file = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "photos")).FullName, "photo.png");
                using (Bitmap photo = new Bitmap(40, 30))
                {
                    // The picked image is 40 by 30, the size checked after the restart.
                    photo.Save(file);
                }
                AddVehicle(database.Connect(), "KKK-100", Model.Nissan, Color.Red);
                // Mono's file dialog may start in the desktop folder, which must be there; the photo
                // is in a folder below it, so that the dialog makes no thumbnail of it
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", folder);
                using (DatabaseBrowserForm form = Start())
                {
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    form.Show();
                    EditCell(form, tree, 0, "colPhoto");
                    UniversalEditBox editBox = Field<UniversalEditBox>(form, "_imageEditorControl");
                    Answer(delegate
                    {
                        // A press near the box's right edge clicks its button, which opens the
                        // file dialog.
                        Invoke(editBox, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, editBox.Width - 5, editBox.Height / 2, 0));
                    },
                    delegate(Form open)
                    {
                        // Only the dialog titled Open image file is filled in; any other form is
                        // left waiting.
                        if (open.Text != "Open image file") return false;
                        TypeFileName(open, file);
                        ClickButton(open, "Open");
                        return true;
                    });
                    form.Close();
                }
                // The variable and the folder are removed before the restart, so the photo read
                // afterwards can only come from the database.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
                Directory.Delete(folder, true);
                using (DatabaseBrowserForm form = Start())
                {
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    Vehicle vehicle = (Vehicle)tree.RowAt(0).Item;
                    Assert.Equal(new Size(40, 30), vehicle.Photo.Size);
                    // GetChunk(2) takes the first two bytes stored in the Photo field; read as a
                    // little-endian ushort they are compared with a fixed value, while the size
                    // check above shows the stored image reads back at the picked size.
                    Assert.Equal(0xD8FF, BitConverter.ToUInt16((byte[])vehicle.Fields["Photo"].GetChunk(2), 0));
                }
            }
        }

        [Fact]
        public void TypingAPlatesFirstLettersSelectsItAndTextMatchingNoneLeavesTheSelection()
        {
            using (TestDatabase database = new TestDatabase())
            {
                // Forty plates A00-100 to A39-100 sort before MQS-338, which puts it at row index
                // 40.
                for (int i = 0; i < 40; i++)
                {
                    AddVehicle(database.Connect(), String.Format("A{0:D2}-100", i), Model.Ford, Color.Red);
                }
                AddVehicle(database.Connect(), "MQS-338", Model.Ford, Color.Red);
                using (DatabaseBrowserForm form = Start())
                {
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    // Typing a plate's first letters must select the row it leads.
                    Type(tree, "MQS");
                    Assert.Equal("MQS-338", ((Vehicle)tree.SelectedItem).NumberPlate);
                    Assert.Equal(40, tree.IndexOfRow(tree.SelectedRow));
                    // A pause of over a second between the two typings, so that ZZZZ is not joined
                    // onto MQS.
                    System.Threading.Thread.Sleep(1100);
                    Type(tree, "ZZZZ");
                    // No plate starts with ZZZZ, so the selection must stay on MQS-338.
                    Assert.Equal("MQS-338", ((Vehicle)tree.SelectedItem).NumberPlate);
                }
            }
        }

        [Fact]
        public void TheColumnWidthsAndSortAreKeptFromOneStartToTheNext()
        {
            using (TestDatabase database = new TestDatabase())
            {
                using (DatabaseBrowserForm form = Start())
                {
                    form.Show();
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    Render(tree);
                    // Dragging the Color header's edge 30 pixels widens the column; the next start
                    // must show 139.
                    DragHeaderEdge(tree, Field<Column>(form, "colColor"), 30);
                    Column model = Field<Column>(form, "colModel");
                    // Clicking the Model header sorts by it, and the next start must restore that
                    // sort column.
                    Click(tree, new Point(model.Left + 10, 5));
                    form.Close();
                }
                using (DatabaseBrowserForm form = Start())
                {
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    Assert.Equal(139, Field<Column>(form, "colColor").Width);
                    Assert.Same(Field<Column>(form, "colModel"), tree.SortColumn);
                }
            }
        }

        /// <summary>
        /// Select the row and click its cell in the column, putting the cell's editor over it
        /// </summary>
        private static void EditCell(DatabaseBrowserForm form, VirtualTree tree, int row, string column)
        {
            // Rendering sets the row bounds the click below is aimed at.
            Render(tree);
            ClickText(tree, row);
            Rectangle cell = RowWidget(tree, row).GetCellWidget(Field<Column>(form, column)).Bounds;
            // The click lands 5 pixels inside the cell's left edge at half its height.
            Click(tree, new Point(cell.Left + 5, cell.Top + cell.Height / 2));
        }

        /// <summary>
        /// Edit the cell, type the text in the editor and press Enter
        /// </summary>
        private static void TypeInCell(DatabaseBrowserForm form, VirtualTree tree, int row, string column, string text)
        {
            EditCell(form, tree, row, column);
            TextBox textBox = Field<TextBox>(Field<UniversalEditBox>(form, "_universalEditBox"), "_textBox");
            textBox.Text = text;
            // Setting Text in WinForms clears Modified, so it is set again to make the change look
            // typed.
            textBox.Modified = true;
            // Enter through the tree's ProcessDialogKey commits the edit.
            Invoke(tree, "ProcessDialogKey", Keys.Enter);
        }

        /// <summary>
        /// Type the file's path in the file dialog's name box: its combo box that takes text
        /// </summary>
        private static void TypeFileName(Form dialog, string file)
        {
            foreach (Control control in dialog.Controls)
            {
                ComboBox box = control as ComboBox;
                // Only the dialog's direct controls are searched, and only DropDown combo boxes
                // take typed text, so each of those gets the path.
                if (box != null && box.DropDownStyle == ComboBoxStyle.DropDown)
                    box.Text = file;
            }
        }
    }
}
