/*
 * Loads one user's settings from an XML file and, when the file enables it, overlays values from a
 * shared site store reached through an SCCM connection. `SettingsData` is what `XmlSerializer`
 * reads from the per-user file. Many of its properties forward to a private
 * `SharedSettingsAccessor`, so shared and user values sit side by side in one object.
 * `SharedSettingsAccessor` turns itself into a name-keyed property bag for the shared store and
 * binds its values back from stored properties. `UserSettingsRepository` finds the per-user file,
 * creates its folder, and deserializes it with retries on I/O errors before `SettingsData.Load`
 * hands the result to the shared-settings step.
 */
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using Scheduler = SYVIRIO.Controllers.Scheduler;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build1488
{
	/// <summary>
	/// `XmlSerializer` maps public read/write properties to child elements of "Settings".
	/// Properties marked `[XmlIgnore]` are skipped, and so are get-only ones such as
	/// `DataFilesLocation`, `ManifestUri` and `ScheduledFilterName`. Properties that forward to
	/// `_sharedSettings` are still written as flat elements here, so the user file also carries a
	/// copy of those values.
	/// </summary>
	[XmlRoot(ElementName = "Settings")]
	public sealed class SettingsData
	{
		#region Static Properties
		/// <summary>
		/// The default per-user file path, resolved with a null SID by the repository.
		/// </summary>
		public static String UserSettingsPath
		{
			get { return UserSettingsRepository.UserSettingsPath; }
		}
		#endregion Static Properties
		#region Fields
		/// <summary>
		/// Set only in the constructor from `PropertiesController`. `XmlSerializer` calls that
		/// constructor before applying elements, so a loaded object gets the current value rather
		/// than anything stored in the file.
		/// </summary>
		private readonly String _dataFilesLocation;
		private readonly Uri _manifestUri;
		/// <summary>
		/// Backing store for every forwarding property below. `TryLoadSharedSettings` hands this
		/// exact instance to the site repository, and `CloneShareableSettings` copies it.
		/// </summary>
		private SharedSettingsAccessor _sharedSettings;
		private Int32 _certWarningDays;
		private Boolean _copyAllDownloadsToLocalSource;
		private DataDisplayOptions _dataDisplayOptions;
		private LanguageDisplayOption _languageDisplayOption;
		private String _latestUpdateVersionSuppressed;
		private DateTime _nextCertWarningDate;
		private RevisionsOption _revisionsUIDownloadOption;
		private Boolean _runDisconnected;
		private Boolean _scheduleCatalogDownload;
		private String _scheduledRunAsProxyUser;
		private Boolean _scheduledRunAsSameCredentialsForProxy;
		private Boolean _scheduledRunAsUseProxy;
		private String _scheduledRunAsUser;
		/// <summary>
		/// Not created in the constructor, so it stays null unless it is set or the file contains
		/// the element.
		/// </summary>
		private CommaDelimitedStringCollection _suppressedEndOfLifeMessageIds;
		private Boolean _useProxyCredentials;
		private CommaDelimitedStringCollection _userSpecifiedLanguages;
		/// <summary>
		/// Read by `TryLoadSharedSettings` after the file is deserialized; false skips the shared
		/// store entirely.
		/// </summary>
		private Boolean _sharedSettingsEnabled;
		#endregion Fields
		#region Constructors
		/// <summary>
		/// These assignments are the defaults for any element missing from the file, because
		/// deserialization starts from this constructor. For example, a file without
		/// `CertWarningDays` loads as 90.
		/// </summary>
		public SettingsData()
		{
			_certWarningDays = 90;
			_dataDisplayOptions = DataDisplayOptions.None;
			_dataFilesLocation = PropertiesController.DataFilesLocation;
			_manifestUri = PropertiesController.ManifestUri;
			_revisionsUIDownloadOption = RevisionsOption.Prompt;
			_languageDisplayOption = LanguageDisplayOption.BasedOnSup;
			_userSpecifiedLanguages = new CommaDelimitedStringCollection();
			_sharedSettings = new SharedSettingsAccessor();
			// The shared accessor's auto-property would otherwise start false; this makes true the
			// default until the shared store or the file overrides it.
			_sharedSettings.RevisionsPeriodicJobOption = true;
		}
		#endregion Constructors
		#region Public Properties
		/// <summary>
		/// Never written to the user file; its value lives only in the shared accessor.
		/// </summary>
		[XmlIgnore]
		public String ActivationKey
		{
			get { return _sharedSettings.ActivationKey; }
			set { _sharedSettings.ActivationKey = value; }
		}
		public Int32 CertWarningDays
		{
			get { return _certWarningDays; }
			set { _certWarningDays = value; }
		}
		public Boolean CopyAllDownloadsToLocalSource
		{
			get { return _copyAllDownloadsToLocalSource; }
			set { _copyAllDownloadsToLocalSource = value; }
		}
		public DataDisplayOptions DataDisplayOptions
		{
			get { return _dataDisplayOptions; }
			set { _dataDisplayOptions = value; }
		}
		[XmlIgnore]
		public String DataFilesLocation
		{
			get { return _dataFilesLocation; }
		}
		/// <summary>
		/// Forwarded to the shared accessor; the same pattern applies to every property below that
		/// reads `_sharedSettings`.
		/// </summary>
		public String ExternalProcessInputFolder
		{
			get { return _sharedSettings.ExternalProcessInputFolder; }
			set { _sharedSettings.ExternalProcessInputFolder = value; }
		}
        public String ExternalProcessOutputFolder
		{
			get { return _sharedSettings.ExternalProcessOutputFolder; }
			set { _sharedSettings.ExternalProcessOutputFolder = value; }
		}
		/// <summary>
		/// Ignored by XML serialization, like `ActivationKey`, so it comes only from the shared
		/// store or code.
		/// </summary>
		[XmlIgnore]
		public String ExternalProcessSigningCertificateThumbprint
		{
			get { return _sharedSettings.ExternalProcessSigningCertificateThumbprint; }
			set { _sharedSettings.ExternalProcessSigningCertificateThumbprint = value; }
		}
		public Boolean IsSecureConnection
		{
			get { return _sharedSettings.IsSecureConnection; }
			set { _sharedSettings.IsSecureConnection = value; }
		}
		/// <summary>
		/// Persisted in the user file and checked after loading to decide whether the shared store
		/// is consulted.
		/// </summary>
		public Boolean IsSharedSettingsEnabled
		{
			get { return _sharedSettingsEnabled; }
			set { _sharedSettingsEnabled = value; }
		}
		public LanguageDisplayOption LanguageDisplayOption
		{
			get { return _languageDisplayOption; }
			set { _languageDisplayOption = value; }
		}
		public String LatestUpdateVersionSuppressed
		{
			get { return _latestUpdateVersionSuppressed ?? "0.0.0.0"; }
			set { _latestUpdateVersionSuppressed = value ?? "0.0.0.0"; }
		}
		public String LocalSourceFolder
		{
			get { return _sharedSettings.LocalSourceFolder; }
			set { _sharedSettings.LocalSourceFolder = value; }
		}
		[XmlIgnore]
		public Uri ManifestUri
		{
			get { return _manifestUri; }
		}
		public DateTime NextCertWarningDate
		{
			get { return _nextCertWarningDate; }
			set { _nextCertWarningDate = value; }
		}
		public String OwningConsoleMachineName
		{
			get { return _sharedSettings.OwningConsoleMachineName; }
			set { _sharedSettings.OwningConsoleMachineName = value; }
		}
		public String OwningUserName
		{
			get { return _sharedSettings.OwningUserName; }
			set { _sharedSettings.OwningUserName = value; }
		}
		public Boolean RevisionsPeriodicJobOption
		{
			get { return _sharedSettings.RevisionsPeriodicJobOption; }
			set { _sharedSettings.RevisionsPeriodicJobOption = value; }
		}
		public RevisionsOption RevisionsUIDownloadOption
		{
			get { return _revisionsUIDownloadOption; }
			set { _revisionsUIDownloadOption = value; }
		}
		public Boolean RunDisconnected
		{
			get { return _runDisconnected; }
			set { _runDisconnected = value; }
		}
		/// <summary>
		/// The shared accessor ignores its own `Schedule` for XML and stores it as a string through
		/// `ScheduleXml` instead.
		/// </summary>
		public Scheduler.Schedule Schedule
		{
			get { return _sharedSettings.Schedule; }
			set { _sharedSettings.Schedule = value; }
		}
		public Boolean ScheduleCatalogDownload
		{
			get { return _scheduleCatalogDownload; }
			set { _scheduleCatalogDownload = value; }
		}
		public String ScheduledFilter
		{
			get { return _sharedSettings.ScheduledFilter; }
			set { _sharedSettings.ScheduledFilter = value; }
		}
		/// <summary>
		/// Non-empty only when both scheduling and publication are enabled. For example,
		/// `ScheduleEnabled` true with `SchedulePublication` false returns `String.Empty` even if
		/// `ScheduledFilter` is set. Being get-only, it is never written to the file.
		/// </summary>
		public String ScheduledFilterName
		{
			get
			{
				if (!ScheduleEnabled || !SchedulePublication)
				{
					return String.Empty;
				}
				return ScheduledFilter;
			}
		}
		public String ScheduledRunAsProxyUser
		{
			get { return _scheduledRunAsProxyUser; }
			set { _scheduledRunAsProxyUser = value; }
		}
		public Boolean ScheduledRunAsSameCredentialsForProxy
		{
			get
			{
				return _scheduledRunAsSameCredentialsForProxy;
			}
			set { _scheduledRunAsSameCredentialsForProxy = value; }
		}
		public Boolean ScheduledRunAsUseProxy
		{
			get { return _scheduledRunAsUseProxy; }
			set { _scheduledRunAsUseProxy = value; }
		}
		public String ScheduledRunAsUser
		{
			get { return _scheduledRunAsUser; }
			set { _scheduledRunAsUser = value; }
		}
		public Boolean ScheduleEnabled
		{
			get { return _sharedSettings.ScheduleEnabled; }
			set { _sharedSettings.ScheduleEnabled = value; }
		}
		public Boolean SchedulePublication
		{
			get { return _sharedSettings.SchedulePublication; }
			set { _sharedSettings.SchedulePublication = value; }
		}
		public Boolean ScheduleRunDisconnected
		{
			get { return _sharedSettings.ScheduleRunDisconnected; }
			set { _sharedSettings.ScheduleRunDisconnected = value; }
		}
		public Boolean ScheduleSynchronization
		{
			get
			{
				return _sharedSettings.ScheduleSynchronization;
			}
			set
			{
				_sharedSettings.ScheduleSynchronization = value;
			}
		}
		public Boolean SignExternalProcessInputFile
		{
			get { return _sharedSettings.SignExternalProcessInputFile; }
			set { _sharedSettings.SignExternalProcessInputFile = value; }
		}
		/// <summary>
		/// Can be null when the file lacks this element, because the constructor does not create
		/// it.
		/// </summary>
		public CommaDelimitedStringCollection SuppressedEndOfLifeMessageIds
		{
			get { return _suppressedEndOfLifeMessageIds; }
			set { _suppressedEndOfLifeMessageIds = value; }
		}
		public Boolean UseExternalSigningProcess
		{
			get { return _sharedSettings.UseExternalSigningProcess; }
			set { _sharedSettings.UseExternalSigningProcess = value; }
		}
		public Boolean UseLocalSourceFolder
		{
			get { return _sharedSettings.UseLocalSourceFolder; }
			set { _sharedSettings.UseLocalSourceFolder = value; }
		}
		public Boolean UseProxyCredentials
		{
			get { return _useProxyCredentials; }
			set
			{
				_useProxyCredentials = value;
			}
		}
		/// <summary>
		/// Only consulted through `LanguagesToDisplay` when the display option is `UserSpecified`.
		/// </summary>
		public CommaDelimitedStringCollection UserSpecifiedLanguages
		{
			get { return _userSpecifiedLanguages; }
			set { _userSpecifiedLanguages = value; }
		}
		public Boolean VerifyExternalSigningProcessOutputFileSignature
		{
			get { return _sharedSettings.VerifyExternalSigningProcessOutputFileSignature; }
			set { _sharedSettings.VerifyExternalSigningProcessOutputFileSignature = value; }
		}
		public String WsusServerName
		{
			get { return _sharedSettings.WsusServerName; }
			set { _sharedSettings.WsusServerName = value; }
		}
		public Int32 WsusServerPort
		{
			get { return _sharedSettings.WsusServerPort; }
			set { _sharedSettings.WsusServerPort = value; }
        }
        public String TimestampServer
        {
            get { return _sharedSettings.TimestampServer; }
            set { _sharedSettings.TimestampServer = value; }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Returns a new accessor built by `Clone`, so changes to the copy's properties do not
        /// reach this instance's shared settings.
        /// </summary>
        public SharedSettingsAccessor CloneShareableSettings()
		{
			return _sharedSettings.Clone();
		}
		/// <summary>
		/// Returns the stored collection itself, not a copy, and only for `UserSpecified`. Every
		/// other option yields null, so callers must handle null.
		/// </summary>
		public StringCollection LanguagesToDisplay()
		{
			if (_languageDisplayOption == LanguageDisplayOption.UserSpecified)
			{
				return _userSpecifiedLanguages;
			}
			return null;
		}
		#endregion Public Methods
		#region Static Methods
		/// <summary>
		/// A null or empty path falls back to the default per-user path. The loaded object then
		/// goes through the shared-settings step, which returns that same instance.
		/// </summary>
		internal static SettingsData Load(string userSettingsPath, ISccmConnection sccmConnection)
		{
			SettingsData settings = UserSettingsRepository.Load(!String.IsNullOrEmpty(userSettingsPath) ? userSettingsPath : UserSettingsRepository.UserSettingsPath);
			return TryLoadSharedSettings(settings, sccmConnection);
		}
		/// <summary>
		/// Every non-throwing path returns the instance that was passed in. Shared values are
		/// written into its private accessor rather than into a new object.
		/// </summary>
		private static SettingsData TryLoadSharedSettings(SettingsData settingsData, ISccmConnection sccmConnection)
		{
			Argument.NotNull(settingsData, nameof(settingsData));
			if (!settingsData.IsSharedSettingsEnabled)
			{
				return settingsData;
			}
			// Only built when shared settings are enabled, so a disabled setting never touches the
			// SCCM connection.
			SiteSettingsRepository repository = new SiteSettingsRepository(sccmConnection);
			try
			{
				// Passes the object's own accessor, so whatever the repository loads lands
				// directly behind the forwarding properties.
				repository.Load(settingsData._sharedSettings);
			}
			catch (System.Management.ManagementException ex)
			{
				// Only access denied is tolerated: it is logged and the values from the user file
				// stand. Any other WMI status is logged and rethrown with its original stack via
				// `throw;`.
				if (ex.ErrorCode != System.Management.ManagementStatus.AccessDenied)
				{
					Logging.WriteLog(ex.Message);
					throw;
				}
				Logging.WriteLog(ex.Message);
				return settingsData;
			}
			catch (Exception ex)
			{
				Logging.WriteLog(ex.Message);
				throw;
			}
			return settingsData;
		}
		#endregion Static Methods
	}

	/// <summary>
	/// Holds the settings stored in the shared site store. `ToPropertyBag` writes them out as
	/// name/value pairs keyed by property name. `BindProperties` reads them back from stored
	/// properties using the same names. The static metadata list pairs each name with its stored
	/// type.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "SharedSettings")]
	public sealed class SharedSettingsAccessor : ISharedStorageAccessor
	{
		#region Fields
		/// <summary>
		/// Used both as the default `InstanceName` and as the fixed `Name`.
		/// </summary>
		private const String ClassName = "SiteSettings";
		#endregion Fields
		#region Constructors
		public SharedSettingsAccessor()
		{
			// A new accessor starts with `InstanceName` equal to the class name; `Clone` and
			// binding can later replace it.
			InstanceName = ClassName;
		}
		#endregion Constructors
		#region Public Properties
		public String ActivationKey
		{
			get;
			set;
		}
		/// <summary>
		/// Not forwarded by `SettingsData`, which keeps its own `CopyAllDownloadsToLocalSource`
		/// flag instead.
		/// </summary>
		public Boolean CopyAllDownloadsToSharedSource
		{
			get;
			set;
		}
		public String ExternalProcessInputFolder
		{
			get;
			set;
		}
		public String ExternalProcessOutputFolder
		{
			get;
			set;
		}
		public String ExternalProcessSigningCertificateThumbprint
		{
			get;
			set;
		}
		public Boolean IsSecureConnection
		{
			get;
			set;
		}
		public String LocalSourceFolder
		{
			get;
			set;
		}
		public String OwningConsoleMachineName
		{
			get;
			set;
		}
		public String OwningUserName
		{
			get;
			set;
		}
		public Boolean RevisionsPeriodicJobOption
		{
			get;
			set;
		}
		/// <summary>
		/// Separate from `ScheduleRunDisconnected` and not exposed through `SettingsData`; it is
		/// only bound, cloned and written to the property bag.
		/// </summary>
		public Boolean RunDisconnectedShared
		{
			get;
			set;
		}
		/// <summary>
		/// Not serialized directly; `ScheduleXml` carries it as a string under the element name
		/// "Schedule".
		/// </summary>
		[XmlIgnore]
		public Scheduler.Schedule Schedule
		{
			get;
			set;
		}
		public String ScheduledFilter
		{
			get;
			set;
		}
		public Boolean ScheduleEnabled
		{
			get;
			set;
		}
		public Boolean SchedulePublication
		{
			get;
			set;
		}
		public Boolean ScheduleRunDisconnected
		{
			get;
			set;
		}
		public Boolean ScheduleSynchronization
		{
			get;
			set;
		}
		/// <summary>
		/// Serializes `Schedule` on every read and deserializes on every write, so it holds no
		/// state of its own. It is also why `Clone` does not copy it.
		/// </summary>
		[XmlElement("Schedule")]
		public String ScheduleXml
		{
			get { return Scheduler.ScheduleSerializer.Serialize(Schedule); }
			set { Schedule = Scheduler.ScheduleSerializer.Deserialize(value); }
		}
		public Boolean SignExternalProcessInputFile
		{
			get;
			set;
		}
		public String TimestampServer
		{
			get;
			set;
		}
		public Boolean UseExternalSigningProcess
		{
			get;
			set;
		}
		public Boolean UseLocalSourceFolder
		{
			get;
			set;
		}
		public Boolean VerifyExternalSigningProcessOutputFileSignature
		{
			get;
			set;
		}
		public String WsusServerName
		{
			get;
			set;
		}
		public Int32 WsusServerPort
		{
			get;
			set;
		}
		#endregion Public Properties
		#region Public Methods
		/// <summary>
		/// Checks for null, then builds a name-keyed dictionary with the repository helper and
		/// binds through the private overload.
		/// </summary>
		public void BindProperties(System.Management.PropertyDataCollection storedProperties)
		{
			Argument.NotNull(storedProperties, nameof(storedProperties));
			var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);
			BindProperties(propertiesByName);
		}
		/// <summary>
		/// Same path as the WMI overload, but starting from name/value tuples and without the null
		/// check.
		/// </summary>
		public void BindProperties(System.Collections.Generic.ICollection<Tuple<String, Object>> storedProperties)
		{
			var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);
			BindProperties(propertiesByName);
		}
		#endregion Public Methods
		#region ISharedSettings

		public String InstanceName
		{
			get;
			set;
		}
		public DateTime LastModifiedAt
		{
			get;
			set;
		}
		public String LastModifiedByMachine
		{
			get;
			set;
		}
		public String LastModifiedByUser
		{
			get;
			set;
		}
		/// <summary>
		/// The static list shared by all instances, describing every stored name and its declared
		/// type.
		/// </summary>
		public System.Collections.Generic.IReadOnlyList<Controllers.Settings.SettingsMetadata> MetadataDescriptor
		{
			get { return _propertyMetadata; }
		}
		public String Name
		{
			get { return ClassName; }
		}
		public Guid Revision
		{
			get;
			set;
		}

		#endregion ISharedSettings
		#region ISharedStorageAccessor
		/// <summary>
		/// Starts from the common metadata bag and appends 24 pairs keyed by `nameof`, so renaming
		/// a property changes its stored key. These keys must stay in step with `BindProperties`
		/// and `_propertyMetadata`. `Schedule` goes out as its serialized string, matching how
		/// `BindProperties` reads it back.
		/// </summary>
		public System.Collections.Generic.IReadOnlyList<System.Collections.Generic.KeyValuePair<String, Object>> ToPropertyBag()
		{
			var propertyBag = this.CreateCommonMetadataPropertyBag();
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ActivationKey), ActivationKey));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(CopyAllDownloadsToSharedSource), CopyAllDownloadsToSharedSource));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ExternalProcessInputFolder), ExternalProcessInputFolder));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ExternalProcessOutputFolder), ExternalProcessOutputFolder));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ExternalProcessSigningCertificateThumbprint), ExternalProcessSigningCertificateThumbprint));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(IsSecureConnection), IsSecureConnection));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(OwningConsoleMachineName), OwningConsoleMachineName));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(OwningUserName), OwningUserName));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(LocalSourceFolder), LocalSourceFolder));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(Schedule), Scheduler.ScheduleSerializer.Serialize(Schedule)));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ScheduleEnabled), ScheduleEnabled));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ScheduledFilter), ScheduledFilter));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(SchedulePublication), SchedulePublication));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ScheduleRunDisconnected), ScheduleRunDisconnected));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(ScheduleSynchronization), ScheduleSynchronization));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(RevisionsPeriodicJobOption), RevisionsPeriodicJobOption));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(RunDisconnectedShared), RunDisconnectedShared));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(SignExternalProcessInputFile), SignExternalProcessInputFile));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(TimestampServer), TimestampServer));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(UseExternalSigningProcess), UseExternalSigningProcess));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(UseLocalSourceFolder), UseLocalSourceFolder));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(VerifyExternalSigningProcessOutputFileSignature), VerifyExternalSigningProcessOutputFileSignature));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(WsusServerName), WsusServerName));
			propertyBag.Add(new System.Collections.Generic.KeyValuePair<String, Object>(nameof(WsusServerPort), WsusServerPort));
			return propertyBag;
		}
		#endregion ISharedStorageAccessor

		#region Non-Public
		#region Fields 

		/// <summary>
		/// Thirty entries: the 24 settings written by `ToPropertyBag` plus `LastModifiedByUser`,
		/// `LastModifiedByMachine`, `LastModifiedAt`, `Name`, `InstanceName` and `Revision`.
		/// `Schedule` is listed as `String` because it is stored serialized.
		/// </summary>
		private static readonly System.Collections.Generic.IReadOnlyList<Controllers.Settings.SettingsMetadata> _propertyMetadata = new System.Collections.Generic.List<Controllers.Settings.SettingsMetadata>()
				{
					new Controllers.Settings.SettingsMetadata(nameof(ActivationKey), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(CopyAllDownloadsToSharedSource), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(ExternalProcessInputFolder), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(ExternalProcessOutputFolder), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(ExternalProcessSigningCertificateThumbprint), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(IsSecureConnection), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(LastModifiedByUser), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(LastModifiedByMachine), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(LastModifiedAt), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(Name), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(InstanceName), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(OwningConsoleMachineName), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(OwningUserName), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(Revision), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(RevisionsPeriodicJobOption), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(RunDisconnectedShared), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(LocalSourceFolder), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(Schedule), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(ScheduleEnabled), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(ScheduledFilter), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(SchedulePublication), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(ScheduleRunDisconnected), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(ScheduleSynchronization), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(SignExternalProcessInputFile), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(UseExternalSigningProcess), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(UseLocalSourceFolder), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(TimestampServer), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(VerifyExternalSigningProcessOutputFileSignature), typeof(Boolean)),
					new Controllers.Settings.SettingsMetadata(nameof(WsusServerName), typeof(String)),
					new Controllers.Settings.SettingsMetadata(nameof(WsusServerPort), typeof(Int32)),
				};
		#endregion
		#region Methods
		/// <summary>
		/// Common metadata is applied first, then each setting is read by name with the second
		/// argument passed as its default. Each result is cast to the property type, so a stored
		/// value of a different type makes that cast throw.
		/// </summary>
		private void BindProperties(System.Collections.Generic.IReadOnlyDictionary<System.String, Object> propertiesByName)
		{
			this.SetCommonMetaDataValues(propertiesByName);
			ActivationKey = (String)propertiesByName.GetSettingValue(nameof(ActivationKey), null);
			CopyAllDownloadsToSharedSource = (Boolean)propertiesByName.GetSettingValue(nameof(CopyAllDownloadsToSharedSource), false);
			ExternalProcessInputFolder = (String)propertiesByName.GetSettingValue(nameof(ExternalProcessInputFolder), null);
			ExternalProcessOutputFolder = (String)propertiesByName.GetSettingValue(nameof(ExternalProcessOutputFolder), null);
			ExternalProcessSigningCertificateThumbprint = (String)propertiesByName.GetSettingValue(nameof(ExternalProcessSigningCertificateThumbprint), null);
			IsSecureConnection = (Boolean)propertiesByName.GetSettingValue(nameof(IsSecureConnection), false);
			OwningConsoleMachineName = (String)propertiesByName.GetSettingValue(nameof(OwningConsoleMachineName), null);
			OwningUserName = (String)propertiesByName.GetSettingValue(nameof(OwningUserName), null);
			RevisionsPeriodicJobOption = (Boolean)propertiesByName.GetSettingValue(nameof(RevisionsPeriodicJobOption), false);
			RunDisconnectedShared = (Boolean)propertiesByName.GetSettingValue(nameof(RunDisconnectedShared), false);
			LocalSourceFolder = (String)propertiesByName.GetSettingValue(nameof(LocalSourceFolder), null);
			var scheduleXml = (String)propertiesByName.GetSettingValue(nameof(Schedule), null);
			// A missing or empty schedule string gives a null `Schedule` without calling the
			// deserializer.
			Schedule = (!String.IsNullOrEmpty(scheduleXml) ? Scheduler.ScheduleSerializer.Deserialize(scheduleXml) : null);
			ScheduleEnabled = (Boolean)propertiesByName.GetSettingValue(nameof(ScheduleEnabled), false);
			ScheduleRunDisconnected = (Boolean)propertiesByName.GetSettingValue(nameof(ScheduleRunDisconnected), false);
			ScheduledFilter = (String)propertiesByName.GetSettingValue(nameof(ScheduledFilter), null);
			SchedulePublication = (Boolean)propertiesByName.GetSettingValue(nameof(SchedulePublication), false);
			ScheduleSynchronization = (Boolean)propertiesByName.GetSettingValue(nameof(ScheduleSynchronization), false);
			SignExternalProcessInputFile = (Boolean)propertiesByName.GetSettingValue(nameof(SignExternalProcessInputFile), false);
			TimestampServer = (String)propertiesByName.GetSettingValue(nameof(TimestampServer), null);
			UseExternalSigningProcess = (Boolean)propertiesByName.GetSettingValue(nameof(UseExternalSigningProcess), false);
			UseLocalSourceFolder = (Boolean)propertiesByName.GetSettingValue(nameof(UseLocalSourceFolder), false);
			VerifyExternalSigningProcessOutputFileSignature = (Boolean)propertiesByName.GetSettingValue(nameof(VerifyExternalSigningProcessOutputFileSignature), false);
			WsusServerName = (String)propertiesByName.GetSettingValue(nameof(WsusServerName), null);
			// The only default here that is neither null nor false.
			WsusServerPort = (Int32)propertiesByName.GetSettingValue(nameof(WsusServerPort), 8531);
		}
		#endregion Methods
		#endregion Non-Public
		#region Internal
		/// <summary>
		/// Copies every settable property, including the modification metadata, `InstanceName` and
		/// `Revision`. `ScheduleXml` is left out because it is derived from `Schedule`.
		/// </summary>
		internal SharedSettingsAccessor Clone()
		{
			return new SharedSettingsAccessor
			{
				ActivationKey = ActivationKey,
				CopyAllDownloadsToSharedSource = CopyAllDownloadsToSharedSource,
				ExternalProcessInputFolder = ExternalProcessInputFolder,
				ExternalProcessOutputFolder = ExternalProcessOutputFolder,
				ExternalProcessSigningCertificateThumbprint = ExternalProcessSigningCertificateThumbprint,
				IsSecureConnection = IsSecureConnection,
				LastModifiedByUser = LastModifiedByUser,
				LastModifiedByMachine = LastModifiedByMachine,
				LastModifiedAt = LastModifiedAt,
				InstanceName = InstanceName,
				OwningConsoleMachineName = OwningConsoleMachineName,
				OwningUserName = OwningUserName,
				Revision = Revision,
				RevisionsPeriodicJobOption = RevisionsPeriodicJobOption,
				RunDisconnectedShared = RunDisconnectedShared,
				LocalSourceFolder = LocalSourceFolder,
				Schedule = Schedule,
				ScheduleEnabled = ScheduleEnabled,
				ScheduledFilter = ScheduledFilter,
				SchedulePublication = SchedulePublication,
				ScheduleRunDisconnected = ScheduleRunDisconnected,
				ScheduleSynchronization = ScheduleSynchronization,
				SignExternalProcessInputFile = SignExternalProcessInputFile,
				UseExternalSigningProcess = UseExternalSigningProcess,
				UseLocalSourceFolder = UseLocalSourceFolder,
				TimestampServer = TimestampServer,
				VerifyExternalSigningProcessOutputFileSignature = VerifyExternalSigningProcessOutputFileSignature,
				WsusServerName = WsusServerName,
				WsusServerPort = WsusServerPort,
			};
		}
		#endregion Internal
	}
	/// <summary>
	/// Locates, creates the folder for, and deserializes the per-user settings file.
	/// </summary>
	internal static class UserSettingsRepository
	{
		#region Internal Static Properties
		internal static String UserSettingsPath
		{
			get { return GetFilePath(null); }
		}
		/// <summary>
		/// Joins the folder that `MigrationUtilities` gives for the SID with the fixed file name; a
		/// null SID is what `UserSettingsPath` passes.
		/// </summary>
		public static String GetFilePath(String onBehalfOfSid)
		{
			return Path.Combine(MigrationUtilities.GetFolder(onBehalfOfSid), _userSettingsFile);
		}
		#endregion Internal Static Properties
		#region Fields
		/// <summary>
		/// Number of read attempts on `IOException` before giving up.
		/// </summary>
		private const Int32 LoadRetryCount = 5;
		/// <summary>
		/// Milliseconds slept after each failed attempt, including the last. Five failures
		/// therefore spend about five seconds sleeping before the final throw.
		/// </summary>
		private const Int32 LoadRetryWait = 1000;
		/// <summary>
		/// The product folder name plus ".config".
		/// </summary>
		private static readonly String _userSettingsFile = String.Concat(Branding.Branded.ProductFolderName, ".config");
		#endregion Fields
		#region Internal Static Methods
		/// <summary>
		/// The folder is created even when no file exists, and a missing file yields a fresh
		/// default object rather than an error. Deserialization failures become
		/// `SettingsException`; transient I/O errors are retried.
		/// </summary>
		internal static SettingsData Load(String settingsFilePath)
		{
			Argument.NotNullOrEmpty(settingsFilePath, nameof(settingsFilePath));
			EnsureUserSettingsFolder(settingsFilePath);
			if (!File.Exists(settingsFilePath))
			{
				return new SettingsData();
			}
			Exception lastException = null;
			for (Int32 remainingAttempt = LoadRetryCount; remainingAttempt > 0; remainingAttempt--)
			{
				try
				{
					// A new serializer on each attempt keeps the loop free of shared state between
					// tries.
					var serializer = new XmlSerializer(typeof(SettingsData));
					using (var fs = File.OpenRead(settingsFilePath))
					using (var xmlReader = XmlReader.Create(fs, new XmlReaderSettings() { XmlResolver = null }))
					{
						return (SettingsData)serializer.Deserialize(xmlReader);
					}
				}
				catch (IOException ex)
				{
					// `FileNotFoundException` derives from `IOException`, so it is tested inside
					// this catch. A file removed after the `File.Exists` check fails at once
					// instead of being retried.
					if (ex is FileNotFoundException)
					{
						throw new Controllers.Settings.SettingsException(ex.Message, ex);
					}
					// Any other I/O error, such as the file being held open by another process, is
					// remembered and retried after the wait.
					lastException = ex;
					System.Threading.Thread.Sleep(LoadRetryWait);
				}
				catch (Exception ex)
				{
					// `XmlSerializer` reports malformed content as `InvalidOperationException`.
					// That and argument errors become `SettingsException`; anything else is
					// rethrown unchanged.
					if ((ex is ArgumentException) || (ex is InvalidOperationException))
					{
						throw new Controllers.Settings.SettingsException(ex.Message, ex);
					}
					throw;
				}
			}
			// Reached only after every attempt ended in a retried `IOException`, which wraps the
			// last one.
			throw new Controllers.Settings.SettingsException(lastException?.Message, lastException);
		}
		#endregion Internal Static Methods
		#region Static Methods
		/// <summary>
		/// `Directory.CreateDirectory` also creates missing parent folders and does nothing if the
		/// folder already exists.
		/// </summary>
		private static void EnsureUserSettingsFolder(String userSettingsFilePath)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(userSettingsFilePath));
		}
		#endregion Static Methods
	}
}
