/*
 * Keeps site-wide settings in a form that XML serialization, an entity mapping (Key on
 * InstanceName, NotMapped elsewhere) and a name/value store can all use. Both public
 * BindProperties overloads turn their input into a name-keyed dictionary through
 * SiteSettingsRepository and then fill every property in the private overload. ToPropertyBag
 * builds the reverse list under the same names. Schedule never travels as an object: the XML
 * element, the bag and the bind step all carry it as a string through ScheduleSerializer. The
 * static metadata list, ToPropertyBag, the private BindProperties and Clone each name the settings
 * separately, so a new setting has to be added to all four to round-trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlTypes;
using System.Management;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
	[Serializable]
	[XmlRoot(ElementName = "SharedSettings")]
	public sealed class SharedSettingsAccessor : ISharedStorageAccessor
	{
		/// <summary>
		/// Serves as both the default InstanceName and the fixed Name, so on a fresh instance the
		/// entity key and Name match.
		/// </summary>
		private const string ClassName = "SiteSettings";

		/// <summary>
		/// One static list of 25 name/type pairs shared by every instance. Schedule, Revision and
		/// LastModifiedAt are described as string, even though the properties are Schedule, Guid
		/// and DateTime, so stored values are in their string form.
		/// </summary>
		[NotMapped]
		private static readonly IReadOnlyList<SettingsMetadata> _propertyMetadata = new List<SettingsMetadata>
		{
			new SettingsMetadata("ActivationKey", typeof(string)),
			new SettingsMetadata("CopyAllDownloadsToLocalSource", typeof(bool)),
			new SettingsMetadata("IsSecureConnection", typeof(bool)),
			new SettingsMetadata("LastModifiedByUser", typeof(string)),
			new SettingsMetadata("LastModifiedByMachine", typeof(string)),
			new SettingsMetadata("LastModifiedAt", typeof(string)),
			new SettingsMetadata("Name", typeof(string)),
			new SettingsMetadata("InstanceName", typeof(string)),
			new SettingsMetadata("OwningConsoleMachineName", typeof(string)),
			new SettingsMetadata("OwningUserName", typeof(string)),
			new SettingsMetadata("Revision", typeof(string)),
			new SettingsMetadata("RevisionsPeriodicJobOption", typeof(bool)),
			new SettingsMetadata("RunDisconnected", typeof(bool)),
			new SettingsMetadata("LocalSourceFolder", typeof(string)),
			new SettingsMetadata("Schedule", typeof(string)),
			new SettingsMetadata("ScheduleEnabled", typeof(bool)),
			new SettingsMetadata("ScheduledFilter", typeof(string)),
			new SettingsMetadata("SchedulePublication", typeof(bool)),
			new SettingsMetadata("ScheduleRunDisconnected", typeof(bool)),
			new SettingsMetadata("ScheduleSynchronization", typeof(bool)),
			new SettingsMetadata("UseLocalSourceFolder", typeof(bool)),
			new SettingsMetadata("TimestampServer", typeof(string)),
			new SettingsMetadata("WsusServerName", typeof(string)),
			new SettingsMetadata("WsusServerPort", typeof(int)),
			new SettingsMetadata("ScheduleSoftwareUpdateGroup", typeof(string))
		};

		public SharedSettingsAccessor()
		{
			InstanceName = ClassName;
			// SqlDateTime.MinValue keeps the default inside the range a SQL datetime column
			// accepts, which DateTime.MinValue lies outside.
			LastModifiedAt = SqlDateTime.MinValue.Value;
		}

		public string ActivationKey { get; set; }
		public bool CopyAllDownloadsToLocalSource { get; set; }
		public bool IsSecureConnection { get; set; }
		public string LocalSourceFolder { get; set; }
		public string OwningConsoleMachineName { get; set; }
		public string OwningUserName { get; set; }
		public bool RevisionsPeriodicJobOption { get; set; }
		public bool RunDisconnected { get; set; }

		/// <summary>
		/// Excluded from both XML and the entity mapping. The XML form goes through ScheduleXml,
		/// and the stored form goes through the bag as a string.
		/// </summary>
		[XmlIgnore]
		[NotMapped]
		public Schedule Schedule { get; set; }

		public string ScheduledFilter { get; set; }
		public bool ScheduleEnabled { get; set; }
		public bool SchedulePublication { get; set; }
		public bool ScheduleRunDisconnected { get; set; }
		public string ScheduleSoftwareUpdateGroup { get; set; }
		public bool ScheduleSynchronization { get; set; }

		/// <summary>
		/// Writes the XML element named Schedule. Each read serializes the current Schedule afresh,
		/// and each write replaces Schedule with a newly deserialized object. Unlike the private
		/// BindProperties, this setter makes no empty-string check before deserializing.
		/// </summary>
		[XmlElement("Schedule")]
		public string ScheduleXml
		{
			get => ScheduleSerializer.Serialize(Schedule);
			set => Schedule = ScheduleSerializer.Deserialize(value);
		}

		public string TimestampServer { get; set; }
		public bool UseLocalSourceFolder { get; set; }
		public string WsusServerName { get; set; }
		public int WsusServerPort { get; set; }

		/// <summary>
		/// Accepts a System.Management PropertyDataCollection, rejects null, and reduces it to the
		/// same dictionary the tuple overload builds, so both inputs bind identically.
		/// </summary>
		public void BindProperties(PropertyDataCollection storedProperties)
		{
			Argument.NotNull(storedProperties, nameof(storedProperties));

			var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);

			// Now, bind all values to the self properties.
			BindProperties(propertiesByName);
		}

		/// <summary>
		/// Tuple-based input converted through SiteSettingsRepository into the same name-keyed
		/// dictionary before binding.
		/// </summary>
		public void BindProperties(ICollection<Tuple<string, object>> storedProperties)
		{
			var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);

			// Now, bind all values to the self properties.
			BindProperties(propertiesByName);
		}

		/// <summary>
		/// Entity key for the stored row. The constructor sets it to "SiteSettings".
		/// </summary>
		[Key]
		public string InstanceName { get; set; }

		public DateTime LastModifiedAt { get; set; }
		public string LastModifiedByMachine { get; set; }
		public string LastModifiedByUser { get; set; }

		/// <summary>
		/// Returns the shared static list, so every instance exposes the same object.
		/// </summary>
		[NotMapped]
		public IReadOnlyList<SettingsMetadata> MetadataDescriptor => _propertyMetadata;

		public string Name => ClassName;

		public Guid Revision { get; set; }

		/// <summary>
		/// Starts from the common metadata bag built by an extension method, then appends 19
		/// setting entries. Their keys match names in the metadata list, and Schedule is stored as
		/// its serialized string.
		/// </summary>
		public IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag()
		{
			var bag = this.CreateCommonMetadataPropertyBag();
			bag.Add(new KeyValuePair<string, object>("ActivationKey", ActivationKey));
			bag.Add(new KeyValuePair<string, object>("CopyAllDownloadsToLocalSource", CopyAllDownloadsToLocalSource));
			bag.Add(new KeyValuePair<string, object>("IsSecureConnection", IsSecureConnection));
			bag.Add(new KeyValuePair<string, object>("OwningConsoleMachineName", OwningConsoleMachineName));
			bag.Add(new KeyValuePair<string, object>("OwningUserName", OwningUserName));
			bag.Add(new KeyValuePair<string, object>("LocalSourceFolder", LocalSourceFolder));
			bag.Add(new KeyValuePair<string, object>("Schedule", ScheduleSerializer.Serialize(Schedule)));
			bag.Add(new KeyValuePair<string, object>("ScheduleEnabled", ScheduleEnabled));
			bag.Add(new KeyValuePair<string, object>("ScheduledFilter", ScheduledFilter));
			bag.Add(new KeyValuePair<string, object>("SchedulePublication", SchedulePublication));
			bag.Add(new KeyValuePair<string, object>("ScheduleRunDisconnected", ScheduleRunDisconnected));
			bag.Add(new KeyValuePair<string, object>("ScheduleSoftwareUpdateGroup", ScheduleSoftwareUpdateGroup));
			bag.Add(new KeyValuePair<string, object>("ScheduleSynchronization", ScheduleSynchronization));
			bag.Add(new KeyValuePair<string, object>("RevisionsPeriodicJobOption", RevisionsPeriodicJobOption));
			bag.Add(new KeyValuePair<string, object>("RunDisconnected", RunDisconnected));
			bag.Add(new KeyValuePair<string, object>("TimestampServer", TimestampServer));
			bag.Add(new KeyValuePair<string, object>("UseLocalSourceFolder", UseLocalSourceFolder));
			bag.Add(new KeyValuePair<string, object>("WsusServerName", WsusServerName));
			bag.Add(new KeyValuePair<string, object>("WsusServerPort", WsusServerPort));

			return bag;
		}

		/// <summary>
		/// Common metadata is applied first, then each setting is read by name with a fallback:
		/// false for flags, null for strings, 8531 for the port. The casts unbox, so an entry
		/// stored as a different type, such as a long port, throws InvalidCastException instead of
		/// being converted.
		/// </summary>
		private void BindProperties(IReadOnlyDictionary<string, object> propertiesByName)
		{
			this.SetCommonMetaDataValues(propertiesByName);

			ActivationKey = (string)propertiesByName.GetSettingValue("ActivationKey", null);
			CopyAllDownloadsToLocalSource = (bool) propertiesByName.GetSettingValue("CopyAllDownloadsToLocalSource", false);
			IsSecureConnection = (bool) propertiesByName.GetSettingValue("IsSecureConnection", false);
			OwningConsoleMachineName = (string)propertiesByName.GetSettingValue("OwningConsoleMachineName", null);
			OwningUserName = (string)propertiesByName.GetSettingValue("OwningUserName", null);
			RevisionsPeriodicJobOption = (bool) propertiesByName.GetSettingValue("RevisionsPeriodicJobOption", false);
			RunDisconnected = (bool) propertiesByName.GetSettingValue("RunDisconnected", false);
			LocalSourceFolder = (string)propertiesByName.GetSettingValue("LocalSourceFolder", null);
			// A missing or empty serialized schedule leaves Schedule null; only a non-empty string
			// is passed to the deserializer.
			var serializedSchedule = (string)propertiesByName.GetSettingValue("Schedule", null);
			Schedule = string.IsNullOrEmpty(serializedSchedule) ?
				null : ScheduleSerializer.Deserialize(serializedSchedule);
			ScheduleEnabled = (bool) propertiesByName.GetSettingValue("ScheduleEnabled", false);
			ScheduleRunDisconnected = (bool) propertiesByName.GetSettingValue("ScheduleRunDisconnected", false);
			ScheduledFilter = (string)propertiesByName.GetSettingValue("ScheduledFilter", null);
			SchedulePublication = (bool) propertiesByName.GetSettingValue("SchedulePublication", false);
			ScheduleSoftwareUpdateGroup = (string)propertiesByName.GetSettingValue("ScheduleSoftwareUpdateGroup", null);
			ScheduleSynchronization = (bool) propertiesByName.GetSettingValue("ScheduleSynchronization", false);
			TimestampServer = (string)propertiesByName.GetSettingValue("TimestampServer", null);
			UseLocalSourceFolder = (bool) propertiesByName.GetSettingValue("UseLocalSourceFolder", false);
			WsusServerName = (string)propertiesByName.GetSettingValue("WsusServerName", null);
			WsusServerPort = (int) propertiesByName.GetSettingValue("WsusServerPort", 8531);
		}


		// Creates a shallow copy of the object.
		internal SharedSettingsAccessor Clone()
		{
			// Schedule is copied by reference, so changing the clone's Schedule object also
			// changes it in the original. Name needs no copy because it is computed.
			return new SharedSettingsAccessor()
			{
				ActivationKey = this.ActivationKey,
				CopyAllDownloadsToLocalSource = this.CopyAllDownloadsToLocalSource,
				IsSecureConnection = this.IsSecureConnection,
				LastModifiedByUser = this.LastModifiedByUser,
				LastModifiedByMachine = this.LastModifiedByMachine,
				LastModifiedAt = this.LastModifiedAt,
				InstanceName = this.InstanceName,
				OwningConsoleMachineName = this.OwningConsoleMachineName,
				OwningUserName = this.OwningUserName,
				Revision = this.Revision,
				RevisionsPeriodicJobOption = this.RevisionsPeriodicJobOption,
				RunDisconnected = this.RunDisconnected,
				LocalSourceFolder = this.LocalSourceFolder,
				Schedule = this.Schedule,
				ScheduleEnabled = this.ScheduleEnabled,
				ScheduledFilter = this.ScheduledFilter,
				SchedulePublication = this.SchedulePublication,
				ScheduleRunDisconnected = this.ScheduleRunDisconnected,
				ScheduleSoftwareUpdateGroup = this.ScheduleSoftwareUpdateGroup,
				ScheduleSynchronization = this.ScheduleSynchronization,
				UseLocalSourceFolder = this.UseLocalSourceFolder,
				TimestampServer = this.TimestampServer,
				WsusServerName = this.WsusServerName,
				WsusServerPort = this.WsusServerPort
			};
		}
	}
}
