/*
 * Holds one alert's settings and trigger state, and converts them to and from stored forms.
 * BindProperties fills the object from a WMI property collection, and ToPropertyBag flattens it
 * into name/value pairs under the same keys. The nested SubscriptionsSerializer turns the
 * subscription list into one newline-terminated string and back. Both directions agree on formats:
 * TriggeredAt travels as an invariant round-trip ("o") string and Severity is read back by member
 * name. XmlSerializer can also build these objects, and Description, Text and Title are excluded
 * from it. A static descriptor lists the stored setting names with their declared types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text;
using MELRERO.Core;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build1488;
using System.Management;

namespace SYVIRIO.DataMigrationTool.Alerts
{
    public sealed class AlertsAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Returned by Name, so every instance reports the same class name.
        /// </summary>
        const string ClassName = "Alerts";

        /// <summary>
        /// Created once in the constructor and never replaced, so BindProperties clears and refills
        /// this same list instead of swapping it.
        /// </summary>
        private readonly IList _subscriptions;

#region Private Fields

private string _description;

        private AlertId _id;

        private bool _isActive;

        private bool _isEnabled;

        private DateTime _lastModifiedAt;

        private string _lastModifiedByMachine;

        private string _lastModifiedByUser;

        private Guid _revision;

        private AlertSeverity _severity;

        private string _text;

        private string _title;

        private DateTime _triggeredAt;

        private string _triggeredByMachine;

        private string _triggeredByUser;

#endregion

#region Constructor

        /// <summary>
        /// Starts enabled and inactive with no trigger. The trigger user and machine are null and
        /// TriggeredAt is the SQL minimum date, which is the value BindProperties falls back to
        /// when there is no stored time or no trigger user.
        /// </summary>
        public AlertsAccessor()
        {
            this._isEnabled = true;
            this._isActive = false;

            this._subscriptions = new BindingList<string>();

            this._triggeredByMachine = null;
            this._triggeredByUser = null;
            this._triggeredAt = SqlDateTime.MinValue.Value;
            this.UpdateCommonMetaData();
        }

        #endregion

        /// <summary>
        /// Builds a new array on every read, holding each AlertSeverity value in ascending numeric
        /// order as Enum.GetValues returns them.
        /// </summary>
        public static IReadOnlyList<AlertSeverity> SeverityValues
        {
            get
            {
                return Enum.GetValues(typeof(AlertSeverity)).Cast<AlertSeverity>().ToArray();
            }
        }

#region Properties

        /// <summary>
        /// Excluded from XML serialization and absent from ToPropertyBag and BindProperties, so
        /// this value exists only in memory.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this._description = value;
            }
        }

        public AlertId Id
        {
            get
            {
                return this._id;
            }

            set
            {
                this._id = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return this._isActive;
            }

            set
            {
                this._isActive = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this._isEnabled;
            }

            set
            {
                this._isEnabled = value;
            }
        }

        public AlertSeverity Severity
        {
            get
            {
                return this._severity;
            }

            set
            {
                this._severity = value;
            }
        }

        /// <summary>
        /// Exposes the internal list itself rather than a copy, so changes made through it go
        /// straight into what ToPropertyBag writes.
        /// </summary>
        public IList Subscriptions
        {
            get
            {
                return this._subscriptions;
            }
        }

        /// <summary>
        /// Like Description, never serialized, bound or written to the property bag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Text
        {
            get
            {
                return this._text;
            }

            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// Like Description, never serialized, bound or written to the property bag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                this._title = value;
            }
        }

        public DateTime TriggeredAt
        {
            get
            {
                return this._triggeredAt;
            }

            set
            {
                this._triggeredAt = value;
            }
        }

        public string TriggeredByMachine
        {
            get
            {
                return this._triggeredByMachine;
            }

            set
            {
                this._triggeredByMachine = value;
            }
        }

        public string TriggeredByUser
        {
            get
            {
                return this._triggeredByUser;
            }

            set
            {
                this._triggeredByUser = value;
            }
        }

#endregion

        /// <summary>
        /// Reads each value by its property name, the same keys ToPropertyBag writes. Boolean
        /// values are unboxed directly, so a null or non-bool stored value throws. Severity must be
        /// stored as an enum member name, or Enum.Parse throws.
        /// </summary>
        public void BindProperties(PropertyDataCollection storedProperties)
        {
            Argument.NotNull(storedProperties, nameof(storedProperties));
            var propertyValues = storedProperties.CreateStoredPropertiesDictionary();
            this.SetCommonMetaDataValues(propertyValues);

            this.Id = (AlertId)propertyValues.GetSettingValue(nameof(this.Id));
            this.IsActive = (bool)propertyValues.GetSettingValue(nameof(this.IsActive));
            this.IsEnabled = (bool)propertyValues.GetSettingValue(nameof(this.IsEnabled));
            this.Severity = (AlertSeverity)Enum.Parse(typeof(AlertSeverity), (string)propertyValues.GetSettingValue(nameof(this.Severity)));
            this.TriggeredByMachine = (string)propertyValues.GetSettingValue(nameof(this.TriggeredByMachine));
            this.TriggeredByUser = (string)propertyValues.GetSettingValue(nameof(this.TriggeredByUser));

            string triggeredAtSetting = (string)propertyValues.GetSettingValue(nameof(this.TriggeredAt));

            // A null stored value gives the SQL minimum without parsing. Otherwise ParseExact with
            // "o" rejects any other layout with a FormatException, and the parsed time is
            // converted to UTC, so a stored local or offset time comes back as UTC.
            this.TriggeredAt = triggeredAtSetting == null ? SqlDateTime.MinValue.Value : DateTime.ParseExact(triggeredAtSetting, "o", CultureInfo.InvariantCulture).ToUniversalTime();

            // Raises any earlier time to the SQL minimum date, the lowest value SqlDateTime can
            // hold.
            if (this.TriggeredAt <= SqlDateTime.MinValue.Value)
            {
                this.TriggeredAt = SqlDateTime.MinValue.Value;
            }
            // A trigger time is kept only together with a trigger user. When the user is null, the
            // time is reset to the SQL minimum even if a valid time was stored.
            if (this.TriggeredByUser == null)
            {
                this.TriggeredAt = SqlDateTime.MinValue.Value;
            }

            if (this._subscriptions == null)
            {
                return;
            }

            // Clearing first means entries from an earlier bind are replaced rather than merged.
            this._subscriptions.Clear();

            if (this._subscriptions == null)
            {
                return;
            }

            // Deserialize splits on '\n'. Because Serialize ends every entry with '\n', the result
            // carries a trailing empty string: for example, "a\nb\n" gives "a", "b" and "".
            IList<string> subscriptions = SubscriptionsSerializer.Deserialize((string)propertyValues.GetSettingValue(nameof(this.Subscriptions)));
            foreach (string subscription in subscriptions)
            {
                // Drops empty and whitespace-only entries, including the trailing one from
                // Serialize and any null item that was written as an empty line.
                if (!string.IsNullOrWhiteSpace(subscription))
                {
                    this._subscriptions.Add(subscription);
                }
            }
        }

        /// <summary>
        /// Binding from tuples is not supported; every call throws NotSupportedException.
        /// </summary>
        public void BindProperties(ICollection<Tuple<string, object>> storedProperties)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every instance returns the same shared static list.
        /// </summary>
        public IReadOnlyList<SettingsMetadata> MetadataDescriptor
        {
            get { return _propertyMetadata; }
        }

        /// <summary>
        /// Always derived from Id; the setter discards the assigned value, so assigning
        /// InstanceName has no effect.
        /// </summary>
        public string InstanceName
        {
            get => Id.ToString();
            set { }
        }

        public DateTime LastModifiedAt
        {
            get => _lastModifiedAt;
            set => _lastModifiedAt = value;
        }

        public string LastModifiedByMachine
        {
            get => _lastModifiedByMachine;
            set => _lastModifiedByMachine = value;
        }

        public string LastModifiedByUser
        {
            get => _lastModifiedByUser;
            set => _lastModifiedByUser = value;
        }

        public string Name
        {
            get => ClassName;
        }

        public Guid Revision
        {
            get => _revision;
            set => _revision = value;
        }

        /// <summary>
        /// Starts from the common metadata bag and appends the alert fields under their property
        /// names, the keys BindProperties reads. Severity goes in as the enum value and
        /// Subscriptions as one newline-terminated string. TriggeredAt is written as an invariant
        /// "o" string, so a UTC time keeps its trailing Z and parses back to UTC unchanged.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag()
        {
            var propertyValues = this.CreateCommonMetadataPropertyBag();

            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.Id), this.Id));
            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.IsActive), this.IsActive));
            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.IsEnabled), this.IsEnabled));
            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.Severity), this.Severity));
            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.Subscriptions), SubscriptionsSerializer.Serialize(this.Subscriptions)));
            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.TriggeredAt), this.TriggeredAt.ToString("o", DateTimeFormatInfo.InvariantInfo)));
            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.TriggeredByUser), this.TriggeredByUser));
            propertyValues.Add(new KeyValuePair<string, object>(nameof(this.TriggeredByMachine), this.TriggeredByMachine));

            return propertyValues;
        }

        /// <summary>
        /// Converts the subscription list to one string and back, using '\n' as the terminator
        /// after each entry.
        /// </summary>
        internal static class SubscriptionsSerializer
        {
            /// <summary>
            /// Expects a non-null string; an empty string yields a single empty entry, which
            /// BindProperties filters out.
            /// </summary>
            public static IList<string> Deserialize(string serializedSubscriptions)
            {
                return serializedSubscriptions.Split(new[] { '\n' });
            }

            /// <summary>
            /// Writes each item's string form followed by '\n'. An empty list gives an empty
            /// string, and a null item adds only the newline.
            /// </summary>
            public static string Serialize(IList subscriptions)
            {
                StringBuilder serializedSingleValues = new StringBuilder();
                foreach (object subscription in subscriptions)
                {
                    serializedSingleValues.Append(subscription);
                    serializedSingleValues.Append('\n');
                }

                return serializedSingleValues.ToString();
            }
        }
        /// <summary>
        /// Declares every stored setting name with its type, including the shared metadata names
        /// and the values kept as strings such as Severity and TriggeredAt.
        /// </summary>
        private static readonly IReadOnlyList<SettingsMetadata> _propertyMetadata = new List<SettingsMetadata>()
        {
            new SettingsMetadata(nameof(Id), typeof(int)),
            new SettingsMetadata(nameof(IsActive), typeof(bool)),
            new SettingsMetadata(nameof(IsEnabled), typeof(bool)),
            new SettingsMetadata(nameof(InstanceName), typeof(string)),
            new SettingsMetadata(nameof(Name), typeof(string)),
            new SettingsMetadata(nameof(Severity), typeof(string)),
            new SettingsMetadata(nameof(Subscriptions), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedByUser), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedByMachine), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedAt), typeof(string)),
            new SettingsMetadata(nameof(TriggeredAt), typeof(string)),
            new SettingsMetadata(nameof(TriggeredByUser), typeof(string)),
            new SettingsMetadata(nameof(TriggeredByMachine), typeof(string)),
            new SettingsMetadata(nameof(Revision), typeof(string))
        };
    }
}
