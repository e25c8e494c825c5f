/*
 * A sealed exception that carries a message and an optional inner exception, with the usual
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.Settings
{
    [Serializable()]
    public sealed class ConfigurationOptionsException : Exception
    {
        public ConfigurationOptionsException(string message) : base(message) {}
        public ConfigurationOptionsException(string message, Exception innerException) : base(message, innerException){}
        public ConfigurationOptionsException(){}
        /// <summary>
        /// Rebuilds the exception from serialized data; private is enough because the class is
        /// sealed.
        /// </summary>
        private ConfigurationOptionsException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
