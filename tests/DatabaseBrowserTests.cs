/*
 * Runs the database browser sample against a test database and checks the first-start prompt, the
 * rows the tree shows, and sorting by a header click. Prompts are met through Answer, whose
 * handler takes a form and returns true once it has dealt with the one it waits for. Start,
 * AddVehicle and Text are shared with the editing tests: Start answers No, AddVehicle writes
 * records straight through recordsets, and Text reads a cell's text from the tree's data rather
 * than from the screen.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Infralution.Controls.VirtualTree.Samples.DatabaseBrowser;
using Infralution.VirtualData;
using Xunit;
using static Tests.TreeDriver;

namespace Tests
{
    public class DatabaseBrowserTests
    {
        [Fact]
        public void YesGeneratesVehiclesWithIncidentsUntilStopped()
        {
            using (TestDatabase database = new TestDatabase())
            {
                ProgressForm progress = null;
                Answer(VehicleDatabase.Open, delegate(Form open)
                {
                    // The prompt gets Yes, but it is no ProgressForm, so the handler returns false
                    // and waits on for the progress form, where Stop ends generation part way.
                    if (open.Text == "Generate Sample Data?")
                        ClickButton(open, "Yes");
                    progress = open as ProgressForm;
                    if (progress == null) return false;
                    ClickButton(open, "Stop");
                    return true;
                });
                // The message gives how many of the 20000 records were made when Stop came, and
                // that count must match the vehicles stored.
                Match message = Regex.Match(progress.Message, @"^Creating record (\d+) of 20000$");
                Assert.True(message.Success);
                int created = int.Parse(message.Groups[1].Value);

                VirtualConnection connection = database.Connect();
                VirtualRecordset vehicles = database.Recordset(connection, typeof(Vehicle), "Vehicle");
                Assert.Equal(created, vehicles.Count);
                foreach (Vehicle vehicle in vehicles)
                {
                    // Each generated vehicle must have from 1 to 29 incidents.
                    Assert.InRange(vehicle.Incidents.Count, 1, 29);
                }
            }
        }

        [Fact]
        public void NoOpensTheDataAsItIs()
        {
            using (TestDatabase database = new TestDatabase())
            {
                Answer(VehicleDatabase.Open, delegate(Form open)
                {
                    ClickButton(open, "No");
                    return true;
                });
                // With No, the empty test database stays empty.
                Assert.Equal(0, new VehicleRecordset().Count);
            }
        }

        [Fact]
        public void TheTreeListsVehiclesByPlateWithTheirIncidentsAndSortsByAClickedHeader()
        {
            using (TestDatabase database = new TestDatabase())
            {
                VirtualConnection connection = database.Connect();
                // Plates are added out of order, and only KKK-100 gets incidents: two, with the
                // later date passed first, so both the shown plates and the incident dates test
                // sorting.
                AddVehicle(connection, "KKK-100", Model.Nissan, Color.Blue, new DateTime(2026, 12, 14), new DateTime(2025, 3, 2));
                AddVehicle(connection, "BBB-200", Model.Toyota, Color.Red);
                AddVehicle(connection, "XXX-300", Model.Ford, Color.Green);
                using (DatabaseBrowserForm form = Start())
                {
                    VirtualTree tree = Field<VirtualTree>(form, "_virtualTree");
                    Assert.Equal(new[] { "BBB-200", "KKK-100", "XXX-300" }, Shown(tree));
                    Assert.Equal("Toyota", Text(tree, form, 0, "colModel"));
                    Assert.Equal("Blue", Text(tree, form, 1, "colColor"));
                    Bitmap bitmap = Render(tree);
                    // Row 1 is KKK-100, whose colour is blue, so its colour cell must draw blue
                    // pixels.
                    Assert.NotEqual(0, CountPixels(bitmap, RowWidget(tree, 1).GetCellWidget(Field<Column>(form, "colColor")).Bounds, Color.Blue));
                    Assert.NotNull(tree.GetRowDataForRow(tree.RowAt(1)).Image);

                    ClickGlyph(tree, 1);
                    // Opening KKK-100 lists its incidents below it as dates, earliest first.
                    Assert.Equal(new[] { "BBB-200", "KKK-100", "02 Mar 2025", "14 Dec 2026", "XXX-300" }, Shown(tree));
                    Assert.Equal("Airport", Text(tree, form, 2, "colLocation"));
                    Assert.Equal("123.5", Text(tree, form, 2, "colSpeed"));

                    Render(tree);
                    Column model = Field<Column>(form, "colModel");
                    // y 5 falls in the header strip above the rows, so this clicks the Model
                    // header and sorts by model.
                    Click(tree, new Point(model.Left + 10, 5));
                    // Only plates hold a hyphen, so the filter drops any incident date rows before
                    // the order is compared.
                    Assert.Equal(new[] { "XXX-300", "BBB-200", "KKK-100" }, Shown(tree).Where(text => text.Contains("-")).ToArray());
                }
            }
        }

        /// <summary>
        /// Start the browser, answering No to "Generate Sample Data?"
        /// </summary>
        internal static DatabaseBrowserForm Start()
        {
            DatabaseBrowserForm form = null;
            // Building the form raises the first-start prompt, so construction runs inside Answer.
            Answer(delegate { form = new DatabaseBrowserForm(); }, delegate(Form open)
            {
                ClickButton(open, "No");
                return true;
            });
            return form;
        }

        internal static void AddVehicle(VirtualConnection connection, string plate, Model model, Color color, params DateTime[] dates)
        {
            // AddNew on a fresh recordset gives the new record as a Vehicle to fill in.
            Vehicle vehicle = (Vehicle)new VirtualRecordset(typeof(Vehicle), connection, "Vehicle", "ID", "SELECT * FROM Vehicle").AddNew();
            vehicle.NumberPlate = plate;
            vehicle.Model = model;
            vehicle.Color = color;
            // The vehicle is stored before its incidents, which take its ID as their VehicleID.
            vehicle.Update(false);
            foreach (DateTime date in dates)
            {
                // Each date passed becomes one incident with the same location and speed, values
                // the browser test reads back.
                Incident incident = (Incident)new VirtualRecordset(typeof(Incident), connection, "Incident", "ID", "SELECT * FROM Incident").AddNew();
                incident.VehicleID = vehicle.ID;
                incident.Date = date;
                incident.Location = Location.Airport;
                incident.Speed = 123.5;
                incident.Update(false);
            }
        }

        internal static string Text(VirtualTree tree, DatabaseBrowserForm form, int row, string column)
        {
            return tree.GetCellDataForRow(tree.RowAt(row), Field<Column>(form, column)).Text;
        }
    }
}
