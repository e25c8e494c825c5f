/*
 * Gathers three stores behind one set of properties: the application settings, the user settings
 * for one account, and the configuration options. Most properties just forward their get and set
 * to one of those objects, while a few compute their value or read it from PropertiesController.
 * IntuneSecret is kept in this instance alone and is not forwarded to any store. LoadAsync and
 * SaveAsync visit the three stores one after another in a fixed order, so callers load once before
 * reading and save after changing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Security;
using SYVIRIO.Branding;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// The settings that the console and its tools work with: the shared application settings and
    /// the user's settings, both kept in the shared database, and the machine's configuration
    /// options file.
    /// </summary>
    public sealed class SettingsData
    {
        /// <summary>
        /// Backs every property in the application settings region; it is loaded and saved only as
        /// one step of this class's LoadAsync and SaveAsync.
        /// </summary>
        private readonly ApplicationSettings _applicationSettings = new ApplicationSettings();
        private readonly ConfigurationOptions _configurationOptions = new ConfigurationOptions();
        /// <summary>
        /// Readonly and bound to the account given at construction, so the account behind an
        /// instance cannot change afterwards; read settings for another account through a new
        /// instance.
        /// </summary>
        private readonly UserSettings _userSettings;

        /// <summary>
        /// One shared instance, and its properties have setters, so a value set through Empty is
        /// seen by every other reader of Empty.
        /// </summary>
        public static readonly SettingsData Empty = new SettingsData(string.Empty);

        /// <summary>
        /// Binds the instance to the current user's qualified name from PropertiesController.
        /// </summary>
        public SettingsData()
            : this(PropertiesController.QualifiedUserName)
        {
        }

        /// <summary>
        /// The account is passed to UserSettings unchecked, so no null test happens here.
        /// </summary>
        public SettingsData(string userAccount)
        {
            _userSettings = new UserSettings(userAccount);
        }

        #region Application settings

        public string ActivationKey
        {
            get => _applicationSettings.ActivationKey;
            set => _applicationSettings.ActivationKey = value;
        }

        public int CertWarningDays
        {
            get => _applicationSettings.CertWarningDays;
            set => _applicationSettings.CertWarningDays = value;
        }

        public string IntuneApplicationId
        {
            get => _applicationSettings.IntuneApplicationId;
            set => _applicationSettings.IntuneApplicationId = value;
        }

        public string IntuneTenantDomain
        {
            get => _applicationSettings.IntuneTenantDomain;
            set => _applicationSettings.IntuneTenantDomain = value;
        }

        /// <summary>
        /// The client secret of the Intune application; it is kept in memory only.
        /// </summary>
        public SecureData IntuneSecret { get; set; }

        /// <summary>
        /// Needs all three parts. For example, with an application id and tenant domain loaded but
        /// no secret set in this session, the result is false, because the secret is never loaded.
        /// </summary>
        public bool IntuneIsConfigured =>
            !string.IsNullOrEmpty(IntuneApplicationId) && !string.IsNullOrEmpty(IntuneTenantDomain) && IntuneSecret != null;

        public bool IsSecureConnection
        {
            get => _applicationSettings.IsSecureConnection;
            set => _applicationSettings.IsSecureConnection = value;
        }

        public DateTime NextCertWarningDate
        {
            get => _applicationSettings.NextCertWarningDate;
            set => _applicationSettings.NextCertWarningDate = value;
        }

        public bool RevisionsPeriodicJobOption
        {
            get => _applicationSettings.RevisionsPeriodicJobOption;
            set => _applicationSettings.RevisionsPeriodicJobOption = value;
        }

        public RevisionsOption RevisionsUIDownloadOption
        {
            get => _applicationSettings.RevisionsUIDownloadOption;
            set => _applicationSettings.RevisionsUIDownloadOption = value;
        }

        public bool RunDisconnected
        {
            get => _applicationSettings.RunDisconnected;
            set => _applicationSettings.RunDisconnected = value;
        }

        public string TimestampServer
        {
            get => _applicationSettings.TimestampServer;
            set => _applicationSettings.TimestampServer = value;
        }

        public string WsusServerName
        {
            get => _applicationSettings.WsusServerName;
            set => _applicationSettings.WsusServerName = value;
        }

        public int WsusServerPort
        {
            get => _applicationSettings.WsusServerPort;
            set => _applicationSettings.WsusServerPort = value;
        }

        #endregion

        #region User settings

        public string ApplicationSourceFolder
        {
            get => _userSettings.ApplicationSourceFolder;
            set => _userSettings.ApplicationSourceFolder = value;
        }

        public bool CopyAllDownloadsToLocalSource
        {
            get => _userSettings.CopyAllDownloadsToLocalSource;
            set => _userSettings.CopyAllDownloadsToLocalSource = value;
        }

        public LanguageDisplayOption LanguageDisplayOption
        {
            get => _userSettings.LanguageOptionForDisplay;
            set => _userSettings.LanguageOptionForDisplay = value;
        }

        public string LatestUpdateVersionSuppressed
        {
            get => _userSettings.LatestUpdateVersionSuppressed;
            set => _userSettings.LatestUpdateVersionSuppressed = value;
        }

        public string LocalSourceFolder
        {
            get => _userSettings.LocalSourceFolder;
            set => _userSettings.LocalSourceFolder = value;
        }

        /// <summary>
        /// There is no setter; callers add or remove ids on the returned list in place, and the
        /// change reaches the store only when SaveAsync runs.
        /// </summary>
        public List<string> SuppressedEndOfLifeMessageIds => _userSettings.SuppressedEndOfLifeMessageIds;

        public bool UseLocalSourceFolder
        {
            get => _userSettings.UseLocalSourceFolder;
            set => _userSettings.UseLocalSourceFolder = value;
        }

        public CommaDelimitedStringCollection UserSpecifiedLanguages
        {
            get => _userSettings.UserSpecifiedLanguages;
            set => _userSettings.UserSpecifiedLanguages = value;
        }

        public int ValidAgeOfRecommendedProductsFilter
        {
            get => _userSettings.ValidAgeOfRecommendedProductsFilter;
            set => _userSettings.ValidAgeOfRecommendedProductsFilter = value;
        }

        /// <summary>
        /// The languages to show: those of the update server, or those the user chose.
        /// </summary>
        public Task<StringCollection> LanguagesToDisplayAsync() =>
            _userSettings.LanguagesToDisplayAsync(new WsusServer(WsusServerName, WsusServerPort, IsSecureConnection));

        #endregion

        #region Configuration options and paths

        public string ConfigurationOptionsPath => _configurationOptions.ConfigurationOptionsPath;

        public bool UseProxy
        {
            get => _configurationOptions.UseProxy;
            set => _configurationOptions.UseProxy = value;
        }

        /// <summary>
        /// Not stored in any of the three objects; it is read from PropertiesController on each
        /// access, so LoadAsync and SaveAsync leave it untouched.
        /// </summary>
        public string DataFilesLocation => PropertiesController.DataFilesLocation;

        /// <summary>
        /// Joined with Path.Combine; for example, a data location of C:\Data and a catalog file
        /// name of x.cab give C:\Data\x.cab.
        /// </summary>
        public string CatalogFilePath => Path.Combine(DataFilesLocation, Branded.CatalogFileName);

        public Uri ManifestUri => PropertiesController.ManifestUri;

        #endregion

        /// <summary>
        /// Whether the last load found settings stored for this account.
        /// </summary>
        internal bool HasUserSettings => _userSettings.HasStoredSettings;

        /// <summary>
        /// Loads configuration options, then application settings, then user settings, awaiting
        /// each before starting the next. If one throws, the later stores stay unloaded, and the
        /// cancellation token does not reach the configuration options step.
        /// </summary>
        public async Task LoadAsync(CancellationToken cancellationToken)
        {
            await _configurationOptions.LoadAsync().ConfigureAwait(false);
            await _applicationSettings.LoadAsync(cancellationToken).ConfigureAwait(false);
            await _userSettings.LoadAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Saves in the same order as LoadAsync. A failure partway leaves the earlier stores saved
        /// and the later ones unsaved, so the stores can disagree until a later save succeeds.
        /// </summary>
        public async Task SaveAsync(CancellationToken cancellationToken)
        {
            await _configurationOptions.SaveAsync().ConfigureAwait(false);
            await _applicationSettings.SaveAsync(cancellationToken).ConfigureAwait(false);
            await _userSettings.SaveAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
