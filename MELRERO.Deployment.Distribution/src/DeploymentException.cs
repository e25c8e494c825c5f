using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// An error that occurred during deployment.
    /// </summary>
    [Serializable]
    public class DeploymentException : Exception
    {
        /// <summary>
        /// Normal constructor.
        /// </summary>
        public DeploymentException()
            : base()
        { }

        /// <summary>
        /// Constructor with message.
        /// </summary>
        /// <param name="message">A message indicating the nature of the error.</param>
        public DeploymentException(string message)
            : base(message)
        { }

        /// <summary>
        /// Constructor with message and inner exception.
        /// </summary>
        /// <param name="message">A message indicating the nature of the error.</param>
        /// <param name="innerException">The original exception that was caught.</param>
        public DeploymentException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Constructor used for deserialization.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> with the exception data.</param>
        /// <param name="context">A <see cref="StreamingContext"/> with the serialization context.</param>
        protected DeploymentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
