using System.IO;
using MELRERO.Core;
using MELRERO.Core.Messaging;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.Licensing
{
    /// <summary>
    /// Watches the licence container file that activation writes, and publishes a
    /// <see cref="ChangeTypes.LicenseDetails"/> change whenever it is written, replaced or removed,
    /// so that open views show the licence as it now stands. It reads no licence itself.
    /// </summary>
    public static class LicenseChangeWatcher
    {
        private static readonly object _sync = new object();
        private static FileSystemWatcher _watcher;

        /// <summary>
        /// Starts the monitor once; later calls leave the running one in place.
        /// </summary>
        public static void StartLicenseChangeMonitor(IEventAggregator eventAggregator)
        {
            Argument.NotNull(eventAggregator, nameof(eventAggregator));

            lock (_sync)
            {
                if (_watcher != null)
                {
                    return;
                }

                string folder = Path.GetDirectoryName(PropertiesController.LicenseContainerPath);
                Directory.CreateDirectory(folder);

                _watcher = new FileSystemWatcher(folder, Path.GetFileName(PropertiesController.LicenseContainerPath));
                FileSystemEventHandler changed = (sender, e) => SettingsChangedRouter.PublishWithNotificationId(
                    eventAggregator, new SettingsChangedMessage(ChangeTypes.LicenseDetails));
                _watcher.Changed += changed;
                _watcher.Created += changed;
                _watcher.Deleted += changed;
                _watcher.Renamed += (sender, e) => changed(sender, e);
                _watcher.EnableRaisingEvents = true;
            }
        }
    }
}
