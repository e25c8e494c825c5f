/*
 * Gathers the application's settings, file paths and per-user stored values in one static place.
 * Outside design time, the static constructor reads the applicationSettings section from the
 * assembly's own .config file, taking each key from there or else from the compiled default. It
 * then creates profile storage for the current user. Path properties are built on each read from
 * those fields, so they follow later changes to the data folder. RunOnBehalfOf swaps the profile
 * storage, the data folder and the SID used for every KeyData read and write, so it must run
 * before per-user values are read for another user.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers
{
	/// <summary>
	/// Represents a controller of the properties.
	/// </summary>
	public static class PropertiesController
	{
		/// <summary>
		/// Bare file names, joined with PluginInfo.ProductLocation or, in debug mode, with
		/// DebugExecutableDirectory by the matching path properties.
		/// </summary>
		private const string ActivationExecutable = "SYVIRIO.Activation.exe";
		private const string CatalogIndexFileName = "CatalogIndex.xml";
		private const string CatalogManifestFileName = "CatalogManifest.xml";
		private const string ConfigurationCheckerExecutable = "SYVIRIO.ConfigurationChecker.exe";
		private const string DataMigrationToolExecutable = "SYVIRIO.DataMigrationTool.exe";
		/// <summary>
		/// Value names handed to KeyData through GetDateTimeKey and SetDateTimeKey, stored under
		/// the current _runAsSid.
		/// </summary>
		private const string LastLicenseExpirationValue = "LastLicenseExpirationWarning";
		private const string LastSyncTimeValue = "LastSyncTime";
		private const string LeaDirectoryName = "LS";
		private const string LeaTrashName = "Trash";
		private const string LicenseContainerFile = "License";
		private const string LicenseInfoFile = "LicenseInfo";
		private const string PublisherExecutable = "SYVIRIO.AutoPublish.exe";
		/// <summary>
		/// Set only inside the design-time check of the static constructor, so in the designer they
		/// keep their defaults: null, 0 or false.
		/// </summary>
		private static readonly Uri _autoUpdateUri;
		private static readonly long _azureStorageUploadChunkSizeInMegabytes;
		private static readonly int _catalogCheckIntervalMinutes;
		private static readonly string _debugExecutableDirectory;
		private static readonly string _debugFilesFolder;
		private static readonly string _decoderExecutablePath;
		private static readonly Uri _graphPathsUri;
		private static readonly Uri _ilsUri;
		private static readonly int _licenseCheckIntervalMinutes;
		private static readonly Uri _manifestUri;
		private static readonly long _maxLogFileSize;
		private static readonly bool _productImprovementEnabled;
		private static readonly string _sevenZipExecutablePath;
		private static readonly int _syncMonitorCheckIntervalMinutes;
		private static readonly string _targetMachines;
		private static readonly Uri _validationUri;
		/// <summary>
		/// Unlike the readonly fields, these change after start-up through the DataFilesLocation
		/// setter, RunOnBehalfOf, lazy caching or IsMigrationAvailable.
		/// </summary>
		private static string _dataFilesLocation;
		private static string _fullyQualifiedMachineName;
		private static bool _isOldConfigFileMissing;
		private static ProfileStorage _profileStorage;
		private static string _runAsSid;

		static PropertiesController()
		{
			// In the designer no config file is opened, yet profile storage below is still
			// created.
			if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
			{
				var assembly = System.Reflection.Assembly.GetExecutingAssembly();
				// For an assembly at C:\App\Foo.dll this gives the section
				// "Foo.Properties.Settings" in the file "C:\App\Foo.dll.config".
				var sectionName = Path.GetFileNameWithoutExtension(assembly.Location) + ".Properties.Settings";
				var fileMap = new ExeConfigurationFileMap() { ExeConfigFilename = $"{assembly.Location}.config" };
				var configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
				// Only single keys may be missing. The applicationSettings group and this section
				// must both exist for the cast and the Settings lookup to succeed.
				var settings = ((ClientSettingsSection)configuration.GetSectionGroup("applicationSettings").Sections[sectionName]).Settings;

				// The overload of ValueOrDefault is picked by the type of the default. A value
				// that is not a valid absolute URI makes the Uri constructor throw inside the
				// static constructor.
				_autoUpdateUri = new Uri(ValueOrDefault(settings, "AutoUpdateUrl", Properties.Settings.Default.AutoUpdateUrl));
				_catalogCheckIntervalMinutes = ValueOrDefault(settings, "CatalogCheckIntervalMinutes", Properties.Settings.Default.CatalogCheckIntervalMinutes);
				_debugFilesFolder = ValueOrDefault(settings, "DebugFilesFolder", Properties.Settings.Default.Gather);
				_decoderExecutablePath = ValueOrDefault(settings, "DecoderExecutablePath", Properties.Settings.Default.Decoder);
				_validationUri = new Uri(ValueOrDefault(settings, "ValidationUrl", Properties.Settings.Default.ValidationUrl));
				// Worked numbers: a configured 60 becomes 1440, while 2880 stays 2880.
				_licenseCheckIntervalMinutes = Math.Max(ValueOrDefault(settings, "LicenseCheckIntervalMinutes", Properties.Settings.Default.LicenseCheckIntervalMinutes), 1440); // minimum check every 24h.
				_maxLogFileSize = ValueOrDefault(settings, "MaxLogFileSize", Properties.Settings.Default.MaxLogFileSize);
				_manifestUri = new Uri(ValueOrDefault(settings, "ManifestUrl", Properties.Settings.Default.ManifestUrl));
				_ilsUri = new Uri(ValueOrDefault(settings, "IlsUri", Properties.Settings.Default.IlsUri));
				_graphPathsUri = new Uri(ValueOrDefault(settings, "GraphPathsUri", Properties.Settings.Default.GraphPathsUri));
				_sevenZipExecutablePath = ValueOrDefault(settings, "SevenZipExecutablePath", Properties.Settings.Default.Lister);
				_syncMonitorCheckIntervalMinutes = ValueOrDefault(settings, "SyncMonitorCheckIntervalMinutes", Properties.Settings.Default.SyncMonitorCheckIntervalMinutes);
				_targetMachines = ValueOrDefault(settings, "TargetMachines", Properties.Settings.Default.Targets);
				_productImprovementEnabled = ValueOrDefault(settings, "ProductImprovementEnabled", Properties.Settings.Default.ProductImprovementEnabled);
				_debugExecutableDirectory = ValueOrDefault(settings, "ExecutableDirectory", Properties.Settings.Default.ExecutableDirectory);
				_azureStorageUploadChunkSizeInMegabytes = ValueOrDefault(settings, "AzureStorageUploadChunkSizeInMegabytes", Properties.Settings.Default.AzureStorageUploadChunkSizeInMegabytes);
			}

			// Uses the current user's profile; RunOnBehalfOf later replaces it with one for an
			// explicit SID.
			_profileStorage = ProfileStorage.TryCreate();
			_dataFilesLocation = _profileStorage.UserDataFolder;
		}

		/// <summary>
		/// The same rule for choosing the directory is used by every executable path property here.
		/// </summary>
		internal static string ActivationExecutablePath => Path.Combine(ExtensionsGeneral.IsDebugMode ? DebugExecutableDirectory : PluginInfo.ProductLocation, ActivationExecutable);

		/// <summary>
		/// Gets the Application Data path for the Administrator Console app.
		/// </summary>
		/// <value>The Application Data path.</value>
		public static string ApplicationDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Branded.CompanyFolderName, Branded.ProductFolderName);

		internal static Uri AutoUpdateUri => _autoUpdateUri;

		/// <summary>
		/// Gets the size, in megabytes, of each upload chunk to Azure Storage.
		/// </summary>
		public static long AzureStorageUploadChunkSizeInMegabytes => _azureStorageUploadChunkSizeInMegabytes;

		internal static int CatalogCheckIntervalMinutes => _catalogCheckIntervalMinutes;

		internal static string CatalogFileName => Branded.CatalogFileName;

		/// <summary>
		/// Gets the path to the catalog index file.
		/// </summary>
		/// <value>The file path.</value>
		public static string CatalogIndexFilePath => Path.Combine(_dataFilesLocation, CatalogIndexFileName);

		/// <summary>
		/// Gets the Configuration Checker app file path.
		/// </summary>
		/// <value>The Configuration Checker app file path.</value>
		public static string ConfigurationCheckerExecutablePath => Path.Combine(ExtensionsGeneral.IsDebugMode ? DebugExecutableDirectory : PluginInfo.ProductLocation, ConfigurationCheckerExecutable);

		/// <summary>
		/// Catalog index, manifest and reference manifest paths all derive from this value, and
		/// RunOnBehalfOf overwrites anything set here.
		/// </summary>
		public static string DataFilesLocation
		{
			get => _dataFilesLocation;
			set => _dataFilesLocation = value;
		}

		public static string DataMigrationToolExecutablePath => Path.Combine(ExtensionsGeneral.IsDebugMode ? DebugExecutableDirectory : PluginInfo.ProductLocation, DataMigrationToolExecutable);

		public static string DebugExecutableDirectory => _debugExecutableDirectory;

		public static string DebugFilesFolder => _debugFilesFolder;

		public static string DecoderExecutablePath => _decoderExecutablePath;

		/// <summary>
		/// Gets the currently logged in user's full name.
		/// </summary>
		/// <value>The full name of the current user.</value>
		public static string FullCurrentUserName => string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", Environment.UserDomainName, Environment.UserName);

		/// <summary>
		/// Computed on first access and then cached in _fullyQualifiedMachineName for the life of
		/// the process.
		/// </summary>
		public static string FullyQualifiedMachineName => _fullyQualifiedMachineName ?? (_fullyQualifiedMachineName = EnvironmentExtensions.GetComputerName(ComputerNameFormat.DnsFullyQualified));

		public static Uri GraphPathsUri => _graphPathsUri;

		public static Uri IlsUri => _ilsUri;

		public static bool IsApplicationContentDeprecatedV2
		{
			// Per-user setting because users use different references catalog(s).
			get => bool.TryParse(KeyData.Get(_runAsSid, nameof(IsApplicationContentDeprecatedV2)), out var value) && value;
			// bool.ToString writes "True" or "False", which the getter's bool.TryParse reads back.
			// A missing or unparsable value reads as false.
			set => KeyData.Set(_runAsSid, nameof(IsApplicationContentDeprecatedV2), value.ToString());
		}

		/// <summary>
		/// Stored as a tick count under the SID from RunOnBehalfOf; reads DateTime.MinValue until
		/// it is first set.
		/// </summary>
		public static DateTime LastLicenseExpirationWarning
		{
			get => GetDateTimeKey(LastLicenseExpirationValue);
			set => SetDateTimeKey(LastLicenseExpirationValue, value);
		}

		public static DateTime LastSyncTime
		{
			get => GetDateTimeKey(LastSyncTimeValue);
			set => SetDateTimeKey(LastSyncTimeValue, value);
		}

		/// <summary>
		/// Resolves to the "LS" folder under ApplicationDataPath, with LeaTrashDirectory as its
		/// "Trash" subfolder.
		/// </summary>
		internal static string LeaDirectory => Path.Combine(ApplicationDataPath, LeaDirectoryName);

		internal static string LeaTrashDirectory => Path.Combine(LeaDirectory, LeaTrashName);

		public static string LegacyApplicationDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Branded.LegacyCompanyName, Branded.LegacyProductFolder);

		internal static string LegacyLicenseContainerPath => Path.Combine(LegacyApplicationDataPath, LicenseContainerFile);

		public static int LicenseCheckIntervalMinutes => _licenseCheckIntervalMinutes;

		internal static string LicenseContainerPath => Path.Combine(ApplicationDataPath, LicenseContainerFile);

		internal static string LicenseInfoPath => Path.Combine(ApplicationDataPath, LicenseInfoFile);

		/// <summary>
		/// Follows the profile storage, not the DataFilesLocation setter, so the two can differ
		/// after that setter is used.
		/// </summary>
		internal static string LogFilesLocation => _profileStorage.UserDataFolder;

		/// <summary>
		/// Recomputed on each read, so it follows the current data folder; see
		/// DownloadedXmlFilePath for how the name is derived.
		/// </summary>
		internal static string ManifestFilePath => DownloadedXmlFilePath(_manifestUri, _dataFilesLocation);

		public static Uri ManifestUri => _manifestUri;

		internal static long MaxLogFileSize => _maxLogFileSize;

		internal static string ProductBrandCatalogName => Branded.ProductBrandCatalogName;

		/// <summary>
		/// Both the Features switch and the configured setting must be true.
		/// </summary>
		internal static bool ProductImprovementEnabled => Features.AllowTelemetry && _productImprovementEnabled;

		public static string PublisherExecutablePath => Path.Combine(ExtensionsGeneral.IsDebugMode ? DebugExecutableDirectory : PluginInfo.ProductLocation, PublisherExecutable);

		public static string QualifiedUserName => _profileStorage.QualifiedUserName;

		/// <summary>
		/// Gets the file path to the reference manifest.
		/// </summary>
		/// <value>The reference manifest file path.</value>
		internal static string ReferencedManifestFilePath => Path.Combine(_dataFilesLocation, CatalogManifestFileName);

		public static string SevenZipExecutablePath => _sevenZipExecutablePath;

		public static int SyncMonitorCheckIntervalMinutes => _syncMonitorCheckIntervalMinutes;

		public static string TargetMachines => _targetMachines;

		/// <summary>
		/// Gets the user data folder containing application data per user.
		/// </summary>
		public static string UserDataFolder => _profileStorage.UserDataFolder;

		internal static Uri ValidationUri => _validationUri;

		/// <summary>
		/// Sets the SID first, then the profile storage and data folder. Logging is reconfigured
		/// last, when LogFilesLocation already points to the new user's folder. An invalid SID
		/// string makes the SecurityIdentifier constructor throw after _runAsSid has already been
		/// assigned.
		/// </summary>
		public static void RunOnBehalfOf(string userSid)
		{
			_runAsSid = userSid;
			_profileStorage = ProfileStorage.Create(new SecurityIdentifier(userSid));
			_dataFilesLocation = _profileStorage.UserDataFolder;

			Logging.SetLoggingConfiguration(LoggingConfiguration.Create());
		}

		/// <summary>
		/// Determines the correct path of the CAB file and then transforms it to XML for the path.
		/// </summary>
		/// <param name="downloadUri">The download URI.</param>
		/// <param name="downloadFolder">The download folder.</param>
		/// <returns>System.String.</returns>
		/// <exception cref="System.ArgumentNullException">downloadFolder</exception>
		internal static string DownloadedXmlFilePath(Uri downloadUri, string downloadFolder)
		{
			// A null URI gives a null path rather than an exception.
			if (downloadUri == null)
				return null;

			// Example: ".../files/catalog.cab" gives "CATALOG.CAB", which becomes "CATALOG.XML". A
			// name without .CAB, such as "data.xml", is only upper-cased to "DATA.XML".
			var cabName = downloadUri.Segments[downloadUri.Segments.Length - 1].ToUpperInvariant();

			if (cabName.EndsWith(@".CAB", StringComparison.Ordinal))
				cabName = cabName.Replace(@".CAB", @".XML");

			return Path.Combine(downloadFolder, cabName);
		}

		/// <summary>
		/// Only a negative result is cached. After the file is once missing, the method returns
		/// false for the rest of the process, while a true result is checked again on every call.
		/// </summary>
		internal static bool IsMigrationAvailable()
		{
			if (_isOldConfigFileMissing)
				return false;

			var configSettings = Branded.ProductFolderName + ".config";
			if (File.Exists(Path.Combine(UserDataFolder, configSettings)))
				return true;

			_isOldConfigFileMissing = true;
			return false;
		}

		/// <summary>
		/// A missing, blank or non-numeric value yields DateTime.MinValue.
		/// </summary>
		private static DateTime GetDateTimeKey(string valueName)
		{
			var value = KeyData.Get(_runAsSid, valueName);
			if (string.IsNullOrWhiteSpace(value))
				return DateTime.MinValue;

			long ticks;
			if (!long.TryParse(value, out ticks))
				return DateTime.MinValue;

			// The number comes from DateTime.Ticks in SetDateTimeKey. Its two top bits are zero,
			// so FromBinary returns a date with Kind Unspecified.
			return DateTime.FromBinary(ticks);
		}

		private static void SetDateTimeKey(string valueName, DateTime dateTime)
		{
			// Only the tick count is written, not the Kind, using invariant digits so the text
			// parses the same in any culture.
			var ticks = dateTime.Ticks.ToString(CultureInfo.InvariantCulture);

			KeyData.Set(_runAsSid, valueName, ticks);
		}

		/// <summary>
		/// Returns the raw inner text of the setting's value XML element when the key exists,
		/// otherwise the compiled default.
		/// </summary>
		private static string ValueOrDefault(SettingElementCollection settings, string setting, string defaultValue)
		{
			var settingElement = settings.Get(setting);

			return settingElement != null
				? settingElement.Value.ValueXml.InnerText
				: defaultValue;
		}

		private static int ValueOrDefault(SettingElementCollection settings, string setting, int defaultValue)
		{
			var settingElement = settings.Get(setting);

			// A key that is present but holds non-numeric text throws FormatException instead of
			// falling back to the default.
			return settingElement != null
				? Convert.ToInt32(settingElement.Value.ValueXml.InnerText, CultureInfo.InvariantCulture)
				: defaultValue;
		}

		private static long ValueOrDefault(SettingElementCollection settings, string setting, long defaultValue)
		{
			var settingElement = settings.Get(setting);

			return settingElement != null
				? Convert.ToInt64(settingElement.Value.ValueXml.InnerText, CultureInfo.InvariantCulture)
				: defaultValue;
		}

		private static bool ValueOrDefault(SettingElementCollection settings, string setting, bool defaultValue)
		{
			var settingElement = settings.Get(setting);

			// Convert.ToBoolean accepts only "true" or "false" in any letter case. Other text for
			// a present key throws.
			return settingElement != null
				? Convert.ToBoolean(settingElement.Value.ValueXml.InnerText, CultureInfo.InvariantCulture)
				: defaultValue;
		}
	}
}
