using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Management;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    /// <summary>
    ///     Holds settings used during the normal run-time operation of the product.
    /// </summary>
    [XmlRoot(ElementName = "Settings")]
    public sealed class SettingsData
    {
        /// <summary>
        /// Only the fields declared here are held by this object. Every property that forwards to
        /// _sharedSettings keeps its value in that accessor, so the shared values sit in one place
        /// whether they came from the local file or from the site.
        /// </summary>
        private int _certWarningDays;
        private DataDisplayOptions _dataDisplayOptions;
        private readonly string _dataFilesLocation;
        private LanguageDisplayOption _languageDisplayOption;
        private string _latestUpdateVersionSuppressed;
        private readonly Uri _manifestUri;
        private DateTime _nextCertWarningDate;
        private RevisionsOption _revisionsUIDownloadOption;
        private bool _scheduleCatalogDownload;
        private string _scheduledRunAsProxyUser;
        private bool _scheduledRunAsSameCredentialsForProxy;
        private bool _scheduledRunAsUseProxy;
        private string _scheduledRunAsUser;
        private SharedSettingsAccessor _sharedSettings;
        private bool _sharedSettingsEnabled;
        private CommaDelimitedStringCollection _suppressedEndOfLifeMessageIds;
        private bool _useProxyCredentials;
        private CommaDelimitedStringCollection _userSpecifiedLanguages;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SettingsData" /> class.
        /// </summary>
        public SettingsData()
        {
            // XmlSerializer runs this constructor before it sets any property from the file, so
            // these values are the defaults for any element the file leaves out. For example, a
            // file with no CertWarningDays element reads back as 90.
            _certWarningDays = 90;
            _dataDisplayOptions = DataDisplayOptions.None;
            // Both values are read once, when the object is built, and are never serialized
            // because their properties are marked XmlIgnore. A loaded instance therefore carries
            // the values from the time of loading, not anything stored in the file.
            _dataFilesLocation = PropertiesController.DataFilesLocation;
            _manifestUri = PropertiesController.ManifestUri;
            _revisionsUIDownloadOption = RevisionsOption.Prompt;
            _languageDisplayOption = LanguageDisplayOption.BasedOnSup;
            _userSpecifiedLanguages = new CommaDelimitedStringCollection();
            // The accessor has to exist before deserialization starts, because the forwarding
            // setters write straight into it. A null accessor would make every forwarding property
            // throw.
            _sharedSettings = new SharedSettingsAccessor();
            _sharedSettings.RevisionsPeriodicJobOption = false;
        }

        /// <summary>
        ///     Gets the path where the <see cref="T:SYVIRIO.DataMigrationTool.HistoricVersions.Build34047.SettingsData" /> are stored.
        /// </summary>
        /// <value>
        ///     The user settings path.
        /// </value>
        public static string UserSettingsPath
        {
            // This forwards to the repository so the static path and the path used by
            // LoadUserSettings can never differ.
            get { return UserSettingsRepository.UserSettingsPath; }
        }

        /// <summary>
        ///     Gets or sets the activation key.
        /// </summary>
        /// <value>
        ///     The activation key.
        /// </value>
        [XmlIgnore]
        public string ActivationKey
        {
            // The getter and setter are marked XmlIgnore, so this value is never written to or
            // read from the local user file. It travels only with the shared settings.
            get { return _sharedSettings.ActivationKey; }
            set { _sharedSettings.ActivationKey = value; }
        }

        /// <summary>
        ///     Gets or sets the number of days before certificates expiring we should warn the user.
        /// </summary>
        public int CertWarningDays
        {
            get { return _certWarningDays; }
            set { _certWarningDays = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether copy all downloads to local source.
        /// </summary>
        public bool CopyAllDownloadsToLocalSource
        {
            // The forwarding properties without XmlIgnore are serialized through this class.
            // Reading a local file therefore fills the shared accessor too, before any site
            // settings are merged in.
            get { return _sharedSettings.CopyAllDownloadsToLocalSource; }
            set { _sharedSettings.CopyAllDownloadsToLocalSource = value; }
        }

        /// <summary>
        ///     Gets or sets configurable catalog display options.
        /// </summary>
        public DataDisplayOptions DataDisplayOptions
        {
            get { return _dataDisplayOptions; }
            set { _dataDisplayOptions = value; }
        }

        /// <summary>
        ///     Gets a value indicating the configured location of the Data Files.
        /// </summary>
        /// <value>
        ///     The data files location.
        /// </value>
        [XmlIgnore]
        public string DataFilesLocation
        {
            get { return _dataFilesLocation; }
        }

        /// <summary>
        ///     Gets or sets the external process input folder.
        /// </summary>
        /// <value>
        ///     The external process input folder.
        /// </value>
        public string ExternalProcessInputFolder
        {
            get { return _sharedSettings.ExternalProcessInputFolder; }
            set { _sharedSettings.ExternalProcessInputFolder = value; }
        }

        /// <summary>
        ///     Gets or sets the external process output folder.
        /// </summary>
        /// <value>
        ///     The external process output folder.
        /// </value>
        public string ExternalProcessOutputFolder
        {
            get { return _sharedSettings.ExternalProcessOutputFolder; }
            set { _sharedSettings.ExternalProcessOutputFolder = value; }
        }

        /// <summary>
        ///     Gets or sets the thumbprint of the certificate to use to sign the external process input file.
        /// </summary>
        /// <value>
        ///     The external process signing certificate thumbprint.
        /// </value>
        [XmlIgnore]
        public string ExternalProcessSigningCertificateThumbprint
        {
            get { return _sharedSettings.ExternalProcessSigningCertificateThumbprint; }
            set { _sharedSettings.ExternalProcessSigningCertificateThumbprint = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is secure connection.
        /// </summary>
        public bool IsSecureConnection
        {
            get { return _sharedSettings.IsSecureConnection; }
            set { _sharedSettings.IsSecureConnection = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether shared settings are enabled.
        /// </summary>
        public bool IsSharedSettingsEnabled
        {
            get { return _sharedSettingsEnabled; }
            set { _sharedSettingsEnabled = value; }
        }

        /// <summary>
        ///     Gets or sets the language display option.
        /// </summary>
        /// <value>
        ///     Language display option.
        /// </value>
        public LanguageDisplayOption LanguageDisplayOption
        {
            get { return _languageDisplayOption; }
            set { _languageDisplayOption = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating the latest update version suppressed.
        /// </summary>
        /// <value>
        /// The latest update version suppressed.
        /// </value>
        public string LatestUpdateVersionSuppressed
        {
            get { return _latestUpdateVersionSuppressed ?? "0.0.0.0"; }
            set { _latestUpdateVersionSuppressed = value ?? "0.0.0.0"; }
        }

        /// <summary>
        ///     Gets or sets the local source folder.
        /// </summary>
        /// <value>
        ///     The local source folder.
        /// </value>
        public string LocalSourceFolder
        {
            get { return _sharedSettings.LocalSourceFolder; }
            set { _sharedSettings.LocalSourceFolder = value; }
        }

        /// <summary>
        ///     Gets a value indicating the manifest URI.
        /// </summary>
        /// <value>
        ///     The manifest URI.
        /// </value>
        [XmlIgnore]
        public Uri ManifestUri
        {
            get { return _manifestUri; }
        }

        /// <summary>
        ///     Gets the next cert warning date.
        /// </summary>
        /// <value>
        ///     The next cert warning date.
        /// </value>
        public DateTime NextCertWarningDate
        {
            get { return _nextCertWarningDate; }
            set { _nextCertWarningDate = value; }
        }

        /// <summary>
        ///     Gets or sets the name of the owning console machine.
        /// </summary>
        public string OwningConsoleMachineName
        {
            get { return _sharedSettings.OwningConsoleMachineName; }
            set { _sharedSettings.OwningConsoleMachineName = value; }
        }

        /// <summary>
        ///     Gets or sets the name of the owning user.
        /// </summary>
        public string OwningUserName
        {
            get { return _sharedSettings.OwningUserName; }
            set { _sharedSettings.OwningUserName = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [revisions periodic job].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [revisions periodic job]; otherwise, <c>false</c>.
        /// </value>
        public bool RevisionsPeriodicJobOption
        {
            get { return _sharedSettings.RevisionsPeriodicJobOption; }
            set { _sharedSettings.RevisionsPeriodicJobOption = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [revisions periodi ui.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [revisions periodi ui; otherwise, <c>false</c>.
        /// </value>
        public RevisionsOption RevisionsUIDownloadOption
        {
            get { return _revisionsUIDownloadOption; }
            set { _revisionsUIDownloadOption = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [run disconnected].
        /// </summary>
        public bool RunDisconnected
        {
            get { return _sharedSettings.RunDisconnected; }
            set { _sharedSettings.RunDisconnected = value; }
        }

        /// <summary>
        ///     Gets or sets the schedule.
        /// </summary>
        public Schedule Schedule
        {
            get { return _sharedSettings.Schedule; }
            set { _sharedSettings.Schedule = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Schedule Catalog Download is enabled.
        /// </summary>
        public bool ScheduleCatalogDownload
        {
            get { return _scheduleCatalogDownload; }
            set { _scheduleCatalogDownload = value; }
        }

        /// <summary>
        ///     Gets or sets the scheduled filter.
        /// </summary>
        public string ScheduledFilter
        {
            get { return _sharedSettings.ScheduledFilter; }
            set { _sharedSettings.ScheduledFilter = value; }
        }

        /// <summary>
        /// Gets a value indicating the filter name of current scheduled Publication.
        /// Return empty if the Schedule Publication is not enbaled.
        /// </summary>
        /// <value>
        /// The scheduled filter name.
        /// </value>
        public string ScheduledFilterName
        {
            get
            {
                // Return empty when the Publication is not enabled.
                if (!ScheduleEnabled || !SchedulePublication)
                {
                    return string.Empty;
                }


                // This can still be null when both flags are set but no filter was ever stored.
                // Callers cannot rely on a non-null result.
                return ScheduledFilter;
            }
        }

        /// <summary>
        /// Gets or sets the scheduled run as proxy user.
        /// </summary>
        /// <value>
        /// The scheduled run as proxy user.
        /// </value>
        public string ScheduledRunAsProxyUser
        {
            get { return _scheduledRunAsProxyUser; }
            set { _scheduledRunAsProxyUser = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [scheduled run as same credentials for proxy].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [scheduled run as same credentials for proxy]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduledRunAsSameCredentialsForProxy
        {
            get { return _scheduledRunAsSameCredentialsForProxy; }
            set { _scheduledRunAsSameCredentialsForProxy = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [scheduled run as use proxy].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [scheduled run as use proxy]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduledRunAsUseProxy
        {
            get { return _scheduledRunAsUseProxy; }
            set { _scheduledRunAsUseProxy = value; }
        }

        /// <summary>
        /// Gets or sets the scheduled run as user.
        /// </summary>
        /// <value>
        /// The scheduled run as user.
        /// </value>
        public string ScheduledRunAsUser
        {
            get { return _scheduledRunAsUser; }
            set { _scheduledRunAsUser = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [schedule enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [schedule enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduleEnabled
        {
            get { return _sharedSettings.ScheduleEnabled; }
            set { _sharedSettings.ScheduleEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [schedule publication].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [schedule publication]; otherwise, <c>false</c>.
        /// </value>
        public bool SchedulePublication
        {
            get { return _sharedSettings.SchedulePublication; }
            set { _sharedSettings.SchedulePublication = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [schedule run disconnected].
        /// </summary>
        /// <value>
        /// <c>true</c> if [schedule run disconnected]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduleRunDisconnected
        {
            get { return _sharedSettings.ScheduleRunDisconnected; }
            set { _sharedSettings.ScheduleRunDisconnected = value; }
        }

        /// <summary>
        /// Gets or sets the schedule software update group.
        /// </summary>
        /// <value>
        /// The schedule software update group.
        /// </value>
        public string ScheduleSoftwareUpdateGroup
        {
            get { return _sharedSettings.ScheduleSoftwareUpdateGroup; }
            set { _sharedSettings.ScheduleSoftwareUpdateGroup = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [schedule synchronization].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [schedule synchronization]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduleSynchronization
        {
            get { return _sharedSettings.ScheduleSynchronization; }
            set { _sharedSettings.ScheduleSynchronization = value; }
        }

        /// <summary>
        ///     Gets the shared setting revision.
        /// </summary>
        /// <value>
        ///     The shared setting revision.
        /// </value>
        public Guid? SharedSettingRevision
        {
            // The result is null only when the accessor is null. Otherwise it wraps the stored
            // Guid, which is Guid.Empty if nothing ever set it.
            get { return _sharedSettings?.Revision; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [sign external process input file].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [sign external process input file]; otherwise, <c>false</c>.
        /// </value>
        public bool SignExternalProcessInputFile
        {
            get { return _sharedSettings.SignExternalProcessInputFile; }
            set { _sharedSettings.SignExternalProcessInputFile = value; }
        }

        /// <summary>
        /// Gets or sets the collection of end-of-life message ids to suppress
        /// </summary>
        public CommaDelimitedStringCollection SuppressedEndOfLifeMessageIds
        {
            get { return _suppressedEndOfLifeMessageIds; }
            set { _suppressedEndOfLifeMessageIds = value; }
        }

        /// <summary>
        ///     Gets or sets the timestamp server.
        /// </summary>
        /// <value>
        ///     The timestamp server.
        /// </value>
        public string TimestampServer
        {
            get { return _sharedSettings.TimestampServer; }
            set { _sharedSettings.TimestampServer = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [use external signing process].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [use external signing process]; otherwise, <c>false</c>.
        /// </value>
        public bool UseExternalSigningProcess
        {
            get { return _sharedSettings.UseExternalSigningProcess; }
            set { _sharedSettings.UseExternalSigningProcess = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether use local download source folder.
        /// </summary>
        public bool UseLocalSourceFolder
        {
            get { return _sharedSettings.UseLocalSourceFolder; }
            set { _sharedSettings.UseLocalSourceFolder = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is use proxy credentials.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is use proxy credentials; otherwise, <c>false</c>.
        /// </value>
        public bool UseProxyCredentials
        {
            get { return _useProxyCredentials; }
            set { _useProxyCredentials = value; }
        }

        /// <summary>
        ///     Gets or sets the array of languages a user wants to display.
        /// </summary>
        public CommaDelimitedStringCollection UserSpecifiedLanguages
        {
            get { return _userSpecifiedLanguages; }
            set { _userSpecifiedLanguages = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [verify external signing process output file signature].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [verify external signing process output file signature]; otherwise, <c>false</c>.
        /// </value>
        public bool VerifyExternalSigningProcessOutputFileSignature
        {
            get { return _sharedSettings.VerifyExternalSigningProcessOutputFileSignature; }
            set { _sharedSettings.VerifyExternalSigningProcessOutputFileSignature = value; }
        }

        /// <summary>
        ///     Gets or sets the name of the WSUS server.
        /// </summary>
        /// <value>
        ///     The name of the WSUS server.
        /// </value>
        public string WsusServerName
        {
            get { return _sharedSettings.WsusServerName; }
            set { _sharedSettings.WsusServerName = value; }
        }

        /// <summary>
        ///     Gets or sets the WSUS server port.
        /// </summary>
        /// <value>
        ///     The WSUS server port.
        /// </value>
        public int WsusServerPort
        {
            get { return _sharedSettings.WsusServerPort; }
            set { _sharedSettings.WsusServerPort = value; }
        }

        /// <summary>
        ///     Loads shared settings from Configuration Manager and merges them into the <paramref name="settingsData" />
        ///     instance.
        /// </summary>
        /// <param name="settingsData">The settings data.</param>
        /// <param name="sccmConnection">The SCCM connection.</param>
        /// <returns>SettingsData.</returns>
        private static SettingsData TryLoadSharedSettings(SettingsData settingsData, ISccmConnection sccmConnection)
        {
            // Only the settings object is checked. The connection is passed to the repository as
            // given and is used only when shared settings are enabled.
            Argument.NotNull(settingsData, nameof(settingsData));

            // When shared settings are off, no connection is made and the locally loaded shared
            // values stand as they are.
            if (!settingsData.IsSharedSettingsEnabled)
            {
                return settingsData;
            }

            // The repository loads into the existing accessor of settingsData rather than into a
            // new one, so callers get back the same instance they passed in.
            var repository = new SiteSettingsRepository(sccmConnection);
            try
            {
                repository.Load(settingsData._sharedSettings);
            }
            catch (ManagementException e)
            {
                // Only access-denied is swallowed, and the local values are kept. Every other WMI
                // failure is logged and rethrown, so a caller cannot mistake it for a successful
                // merge.
                if (e.ErrorCode != ManagementStatus.AccessDenied)
                {
                    Logging.WriteLog(e.Message);
                    throw;
                }

                Logging.WriteLog(e.Message);
                return settingsData;
            }
            catch (Exception ex)
            {
                Logging.WriteLog(ex.Message);
                throw;
            }

            // The same object that was passed in is returned, whether or not shared settings were
            // enabled.
            return settingsData;
        }

        /// <summary>
        ///     Clones the shareable settings.
        /// </summary>
        /// <returns>SharedSettingsAccessor.</returns>
        public SharedSettingsAccessor CloneShareableSettings()
        {
            // The accessor returned is a new object. Changing its properties does not change this
            // instance's shared settings.
            return _sharedSettings.Clone();
        }

        /// <summary>
        ///     Returns the set of display languages.
        /// </summary>
        /// <returns>StringCollection of languages to display.</returns>
        public StringCollection LanguagesToDisplay()
        {
            // The live collection is returned, not a copy, so a caller that edits it changes this
            // instance's settings. Any other option gives null, which callers must handle.
            if (_languageDisplayOption == LanguageDisplayOption.UserSpecified)
            {
                return _userSpecifiedLanguages;
            }

            // default to null
            return null;
        }

        /// <summary>
        ///     Loads a copy of user settings without any of the configuration manager settings.
        ///     NOTE: The instance settings are not copied because they will not be persisted.
        /// </summary>
        public static SharedSettingsAccessor LoadUserSharableSettings()
        {
            // Only the local file is read; the site is never contacted. The accessor returned is
            // the one owned by the newly loaded settings object, so no other object shares it.
            return LoadUserSettings()
                ._sharedSettings;
        }

        /// <summary>
        ///     Loads the settings from the specified source.
        /// </summary>
        /// <param name="userSettingsPath">The path where the settings should be loaded from.</param>
        /// <param name="sccmConnection">The SCCM connection.</param>
        /// <returns>SettingsData.</returns>
        internal static SettingsData Load(string userSettingsPath, ISccmConnection sccmConnection)
        {
            // A null or empty path falls back to the default user settings path, so callers can
            // pass an empty string to mean the standard location.
            var userSettings = UserSettingsRepository.Load(!string.IsNullOrEmpty(userSettingsPath) ? userSettingsPath : UserSettingsRepository.UserSettingsPath);
            // The local file is always read first, and site values are merged over it only when
            // the file has shared settings enabled.
            return TryLoadSharedSettings(userSettings, sccmConnection);
        }

        /// <summary>
        ///     Loads just the local user settings without any configuration manager settings.
        ///     NOTE: The instance settings are not copied because they will not be persisted.
        /// </summary>
        internal static SettingsData LoadUserSettings()
        {
            // loading without SCCM settings intentially since we are only interested in user settings that we can persist
            return UserSettingsRepository.Load(UserSettingsPath);
        }
    }
}
