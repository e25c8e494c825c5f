using System;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.DatabaseSchema
{
    /// <summary>
    /// A failure of the data framework while reaching the shared database; the framework's
    /// exception is the inner one.
    /// </summary>
    [Serializable]
    public sealed class DatabaseFrameworkException : Exception
    {
        public DatabaseFrameworkException()
        {
        }

        public DatabaseFrameworkException(string message) : base(message)
        {
        }

        public DatabaseFrameworkException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private DatabaseFrameworkException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
