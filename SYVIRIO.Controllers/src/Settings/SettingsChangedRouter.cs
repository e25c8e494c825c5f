using System.Threading;
using MELRERO.Core;
using MELRERO.Core.Messaging;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Publishes settings changes, each with the next notification id, so that a listener can tell
    /// a notification it has already handled from a newer one.
    /// </summary>
    public static class SettingsChangedRouter
    {
        private static int _lastNotificationId;

        public static void PublishWithNotificationId(IEventAggregator eventAggregator, SettingsChangedMessage message)
        {
            Argument.NotNull(eventAggregator, nameof(eventAggregator));
            Argument.NotNull(message, nameof(message));

            message.NotificationId = Interlocked.Increment(ref _lastNotificationId);
            eventAggregator.Publish(message);
        }
    }
}
