/*
 * Serializable exception that pairs a failing query with a message and inner exception chosen by
 * the caller. It stores the query and round-trips it through serialization under the "Query" key.
 */
namespace Infralution.VirtualData
{
    using System;

    [Serializable]
    public class InvalidQuery : Exception
    {

        private string _query ;

        public InvalidQuery(string query,string message, Exception innerException) : base(message, innerException)
        {
            _query = query;
        }

        /// <summary>
        /// Reads the key written by GetObjectData, so the two names must match.
        /// </summary>
        public InvalidQuery(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
