/*
 * Holds one user's settings as an XML object rooted at Settings. Some values live in its own
 * fields; the rest are forwarded to a SharedSettingsAccessor held in _sharedSettings. Load reads
 * the user file through UserSettingsRepository. Only when firstRun is true and the loaded
 * IsSharedSettingsEnabled is true does TryLoadSharedSettings swap that accessor for one read from
 * SharedSettingsRepository. After the swap, every forwarding property (ActivationKey, the Schedule
 * group, the Wsus server values and so on) reads and writes the shared copy instead of the one
 * built by the constructor.
 */
using System;
using System.Configuration;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories;

using Repository = SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Database.Repositories.SharedSettingsRepository;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
	[XmlRoot(ElementName = "Settings")]
	public sealed class SettingsData
	{
		/// <summary>
		/// Captured from PropertiesController once per instance and exposed through get-only
		/// properties, so a loaded instance keeps whatever the controller reported when it was
		/// constructed.
		/// </summary>
		private readonly string _dataFilesLocation;
		private readonly Uri _manifestUri;
		private int _certWarningDays;
		private DataDisplayOptions _dataDisplayOptions;
		private LanguageDisplayOption _languageDisplayOption;
		private string _latestUpdateVersionSuppressed;
		private DateTime _nextCertWarningDate;
		private RevisionsOption _revisionsUIDownloadOption;
		private bool _scheduleCatalogDownload;
		private string _scheduledRunAsProxyUser;
		private bool _scheduledRunAsSameCredentialsForProxy;
		private bool _scheduledRunAsUseProxy;
		private string _scheduledRunAsUser;

		/// <summary>
		/// Target of every forwarding property. It is not readonly because TryLoadSharedSettings
		/// replaces the whole object.
		/// </summary>
		private SharedSettingsAccessor _sharedSettings;
		/// <summary>
		/// Checked by TryLoadSharedSettings. When false, the accessor built by the constructor
		/// stays in place even on a first run.
		/// </summary>
		private bool _sharedSettingsEnabled;
		/// <summary>
		/// Not set by the constructor, so it stays null until assigned, unlike
		/// _userSpecifiedLanguages, which starts as an empty collection.
		/// </summary>
		private CommaDelimitedStringCollection _suppressedEndOfLifeMessageIds;
		private bool _useProxyCredentials;
		private CommaDelimitedStringCollection _userSpecifiedLanguages;

		public SettingsData()
		{
			// Default before any stored value is applied: 90 days of certificate warning.
			_certWarningDays = 90;
			_dataDisplayOptions = DataDisplayOptions.None;
			_dataFilesLocation = PropertiesController.DataFilesLocation;
			_manifestUri = PropertiesController.ManifestUri;
			_revisionsUIDownloadOption = RevisionsOption.Prompt;
			_languageDisplayOption = LanguageDisplayOption.BasedOnSup;
			_userSpecifiedLanguages = new CommaDelimitedStringCollection();
			// A fresh accessor also sets its own InstanceName and LastModifiedAt, so forwarding
			// properties have a target before any shared settings are loaded.
			_sharedSettings = new SharedSettingsAccessor();
			_sharedSettings.RevisionsPeriodicJobOption = false; 
		}

		/// <summary>
		/// XmlIgnore keeps the activation key out of the user settings XML. It lives only in the
		/// accessor, so it comes from shared settings or from assignment.
		/// </summary>
		[XmlIgnore]
		public string ActivationKey
		{
			get => _sharedSettings.ActivationKey;
			set => _sharedSettings.ActivationKey = value;
		}

		public int CertWarningDays
		{
			get => _certWarningDays;
			set => _certWarningDays = value;
		}

		public bool CopyAllDownloadsToLocalSource
		{
			get => _sharedSettings.CopyAllDownloadsToLocalSource;
			set => _sharedSettings.CopyAllDownloadsToLocalSource = value;
		}

		public DataDisplayOptions DataDisplayOptions
		{
			get => _dataDisplayOptions;
			set => _dataDisplayOptions = value;
		}

		[XmlIgnore]
		public string DataFilesLocation => _dataFilesLocation;

		public bool IsSecureConnection
		{
			get => _sharedSettings.IsSecureConnection;
			set => _sharedSettings.IsSecureConnection = value;
		}

		public bool IsSharedSettingsEnabled
		{
			get => _sharedSettingsEnabled;
			set => _sharedSettingsEnabled = value;
		}

		public LanguageDisplayOption LanguageDisplayOption
		{
			get => _languageDisplayOption;
			set => _languageDisplayOption = value;
		}

		public string LatestUpdateVersionSuppressed
		{
			get => _latestUpdateVersionSuppressed ?? "0.0.0.0";
			set => _latestUpdateVersionSuppressed = value ?? "0.0.0.0";
		}

		public string LocalSourceFolder
		{
			get => _sharedSettings.LocalSourceFolder;
			set => _sharedSettings.LocalSourceFolder = value;
		}

		[XmlIgnore]
		public Uri ManifestUri => _manifestUri;

		public DateTime NextCertWarningDate
		{
			get => _nextCertWarningDate;
			set => _nextCertWarningDate = value;
		}

		public string OwningConsoleMachineName
		{
			get => _sharedSettings.OwningConsoleMachineName;
			set => _sharedSettings.OwningConsoleMachineName = value;
		}

		public string OwningUserName
		{
			get => _sharedSettings.OwningUserName;
			set => _sharedSettings.OwningUserName = value;
		}

		public bool RevisionsPeriodicJobOption
		{
			get => _sharedSettings.RevisionsPeriodicJobOption;
			set => _sharedSettings.RevisionsPeriodicJobOption = value;
		}

		public RevisionsOption RevisionsUIDownloadOption
		{
			get => _revisionsUIDownloadOption;
			set => _revisionsUIDownloadOption = value;
		}

		public bool RunDisconnected
		{
			get => _sharedSettings.RunDisconnected;
			set => _sharedSettings.RunDisconnected = value;
		}

		public Schedule Schedule
		{
			get => _sharedSettings.Schedule;
			set => _sharedSettings.Schedule = value;
		}

		public bool ScheduleCatalogDownload
		{
			get => _scheduleCatalogDownload;
			set => _scheduleCatalogDownload = value;
		}

		public string ScheduledFilter
		{
			get => _sharedSettings.ScheduledFilter;
			set => _sharedSettings.ScheduledFilter = value;
		}

		/// <summary>
		/// Reports the filter only while scheduling and publication are both on. With
		/// ScheduleEnabled true and SchedulePublication false it returns an empty string; with both
		/// true it returns ScheduledFilter as is, which may itself be null.
		/// </summary>
		public string ScheduledFilterName =>
			((ScheduleEnabled == false) || (SchedulePublication == false))
				? string.Empty
				: ScheduledFilter;

		public string ScheduledRunAsProxyUser
		{
			get => _scheduledRunAsProxyUser;
			set => _scheduledRunAsProxyUser = value;
		}

		public bool ScheduledRunAsSameCredentialsForProxy
		{
			get => _scheduledRunAsSameCredentialsForProxy;
			set => _scheduledRunAsSameCredentialsForProxy = value;
		}

		public bool ScheduledRunAsUseProxy
		{
			get => _scheduledRunAsUseProxy;
			set => _scheduledRunAsUseProxy = value;
		}

		public string ScheduledRunAsUser
		{
			get => _scheduledRunAsUser;
			set => _scheduledRunAsUser = value;
		}

		public bool ScheduleEnabled
		{
			get => _sharedSettings.ScheduleEnabled;
			set => _sharedSettings.ScheduleEnabled = value;
		}

		public bool SchedulePublication
		{
			get => _sharedSettings.SchedulePublication;
			set => _sharedSettings.SchedulePublication = value;
		}

		public bool ScheduleRunDisconnected
		{
			get => _sharedSettings.ScheduleRunDisconnected;
			set => _sharedSettings.ScheduleRunDisconnected = value;
		}

		public string ScheduleSoftwareUpdateGroup
		{
			get => _sharedSettings.ScheduleSoftwareUpdateGroup;
			set => _sharedSettings.ScheduleSoftwareUpdateGroup = value;
		}

		public bool ScheduleSynchronization
		{
			get => _sharedSettings.ScheduleSynchronization;
			set => _sharedSettings.ScheduleSynchronization = value;
		}

		/// <summary>
		/// The null-conditional makes this null only when _sharedSettings is null; otherwise it is
		/// the accessor's Revision.
		/// </summary>
		public Guid? SharedSettingRevision => _sharedSettings?.Revision;

		public CommaDelimitedStringCollection SuppressedEndOfLifeMessageIds
		{
			get => _suppressedEndOfLifeMessageIds;
			set => _suppressedEndOfLifeMessageIds = value;
		}

		public string TimestampServer
		{
			get => _sharedSettings.TimestampServer;
			set => _sharedSettings.TimestampServer = value;
		}

		public bool UseLocalSourceFolder
		{
			get => _sharedSettings.UseLocalSourceFolder;
			set => _sharedSettings.UseLocalSourceFolder = value;
		}

		public bool UseProxyCredentials
		{
			get => _useProxyCredentials;
			set => _useProxyCredentials = value;
		}

		/// <summary>
		/// Static pass-through, so the default path is the same one LoadUserSettings and Load fall
		/// back to.
		/// </summary>
		public static string UserSettingsPath => UserSettingsRepository.UserSettingsPath;

		public CommaDelimitedStringCollection UserSpecifiedLanguages
		{
			get => _userSpecifiedLanguages;
			set => _userSpecifiedLanguages = value;
		}

		public string WsusServerName
		{
			get => _sharedSettings.WsusServerName;
			set => _sharedSettings.WsusServerName = value;
		}

		public int WsusServerPort
		{
			get => _sharedSettings.WsusServerPort;
			set => _sharedSettings.WsusServerPort = value;
		}

		/// <summary>
		/// A null or empty userSettingsPath falls back to the repository's default path. Shared
		/// settings are merged in only on a first run.
		/// </summary>
		public static SettingsData Load(bool firstRun, string userSettingsPath)
		{
			var settingsData = UserSettingsRepository.Load(
				!string.IsNullOrEmpty(userSettingsPath)
					? userSettingsPath
					: UserSettingsRepository.UserSettingsPath);

			if (firstRun)
				settingsData = TryLoadSharedSettings(settingsData);

			return settingsData;
		}

		/// <summary>
		/// Always reads the default path and never consults shared settings, whatever
		/// IsSharedSettingsEnabled says.
		/// </summary>
		public static SettingsData LoadUserSettings()
		{
			return UserSettingsRepository.Load(UserSettingsPath);
		}

		/// <summary>
		/// Returns the same instance it was given, either untouched when sharing is off or with its
		/// accessor replaced by the repository's copy. A load failure is logged and rethrown, so it
		/// reaches the caller of Load. The using declaration disposes the repository on both paths.
		/// </summary>
		private static SettingsData TryLoadSharedSettings(SettingsData settingsData)
		{
			Argument.NotNull(settingsData, nameof(settingsData));

			if (!settingsData.IsSharedSettingsEnabled)
				return settingsData; // just return the existing.

			try
			{
				using var repository = new Repository();
				settingsData._sharedSettings = repository.LoadSettings();
			}
			catch (Exception ex)
			{
				Logging.WriteLog(ex.Message);
				throw;
			}

			return settingsData;
		}
	}
}
