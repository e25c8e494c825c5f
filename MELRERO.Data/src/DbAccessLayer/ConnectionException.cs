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
    /// Defines a type of exception class for connection like timeout, closed connection, etc.
    /// </summary>
    [Serializable]
    public sealed class ConnectionException : DbAccessLayerException
    {
        /// <summary>
        /// Kept outside the base class state, so it has to be written and read explicitly during
        /// serialization.
        /// </summary>
        private readonly string _dataSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="dataSource">The source of data (Server connection).</param>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that occurred which was a cause of the current exception.
        /// </param>
        public ConnectionException(string dataSource, string message, Exception innerException)
            : base(message, innerException)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        private ConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the name written in GetObjectData, or deserialization fails.
            _dataSource = info.GetString("_dataSource");
        }

        /// <summary>
        /// Gets the source of data (Server connection).
        /// </summary>
        public string DataSource
        {
            get { return _dataSource; }
        }

        #region Overridden members

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> that contains contextual information about the source or destination.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info"/> is a null reference (Nothing in Visual Basic).</exception>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Argument.NotNull(info, "info");

            // Added before the base data, under the same key the serialization constructor reads.
            info.AddValue("_dataSource", _dataSource);
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
