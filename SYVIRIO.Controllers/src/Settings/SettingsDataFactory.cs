using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using Microsoft.ConfigurationManagement.ManagementProvider;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Settings data instance factory.
    /// </summary>
    public static class SettingsDataFactory
    {
        /// <summary>
        /// Gets settings.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Settings data.</returns>
        public static async Task<SettingsData> GetSettingsForCurrentUserAsync(CancellationToken cancellationToken)
        {
            // The parameterless constructor targets the current user. The instance is loaded
            // before it is returned, so callers never see unloaded defaults.
            var settingsData = new SettingsData();
            await settingsData.LoadAsync(cancellationToken).ConfigureAwait(false);

            return settingsData;
        }

        /// <summary>
        /// Gets settings.
        /// </summary>
        /// <param name="userAccount">A user account.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>Settings data.</returns>
        public static async Task<SettingsData> GetSettingsForGivenUserAsync(string userAccount, CancellationToken cancellationToken)
        {
            // The instance is scoped to the given account and is fully loaded before it is
            // returned; an account with no stored settings gets SettingsData.Empty. Cancellation
            // and load failures propagate to the caller.
            var settingsData = new SettingsData(userAccount);
            await settingsData.LoadAsync(cancellationToken).ConfigureAwait(false);

            return settingsData.HasUserSettings ? settingsData : SettingsData.Empty;
        }

        /// <summary>
        /// Saves the settings that the console changed while connected to a site server.
        /// </summary>
        /// <param name="settingsData">The settings.</param>
        /// <param name="connection">The console's connection to the site server.</param>
        /// <param name="serverName">The site server's name.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        public static async Task SaveSettingsAsync(SettingsData settingsData, ConnectionManagerBase connection, string serverName, CancellationToken cancellationToken)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(connection, nameof(connection));

            await settingsData.SaveAsync(cancellationToken).ConfigureAwait(false);
            Logging.WriteLog(Resources.SettingsSaved_1, serverName);
        }
    }
}
