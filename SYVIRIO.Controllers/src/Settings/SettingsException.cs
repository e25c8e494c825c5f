using System;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Settings could not be read or written.
    /// </summary>
    [Serializable()]
    public sealed class SettingsException : Exception
    {
        public SettingsException(string message, Exception innerException) : base(message, innerException) {}
        private SettingsException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
