using System.Threading;
using System.Threading.Tasks;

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
            // returned. Cancellation and load failures propagate to the caller.
            var settingsData = new SettingsData(userAccount);
            await settingsData.LoadAsync(cancellationToken).ConfigureAwait(false);

            return settingsData;
        }
    }
}
