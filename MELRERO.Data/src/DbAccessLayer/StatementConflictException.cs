using System;
using System.Runtime.Serialization;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Defines a type of exception class for statement conflict errors occurring during database operations.
    /// </summary>
    [Serializable]
    public sealed class StatementConflictException : DbAccessLayerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatementConflictException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public StatementConflictException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatementConflictException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that occurred which was a cause of the current exception.
        /// </param>
        public StatementConflictException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        private StatementConflictException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
