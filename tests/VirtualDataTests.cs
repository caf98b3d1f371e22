/*
 * Runs the VirtualData recordset and record classes against TestDatabase's emptied copy of the
 * vehicle database. The first test adds three vehicles and checks the count after Refresh, finding
 * and deleting by primary key, sorting by a field in both directions and filtering with a WHERE
 * clause. The second test sets a record's properties, then reads them back through a second
 * connection and recordset to check that the changes reached the database.
 */
using System.ComponentModel;
using System.Drawing;
using Infralution.Controls.VirtualTree.Samples.DatabaseBrowser;
using Infralution.VirtualData;
using Xunit;

namespace Tests
{
    public class VirtualDataTests
    {
        [Fact]
        public void ARecordsetCountsFindsSortsFiltersAddsDeletesAndTellsOfChanges()
        {
            using (TestDatabase database = new TestDatabase())
            {
                VirtualRecordset vehicles = database.Recordset(database.Connect(), typeof(Vehicle), "Vehicle");
                int resets = 0;
                vehicles.ListChanged += delegate(object sender, ListChangedEventArgs e) { if (e.ListChangedType == ListChangedType.Reset) resets++; };
                Assert.Equal(0, vehicles.Count);
                int[] ids = new int[3];
                // The plates are out of order so sorting can be seen: adding gives BBB, AAA, CCC,
                // ascending puts AAA first and descending puts CCC first.
                string[] plates = { "BBB-222", "AAA-111", "CCC-333" };
                for (int i = 0; i < 3; i++)
                {
                    Vehicle vehicle = (Vehicle)vehicles.AddNew();
                    vehicle.NumberPlate = plates[i];
                    vehicle.Model = (Model)i;
                    vehicle.Color = Color.Red;
                    vehicle.Update(false);
                    // The ID is read after Update and used below to find and delete records.
                    ids[i] = vehicle.ID;
                }
                // Adding leaves the count the recordset already holds; Refresh reloads it, raising
                // at least one reset.
                Assert.Equal(0, vehicles.Count);
                vehicles.Refresh();
                Assert.Equal(3, vehicles.Count);
                Assert.True(resets > 0);
                // Before any sort, the third vehicle added is at index 2.
                Assert.Equal(2, vehicles.FindUsingPrimaryKey(ids[2]));
                Assert.Equal(ids[2], ((Vehicle)vehicles[2]).ID);

                vehicles.SortField = "NumberPlate";
                Assert.Equal("AAA-111", ((Vehicle)vehicles[0]).NumberPlate);
                vehicles.SortDirection = ListSortDirection.Descending;
                Assert.Equal("CCC-333", ((Vehicle)vehicles[0]).NumberPlate);
                vehicles.WhereClause = "Model = 1";
                // Only the second vehicle was given model 1, so the filter leaves just AAA-111.
                Assert.Equal(1, vehicles.Count);
                Assert.Equal("AAA-111", ((Vehicle)vehicles[0]).NumberPlate);

                vehicles.WhereClause = null;
                vehicles.DeleteUsingPrimaryKey(ids[0], true);
                Assert.Equal(2, vehicles.Count);
                // -1 marks a key that is no longer found.
                Assert.Equal(-1, vehicles.FindUsingPrimaryKey(ids[0]));
            }
        }

        [Fact]
        public void ARecordWritesAFieldAtOnceOrAnEditedPhotoOnUpdate()
        {
            using (TestDatabase database = new TestDatabase())
            {
                VirtualConnection connection = database.Connect();
                VirtualRecordset vehicles = database.Recordset(connection, typeof(Vehicle), "Vehicle");
                Vehicle added = (Vehicle)vehicles.AddNew();
                added.NumberPlate = "AAA-111";
                added.Model = Model.Ford;
                added.Color = Color.Red;
                added.Update(true);
                Vehicle vehicle = (Vehicle)vehicles[0];
                Assert.Null(vehicle.Photo);

                vehicle.Model = Model.Toyota;
                vehicle.Photo = new Bitmap(8, 6);

                // A separate connection and recordset read the stored values, not objects held by
                // the first recordset.
                VirtualRecordset other = database.Recordset(database.Connect(), typeof(Vehicle), "Vehicle");
                Vehicle stored = (Vehicle)other[0];
                Assert.Equal(Model.Toyota, stored.Model);
                // Colors are compared as ARGB because Color equality also compares whether a color
                // is named, and the stored value may not be.
                Assert.Equal(Color.Red.ToArgb(), stored.Color.ToArgb());
                Assert.Equal(new Size(8, 6), stored.Photo.Size);
            }
        }
    }
}
