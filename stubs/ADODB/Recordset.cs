// Stands in for ADO's Recordset, Fields and Field: a static client cursor over the rows a query
// returns from SQLite. Rows added or changed through it are written to the query's table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace ADODB
{
    /// <summary>
    /// The rows a query returned, with a current row
    /// </summary>
    public class Recordset
    {
        private Connection _connection;
        private string _table;
        private string _primaryKey;
        private string[] _names;
        private string[] _types;
        private readonly List<object[]> _rows = new List<object[]>();
        private readonly HashSet<int> _changed = new HashSet<int>();
        private int _position;
        private bool _adding;

        public CursorLocationEnum CursorLocation { get; set; }

        /// <summary>
        /// Run the query as it is and hold its rows. The table after FROM is the one rows are
        /// written to; its primary key finds them there.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            _connection = (Connection)ActiveConnection;
            string query = (string)Source;
            using (SqliteCommand command = _connection.CreateCommand(query))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                _names = new string[reader.FieldCount];
                _types = new string[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    _names[i] = reader.GetName(i);
                    _types[i] = reader.GetDataTypeName(i).ToUpperInvariant();
                }
                while (reader.Read())
                {
                    object[] row = new object[_names.Length];
                    for (int i = 0; i < row.Length; i++)
                    {
                        row[i] = FromDatabase(i, reader.GetValue(i));
                    }
                    _rows.Add(row);
                }
            }
            Match table = Regex.Match(query, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase);
            _table = table.Groups[1].Value;
            using (SqliteCommand command = _connection.CreateCommand("PRAGMA table_info(" + _table + ")"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (Convert.ToInt32(reader["pk"]) == 1) _primaryKey = (string)reader["name"];
                }
            }
        }

        public int RecordCount
        {
            get { return _rows.Count; }
        }

        public bool EOF
        {
            get { return _position >= _rows.Count; }
        }

        /// <summary>
        /// The current row, from 1
        /// </summary>
        public PositionEnum AbsolutePosition
        {
            get { return EOF ? PositionEnum.adPosEOF : (PositionEnum)(_position + 1); }
            set { MoveTo((int)value - 1); }
        }

        public Fields Fields
        {
            get { return new Fields(this); }
        }

        public void MoveFirst()
        {
            MoveTo(0);
        }

        /// <summary>
        /// Move forward from the current row to the first row meeting a criterion of the form
        /// "Field = value", or to EOF
        /// </summary>
        public void Find(string Criteria, int SkipRows, SearchDirectionEnum SearchDirection, object Start)
        {
            Match criteria = Regex.Match(Criteria, @"^\s*(\w+)\s*=\s*(.*?)\s*$");
            int column = Array.IndexOf(_names, criteria.Groups[1].Value);
            string value = criteria.Groups[2].Value;
            if (value.StartsWith("'"))
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            int row = _position + SkipRows;
            while (row < _rows.Count && Convert.ToString(_rows[row][column], CultureInfo.InvariantCulture) != value)
            {
                row++;
            }
            MoveTo(row);
        }

        /// <summary>
        /// Add an empty row and make it the current one; Update writes it
        /// </summary>
        public void AddNew()
        {
            MoveTo(_rows.Count);
            object[] row = new object[_names.Length];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = DBNull.Value;
            }
            _rows.Add(row);
            _adding = true;
        }

        /// <summary>
        /// Write the current row: insert an added row, filling in its autonumber key, or update
        /// the fields changed in it
        /// </summary>
        public void Update()
        {
            if (!_adding && _changed.Count == 0) return;
            object[] row = _rows[_position];
            List<int> columns = new List<int>(_changed);
            string sql;
            if (_adding)
            {
                sql = String.Format("INSERT INTO {0} ({1}) VALUES ({2})", _table,
                    String.Join(", ", columns.ConvertAll(i => _names[i]).ToArray()),
                    String.Join(", ", columns.ConvertAll(i => "@p" + i).ToArray()));
            }
            else
            {
                sql = String.Format("UPDATE {0} SET {1} WHERE {2} = @key", _table,
                    String.Join(", ", columns.ConvertAll(i => _names[i] + " = @p" + i).ToArray()), _primaryKey);
            }
            using (SqliteCommand command = _connection.CreateCommand(sql))
            {
                foreach (int i in columns)
                {
                    command.Parameters.AddWithValue("@p" + i, row[i]);
                }
                command.Parameters.AddWithValue("@key", row[Array.IndexOf(_names, _primaryKey)]);
                command.ExecuteNonQuery();
            }
            if (_adding)
            {
                using (SqliteCommand command = _connection.CreateCommand("SELECT last_insert_rowid()"))
                {
                    row[Array.IndexOf(_names, _primaryKey)] = Convert.ToInt32(command.ExecuteScalar());
                }
            }
            _adding = false;
            _changed.Clear();
        }

        /// <summary>
        /// Move to a row; as in ADO, a row added or changed is written first
        /// </summary>
        private void MoveTo(int position)
        {
            Update();
            _position = position;
        }

        internal string GetName(int column)
        {
            return _names[column];
        }

        internal DataTypeEnum GetType(int column)
        {
            string type = _types[column];
            if (type.Contains("INT")) return DataTypeEnum.adInteger;
            if (type.Contains("REAL") || type.Contains("DOUB") || type.Contains("FLOA")) return DataTypeEnum.adDouble;
            if (type.Contains("DATE") || type.Contains("TIME")) return DataTypeEnum.adDate;
            if (type.Contains("BLOB")) return DataTypeEnum.adLongVarBinary;
            return DataTypeEnum.adVarWChar;
        }

        internal int GetColumn(object index)
        {
            return (index is string) ? Array.IndexOf(_names, (string)index) : Convert.ToInt32(index);
        }

        internal int ColumnCount
        {
            get { return _names.Length; }
        }

        internal object GetValue(int column)
        {
            return _rows[_position][column];
        }

        /// <summary>
        /// Change a field of the current row; an enumeration is held as its number
        /// </summary>
        internal void SetValue(int column, object value)
        {
            if (value is Enum) value = Convert.ToInt32(value);
            _rows[_position][column] = value ?? DBNull.Value;
            _changed.Add(column);
        }

        /// <summary>
        /// INTEGER values come back as Int32
        /// </summary>
        private object FromDatabase(int column, object value)
        {
            return (value is long && GetType(column) == DataTypeEnum.adInteger) ? (object)Convert.ToInt32(value) : value;
        }
    }

    /// <summary>
    /// The fields of a recordset's current row
    /// </summary>
    public class Fields : IEnumerable
    {
        private readonly Recordset _recordset;

        internal Fields(Recordset recordset)
        {
            _recordset = recordset;
        }

        /// <summary>
        /// A field by name or by number
        /// </summary>
        public Field this[object Index]
        {
            get { return new Field(_recordset, _recordset.GetColumn(Index)); }
        }

        public int Count
        {
            get { return _recordset.ColumnCount; }
        }

        public IEnumerator GetEnumerator()
        {
            for (int column = 0; column < Count; column++)
            {
                yield return new Field(_recordset, column);
            }
        }
    }

    /// <summary>
    /// A field of a recordset's current row
    /// </summary>
    public class Field
    {
        private readonly Recordset _recordset;
        private readonly int _column;

        internal Field(Recordset recordset, int column)
        {
            _recordset = recordset;
            _column = column;
        }

        public string Name
        {
            get { return _recordset.GetName(_column); }
        }

        public DataTypeEnum Type
        {
            get { return _recordset.GetType(_column); }
        }

        public object Value
        {
            get { return _recordset.GetValue(_column); }
            set { _recordset.SetValue(_column, value); }
        }

        /// <summary>
        /// The length of the value: bytes of a blob, characters of text, 0 for null
        /// </summary>
        public int ActualSize
        {
            get
            {
                object value = Value;
                if (value is byte[]) return ((byte[])value).Length;
                return (value == DBNull.Value) ? 0 : Convert.ToString(value).Length;
            }
        }

        /// <summary>
        /// The first bytes of a blob
        /// </summary>
        public object GetChunk(int Length)
        {
            byte[] chunk = new byte[Length];
            Array.Copy((byte[])Value, chunk, Length);
            return chunk;
        }

        /// <summary>
        /// Add bytes to the end of a blob
        /// </summary>
        public void AppendChunk(object Data)
        {
            byte[] value = (Value as byte[]) ?? new byte[0];
            byte[] data = (byte[])Data;
            byte[] result = new byte[value.Length + data.Length];
            value.CopyTo(result, 0);
            data.CopyTo(result, value.Length);
            Value = result;
        }
    }
}
