using System;
#pragma warning disable 618
using System.Runtime.Serialization.Formatters;
#pragma warning restore 618
using System.Runtime.Serialization;
using System.Security.Permissions;
using MELRERO.Core;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Defines a type of exception class for command timeout errors occurring during Database operations.
    /// </summary>
    [Serializable]
    public sealed class CommandTimeoutException : DbAccessLayerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandTimeoutException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that occurred which was a cause of the current exception.
        /// </param>
        public CommandTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        private CommandTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
