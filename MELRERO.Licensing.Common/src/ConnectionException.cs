/*
 * Exception for connection failures that always carries a message and an inner exception; the
 * private constructor restores it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;


namespace MELRERO.Licensing.Common
{
    [Serializable]
    public sealed class ConnectionException : Exception
    {
        public ConnectionException(string message, Exception inner)
            : base(message, inner)
        {
        }


        // Supports deserialization.
        ConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
