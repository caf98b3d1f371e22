/*
 * Gives each test a fresh folder under the temp path, holding a subfolder with one empty file and
 * two files of known sizes. XDG_CONFIG_HOME points at a sibling folder, so the form's saved
 * settings land there; Dispose restores the variable and deletes both folders. Browse reaches the
 * folder through the folder tree using keys and waits for the file list to take it. The tests then
 * read cell texts and click headers and glyphs. The settings test builds a second form after the
 * first closes and checks what it starts with.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.FileBrowser;
using Infralution.Controls.VirtualTree.Samples.FolderTree;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    /// <summary>
    /// Browses a folder the test makes: sub (holding inner.txt), a.txt of 300000 bytes, b.txt of 20000.
    /// The form keeps its settings in a folder beside it.
    /// </summary>
    public class FileBrowserTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" form, 32 hex digits, keeps each instance's folder apart from others.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "FileBrowserTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can restore it; if the variable was unset this is null, and setting null
        /// removes it again.
        /// </summary>
        private readonly string _settings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public FileBrowserTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "sub"));
            File.WriteAllText(Path.Combine(_folder, "sub", "inner.txt"), "");
            // The sizes, 300000 and 20000 zero bytes, are chosen so the Size column reads "300 KB"
            // and "20 KB".
            File.WriteAllBytes(Path.Combine(_folder, "a.txt"), new byte[300000]);
            File.WriteAllBytes(Path.Combine(_folder, "b.txt"), new byte[20000]);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder + ".settings");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _settings);
            Directory.Delete(_folder, true);
            // The settings folder exists only if a form saved into it.
            if (Directory.Exists(_folder + ".settings"))
                Directory.Delete(_folder + ".settings", true);
        }

        [Fact]
        public void SelectingAFolderListsItsFoldersThenFilesWhichExpand()
        {
            using (FileBrowserForm form = new FileBrowserForm())
            {
                FileList fileList = Browse(form);
                Assert.Equal(new[] { "sub", "a.txt", "b.txt" }, Shown(fileList));
                Assert.Equal(new[] { "Folder", "File", "File" }, Texts(fileList, form, "_typeColumn"));
                // The folder sub shows an empty size text.
                Assert.Equal(new[] { "", "300 KB", "20 KB" }, Texts(fileList, form, "_sizeColumn"));
                Assert.Equal(File.GetLastWriteTime(Path.Combine(_folder, "a.txt")).ToString("dd/MM/yyyy hh:mm tt"),
                    Texts(fileList, form, "_dateModifiedColumn")[1]);

                // Expanding sub puts inner.txt directly under it, ahead of the files of the
                // browsed folder.
                ClickGlyph(fileList, 0);
                Assert.Equal(new[] { "sub", "inner.txt", "a.txt", "b.txt" }, Shown(fileList));
            }
        }

        [Fact]
        public void HeaderClicksSortBySizeAndListFilesBeforeFolders()
        {
            using (FileBrowserForm form = new FileBrowserForm())
            {
                FileList fileList = Browse(form);
                Render(fileList);

                ClickHeader(fileList, form, "_sizeColumn");
                // Sorting up by size puts the folder, which has no size, first, then 20000-byte
                // b.txt, then 300000-byte a.txt.
                Assert.Equal(new[] { "sub", "b.txt", "a.txt" }, Shown(fileList));

                ClickHeader(fileList, form, "_typeColumn");
                ClickHeader(fileList, form, "_typeColumn");
                // The second click on Type reverses that sort, putting both files ahead of the
                // folder.
                Assert.Equal(new[] { "b.txt", "a.txt", "sub" }, Shown(fileList));
            }
        }

        [Fact]
        public void TheColumnWidthsAndSortAreKeptFromOneStartToTheNext()
        {
            using (FileBrowserForm form = new FileBrowserForm())
            {
                form.Show();
                FileList fileList = Field<FileList>(form, "_fileList");
                Render(fileList);
                // Widens the Name column by 60 pixels; the 260 checked below is its width after
                // this drag.
                DragHeaderEdge(fileList, Field<Column>(fileList, "_nameColumn"), 60);
                ClickHeader(fileList, form, "_sizeColumn");
                form.Close();
            }
            // This form is built after the first one closed, so the width and sort it starts with
            // come from what the first one kept.
            using (FileBrowserForm form = new FileBrowserForm())
            {
                FileList fileList = Field<FileList>(form, "_fileList");
                Assert.Equal(260, Field<Column>(fileList, "_nameColumn").Width);
                Assert.Same(Field<Column>(fileList, "_sizeColumn"), fileList.SortColumn);
            }
        }

        [Fact]
        public void F12DocksTheFolderTreeOnTheRightAndBack()
        {
            using (FileBrowserForm form = new FileBrowserForm())
            {
                PressCommandKey(form, Keys.F12);
                Assert.Equal(DockStyle.Right, Field<FolderTree>(form, "_folderTree").Dock);
                Assert.Equal(DockStyle.Right, Field<Splitter>(form, "_splitter").Dock);
                Assert.Equal(RightToLeft.Yes, form.RightToLeft);

                PressCommandKey(form, Keys.F12);
                Assert.Equal(DockStyle.Left, Field<FolderTree>(form, "_folderTree").Dock);
                Assert.Equal(RightToLeft.No, form.RightToLeft);
            }
        }

        /// <summary>
        /// Select the test's folder in the folder tree with the keyboard, from "/", and wait for
        /// the file list to show it
        /// </summary>
        private FileList Browse(FileBrowserForm form)
        {
            FolderTree folderTree = Field<FolderTree>(form, "_folderTree");
            ClickText(folderTree, 1);
            // Splitting on '/' skips the empty first part. For each folder name, Right expands the
            // selected folder and Down moves on until the selection has that name, giving up after
            // 10000 presses.
            foreach (string name in _folder.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Press(folderTree, Keys.Right);
                for (int down = 0; ((DirectoryInfo)folderTree.SelectedItem).Name != name && down < 10000; down++)
                {
                    Press(folderTree, Keys.Down);
                }
            }
            FileList fileList = Field<FileList>(form, "_fileList");
            // RootDirectory may be set only once queued messages run; WaitFor pumps them for up to
            // a second before the check.
            WaitFor(() => fileList.RootDirectory != null);
            Assert.Equal(_folder, fileList.RootDirectory.FullName);
            return fileList;
        }

        private static string[] Texts(FileList fileList, FileBrowserForm form, string columnName)
        {
            Column column = Field<Column>(fileList, columnName);
            // Rows are read by shown index, so an expanded folder's children appear in place.
            return Enumerable.Range(0, fileList.VisibleRowCount)
                .Select(index => fileList.GetCellDataForRow(fileList.RowAt(index), column).Text).ToArray();
        }

        private static void ClickHeader(FileList fileList, FileBrowserForm form, string columnName)
        {
            Column column = Field<Column>(fileList, columnName);
            // Ten pixels inside the column's left edge, at y 5, hits the header itself rather than
            // its right edge, which DragHeaderEdge grabs.
            Click(fileList, new System.Drawing.Point(column.Left + 10, 5));
        }
    }
}
