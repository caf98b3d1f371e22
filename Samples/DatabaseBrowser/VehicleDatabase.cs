/*
 * Holds the single static connection to the sample Jet database that every VehicleRecordset and
 * IncidentRecordset constructor passes to its base. It can also fill that database with random
 * vehicles and incidents. Open creates the connection once and asks the user whether to generate
 * 20000 vehicles. GenerateData then adds vehicles one at a time with their incidents, shows
 * progress and stops early when the ProgressForm reports Stopped. Close shuts the connection and
 * sets it back to null.
 */
using System;
using Infralution.VirtualData;
using Infralution.Common;
using System.Windows.Forms;
using System.Drawing;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
    public sealed class VehicleDatabase
    {
        // the connect string variable to access the vehicle.mdb Microsoft Access Database
        const string connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=..\..\..\..\..\Data\Vehicle.mdb";

        // the actual connection object
        private static VirtualData.VirtualConnection _virtualConnection = null;
        /// <summary>
        /// One shared generator for all random data.
        /// </summary>
        private static Random _random = new Random();

        private VehicleDatabase()
        {
        }

        /// <summary>
        /// Static method to open the sample database
        /// </summary>
        public static void Open()
        {
            // only open once
            if (_virtualConnection == null)
            {
                // The connection is created before the prompt, so Connection is set whether or not
                // data is generated, and the generating recordsets can use it.
                _virtualConnection = new Infralution.VirtualData.VirtualConnection(connectionString, "", "", -1, 100);
                string msg = @"This sample demonstrates the performance of Virtual Tree when accessing large databases.  To do this we must first populate the sample database with a large number of records.  Do you want to do this now? (If you have run this previously and do not want to add more records select No)";
                if (MessageBoxEx.ShowQuestion("Generate Sample Data?", msg) == DialogResult.Yes)
                {
                    GenerateData(20000);
                }
            }
        }

        /// <summary>
        /// Static method to close the sample database
        /// </summary>
        public static void Close()
        {
            // With no open connection this does nothing; after a close, the next Open connects and
            // prompts again.
            if (_virtualConnection != null)
            {
                _virtualConnection.Connection.Close();
                _virtualConnection = null;
            }
        }

        /// <summary>
        /// The connection to the virtual data sample database
        /// </summary>
        public static Infralution.VirtualData.VirtualConnection Connection
        {
            get {return _virtualConnection;}
        }

        /// <summary>
        /// Create a random incident
        /// </summary>
        private static void CreateRandomIncident(VehicleRecordset vehicles, IncidentRecordset incidents, Vehicle vehicle)
        {
            Incident incident = incidents.AddNew();
            incident.VehicleID = vehicle.ID;
            // Next(4) gives 0 to 3, one value for each of the four Location members.
            incident.Location = (Location)_random.Next(4);
            incident.Speed = _random.Next(65, 150);
            // The upper bounds of Next are exclusive, so the date lies up to 1999 days and 23
            // hours before today's midnight, and the speed is a whole value from 65 to 149.
            incident.Date = DateTime.Today.Subtract(new TimeSpan(_random.Next(2000), _random.Next(24), 0, 0));
            incident.Update(false);
        }

        /// <summary>
        /// Create a random vehicle
        /// </summary>
        private static void CreateRandomVehicle(VehicleRecordset vehicles, IncidentRecordset incidents)
        {
            Vehicle vehicle = vehicles.AddNew();
            // A plate is three capitals A to Z (codes 65 to 90), a hyphen and three digits (codes
            // 48 to 57), for example KQD-374.
            char[] letters = new char[7];
            letters[0] = (char)_random.Next(65, 91);
            letters[1] = (char)_random.Next(65, 91);
            letters[2] = (char)_random.Next(65, 91);
            letters[3] = '-';
            letters[4] = (char)_random.Next(48, 58);
            letters[5] = (char)_random.Next(48, 58);
            letters[6] = (char)_random.Next(48, 58);
            vehicle.NumberPlate = new string(letters);
            vehicle.Model = (Model)_random.Next(4);
            Color[] colors = new Color[] { Color.Red, Color.Blue, Color.White, Color.Black, Color.Green, Color.Yellow, Color.Orange };
            vehicle.Color = colors[_random.Next(colors.Length)];
            // The vehicle is updated before any incident copies its ID.
            vehicle.Update(false);

            // Each vehicle gets 1 to 29 incidents.
            int numIncidents = _random.Next(1, 30);
            for (int i = 0; i < numIncidents; i++)
            {
                CreateRandomIncident(vehicles, incidents, vehicle);
            }
        }

        /// <summary>
        /// Generate the sample data
        /// </summary>
        private static void GenerateData(int numVehicles)
        {
            // Shown modeless so this loop keeps running, while polling Stopped pumps its messages.
            ProgressForm form = new ProgressForm();
            form.Show();
            VehicleRecordset vehicles = new VehicleRecordset();
            IncidentRecordset incidents = new IncidentRecordset();
            // Stopped is checked after each vehicle, so one vehicle is always created before a
            // Stop takes effect; the message starts at "Creating record 1 of 20000".
            for (int i = 1; i <= numVehicles; i++)
            {
                form.Message = String.Format("Creating record {0} of {1}", i, numVehicles);
                CreateRandomVehicle(vehicles, incidents);
                if (form.Stopped)
                {
                    break;
                }
            }
            form.Close();
        }
    }
}
