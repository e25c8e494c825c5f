using MELRERO.Core.Messaging;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Encapsulates a message for when settings have been changed.
    /// </summary>
    public sealed class SettingsChangedMessage : Message
    {
        private readonly ChangeTypes _change;
        /// <summary>
        /// The value stays 0 until code in this assembly assigns it, because the setter is
        /// internal.
        /// </summary>
        private int _notificationId;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="change">The setting which changed.</param>
        public SettingsChangedMessage(ChangeTypes change)
        {
            // The change type is fixed at construction, so one message describes exactly one
            // change.
            _change = change;
        }

        /// <summary>
        /// The setting which changed.
        /// </summary>
        public ChangeTypes Change => _change;

        /// <summary>
        /// Id of notification message.
        /// </summary>
        public int NotificationId
        {
            get { return _notificationId; }
            internal set { _notificationId = value; }
        }
    }
}
