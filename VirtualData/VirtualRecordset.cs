using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Infralution.VirtualData
{
    /// <summary>
    /// This class represents a collection of virtual records that can be 
    /// used as a data source for data bound controls.  It uses the components
    /// of a virtual connection to communicate with the virtual server.
    /// </summary>
    public class VirtualRecordset : Component, IBindingList, IList, ICollection, IEnumerable, ITypedList
    {
        #region  Fields - private 

        private System.Type _recordType;
        private ConstructorInfo _recordConstructor;

        private VirtualConnection _virtualConnection;
        private string _tableName;
        private string _primaryKey;
        private string _selectClause;
        private string _whereClause;
        private string _groupByClause;
        private string _havingClause;

        private string[] _fieldOrder;
        private string _sortField;
        private ListSortDirection _sortDirection = ListSortDirection.Ascending;

        private PropertyDescriptorCollection _recordBindingProperties;

        /// <summary>
        /// -1 means no count has been read yet.
        /// </summary>
        private int _count = -1;
        private string _queryString;
        /// <summary>
        /// Nesting depth of SuspendChangeNotification calls; events reach listeners only when this
        /// is zero.
        /// </summary>
        private int _suspendChangeNotificationCount = 0;
        /// <summary>
        /// Zero means the recordset must be refetched and recounted. Otherwise it holds the hash
        /// code of the last recordset seen.
        /// </summary>
        private int _version = 0;

        // cached values for the record at lastIndex
        private int _lastIndex = -1;
        private VirtualRecord _lastRecord;

        #endregion
        #region  IBindingList implementation 

        /// <summary>
        /// This event is raised whenver the list changes.  Such events are
        /// either recordset structure or record content changes
        /// </summary>
        [Description("Raised when the list is changed (items added, removed or changed).")]
        public event ListChangedEventHandler ListChanged;

        #endregion
        #region  Constructors and initialization 

        /// <summary>
        /// Default constructor
        /// </summary>
        public VirtualRecordset()
        {
            this.VirtualRecordType = typeof(VirtualRecord);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="virtualRecordType"></param>
        /// <param name="virtualConnection"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        /// <param name="selectClause"></param>
        public VirtualRecordset(System.Type virtualRecordType, VirtualConnection virtualConnection, 
                                string tableName, string primaryKey, string selectClause)
        {
            this.VirtualRecordType = virtualRecordType;
            this.VirtualConnection = virtualConnection;
            this.PrimaryKey = primaryKey;
            this.TableName = tableName;
            this.SelectClause = selectClause;
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="virtualConnection"></param>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        /// <param name="selectClause"></param>
        public VirtualRecordset(VirtualConnection virtualConnection, string tableName, string primaryKey, string selectClause)
        {
            this.VirtualRecordType = typeof(VirtualRecord);
            this.VirtualConnection = virtualConnection;
            this.PrimaryKey = primaryKey;
            this.TableName = tableName;
            this.SelectClause = selectClause;
        }

        /// <summary>
        /// This is the virtual connection object to use to communicate with the virtual
        /// server 
        /// </summary>
        public VirtualConnection VirtualConnection
        {
            get { return _virtualConnection; }
            set
            {
                _virtualConnection = value;
                // Null is accepted; only a non-null connection is attached.
                if (_virtualConnection != null)
                {
                    _virtualConnection.Attach(this);
                }
            }
        }
        
        /// <summary>
        /// The type of the VirtualRecord for this RecordSet - used when creating
        /// new records
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Type VirtualRecordType
        {
            get { return _recordType; }
            set
            {
                // IsAssignableFrom returns false for null, so a null type is rejected here too.
                if (!typeof(VirtualRecord).IsAssignableFrom(value))
                {
                    throw new System.ArgumentException("VirtualRecordType must be derived from VirtualRecord");
                }
                // The parameterless constructor is required because AddNew and CreateVirtualRecord
                // create records through it with no arguments.
                _recordConstructor = value.GetConstructor(System.Type.EmptyTypes);
                if (_recordConstructor == null)
                {
                    throw new System.ArgumentException("VirtualRecordType must have a parameterless constructor");
                }
                _recordType = value;
            }
        }

        #endregion
        #region  Properties

        /// <summary>
        /// Suspend sending change notifications
        /// </summary>
        public void SuspendChangeNotification()
        {
            _suspendChangeNotificationCount++;
        }

        /// <summary>
        /// Resume sending change notifications and optionnaly notify any clients
        /// of all changes that have occurred since the originally called SuspendChangeNotification
        /// </summary>
        /// <param name="notifyNow">
        /// True to send list change notifications for all changes that occurred
        /// since the last time SuspendChangeNotifications was called.  
        /// </param>
        public void ResumeChangeNotification(bool notifyNow)
        {
            // Extra Resume calls are ignored, so the count never goes below zero. With nested
            // suspends the Reset raised by an inner resume is swallowed because the count is still
            // positive. Listeners only see it when the outermost suspend is resumed.
            if (_suspendChangeNotificationCount > 0)
            {
                _suspendChangeNotificationCount--;
                if (notifyNow)
                {
                    // Reset is used because individual changes are not tracked while suspended.
                    OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }        
        }

        /// <summary>
        /// Resume sending change notifications and notify any clients
        /// of all changes that have occurred since the originally called SuspendChangeNotification
        /// </summary>
        public void ResumeChangeNotification()
        {
            this.ResumeChangeNotification(true);
        }


        /// <summary>
        /// The name of the primary table for this recordset
        /// </summary>
        [Description("The name of the primary table for this recordset")]
        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        /// <summary>
        /// The select clause for this recordset
        /// </summary>
        [Description("The select clause for this recordset")]
        public string SelectClause
        {
            get { return _selectClause; }
            set
            {
                if (_selectClause != value)
                {
                    _selectClause = value;
                    _recordBindingProperties = null;
                    // The column set may change with the select clause, so the binding properties
                    // are rebuilt on next use.
                    _version = 0;   // force a refetched of the new clause
                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }
       
        /// <summary>
        /// The where clause for this recordset
        /// </summary>
        [Description("The where clause for this recordset (not including the WHERE keyword)")]
        [DefaultValue(null)]
        public string WhereClause
        {
            get { return _whereClause; }
            set
            {
                // Blank or whitespace-only text is stored as null so that no empty WHERE keyword
                // is emitted.
                if (value != null && value.Trim().Length == 0)
                {
                    value = null;
                }
                if (_whereClause != value)
                {
                    _version = 0;   // force a refetched of the new clause
                    _whereClause = value;
                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }
       
        /// <summary>
        /// The group by clause for this recordset
        /// </summary>
        [Description("The GROUP BY clause for this recordset (not including the GROUP BY keyword)")]
        [DefaultValue(null)]
        public string GroupByClause
        {
            get { return _groupByClause; }
            set 
            { 
                // Blank or whitespace-only text is stored as null so that no empty GROUP BY
                // keyword is emitted.
                if (value != null && value.Trim().Length == 0)
                {
                    value = null;
                }
                if (_groupByClause != value)
                {
                    _version = 0;   // force a refetched of the new clause
                    _groupByClause = value;
                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }
       
        /// <summary>
        /// The having by clause for this recordset
        /// </summary>
        [Description("The HAVING clause for this recordset (not including the HAVING keyword)")]
        [DefaultValue(null)]
        public string HavingClause
        {
            get { return _havingClause; }
            set
            {
                // Blank or whitespace-only text is stored as null so that no empty HAVING keyword
                // is emitted.
                if (value != null && value.Trim().Length == 0)
                {
                    value = null;
                }
                if (_havingClause != value)
                {
                    _version = 0;   // force a refetched of the new clause
                    _havingClause = value;
                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }
        
        /// <summary>
        /// The primary sort field for the recordset 
        /// </summary>
        [Description("The primary sort field for the recordset")]
        [DefaultValue(null)]
        public string SortField
        {
            get { return _sortField; }
            set
            {
                // Blank or whitespace-only text is stored as null so the sort is removed rather
                // than producing an empty ORDER BY.
                if (value != null && value.Trim().Length == 0)
                {
                    value = null;
                }
                if (_sortField != value)
                {
                    // The version is left alone because sorting does not change the count. The
                    // Reset clears the cached query string, so the next fetch uses the new ORDER
                    // BY.
                    _sortField = value;
                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }

        /// <summary>
        /// The primary sort direction
        /// </summary>
        [DefaultValue(ListSortDirection.Ascending)]
        [Description("The sort direction for the recordset")]
        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            set 
            { 
                if (_sortDirection != value)
                {
                    _sortDirection = value;
                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }
               
        /// <summary>
        /// The order of fields to display
        /// </summary>
        [DefaultValue(null)]
        [Description("This list of fields to display for this recordset - if null all fields are displayed")]
        public string[] FieldOrder
        {
            get { return _fieldOrder; }
            set 
            {
                // Arrays are compared by reference. Changing elements of the array already
                // assigned does not rebuild the binding properties; assign a new array instead.
                if (value != _fieldOrder)
                {
                    _fieldOrder = value;
                    _recordBindingProperties = null;
                }
            }
        }

        /// <summary>
        /// The name of the field that is the primary key
        /// </summary>
        [Description("The recordset field that is the primary key")]
        public string PrimaryKey
        {
            get { return _primaryKey; }
            set { _primaryKey = value; }
        }
        #endregion
        #region  Standard VirtualRecordset methods

        /// <summary>
        /// Returns a virtual record at the specified index
        /// </summary>
        public virtual VirtualRecord this[int index]
        {
            get { return GetVirtualRecord(index); }
        }

        /// <summary>
        /// Find the record with the specified primary key value
        /// </summary>
        public virtual int FindUsingPrimaryKey(object primaryKeyValue)
        {
            if (primaryKeyValue == null)
            {
                throw new System.ArgumentNullException("primaryKeyValue");
            }
            if (_primaryKey == null)
            {
                throw new System.InvalidOperationException("No PrimaryKey has been set for this Recordset");
            }
            string criteria = String.Format("{0} = {1}", _primaryKey, this.GetPrimaryKeyString(primaryKeyValue));
            ADODB.Recordset rs = GetRecordset();
            // ADO raises an error on MoveFirst when the recordset is empty. An empty recordset is
            // already at EOF, so it falls through to return -1.
            if (rs.RecordCount != 0)
            {
                // Find searches forward from the current row, so it starts at the first row to
                // cover the whole recordset. When no row matches it leaves the recordset at EOF.
                rs.MoveFirst();
                rs.Find(criteria, 0, ADODB.SearchDirectionEnum.adSearchForward, Missing.Value);
            }
            if (!rs.EOF)
            {
                // zero based -> recordsets are 1 based
                return (int)rs.AbsolutePosition - 1;
            }
            return -1;
        }

        /// <summary>
        /// Delete the record with the specified primary key value
        /// </summary>
        /// <param name="primaryKeyValue"></param>
        public virtual void DeleteUsingPrimaryKey(object primaryKeyValue, bool refresh)
        {
            if (_tableName == null)
            {
                throw new System.InvalidOperationException("No TableName has been set for this Recordset");
            }
            if (_primaryKey == null)
            {
                throw new System.InvalidOperationException("No PrimaryKey has been set for this Recordset");
            }
            if (_virtualConnection == null)
            {
                throw new System.InvalidOperationException("No VirtualConnection has been set for this Recordset");
            }
            ADODB.Connection conn = _virtualConnection.Connection;
            string command = String.Format("DELETE FROM {0} WHERE {1} = {2}", 
                                _tableName, _primaryKey, this.GetPrimaryKeyString(primaryKeyValue));
            object recordsAffected;
            // adExecuteNoRecords stops ADO from building a result set for the DELETE; adCmdText
            // marks the command as SQL text.
            int options = (int)ADODB.ExecuteOptionEnum.adExecuteNoRecords | (int)ADODB.CommandTypeEnum.adCmdText;
            conn.Execute(command, out recordsAffected, options);
            // Without a refresh, the cached recordset still contains the deleted row and Count is
            // unchanged.
            if (refresh)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Refresh the recordset 
        /// </summary>
        public virtual void Refresh(bool notifyClients)
        {
            if (_virtualConnection == null)
            {
                throw new System.InvalidOperationException("No VirtualConnection has been set for this Recordset");
            }
            _virtualConnection.RemoveCachedRecordset(this.GetQueryString(false));
            // Clearing the version makes the next Count or GetRecordset recompute the row count
            // from the refetched recordset.
            _version = 0; // refetch the recordset so we get the updated version
            if (notifyClients)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }

        public virtual void Refresh()
        {
            this.Refresh(true);
        }

        /// <summary>
        /// Creates a new record
        /// </summary>
        public virtual VirtualRecord AddNew()
        {
            // The constructor was checked to be non-null when VirtualRecordType was set. The new
            // record is not added to the list and no ListChanged event is raised here.
            VirtualRecord rec = _recordConstructor.Invoke(null) as VirtualRecord;
            rec.InitializeNew(this);
            return rec;
        }

        #endregion
        #region  Protected methods - you may wish to override these to change behaviour

        /// <summary>
        /// Represent as a string
        /// </summary>
        public override string ToString()
        {
            return this.TableName; 
        }

        /// <summary>
        /// Reset cached values
        /// </summary>
        protected void ResetCachedValues()
        {
            _queryString = null;
            _lastIndex = -1;
            _lastRecord = null;
        }

        /// <summary>
        /// The query string (including the sort) used to access this recordset
        /// </summary>
        protected string QueryString
        {
            get
            {
                if (_queryString == null)
                {
                    _queryString = GetQueryString(true);
                }
                return _queryString;
            }
        }
    
        /// <summary>
        /// Gets the property descriptors for the columns in a recordset.  This is used
        /// to determine the properties on the virtual records objects for this recordset.
        /// </summary>
        protected virtual PropertyDescriptorCollection RecordBindingProperties
        {
            get
            {
                // if we have calculated before just return them
                if (_recordBindingProperties == null)
                {
                    // The result is cached until SelectClause or FieldOrder changes, so this
                    // fetches the recordset at most once per change.
                    PropertyDescriptorCollection fieldProperties = new PropertyDescriptorCollection(null);
                    ADODB.Recordset rs = GetRecordset();
                    ADODB.Fields fields = rs.Fields;
                    // first make properties for each field
                    foreach (ADODB.Field field in fields)
                    {
                        fieldProperties.Add(new VirtualRecordPropertyDescriptor(field.Name));
                    }
                    // determine which properties are browsable based on VirtualRecordType
                    PropertyDescriptorCollection browsableProperties;
                    // With the base record type every recordset field is exposed as-is.
                    if (_recordType == typeof(VirtualRecord))
                    {
                        browsableProperties = fieldProperties;
                    }
                    else 
                    {
                        browsableProperties = new PropertyDescriptorCollection(null);
                        PropertyDescriptorCollection recordProperties = 
                            TypeDescriptor.GetProperties(_recordType);
                        // add field properties
                        foreach (PropertyDescriptor recordBindingProperty in fieldProperties)
                        {
                            // When the record type has a property with the field's name, that
                            // property's descriptor replaces the field descriptor, and its
                            // Browsable setting decides whether the column appears.
                            PropertyDescriptor recordTypeProperty = recordProperties[recordBindingProperty.Name];
                            if (recordTypeProperty == null)
                            {
                                // if this field doesn't have a property in the record type include 
                                // it "as we don't know for sure whether the property is browsable
                                browsableProperties.Add(recordBindingProperty);
                            }
                            else if (recordTypeProperty.IsBrowsable)
                            {
                                // use the properties descriptor from record type object
                                // since it may have been marked as not browsable
                                browsableProperties.Add(recordTypeProperty);
                            }
                        }
                        // add other user defined properties
                        foreach (PropertyDescriptor recordTypeProperty in recordProperties)
                        {
                            // Properties already added under a field name are skipped, so each
                            // name appears once.
                            if (browsableProperties[recordTypeProperty.Name] == null &&
                                    recordTypeProperty.IsBrowsable)
                            {
                                browsableProperties.Add(recordTypeProperty);
                            }
                        }
                    }
                    if (_fieldOrder == null)
                    {
                        _recordBindingProperties = browsableProperties;
                    }
                    else
                    {
                        _recordBindingProperties = 
                            new PropertyDescriptorCollection(null);
                        // sets up the order of the properties
                        foreach (string name in _fieldOrder)
                        {
                            // Names in FieldOrder with no matching browsable property are skipped.
                            // Properties not named in FieldOrder are left out entirely.
                            PropertyDescriptor property = browsableProperties[name];
                            if (property != null)
                            {
                                _recordBindingProperties.Add(property);
                            }
                        }
                    }
                }
                return _recordBindingProperties;
            }
        }

        /// <summary>
        /// Identifier for this version of the recordset
        /// </summary>
        internal int Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Returns the ADO recordset for the current query
        /// </summary>
        protected internal ADODB.Recordset GetRecordset()
        {
            if (_virtualConnection == null)
            {
                throw new System.InvalidOperationException("No VirtualConnection has been set for this Recordset");
            }
            ADODB.Recordset rs = _virtualConnection.GetRecordset(this.QueryString);
            // The version is the hash code of the recordset object the connection returns, so a
            // different recordset object for the query normally means new data. Zero means not yet
            // fetched; the setters and Refresh store 0 so the next call here recounts.
            int newVersion = rs.GetHashCode();
            if (_version != newVersion)
            {
                _version = newVersion;
                int count = rs.RecordCount;
                // A negative RecordCount means the provider cannot report a count, and positional
                // access by index needs one.
                if (count < 0) 
                {
                    throw new RecordCountNotSupported(QueryString);  
                }
                // The first fetch (_count still -1) only records the count. A later fetch whose
                // count differs raises Reset so bound controls re-read the row count.
                if (_count != count && _count != -1)
                {
                    _count = count;
                    OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
                _count = count;
            }
            return rs;
        }
    
        /// <summary>
        /// Get the string used to determine the current sort direction
        /// </summary>
        protected virtual string GetSortDirectionString()
        {
            if (this.SortDirection == ListSortDirection.Descending)
            {
                return "DESC";
            }
            else
            {
                return "ASC";
            }
        }
    
        /// <summary>
        /// Get the SQL for the current sort 
        /// </summary>
        protected virtual string GetSortClause()
        {
            if (this.SortField == null)
            {
                return null;
            }
            // {0} is a placeholder that GetQueryString fills with ASC or DESC. Overrides must
            // return a format string, with any other braces escaped.
            return this.SortField + " {0}";
        }
    
        /// <summary>
        /// Returns the query string used to access this recordset 
        /// </summary>
        protected virtual string GetQueryString(bool includeSort)
        {
            if (_selectClause == null)
            {
                throw new InvalidQuery(String.Empty, "SelectClause has not been set", null);
            }
            // Clauses are appended in SQL order. For example "SELECT * FROM Orders" with where
            // "Qty > 5" and sort "Qty {0}" descending becomes "SELECT * FROM Orders WHERE Qty > 5
            // ORDER BY Qty DESC".
            string query = _selectClause;
            if (_whereClause != null)
            {
                query += " WHERE " + _whereClause;
            }
            if (_groupByClause != null)
            {
                query += " GROUP BY " + _groupByClause;
            }
            if (_havingClause != null)
            {
                query += " HAVING " + _havingClause;
            }
            // Refresh passes false, so the cache entry it removes is looked up by the query
            // without ORDER BY.
            if (includeSort) 
            {
                string sortClause = this.GetSortClause();
                if (sortClause != null && sortClause.Trim().Length > 0)
                {
                    query += " ORDER BY " + String.Format(sortClause, this.GetSortDirectionString());
                }
            }
            return query;
        }

        /// <summary>
        /// Converts the specified object to a string in the correct format to use a 
        /// primary key value in a where clause.  If PrimaryKey has not been defined
        /// will return null.  If the object is in an unrecognized format, will call 
        /// ToString() on the object.
        /// </summary>
        protected virtual string GetPrimaryKeyString(object primaryKeyValue)
        {
            // Null when no primary key is set; FindUsingPrimaryKey and DeleteUsingPrimaryKey check
            // for that before calling.
            if (_primaryKey == null)
            {
                return null;
            }
            string result;
            // The recordset is fetched only to read the key field's type.
            ADODB.Recordset rs = GetRecordset();
            switch (rs.Fields[_primaryKey].Type) 
            {
                case ADODB.DataTypeEnum.adBSTR:
                case ADODB.DataTypeEnum.adChar:
                case ADODB.DataTypeEnum.adLongVarChar:
                case ADODB.DataTypeEnum.adLongVarWChar:
                case ADODB.DataTypeEnum.adVarChar:
                case ADODB.DataTypeEnum.adVarWChar:
                case ADODB.DataTypeEnum.adWChar:
                    // String keys are quoted and embedded apostrophes doubled, e.g. O'Neil becomes
                    // 'O''Neil'.
                    result = String.Format("'{0}'", Convert.ToString(primaryKeyValue).Replace("'", "''"));
                    break;
                default:
                    result = String.Format("{0}", primaryKeyValue);
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Creates a virtual record for the specified recordset object
        /// </summary>
        protected virtual VirtualRecord CreateVirtualRecord(ADODB.Recordset rs)
        {
            VirtualRecord rec = _recordConstructor.Invoke(null) as VirtualRecord;
            rec.Initialize(this, rs); 
            return rec;
        }
        
        protected internal virtual void OnRecordUpdated(int index)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }
        
        protected internal virtual void OnRecordAdded(int index)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected internal virtual void OnListChanged(ListChangedEventArgs ev)
        {
            // list changes may effect the query (e.g. sort order) so always reset our caches
            ResetCachedValues();     
            // The caches are cleared even while notifications are suspended; only delivery to
            // listeners is held back.
            if (_suspendChangeNotificationCount <= 0 && ListChanged != null)
                ListChanged(this, ev);
        }
        
        /// <summary>
        /// Returns the virtual record at the specified index, reusing the last
        /// record if the index is unchanged
        /// </summary>
        protected virtual VirtualRecord GetVirtualRecord(int index)
        {
            // Only the most recent record is cached, so repeated requests for the same row reuse
            // one object. A matching index skips the bounds check. Any list change clears the
            // cache through ResetCachedValues.
            if (index != _lastIndex)
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new System.ArgumentOutOfRangeException("index", 
                                        "index must be less then Count and greater than or equal to zero");
                }
                ADODB.Recordset rs = GetRecordset();
                // ADO AbsolutePosition is 1-based, so index 0 maps to position 1.
                rs.AbsolutePosition = (ADODB.PositionEnum)(index + 1);
                _lastRecord = this.CreateVirtualRecord(rs);
                _lastIndex = index;
            }
            return _lastRecord;
        }

        /// <summary>
        /// Find the index of the specified record
        /// </summary>
        /// <param name="value">
        /// If the object is a virtual record the primary key of
        /// that record this list will be search for.  Will return
        /// the index in this list or -1 if not found.  For any other 
        /// type of object, will return -1.
        /// </param>
        protected virtual int IndexOf(object value)
        {
            if (value is VirtualRecord)
            {
                VirtualRecord rec =  value as VirtualRecord;
                // A record from this recordset already knows its index. One from another recordset
                // is only looked up by primary key when both use the same select clause; otherwise
                // -1 is returned even for the same table.
                if (rec.VirtualRecordset == this)
                {
                    return rec.RecordsetIndex;
                }
                if (rec.VirtualRecordset.SelectClause != this.SelectClause)
                {
                    return -1; // list does not contain this record
                }
                return this.FindUsingPrimaryKey(rec.PrimaryKeyValue);
            }
            return -1; // value is not part of this recordset 
        }



        #endregion
        #region  IList implementation 

        object IList.this[int index]
        {
            get { return this.GetVirtualRecord(index); }
            set { throw new NotImplementedException(); }
        }

        int IList.IndexOf(object value)
        {
            return this.IndexOf(value); 
        }

        bool IList.Contains(object value)
        {
            return (this.IndexOf(value) >= 0);
        }

        bool IList.IsFixedSize
        {
            get { return true; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        void IList.Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        void IList.RemoveAt(int index)
        {
            VirtualRecord rec = this[index];
            rec.Delete(true);
        }

        void IList.Remove(object value)
        {
            if (!(value is VirtualRecord))
            {
                throw new System.ArgumentException("value is not a VirtualRecord");
            }
            VirtualRecord rec = value as VirtualRecord;
            if (rec.VirtualRecordset != this)
            {
                throw new System.ArgumentException("value does not belong to this VirtualRecordset");
            }
            rec.Delete(true);
        }

        void IList.Clear()
        {
            throw new NotImplementedException();
        }

        int IList.Add(object value)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region  IBindingList implementation 

        bool IBindingList.SupportsSorting
        {
            get { return true; }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            _sortDirection = direction;
            _sortField = property.Name;
            // ResetCachedValues clears the cached query string, so the next fetch is sorted
            // without a ListChanged event.
            this.ResetCachedValues();   // don't notify list changed because it effects data binding status
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get
            {
                if (_sortField != null)
                {
                    // Null when the sort field is not among the binding properties, e.g. when
                    // FieldOrder leaves it out.
                    return this.RecordBindingProperties[_sortField];
                }
                else
                {
                    return null;
                }
            }
        }

        void IBindingList.RemoveSort()
        {
            _sortField = null;
            // ResetCachedValues clears the cached query string, so the next fetch is unsorted.
            this.ResetCachedValues();
            // don't notify list changed because it effects data binding status
        }

        bool IBindingList.IsSorted
        {
            get { return (_sortField != null); }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return _sortDirection; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.AllowNew
        {
            get { return false; }
        }

        object IBindingList.AddNew()
        {
            throw new NotSupportedException();
        }

        bool IBindingList.AllowEdit
        {
            get { return true; }
        }

        bool IBindingList.AllowRemove
        {
            get { return true; }
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        #endregion
        #region  ITypedList implementation

        /// <summary>
        /// Returns bindable properties - the columns in a recordset, or the settable properties
        /// of a virtual record if VirtualRecord type has been changed.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return this.RecordBindingProperties;
        }


        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.TableName;
        }

        #endregion
        #region  ICollection implementation

        public int Count
        {
            get 
            {
                // Count is only fetched when the version was cleared or no count is known yet.
                // Otherwise the last stored count is returned without querying.
                if (_version == 0 || _count == -1)
                {
                    GetRecordset();
                }
                return _count; 
            }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        #endregion

        #region  IEnumerable Implementation
        
        private class Enumerator : IEnumerator 
        {
            VirtualRecordset _list;
            int _index;

            public Enumerator(VirtualRecordset list)
            {
                _list = list;
                _index = -1;
            }

            public void Reset()
            {
                _index = -1;
            }

            public object Current
            {
                // Goes through the single-record cache, so reading Current repeatedly at one
                // position reuses one record object.
                get { return _list[_index]; }
            }

            public bool MoveNext()
            {
                // Count is read on every step, so the enumeration follows the current row count
                // rather than the count at the start.
                if (_index < _list.Count - 1)
                {
                    _index++;
                    return true;
                }
                return false;
            }

        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion

    }

}
