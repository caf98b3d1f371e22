/*
 * Serializable exception for a recordset that cannot report its record count. It formats the query
 * into a fixed message and stores the query, writing and reading it under the "Query" key during
 * serialization.
 */
namespace Infralution.VirtualData
{
    using System;

    [Serializable]
    public class RecordCountNotSupported : Exception
    {
        const string MSG = "The underlying ADODB.Recordset returned by the provider for this query does not support the RecordCount property.  You may need to change the VirtualConnection CursorType or CursorLocation\n\nQuery: {0}";

        private string _query ;

        /// <summary>
        /// The query fills {0}, and braces within it are left as they are.
        /// </summary>
        public RecordCountNotSupported(string query) : base(string.Format(MSG, query))
        {
            _query = query;
        }

        /// <summary>
        /// Must use the same key as GetObjectData, or deserialization throws.
        /// </summary>
        public RecordCountNotSupported(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            _query =  info.GetString("Query");
        }

		public string Query {
			get {
				return _query;
			}
		}

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Query", _query);
        }
    }
}
