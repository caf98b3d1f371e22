using System;
using System.Collections;

namespace Infralution.VirtualData
{
    /// <summary>
    /// A record of a virtual recordset: a row of its ADO recordset, or a new record that is not in
    /// the database until it is updated. Derived classes define properties over the fields with
    /// GetValue and SetValue.
    /// </summary>
    public class VirtualRecord
    {
        #region  Fields - private 

        private VirtualRecordset _virtualRecordset;

        /// <summary>
        /// The ADO recordset holding the record's row, and the row's position in it (from 0)
        /// </summary>
        private ADODB.Recordset _rs;
        private int _position = -1;

        /// <summary>
        /// The index of the record in its virtual recordset; -1 for a new record
        /// </summary>
        private int _recordsetIndex = -1;

        /// <summary>
        /// The values of a new record, held until it is updated
        /// </summary>
        private Hashtable _newValues;

        private bool _editing;

        #endregion
        #region  Initialization

        /// <summary>
        /// Tie the record to the row at the ADO recordset's current position
        /// </summary>
        public virtual void Initialize(VirtualRecordset recordset, ADODB.Recordset rs)
        {
            _virtualRecordset = recordset;
            _rs = rs;
            _position = (int)rs.AbsolutePosition - 1;
            _recordsetIndex = _position;
        }

        /// <summary>
        /// Start a record that is not in the database yet
        /// </summary>
        public virtual void InitializeNew(VirtualRecordset recordset)
        {
            _virtualRecordset = recordset;
            _newValues = new Hashtable();
        }

        #endregion
        #region  Properties

        /// <summary>
        /// The virtual recordset the record belongs to
        /// </summary>
        public VirtualRecordset VirtualRecordset
        {
            get { return _virtualRecordset; }
        }

        /// <summary>
        /// The index of the record in its virtual recordset; -1 if it is not there. Once the
        /// recordset reads its query again (sorted or refreshed) the record is tied to its row in
        /// the new ADO recordset, found by its primary key.
        /// </summary>
        public int RecordsetIndex
        {
            get
            {
                ADODB.Recordset rs = (_recordsetIndex < 0) ? _rs : _virtualRecordset.GetRecordset();
                if (rs != _rs)
                {
                    _recordsetIndex = _virtualRecordset.FindUsingPrimaryKey(PrimaryKeyValue);
                    if (_recordsetIndex >= 0)
                    {
                        _rs = rs;
                        _position = _recordsetIndex;
                    }
                }
                return _recordsetIndex;
            }
        }

        /// <summary>
        /// The value of the recordset's primary key field
        /// </summary>
        public object PrimaryKeyValue
        {
            get { return GetValue(_virtualRecordset.PrimaryKey); }
        }

        /// <summary>
        /// The ADO fields of the record's own row
        /// </summary>
        public ADODB.Fields Fields
        {
            get
            {
                _rs.AbsolutePosition = (ADODB.PositionEnum)(_position + 1);
                return _rs.Fields;
            }
        }

        #endregion
        #region  Methods

        /// <summary>
        /// Get the value of a field; null where the database holds none
        /// </summary>
        public object GetValue(string field)
        {
            object value = (_newValues != null) ? _newValues[field] : Fields[field].Value;
            return (value == DBNull.Value) ? null : value;
        }

        /// <summary>
        /// Set the value of a field. A record that exists and is not being edited writes it to the
        /// database at once; otherwise it is written by Update.
        /// </summary>
        public void SetValue(string field, object value)
        {
            if (_newValues != null)
            {
                _newValues[field] = value;
                return;
            }
            Fields[field].Value = value;
            if (!_editing)
            {
                _rs.Update();
            }
        }

        /// <summary>
        /// Start changing several fields, written together by Update
        /// </summary>
        public void Edit()
        {
            _editing = true;
        }

        /// <summary>
        /// Write the record: a new record is inserted and given its autonumber key, an edited one
        /// has its changed fields written
        /// </summary>
        /// <param name="refresh">True to refresh the virtual recordset afterwards</param>
        public void Update(bool refresh)
        {
            if (_newValues != null)
            {
                string query = String.Format("SELECT * FROM {0} WHERE 1 = 0", _virtualRecordset.TableName);
                _rs = _virtualRecordset.VirtualConnection.GetRecordset(query);
                _rs.AddNew();
                foreach (DictionaryEntry entry in _newValues)
                {
                    _rs.Fields[entry.Key].Value = entry.Value;
                }
                _rs.Update();
                _position = (int)_rs.AbsolutePosition - 1;
                _newValues = null;
            }
            else
            {
                _rs.AbsolutePosition = (ADODB.PositionEnum)(_position + 1);
                _rs.Update();
            }
            _editing = false;
            if (refresh)
            {
                _virtualRecordset.Refresh();
            }
        }

        /// <summary>
        /// Delete the record from the database
        /// </summary>
        /// <param name="refresh">True to refresh the virtual recordset afterwards</param>
        public void Delete(bool refresh)
        {
            _virtualRecordset.DeleteUsingPrimaryKey(PrimaryKeyValue, refresh);
        }

        #endregion
    }
}
