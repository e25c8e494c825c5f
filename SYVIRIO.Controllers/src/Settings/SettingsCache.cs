using System;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// The current user's settings as the console's views read them: loaded once, kept until a change of settings
    /// drops them, and null when they can't be loaded (the failure is logged).
    /// </summary>
    public static class SettingsCache
    {
        private static SettingsData _settings;

        public static async Task<SettingsData> TryGetSettingsAsync(CancellationToken cancellationToken)
        {
            SettingsData settings = _settings;
            if (settings != null)
            {
                return settings;
            }

            try
            {
                settings = await SettingsDataFactory.GetSettingsForCurrentUserAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e) when (!e.IsCritical())
            {
                Logging.WriteLog(e);
                return null;
            }

            _settings = settings;
            return settings;
        }

        /// <summary>
        /// Drops the kept settings, so that the next read loads them again.
        /// </summary>
        public static void Clear() => _settings = null;
    }
}
