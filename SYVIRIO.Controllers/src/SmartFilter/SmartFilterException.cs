using System;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// A smart filter that cannot be run: a rule names no field of the filtered items, or a
    /// composite names no known filter.
    /// </summary>
    [Serializable]
    public sealed class SmartFilterException : Exception
    {
        public SmartFilterException()
        {
        }

        public SmartFilterException(string message) : base(message)
        {
        }

        public SmartFilterException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private SmartFilterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
