// Stands in for ADO's Connection with the Jet provider: it opens the SQLite database file that the
// connection string's Data Source names, and runs commands on it.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace ADODB
{
    /// <summary>
    /// A connection to a database file
    /// </summary>
    public class Connection
    {
        private SqliteConnection _connection;

        /// <summary>
        /// Open the file the connection string's Data Source names, with backslashes as separators
        /// and relative to the working folder. The user and password are not used by the file.
        /// </summary>
        public void Open(string ConnectionString, string UserID, string Password, int Options)
        {
            string path = null;
            foreach (string part in ConnectionString.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    path = part.Substring(equals + 1).Trim().Replace('\\', Path.DirectorySeparatorChar);
            }
            _connection = new SqliteConnection("Data Source=" + Path.GetFullPath(path) + ";FailIfMissing=True");
            _connection.Open();
            // as with Jet, a row written is not forced to disk on its own
            using (SqliteCommand command = CreateCommand("PRAGMA synchronous = OFF"))
            {
                command.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            _connection.Close();
        }

        /// <summary>
        /// Run a command that returns no records
        /// </summary>
        /// <returns>null: no recordset is made (adExecuteNoRecords)</returns>
        public Recordset Execute(string CommandText, out object RecordsAffected, int Options)
        {
            using (SqliteCommand command = CreateCommand(CommandText))
            {
                RecordsAffected = command.ExecuteNonQuery();
            }
            return null;
        }

        internal SqliteCommand CreateCommand(string sql)
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }
    }
}
