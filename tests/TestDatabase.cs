using System;
using System.IO;
using Infralution.Controls.VirtualTree.Samples.DatabaseBrowser;
using Infralution.VirtualData;

namespace Tests
{
    /// <summary>
    /// An empty copy of the vehicle database, in a folder where DatabaseBrowser's connection string
    /// finds it from the working folder, which it sets; the samples' settings go there too
    /// </summary>
    class TestDatabase : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "TestDatabase" + Guid.NewGuid().ToString("N"));
        private readonly string _workingFolder = Environment.CurrentDirectory;
        private readonly string _settings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public TestDatabase()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "Data"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Vehicle.mdb"), FileName);
            string start = Path.Combine(_folder, "1", "2", "3", "4", "5");
            Directory.CreateDirectory(start);
            Environment.CurrentDirectory = start;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_folder, "settings"));
            object count;
            Connect().Connection.Execute("DELETE FROM Vehicle", out count, -1);
            Connect().Connection.Execute("DELETE FROM Incident", out count, -1);
        }

        public string FileName
        {
            get { return Path.Combine(_folder, "Data", "Vehicle.mdb"); }
        }

        public VirtualConnection Connect()
        {
            return new VirtualConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + FileName, "", "", -1, 100);
        }

        /// <summary>
        /// A recordset of the table, of the sample's record type
        /// </summary>
        public VirtualRecordset Recordset(VirtualConnection connection, Type recordType, string table)
        {
            return new VirtualRecordset(recordType, connection, table, "ID", "SELECT * FROM " + table);
        }

        public void Dispose()
        {
            VehicleDatabase.Close();
            Environment.CurrentDirectory = _workingFolder;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _settings);
            Directory.Delete(_folder, true);
        }
    }
}
