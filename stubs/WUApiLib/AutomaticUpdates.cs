// Stand-in for the Windows Update Agent COM interop (WUApiLib): the automatic-update settings
// that the updater reads. There is no Windows Update Agent here: the service counts as disabled,
// notifications as not configured and no search as ever made.
namespace WUApiLib
{
    public enum AutomaticUpdatesNotificationLevel
    {
        aunlNotConfigured = 0,
        aunlDisabled = 1,
        aunlNotifyBeforeDownload = 2,
        aunlNotifyBeforeInstallation = 3,
        aunlScheduledInstallation = 4
    }

    public class AutomaticUpdatesSettings
    {
        public AutomaticUpdatesNotificationLevel NotificationLevel { get; set; }
    }

    public class AutomaticUpdatesResults
    {
        public object LastSearchSuccessDate { get; set; }
    }

    public class AutomaticUpdates
    {
        public bool ServiceEnabled { get; set; }

        public AutomaticUpdatesSettings Settings { get; } = new AutomaticUpdatesSettings();

        public AutomaticUpdatesResults Results { get; } = new AutomaticUpdatesResults();
    }
}
