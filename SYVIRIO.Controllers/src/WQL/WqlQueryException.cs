using System;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.WQL
{
    /// <summary>
    /// Represents the WqlQueryException Type.
    /// </summary>
    [Serializable]
    public class WqlQueryException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the WqlQueryException class.
        /// </summary>
        public WqlQueryException()
        {
            
        }
        
        /// <summary>
        /// Initializes a new instance of the WqlQueryException class.
        /// </summary>
        /// <param name="information">Holds all the serialized data for an Exception object.</param>
        /// <param name="context">Contains the contextual information about the source or destination of an exception.</param>
        protected WqlQueryException(SerializationInfo information, StreamingContext context)
            : base(information, context)
        {
            
        }
        
        /// <summary>
        /// Initializes a new instance of the WqlQueryException class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public WqlQueryException(string message)
            :base(message)
        {
            
        }
        
        /// <summary>
        /// Initializes a new instance of the WqlQueryException class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public WqlQueryException(string message, Exception innerException)
            :base(message, innerException)
        {
            
        }
    }
}
