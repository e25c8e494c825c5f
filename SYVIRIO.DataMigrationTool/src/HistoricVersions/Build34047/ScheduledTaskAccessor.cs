/*
 * Wraps one scheduled task for the shared site settings store, keeping the whole task as a single
 * XML string beside the common metadata values. Writing goes through the task constructor, which
 * keys the record by task name and serializes the task, and then through ToPropertyBag. Reading
 * goes through the parameterless constructor and BindProperties, after which the controller
 * deserializes ScheduledTaskSerialized back into a task.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

#endregion

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    /// <summary>
    /// This is a data transfer class used to carry the scheduled task information to and from the SharedPropertyRepository.
    /// </summary>
    public sealed class ScheduledTaskAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// The value is persisted and can not easily transition to new code
        /// </summary>
        private const string ClassName = "ScheduledTask";

        /// <summary>
        /// string=name, type=type
        /// </summary>
        private static readonly IReadOnlyList<SettingsMetadata> _propertyMetadata = new List<SettingsMetadata>
        {
            new SettingsMetadata("InstanceName", typeof (string)),
            new SettingsMetadata("LastModifiedByUser", typeof (string)),
            new SettingsMetadata("LastModifiedByMachine", typeof (string)),
            new SettingsMetadata("LastModifiedAt", typeof (string)),
            new SettingsMetadata("Name", typeof (string)),
            new SettingsMetadata("Revision", typeof (string)),
            new SettingsMetadata("ScheduledTaskSerialized", typeof (string))
        };

        /// <summary>
        /// Store an existing ScheduledTask
        /// </summary>
        /// <param name="scheduledTask"></param>
        public ScheduledTaskAccessor(ScheduledTask scheduledTask)
        {
            scheduledTask.NotNull("scheduledTask");
            // The task name becomes InstanceName, the record's key, so a null name is refused
            // before anything is serialized.
            scheduledTask.TaskName.NotNull("TaskName");
            InstanceName = scheduledTask.TaskName;

            // The full task, including Details and Schedule, is stored as one XML string;
            // XmlIgnore members such as Revision and IsShared are left out of it.
            ScheduledTaskSerialized = Serialize(scheduledTask);
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// For storing a new ScheduledTask
        /// </summary>
        public ScheduledTaskAccessor()
        {
            this.UpdateCommonMetaData();
        }

        internal string ScheduledTaskSerialized { get; set; }

        /// <summary>
        /// Uses the same reader setup as ScheduledTask.FromXml, with no XmlResolver, so external
        /// references in the XML are not resolved.
        /// </summary>
        public static T Deserialize<T>(string data)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stringReader = new StringReader(data))
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { XmlResolver = null })) {
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        public static string Serialize<T>(T typeToSerialize)
        {
            // Uses the runtime type rather than T, so an object passed through a base-typed T is
            // written as its own type. A null argument fails here.
            var serializer = new XmlSerializer(typeToSerialize.GetType());
            // The XML declaration this produces names UTF-16, because StringWriter reports that
            // encoding.
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture)) {
                serializer.Serialize(stringWriter, typeToSerialize);
                return stringWriter.ToString();
            }
        }

        public void BindProperties(System.Management.PropertyDataCollection storedProperties)
        {
            storedProperties.NotNull("storedProperties");
            // Both public overloads first turn their input into a name-to-value dictionary, so the
            // binding logic exists only once, in the private overload.
            var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);
            BindProperties(propertiesByName);
        }

        public void BindProperties(ICollection<Tuple<string, object>> storedProperties)
        {
            var propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);
            BindProperties(propertiesByName);
        }

        private void BindProperties(IReadOnlyDictionary<string, object> propertiesByName)
        {
            this.SetCommonMetaDataValues(propertiesByName);
            // Null is passed as the fallback for a missing value. A stored value that is not a
            // string makes the cast throw.
            ScheduledTaskSerialized = (string)propertiesByName.GetSettingValue("ScheduledTaskSerialized", null);
        }

        public IReadOnlyList<SettingsMetadata> MetadataDescriptor
        {
            get { return _propertyMetadata; }
        }

        public string Name
        {
            get { return ClassName; }
        }

        public IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag()
        {
            var returnVal = this.CreateCommonMetadataPropertyBag();
            // Appends the serialized task after the common metadata entries, matching the last
            // name in the metadata list.
            returnVal.Add(new KeyValuePair<string, object>("ScheduledTaskSerialized", ScheduledTaskSerialized));
            return returnVal;
        }

        #region ICommonMetaData

        //This should not be persisted in the class since it is already the PK
        public string InstanceName { get; set; }

        /// <summary>
        /// The metadata list declares this and Revision as string entries, although the properties
        /// here are DateTime and Guid.
        /// </summary>
        public DateTime LastModifiedAt { get; set; }

        public string LastModifiedByMachine { get; set; }

        public string LastModifiedByUser { get; set; }


        /// <summary>
        /// The controller copies this onto each loaded task, because the task's own Revision is not
        /// in its XML.
        /// </summary>
        public Guid Revision { get; set; }

        #endregion
    }
}
