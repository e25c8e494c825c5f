using System.Runtime.Serialization;
using System;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Defines a type of exception class for unmodified fields during Database operations.
    /// </summary>
    [Serializable]
    public sealed class NoFieldsModifiedException : DbAccessLayerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoFieldsModifiedException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public NoFieldsModifiedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        private NoFieldsModifiedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
