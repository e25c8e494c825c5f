using System;
using System.Runtime.Serialization;

namespace MELRERO.Core
{
    /// <summary>
    /// The base of the libraries' own exceptions; the exception that caused one is its <see cref="WrappedException"/>.
    /// </summary>
    [Serializable]
    public class STBaseException : Exception
    {
        public STBaseException()
        {
        }

        public STBaseException(string message)
            : base(message)
        {
        }

        public STBaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected STBaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public Exception WrappedException => InnerException;
    }
}
