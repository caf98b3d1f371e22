using Infralution.VirtualData;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
    // the location of a vehicle - must EXACTLY match database
    public enum Location { Downtown, Airport, City, Freeway };

    /// <summary>
    /// An Incident corresponds to a single row in an Incident recordset. This class defines its custom properties and methods.
    /// </summary>
    public class Incident : VirtualRecord
    {
        // The unique ID for this Incident
        public int ID
        {
            get {return (int)GetValue("ID");}
            set {SetValue("ID", value);}
        }

        // The ID of the vehicle this Incident relates to
        public int VehicleID
        {
            get { return (int)GetValue("VehicleID"); }
            set { SetValue("VehicleID", value); }
        }

        // Date of Incident
        public System.DateTime Date
        {
            get { return (System.DateTime)GetValue("Date"); }
            set { SetValue("Date", value); }
        }

        // Location of Vehicle when detected
        public Location Location
        {
            // The stored integer is cast straight to the enum, so its member order must match the
            // database values. The cast does not reject out-of-range values.
            get { return (Location)GetValue("Location"); }
            set { SetValue("Location", value); }
        }

        // Speed of Vehicle when detected
        public double Speed
        {
            // The speed editor limits entered values to 0–300 with one decimal place.
            get { return (double)GetValue("Speed"); }
            set { SetValue("Speed", value); }
        }
    }
}
