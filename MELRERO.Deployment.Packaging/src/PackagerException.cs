using System;
using System.Runtime.Serialization;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// An error reported by the deployment packager.
    /// </summary>
    [Serializable]
    public class PackagerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackagerException"/> class.
        /// </summary>
        public PackagerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackagerException"/> class with a message.
        /// </summary>
        /// <param name="message">A message indicating the nature of the error.</param>
        public PackagerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackagerException"/> class with a message and the error that caused it.
        /// </summary>
        /// <param name="message">A message indicating the nature of the error.</param>
        /// <param name="innerException">The original exception.</param>
        public PackagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor used for deserialization.
        /// </summary>
        protected PackagerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
