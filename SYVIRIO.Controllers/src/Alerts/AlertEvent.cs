namespace SYVIRIO.Controllers.Alerts
{
    using System;

    using Controllers.Properties;
    using Controllers.DatabaseSchema.Accessors;

    /// <summary>
    /// A read-only view of one stored alert event, used for display. Severity is passed in by the
    /// caller because the event row has no severity of its own.
    /// </summary>
    public sealed class AlertEvent
    {
        // The well-known identifier of this event.
        private readonly AlertId _alertId;

        // The well-known type of the alert being triggered.
        private readonly string _alertType;

        // Details of this alert.
        private readonly AlertEventDetails _details;

        // The unique identifier of this event.
        private readonly Guid _eventId;

        // The date and time this notification was generated.
        private readonly DateTime? _notifiedAt;

        // The well-known severity of the alert being triggered.
        private readonly AlertSeverity _severity;

        // The displayable severity of the alert being triggered.
        private readonly string _severityString;

        // The date and time this alert was triggered.
        private readonly DateTime? _triggeredAt;

        internal AlertEvent(AlertEventAccessor alertEventAccessor, AlertSeverity severity)
        {
            // The row's InstanceName must be a GUID string. Guid.Parse throws for null or
            // malformed values.
            _eventId = Guid.Parse(alertEventAccessor.InstanceName);

            _alertId = alertEventAccessor.Id;
            _alertType = _alertId.GetNameResourceString();
            _severity = severity;
            _severityString = DecodeSeverity(_severity);

            // The details are deserialized from the stored payload into AlertEventDetails, so that
            // class's public settable shape has to stay compatible with rows already saved.
            _details = AccessorUtilities.Deserialize<AlertEventDetails>(alertEventAccessor.Details);

            _triggeredAt = alertEventAccessor.TriggeredAt;
            _notifiedAt = alertEventAccessor.NotifiedAt;
        }

        #region Private methods

        /// <summary>
        /// Simple decoding of the well-known severities the product uses internally.
        /// </summary>
        /// <param name="severity">The well-known severity for decoding.</param>
        /// <returns>A displayable version of the severity.</returns>
        private static string DecodeSeverity(AlertSeverity severity)
        {
            switch (severity)
            {
                case AlertSeverity.Critical:
                {
                    return Resources.Critical;
                }
                case AlertSeverity.Informational:
                {
                    return Resources.Informational;
                }
                case AlertSeverity.Warning:
                {
                    return Resources.Warning;
                }
                // Values outside the three known severities show the Unknown resource instead of
                // throwing.
                default:
                    return Resources.Unknown;
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the identifier of this <see cref="AlertEvent"/>.
        /// </summary>
        public AlertId AlertId
        {
            get { return _alertId; }
        }

        /// <summary>
        /// Gets the type of the alert event being notified.
        /// </summary>
        public string AlertType
        {
            get { return _alertType; }
        }

        /// <summary>
        /// Gets the detailed text of this <see cref="AlertEvent"/>.
        /// </summary>
        public AlertEventDetails Details
        {
            get { return _details; }
        }

        /// <summary>
        /// Gets the unique identifier of this <see cref="AlertEvent"/>.
        /// </summary>
        public Guid EventId
        {
            get { return _eventId; }
        }

        /// <summary>
        /// Gets the notification time of this <see cref="AlertEvent"/>.
        /// </summary>
        public DateTime? NotifiedAt
        {
            // Stored times are turned into local time on every read. A value of Unspecified kind
            // is treated as UTC. Null stays null.
            get { return _notifiedAt?.ToLocalTime(); }
        }

        /// <summary>
        /// Gets the severity of this <see cref="AlertEvent"/>.
        /// </summary>
        public string Severity
        {
            get { return _severityString; }
        }

        /// <summary>
        /// The raw enum sits alongside the localized Severity string, so callers can sort or filter
        /// without parsing display text.
        /// </summary>
        public AlertSeverity AlertSeverity
        {
            get { return _severity; }
        }

        /// <summary>
        /// Gets the triggered time of this <see cref="AlertEvent"/>.
        /// </summary>
        public DateTime? TriggeredAt
        {
            get { return _triggeredAt?.ToLocalTime(); }
        }

        #endregion
    }
}
