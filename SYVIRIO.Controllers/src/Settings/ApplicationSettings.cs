using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Class for managing application settings.
    /// </summary>
    /// <remarks>
    /// <note>
    /// This class is not thread safe.
    /// </note>
    /// </remarks>
    internal sealed class ApplicationSettings
    {
        private string _activationKey;
        private int _certWarningDays;
        private string _intuneApplicationId;
        private string _intuneTenantDomain;
        private bool _isSecureConnection;
        private DateTime _nextCertWarningDate;
        private bool _revisionsPeriodicJobOption;
        private RevisionsOption _revisionsUIDownloadOption;
        private bool _runDisconnected;
        private string _timestampServer;
        private string _wsusServerName;
        private int _wsusServerPort;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ApplicationSettings()
        {
            // Set suitable defaults.
            _revisionsUIDownloadOption = RevisionsOption.Prompt;
            // Defaults hold until LoadAsync runs. LoadAsync then overwrites every field, so a
            // missing key takes the parse fallback, not these values.
            _revisionsPeriodicJobOption = false;
        }

        /// <summary>
        /// Gets the activation key.
        /// </summary>
        internal string ActivationKey
        {
            get { return _activationKey; }
            set { _activationKey = value; }
        }

        /// <summary>
        /// Gets the number of days before certificate expiration to warn the user during deployment or publish.
        /// </summary>
        internal int CertWarningDays
        {
            get { return _certWarningDays; }
            set { _certWarningDays = value; }
        }

        /// <summary>
        /// Gets the intune application identifier.
        /// </summary>
        internal string IntuneApplicationId
        {
            get { return _intuneApplicationId; }
            set { _intuneApplicationId = value; }
        }

        /// <summary>
        /// Gets the intune tenant domain.
        /// </summary>
        internal string IntuneTenantDomain
        {
            get { return _intuneTenantDomain; }
            set { _intuneTenantDomain = value; }
        }

        /// <summary>
        /// Gets a value indicating whether a secure connection is used between administrative station and WSUS server.
        /// </summary>
        internal bool IsSecureConnection
        {
            get { return _isSecureConnection; }
            set { _isSecureConnection = value; }
        }

        /// <summary>
        /// Gets the next date to warn the user about certificate expiration.
        /// </summary>
        internal DateTime NextCertWarningDate
        {
            get { return _nextCertWarningDate; }
            set { _nextCertWarningDate = value; }
        }

        /// <summary>
        /// Gets whether we should periodically check to see if files should be revised.
        /// </summary>
        internal bool RevisionsPeriodicJobOption
        {
            get { return _revisionsPeriodicJobOption; }
            set { _revisionsPeriodicJobOption = value; }
        }

        /// <summary>
        /// Gets whether we should automatically revise application when updating existing files.
        /// </summary>
        internal RevisionsOption RevisionsUIDownloadOption
        {
            get { return _revisionsUIDownloadOption; }
            set { _revisionsUIDownloadOption = value; }
        }

        /// <summary>
        /// Gets a value indicating whether application is to be executed in Disconnected mode.
        /// </summary>
        internal bool RunDisconnected
        {
            get { return _runDisconnected; }
            set { _runDisconnected = value; }
        }

        /// <summary>
        /// Gets the time stamp server URI.
        /// </summary>
        internal string TimestampServer
        {
            get { return _timestampServer; }
            set { _timestampServer = value; }
        }

        /// <summary>
        /// Gets the WSUS server name.
        /// </summary>
        internal string WsusServerName
        {
            get { return _wsusServerName; }
            set { _wsusServerName = value; }
        }

        /// <summary>
        /// Gets the WSUS server port.
        /// </summary>
        internal int WsusServerPort
        {
            get { return _wsusServerPort; }
            set { _wsusServerPort = value; }
        }

        /// <summary>
        /// Loads the settings stored in a database to the in-memory object model.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token.</param>
        internal async Task LoadAsync(CancellationToken cancellationToken)
        {
            IReadOnlyDictionary<string, string> applicationSettings;

            using (var repository = new ApplicationSettingsRepository())
            {
                applicationSettings = await repository.LoadAsync(cancellationToken).ConfigureAwait(false);
            }

            // Values are applied only after the repository is disposed. A key missing from the
            // store comes through as null and takes the per-field fallback.
            SetApplicationSettings(applicationSettings);
        }

        /// <summary>
        /// Saves the settings to a database.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token.</param>
        internal async Task SaveAsync(CancellationToken cancellationToken)
        {
            IReadOnlyCollection<ApplicationSettingsAccessor> accessors = ToAccessors();

            using (var repository = new ApplicationSettingsRepository())
            {
                await repository.SaveAsync(accessors, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Converts the settings to accessors to be stored in a database.
        /// </summary>
        /// <returns>Accessors for all the settings.</returns>
        internal IReadOnlyCollection<ApplicationSettingsAccessor> ToAccessors()
        {
            // Keys are the property names, so renaming a property changes its stored key and
            // orphans the saved value. Booleans are written as "True" or "False", and dates in
            // round-trip "o" format.
            return new[]
            {
                new ApplicationSettingsAccessor(nameof(ActivationKey), ActivationKey),
                new ApplicationSettingsAccessor(nameof(IsSecureConnection), IsSecureConnection.ToString(CultureInfo.InvariantCulture)),
                new ApplicationSettingsAccessor(nameof(RevisionsPeriodicJobOption), RevisionsPeriodicJobOption.ToString(CultureInfo.InvariantCulture)),
                new ApplicationSettingsAccessor(nameof(RunDisconnected), RunDisconnected.ToString(CultureInfo.InvariantCulture)),
                new ApplicationSettingsAccessor(nameof(TimestampServer), TimestampServer),
                new ApplicationSettingsAccessor(nameof(WsusServerName), WsusServerName),
                new ApplicationSettingsAccessor(nameof(IntuneTenantDomain), IntuneTenantDomain),
                new ApplicationSettingsAccessor(nameof(IntuneApplicationId), IntuneApplicationId),
                new ApplicationSettingsAccessor(nameof(WsusServerPort), WsusServerPort.ToString(CultureInfo.InvariantCulture)),
                new ApplicationSettingsAccessor(nameof(CertWarningDays), CertWarningDays.ToString(CultureInfo.InvariantCulture)),
                new ApplicationSettingsAccessor(nameof(RevisionsUIDownloadOption), RevisionsUIDownloadOption.ToUnlocalizedString()),
                new ApplicationSettingsAccessor(nameof(NextCertWarningDate), NextCertWarningDate.ToString("o", DateTimeFormatInfo.InvariantInfo))
            };
        }

        private void SetApplicationSettings(IReadOnlyDictionary<string, string> applicationSettings)
        {
            // An absent key yields null, and every parse below treats null as "not set".
            string GetValue(string key) => applicationSettings.TryGetValue(key, out string value) ? value : null;

            ActivationKey = GetValue(nameof(ActivationKey));
            // Only a case-insensitive "True" gives true. Null, empty or any other text gives
            // false.
            IsSecureConnection = string.Equals(bool.TrueString, GetValue(nameof(IsSecureConnection)), StringComparison.OrdinalIgnoreCase);
            RevisionsPeriodicJobOption = string.Equals(bool.TrueString, GetValue(nameof(RevisionsPeriodicJobOption)), StringComparison.OrdinalIgnoreCase);
            RunDisconnected = string.Equals(bool.TrueString, GetValue(nameof(RunDisconnected)), StringComparison.OrdinalIgnoreCase);
            TimestampServer = GetValue(nameof(TimestampServer));
            IntuneTenantDomain = GetValue(nameof(IntuneTenantDomain));
            IntuneApplicationId = GetValue(nameof(IntuneApplicationId));
            WsusServerName = GetValue(nameof(WsusServerName));

            // int.TryParse already writes 0 on failure, so a missing or non-numeric port ends up 0
            // either way.
            if (!int.TryParse(GetValue(nameof(WsusServerPort)), out _wsusServerPort))
            {
                _wsusServerPort = 0;
            }

            // A missing or non-numeric value falls back to 90 days.
            if (!int.TryParse(GetValue(nameof(CertWarningDays)), out _certWarningDays))
            {
                _certWarningDays = 90;
            }

            string nextCertWarningDate = GetValue(nameof(NextCertWarningDate));
            // RoundtripKind keeps the Kind written by "o", so the value converts to UTC correctly.
            // A missing or unreadable date falls back to DateTime.MaxValue, which puts the next
            // warning in the far future.
            _nextCertWarningDate = DateTime.TryParse(nextCertWarningDate, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind, out _nextCertWarningDate)
                ? _nextCertWarningDate.ToUniversalTime()
                : DateTime.MaxValue.ToUniversalTime();

            // A missing or unrecognised value falls back to Prompt, the same as the constructor
            // default.
            RevisionsUIDownloadOption = RevisionsOptionExtensions.Parse(GetValue(nameof(RevisionsUIDownloadOption)));
        }
    }
}
