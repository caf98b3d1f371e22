/*
 * Serializable exception for a recordset that cannot report its absolute position. It formats the
 * query into a fixed message and keeps the query so that it survives serialization under the
 * "Query" key.
 */
namespace Infralution.VirtualData
{
    using System;

    [Serializable]
    public class AboslutePositionNotSupported : Exception
    {
        /// <summary>
        /// The query fills {0}. Braces inside the query are not parsed, because it is passed as an
        /// argument and not as the format string.
        /// </summary>
        const string MSG = "The underlying ADODB.Recordset returned by the provider for this query does not support the AboslutePosition property.  You may need to change the VirtualConnection CursorType or CursorLocation\n\nQuery: {0}";

        private string _query ;

        public AboslutePositionNotSupported(string query) : base(string.Format(MSG, query))
        {
            _query = query;
        }

        /// <summary>
        /// Reads the "Query" key that GetObjectData writes. Renaming the key in only one place
        /// makes deserialization throw.
        /// </summary>
        public AboslutePositionNotSupported(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
