using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace MELRERO.Data
{
    /// <summary>
    /// Defines an exception thrown by a data source when its integrity is violated.
    /// </summary>
    [Serializable]
    public sealed class DataIntegrityException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataIntegrityException" /> class.
        /// </summary>
        public DataIntegrityException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataIntegrityException" /> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public DataIntegrityException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataIntegrityException" /> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <paramref name="innerException" />
        /// parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block
        /// that handles the inner exception.</param>
        public DataIntegrityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used only when deserializing; the base restores the message and inner exception, so
        /// [Serializable] instances survive crossing an application domain.
        /// </summary>
        private DataIntegrityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
