using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infralution.VirtualData
{
    /// <summary>
    /// A connection to a database through ADO that keeps the recordsets of recent queries, so
    /// that the virtual recordsets using it read each query once.
    /// </summary>
    public class VirtualConnection
    {
        #region  Fields - private 

        private ADODB.Connection _connection;
        private int _cacheSize;

        /// <summary>
        /// The recordsets of the cached queries, by query, and the queries from the least to the
        /// most recently used
        /// </summary>
        private Dictionary<string, ADODB.Recordset> _recordsets = new Dictionary<string, ADODB.Recordset>();
        private List<string> _queries = new List<string>();

        /// <summary>
        /// The virtual recordsets using this connection, held weakly so that they can be collected
        /// </summary>
        private List<WeakReference> _virtualRecordsets = new List<WeakReference>();

        #endregion
        #region  Constructors

        /// <summary>
        /// Open a connection
        /// </summary>
        /// <param name="connectionString">The ADO connection string</param>
        /// <param name="userID">The user to connect as</param>
        /// <param name="password">The user's password</param>
        /// <param name="options">ADO connect options (-1 for none)</param>
        /// <param name="cacheSize">The number of query recordsets to keep</param>
        public VirtualConnection(string connectionString, string userID, string password, int options, int cacheSize)
        {
            _connection = new ADODB.Connection();
            _connection.Open(connectionString, userID, password, options);
            _cacheSize = cacheSize;
        }

        #endregion
        #region  Properties and methods

        /// <summary>
        /// The ADO connection
        /// </summary>
        public ADODB.Connection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// Attach a virtual recordset to this connection, so that it is told when the data of a
        /// query it reads is dropped by another recordset's refresh
        /// </summary>
        public void Attach(VirtualRecordset recordset)
        {
            _virtualRecordsets.RemoveAll(reference => !reference.IsAlive);
            _virtualRecordsets.Add(new WeakReference(recordset));
        }

        /// <summary>
        /// Returns the recordset for a query: read once, then kept until cacheSize other queries
        /// have been read since it was last used
        /// </summary>
        public ADODB.Recordset GetRecordset(string query)
        {
            ADODB.Recordset rs;
            if (!_recordsets.TryGetValue(query, out rs))
            {
                rs = new ADODB.Recordset();
                rs.CursorLocation = ADODB.CursorLocationEnum.adUseClient;
                try
                {
                    rs.Open(query, _connection, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockOptimistic,
                        (int)ADODB.CommandTypeEnum.adCmdText);
                }
                catch (Exception e)
                {
                    throw new InvalidQuery(query, e.Message, e);
                }
                _recordsets[query] = rs;
                if (_queries.Count >= _cacheSize)
                {
                    _recordsets.Remove(_queries[0]);
                    _queries.RemoveAt(0);
                }
            }
            _queries.Remove(query);
            _queries.Add(query);
            return rs;
        }

        /// <summary>
        /// Drop the recordsets of a query, sorted or not, so that the next read sees the database
        /// as it is. The other attached recordsets that read them are told their list changed.
        /// </summary>
        /// <param name="query">The query without its ORDER BY clause</param>
        public void RemoveCachedRecordset(string query)
        {
            List<int> versions = new List<int>();
            foreach (string cached in _queries.ToArray())
            {
                if (cached == query || cached.StartsWith(query + " ORDER BY "))
                {
                    versions.Add(_recordsets[cached].GetHashCode());
                    _recordsets.Remove(cached);
                    _queries.Remove(cached);
                }
            }
            foreach (WeakReference reference in _virtualRecordsets.ToArray())
            {
                VirtualRecordset recordset = reference.Target as VirtualRecordset;
                if (recordset != null && versions.Contains(recordset.Version))
                {
                    recordset.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }

        #endregion
    }
}
