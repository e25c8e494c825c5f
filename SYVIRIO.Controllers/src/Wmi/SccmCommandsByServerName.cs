using System;
using System.Threading.Tasks;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// The forms that the older categories dialog (037) calls: commands on a site server given by its name, and a
    /// synchronisation whose progress is raised as <see cref="SyncStatus"/> events, on the site's own update server.
    /// </summary>
    public sealed partial class SccmCommands
    {
        public SccmCommands(string serverName)
            : this(Connect(serverName))
        {
        }

        public event EventHandler<SyncStatusEventArgs> SyncStatus;

        /// <summary>
        /// Starts the site's synchronisation after the given delay; with waitForCompletion the returned task ends when
        /// the site reports the outcome (status 1001).
        /// </summary>
        public async Task<bool> StartSynchronizationAsync(bool fullSync, bool waitForCompletion, int delaySeconds)
        {
            // Made before the first await, so the events come on the caller's thread (the dialog's).
            var progress = new Progress<CodedMessage>(message => SyncStatus?.Invoke(this, new SyncStatusEventArgs(message.StatusCode, message.Message)));
            var wsusServer = WsusServer.FindWsusServer(_wqlQuery.Connection);
            var wsusConnection = wsusServer == null ? null : await new WsusConnectionFactory().ConnectAsync(wsusServer).ConfigureAwait(false);
            if (wsusConnection == null)
            {
                return false;
            }

            var settings = new SettingsData(string.Empty) { WsusServerName = wsusServer.ServerName, WsusServerPort = wsusServer.Port, IsSecureConnection = wsusServer.UseSsl };
            await Task.Delay(TimeSpan.FromSeconds(delaySeconds)).ConfigureAwait(false);
            if (!await StartSynchronizationAsync(settings, fullSync, progress).ConfigureAwait(false))
            {
                return false;
            }

            if (waitForCompletion)
            {
                await MonitorSynchronizationStatusAsync(wsusConnection, settings, progress).ConfigureAwait(false);
            }

            return true;
        }

        private static ISccmConnection Connect(string serverName)
        {
            var connection = new SccmConnection();
            connection.SetSiteAndServer(serverName);
            return connection;
        }
    }
}
