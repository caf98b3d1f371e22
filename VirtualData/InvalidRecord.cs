/*
 * Serializable exception with no state of its own; each constructor only forwards its message or
 * serialized data to Exception.
 */
namespace Infralution.VirtualData
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class InvalidRecord : Exception
    {

        public InvalidRecord()
        {
        }
        public InvalidRecord(string message) : base(message)
        {
        }

        public InvalidRecord(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
