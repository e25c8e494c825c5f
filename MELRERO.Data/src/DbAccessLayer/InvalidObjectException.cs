using System.Runtime.Serialization;
using System;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Defines a type of exception class for invalid object errors occurring during Database operations.
    /// </summary>
    [Serializable]
    public sealed class InvalidObjectException : DbAccessLayerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidObjectException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public InvalidObjectException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        private InvalidObjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
