using System;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.DatabaseSchema
{
    /// <summary>
    /// The shared database holds no version for a table, or no version table at all.
    /// </summary>
    [Serializable]
    public sealed class VersionNotFoundException : VersionException
    {
        public VersionNotFoundException() : base(Properties.Resources.DatabaseVersionError)
        {
        }

        public VersionNotFoundException(string message) : base(message)
        {
        }

        public VersionNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private VersionNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
