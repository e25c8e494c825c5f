/*
 * Declares a serializable exception type whose constructors pass the message, inner exception or
 * serialization data unchanged to the Exception base class.
 */
using System;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.Catalog {

    /// <summary>
    /// Exception used for catalog updates
    /// </summary>
    [Serializable]
    public class UpdatesCatalogException : Exception {
        public UpdatesCatalogException() {
        }

        public UpdatesCatalogException(string message)
            : base(message) {
        }

        public UpdatesCatalogException(string message, Exception innerException)
            : base(message, innerException) {
        }

        /// <summary>
        /// Called during deserialization to rebuild the exception from its stored data, which the
        /// [Serializable] attribute needs in order to work.
        /// </summary>
        protected UpdatesCatalogException(SerializationInfo information, StreamingContext context)
            : base(information, context) {
        }
    }
}
