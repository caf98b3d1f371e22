using Infralution.VirtualData;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
	/// <summary>
	/// Defines the schema of a Vehicle record set.  To create such a virtual recordset just 
	/// call new VehicleRecordset().  
	/// </summary>
	public class VehicleRecordset : VirtualRecordset
	{
		/// <summary>
		/// Connection and command information in the base class constructor args to VirtualRecordSet
        /// fully defines this recordset
		/// </summary>
		public VehicleRecordset() : base(typeof(Vehicle), 
            VehicleDatabase.Connection, 
			"Vehicle", 
			"ID",  
			"SELECT * FROM Vehicle")
        {
        }
		 
		/// <summary>
		/// Shadow the base class AddNew to return a Vehicle instead of a VirtualRecord
		/// </summary>
		new public Vehicle AddNew()
		{
			// The base recordset was built with typeof(Vehicle), so the records it creates are
			// Vehicles and the cast gives the typed record.
			return base.AddNew() as Vehicle; 
		}
	}
}
