using System;
using System.Collections.Generic;
using System.Management;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    /// <summary>
    /// Class SharedSettingsAccessor.
    /// Uses the recommended naming convention for instance and property/method names.
    /// Use caution when modifying this class as any change will cause migration issues
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "SharedSettings")]
    public sealed class SharedSettingsAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// The name of the WMI class this settings object is stored (saved or loaded).
        /// </summary>
        private const string ClassName = "SiteSettings";

        /// <summary>
        /// The collection of mappings between SharedSettingsAccessor properties and WMI class properties.
        /// </summary>
        private static readonly IReadOnlyList<SettingsMetadata> _propertyMetadata = new List<SettingsMetadata>
        {
        	new SettingsMetadata(nameof(ActivationKey), typeof(string)),
            new SettingsMetadata(nameof(CopyAllDownloadsToLocalSource), typeof(bool)),
            new SettingsMetadata(nameof(ExternalProcessInputFolder), typeof(string)),
            new SettingsMetadata(nameof(ExternalProcessOutputFolder), typeof(string)),
            new SettingsMetadata(nameof(ExternalProcessSigningCertificateThumbprint), typeof(string)),
            new SettingsMetadata(nameof(IsSecureConnection), typeof(bool)),
            new SettingsMetadata(nameof(LastModifiedByUser), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedByMachine), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedAt), typeof(string)),
            new SettingsMetadata(nameof(Name), typeof(string)),
            new SettingsMetadata(nameof(InstanceName), typeof(string)),
            new SettingsMetadata(nameof(OwningConsoleMachineName), typeof(string)),
            new SettingsMetadata(nameof(OwningUserName), typeof(string)),
            new SettingsMetadata(nameof(Revision), typeof(string)),
            new SettingsMetadata(nameof(RevisionsPeriodicJobOption), typeof(bool)),
            new SettingsMetadata(nameof(RunDisconnected), typeof(bool)),
            new SettingsMetadata(nameof(LocalSourceFolder), typeof(string)),
            new SettingsMetadata(nameof(Schedule), typeof(string)),
            new SettingsMetadata(nameof(ScheduleEnabled), typeof(bool)),
            new SettingsMetadata(nameof(ScheduledFilter), typeof(string)),
            new SettingsMetadata(nameof(SchedulePublication), typeof(bool)),
            new SettingsMetadata(nameof(ScheduleRunDisconnected), typeof(bool)),
            new SettingsMetadata(nameof(ScheduleSynchronization), typeof(bool)),
            new SettingsMetadata(nameof(SignExternalProcessInputFile), typeof(bool)),
            new SettingsMetadata(nameof(UseExternalSigningProcess), typeof(bool)),
            new SettingsMetadata(nameof(UseLocalSourceFolder), typeof(bool)),
            new SettingsMetadata(nameof(TimestampServer), typeof(string)),
            new SettingsMetadata(nameof(VerifyExternalSigningProcessOutputFileSignature), typeof(bool)),
            new SettingsMetadata(nameof(WsusServerName), typeof(string)),
            new SettingsMetadata(nameof(WsusServerPort), typeof(int)),
            new SettingsMetadata(nameof(ScheduleSoftwareUpdateGroup), typeof(string))
        };

        /// <summary>
        ///     Initializes a new instance of the <see cref="SharedSettingsAccessor" /> class.
        /// </summary>
        public SharedSettingsAccessor()
        {
            // Every new accessor, including the ones made by XmlSerializer and by Clone, starts
            // with InstanceName equal to the class name. Clone then overwrites it with the source
            // instance's value.
            InstanceName = ClassName;
        }

        /// <summary>
        ///     Gets or sets the activation key.
        /// </summary>
        /// <value>
        ///     The activation key.
        /// </value>
        public string ActivationKey { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether copy all downloads to local source.
        /// </summary>
        public bool CopyAllDownloadsToLocalSource { get; set; }

        /// <summary>
        ///     Gets or sets the external process input folder.
        /// </summary>
        /// <value>
        ///     The external process input folder.
        /// </value>
        public string ExternalProcessInputFolder { get; set; }

        /// <summary>
        ///     Gets or sets the external process output folder.
        /// </summary>
        /// <value>
        ///     The external process output folder.
        /// </value>
        public string ExternalProcessOutputFolder { get; set; }

        /// <summary>
        ///     Gets or sets the thumbprint of the certificate to use to sign the external process input file.
        /// </summary>
        /// <value>
        ///     The external process signing certificate thumbprint.
        /// </value>
        public string ExternalProcessSigningCertificateThumbprint { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is secure connection.
        /// </summary>
        public bool IsSecureConnection { get; set; }

        /// <summary>
        ///     Gets or sets the local source folder.
        /// </summary>
        /// <value>
        ///     The local source folder.
        /// </value>
        public string LocalSourceFolder { get; set; }

        /// <summary>
        ///     Gets or sets the name of the owning console machine.
        /// </summary>
        public string OwningConsoleMachineName { get; set; }

        /// <summary>
        ///     Gets or sets the name of the owning user.
        /// </summary>
        public string OwningUserName { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [revisions periodic job].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [revisions periodic job]; otherwise, <c>false</c>.
        /// </value>
        public bool RevisionsPeriodicJobOption { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [run disconnected].
        /// </summary>
        public bool RunDisconnected { get; set; }

        /// <summary>
        ///     Gets or sets the schedule.
        /// </summary>
        [XmlIgnore]
        public Schedule Schedule { get; set; }

        /// <summary>
        ///     Gets or sets the scheduled filter.
        /// </summary>
        public string ScheduledFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [schedule enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [schedule enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduleEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [schedule publication].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [schedule publication]; otherwise, <c>false</c>.
        /// </value>
        public bool SchedulePublication { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [schedule run disconnected].
        /// </summary>
        /// <value>
        /// <c>true</c> if [schedule run disconnected]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduleRunDisconnected { get; set; }

        /// <summary>
        /// Gets or sets the schedule software update group.
        /// </summary>
        /// <value>
        /// The schedule software update group.
        /// </value>
        public string ScheduleSoftwareUpdateGroup { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [schedule synchronization].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [schedule synchronization]; otherwise, <c>false</c>.
        /// </value>
        public bool ScheduleSynchronization { get; set; }

        /// <summary>
        /// Gets or sets the schedule XML.
        /// </summary>
        /// <value>
        /// The schedule XML.
        /// </value>
        [XmlElement("Schedule")]
        public string ScheduleXml
        {
            // Schedule is marked XmlIgnore, so this string is the only way the schedule reaches
            // the XML file, under the element name "Schedule". The getter serializes again on
            // every read.
            get { return ScheduleSerializer.Serialize(Schedule); }
            // Unlike BindProperties, this setter does not treat an empty string as "no schedule".
            // Whatever the file holds is handed to the deserializer.
            set { Schedule = ScheduleSerializer.Deserialize(value); }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [sign external process input file].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [sign external process input file]; otherwise, <c>false</c>.
        /// </value>
        public bool SignExternalProcessInputFile { get; set; }

        /// <summary>
        ///     Gets or sets the timestamp server.
        /// </summary>
        /// <value>
        ///     The timestamp server.
        /// </value>
        public string TimestampServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use external signing process].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use external signing process]; otherwise, <c>false</c>.
        /// </value>
        public bool UseExternalSigningProcess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use local download source folder.
        /// </summary>
        public bool UseLocalSourceFolder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [verify external signing process output file signature].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [verify external signing process output file signature]; otherwise, <c>false</c>.
        /// </value>
        public bool VerifyExternalSigningProcessOutputFileSignature { get; set; }

        /// <summary>
        ///     Gets or sets the name of the WSUS server.
        /// </summary>
        /// <value>
        ///     The name of the WSUS server.
        /// </value>
        public string WsusServerName { get; set; }

        /// <summary>
        ///     Gets or sets the WSUS server port.
        /// </summary>
        /// <value>
        ///     The WSUS server port.
        /// </value>
        public int WsusServerPort { get; set; }

        /// <summary>
        /// Binds these class instance properties with the values from the WMI instance.
        /// </summary>
        /// <param name="storedProperties">The WMI property collection.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <para><paramref name="storedProperties"/> is <see langword="null" />.</para>
        /// </exception>
        public void BindProperties(PropertyDataCollection storedProperties)
        {
            // Both public overloads build a name-keyed dictionary and share one private binder.
            // WMI data and tuple data are therefore bound by exactly the same rules and defaults.
            Argument.NotNull(storedProperties, nameof(storedProperties));

            var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);

            BindProperties(propertiesByName);
        }

        /// <summary>
        /// Binds these class instance properties with the values from the specified collection.
        /// </summary>
        /// <param name="storedProperties">The stored properties.</param>
        public void BindProperties(ICollection<Tuple<string, object>> storedProperties)
        {
            // There is no null check in this overload, unlike the WMI overload. A null collection
            // goes straight to the dictionary builder.
            var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);

            BindProperties(propertiesByName);
        }

        /// <summary>
        ///     Gets the name of the configuration set.
        /// </summary>
        /// <value>The name of the configuration set.</value>
        public string InstanceName { get; set; }

        /// <summary>
        ///     Gets or sets the last modified by.
        /// </summary>
        /// <value>The last modified by.</value>
        public DateTime LastModifiedAt { get; set; }

        /// <summary>
        ///     Gets or sets the last modified by.
        /// </summary>
        /// <value>The last modified by.</value>
        public string LastModifiedByMachine { get; set; }

        /// <summary>
        ///     Gets or sets the last modified by.
        /// </summary>
        /// <value>The last modified by.</value>
        public string LastModifiedByUser { get; set; }

        /// <summary>
        ///     Gets the metadata descriptor.
        /// </summary>
        /// <value>The metadata descriptor.</value>
        public IReadOnlyList<SettingsMetadata> MetadataDescriptor
        {
            // The list is static and shared by every instance. Its types describe the stored form,
            // not the property types: Schedule is listed as string because it is stored as
            // serialized text, and Revision and LastModifiedAt are listed as string although the
            // properties are Guid and DateTime. This class does no conversion between the two.
            get { return _propertyMetadata; }
        }

        /// <summary>
        ///     The name of the settings class.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // The name is fixed to the class name and has no setter, so it cannot drift from the
            // name the metadata list and the constructor use.
            get { return ClassName; }
        }

        /// <summary>
        ///     Gets or sets the revision.
        /// </summary>
        /// <value>The revision.</value>
        public Guid Revision { get; set; }

        /// <summary>
        ///     Represents this instance's properties as a collection of name and value pairs.
        /// </summary>
        /// <returns>A collection containing all of the changes.</returns>
        public IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag()
        {
            // The common metadata entries come first and the individual settings follow. Each name
            // added below should also appear in the static metadata list, or the two descriptions
            // of the stored class will disagree.
            var metaPropertyBag = this.CreateCommonMetadataPropertyBag();

            // revision is not saved
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ActivationKey), ActivationKey));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(CopyAllDownloadsToLocalSource), CopyAllDownloadsToLocalSource));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ExternalProcessInputFolder), ExternalProcessInputFolder));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ExternalProcessOutputFolder), ExternalProcessOutputFolder));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ExternalProcessSigningCertificateThumbprint), ExternalProcessSigningCertificateThumbprint));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(IsSecureConnection), IsSecureConnection));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(OwningConsoleMachineName), OwningConsoleMachineName));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(OwningUserName), OwningUserName));            
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(LocalSourceFolder), LocalSourceFolder));
            // The schedule is stored as its serialized string, which matches the string type given
            // for it in the metadata list. BindProperties reads it back the same way.
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(Schedule), ScheduleSerializer.Serialize(Schedule)));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ScheduleEnabled), ScheduleEnabled));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ScheduledFilter), ScheduledFilter));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(SchedulePublication), SchedulePublication));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ScheduleRunDisconnected), ScheduleRunDisconnected));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ScheduleSoftwareUpdateGroup), ScheduleSoftwareUpdateGroup));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(ScheduleSynchronization), ScheduleSynchronization));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(RevisionsPeriodicJobOption), RevisionsPeriodicJobOption));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(RunDisconnected), RunDisconnected));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(SignExternalProcessInputFile), SignExternalProcessInputFile));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(TimestampServer), TimestampServer));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(UseExternalSigningProcess), UseExternalSigningProcess));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(UseLocalSourceFolder), UseLocalSourceFolder));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(VerifyExternalSigningProcessOutputFileSignature), VerifyExternalSigningProcessOutputFileSignature));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(WsusServerName), WsusServerName));
            metaPropertyBag.Add(new KeyValuePair<string, object>(nameof(WsusServerPort), WsusServerPort));
            return metaPropertyBag;
        }

        /// <summary>
        /// Binds these class instance properties with the values from the specified dictionary.
        /// </summary>
        /// <param name="propertiesByName">The properties by name.</param>
        private void BindProperties(IReadOnlyDictionary<string, object> propertiesByName)
        {
            // Common metadata is bound before the individual settings, so the settings below are
            // assigned after it.
            this.SetCommonMetaDataValues(propertiesByName);

            // String settings have no default, so a missing value leaves null; casting null to
            // string does not throw. Value-type settings are unboxed with an explicit default. A
            // stored value of any other boxed type makes the cast throw InvalidCastException.
            ActivationKey = (string)propertiesByName.GetSettingValue(nameof(ActivationKey));
            CopyAllDownloadsToLocalSource = (bool)propertiesByName.GetSettingValue(nameof(CopyAllDownloadsToLocalSource), false);
            ExternalProcessInputFolder = (string)propertiesByName.GetSettingValue(nameof(ExternalProcessInputFolder));
            ExternalProcessOutputFolder = (string)propertiesByName.GetSettingValue(nameof(ExternalProcessOutputFolder));
            ExternalProcessSigningCertificateThumbprint = (string)propertiesByName.GetSettingValue(nameof(ExternalProcessSigningCertificateThumbprint));
            IsSecureConnection = (bool)propertiesByName.GetSettingValue(nameof(IsSecureConnection), false);
            OwningConsoleMachineName = (string)propertiesByName.GetSettingValue(nameof(OwningConsoleMachineName));
            OwningUserName = (string)propertiesByName.GetSettingValue(nameof(OwningUserName));
            RevisionsPeriodicJobOption = (bool)propertiesByName.GetSettingValue(nameof(RevisionsPeriodicJobOption), false);
            RunDisconnected = (bool)propertiesByName.GetSettingValue(nameof(RunDisconnected), false);
            LocalSourceFolder = (string)propertiesByName.GetSettingValue(nameof(LocalSourceFolder));

            // A missing or empty schedule gives a null Schedule rather than a call to the
            // deserializer, so blank stored text never reaches it.
            var schedule = (string)propertiesByName.GetSettingValue(nameof(Schedule));
            Schedule = !string.IsNullOrEmpty(schedule) ? ScheduleSerializer.Deserialize(schedule) : null;

            ScheduleEnabled = (bool)propertiesByName.GetSettingValue(nameof(ScheduleEnabled), false);
            ScheduleRunDisconnected = (bool)propertiesByName.GetSettingValue(nameof(ScheduleRunDisconnected), false);
            ScheduledFilter = (string)propertiesByName.GetSettingValue(nameof(ScheduledFilter));
            SchedulePublication = (bool)propertiesByName.GetSettingValue(nameof(SchedulePublication), false);
            ScheduleSoftwareUpdateGroup = (string)propertiesByName.GetSettingValue(nameof(ScheduleSoftwareUpdateGroup));
            ScheduleSynchronization = (bool)propertiesByName.GetSettingValue(nameof(ScheduleSynchronization), false);
            SignExternalProcessInputFile = (bool)propertiesByName.GetSettingValue(nameof(SignExternalProcessInputFile), false);
            TimestampServer = (string)propertiesByName.GetSettingValue(nameof(TimestampServer));
            UseExternalSigningProcess = (bool)propertiesByName.GetSettingValue(nameof(UseExternalSigningProcess), false);
            UseLocalSourceFolder = (bool)propertiesByName.GetSettingValue(nameof(UseLocalSourceFolder), false);
            VerifyExternalSigningProcessOutputFileSignature = (bool)propertiesByName.GetSettingValue(nameof(VerifyExternalSigningProcessOutputFileSignature), false);
            WsusServerName = (string)propertiesByName.GetSettingValue(nameof(WsusServerName));
            // When the port is absent, 8531 is used. This differs from a new, unbound accessor,
            // whose port stays 0 until a value is set.
            WsusServerPort = (int)propertiesByName.GetSettingValue(nameof(WsusServerPort), 8531);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>SharedSettings.</returns>
        internal SharedSettingsAccessor Clone()
        {
            // Every property is copied, including Revision, the last-modified values and
            // InstanceName, so the clone also carries the source's identity metadata. Schedule is
            // copied by assignment, not re-serialized. Adding a setting means updating the
            // metadata list, ToPropertyBag, BindProperties and this method together.
            return new SharedSettingsAccessor
            {
                ActivationKey = ActivationKey,
                CopyAllDownloadsToLocalSource = CopyAllDownloadsToLocalSource,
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
                RunDisconnected = RunDisconnected,
                LocalSourceFolder = LocalSourceFolder,
                Schedule = Schedule,
                ScheduleEnabled = ScheduleEnabled,
                ScheduledFilter = ScheduledFilter,
                SchedulePublication = SchedulePublication,
                ScheduleRunDisconnected = ScheduleRunDisconnected,
                ScheduleSoftwareUpdateGroup = ScheduleSoftwareUpdateGroup,
                ScheduleSynchronization = ScheduleSynchronization,
                SignExternalProcessInputFile = SignExternalProcessInputFile,
                UseExternalSigningProcess = UseExternalSigningProcess,
                UseLocalSourceFolder = UseLocalSourceFolder,
                TimestampServer = TimestampServer,
                VerifyExternalSigningProcessOutputFileSignature = VerifyExternalSigningProcessOutputFileSignature,
                WsusServerName = WsusServerName,
                WsusServerPort = WsusServerPort
            };
        }
    }
}
