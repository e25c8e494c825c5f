namespace MELRERO.Licensing.Lea
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The lea exception.
    /// </summary>
    [Serializable]
    public sealed class LeaException : Exception
    {
        /// <summary>
        /// The license status.
        /// </summary>
        private readonly ServerLicenseStatus _serverLicenseStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaException"/> class.
        /// </summary>
        public LeaException()
            : base(ServerLicenseStatus.Unknown.ToString())
        {
            // The message is the name of the Unknown status, so the message is never empty here.
            _serverLicenseStatus = ServerLicenseStatus.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaException"/> class.
        /// </summary>
        /// <param name="message">
        ///   The error message.
        /// </param>
        public LeaException(string message)
            : base(message)
        {
            _serverLicenseStatus = ServerLicenseStatus.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaException"/> class.
        /// </summary>
        /// <param name="message">
        ///   The error message.
        /// </param>
        /// <param name="innerException">
        ///   The inner exception that was thrown.
        /// </param>
        public LeaException(string message, Exception innerException)
            : base(message, innerException)
        {
            _serverLicenseStatus = ServerLicenseStatus.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaException"/> class.
        /// </summary>
        /// <param name="licenseStatus">
        /// The license status.
        /// </param>
        public LeaException(ServerLicenseStatus licenseStatus)
        {
            // No message is passed, so the base default message is used and the status alone
            // carries the failure reason.
            _serverLicenseStatus = licenseStatus;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaException"/> class.
        /// </summary>
        /// <param name="info">
        /// The serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The contextual information about the Source or destination.
        /// </param>
        private LeaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the integer that GetObjectData writes under the same key. Renaming the
            // key on one side only breaks deserialization.
            _serverLicenseStatus = (ServerLicenseStatus)info.GetInt32("_serverLicenseStatus");
        }

        /// <summary>
        /// Gets the current licensing status from ILS
        /// </summary>
        public ServerLicenseStatus ServerLicenseStatus => _serverLicenseStatus;

        /// <summary>
        /// Sets the System.Runtime.Serialization.SerializationInfo with information about the exception.
        /// </summary>
        /// <param name="info">
        /// The serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The contextual information about the Source or destination.
        /// </param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Stored as an integer so that the cast in the deserialization constructor restores
            // the same enum value.
            info.AddValue("_serverLicenseStatus", (int)_serverLicenseStatus);
        }
    }
}
