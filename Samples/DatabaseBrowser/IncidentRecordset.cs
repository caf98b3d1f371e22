using System;
using Infralution.VirtualData;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
    /// <summary>
    /// Defines the schema of an Incident record set.  To create such a virtual recordset just
    /// call new IncidentRecordset().  
    /// </summary>
    public class IncidentRecordset : VirtualRecordset
    {
        /// <summary>
        /// Connection and command information in the base class constructor args to VirtualRecordSet
        /// fully defines this recordset
        /// </summary>
        public IncidentRecordset()
            : base(typeof(Incident),
                VehicleDatabase.Connection,
                "Incident",
                "ID",
                "SELECT * FROM Incident")
        {
            // Incidents are ordered by date unless the caller changes SortField.
            SortField = "Date";
        }

        /// <summary>
        /// This version of the constructor specifies the vehicle that the recordset is linked to.  When
        /// a recordset is specified as the child of a parent virtual object the constructor is called a way
        /// that allows the parent to be passed into the constructor
        /// </summary>
        public IncidentRecordset(Vehicle vehicle)
            : base(typeof(Incident),
                VehicleDatabase.Connection,
                "Incident",
                "ID",
                String.Format("SELECT * FROM Incident WHERE VehicleID = {0}", vehicle.ID))
        {
            // Only incidents of the given vehicle, ordered by date. The ID is an int, so it is
            // formatted straight into the query. A null vehicle throws before the query is built.
            SortField = "Date";
        }

        /// <summary>
        /// Shadow the base class AddNew to return an Incident instead of a VirtualRecord
        /// </summary>
        new public Incident AddNew()
        {
            // The base recordset was built with typeof(Incident), so the records it creates are
            // Incidents.
            return base.AddNew() as Incident;
        }
    }
}
