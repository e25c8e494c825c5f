using System.Runtime.Serialization;
using System;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Defines a type of exception class for zero results from the specified execution.
    /// </summary>
    [Serializable]
    public sealed class NoRowsAffectedException : DbAccessLayerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoRowsAffectedException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public NoRowsAffectedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        private NoRowsAffectedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
