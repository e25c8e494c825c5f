/*
 * Converts one shared smart filter record between a database row, a stored management property set
 * and a property bag. Construction stamps the common metadata. BindProperties fills that metadata
 * and the serialized filter from stored management properties, and ToPropertyBag writes the same
 * values back out. The metadata list names the seven properties exchanged, and the filter is
 * carried only as one XML string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Management;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.SmartFilter
{
    /// <summary>
    /// Maps one shared smart filter of this build to a row and a management property set; the
    /// filter itself is kept as one XML string, keyed by its name.
    /// </summary>
    public sealed class SmartFilterGroupAccessor : ISharedStorageAccessor
    {
        private const string ClassName = "SmartFilterGroup";
        [NotMapped]
        private static readonly IReadOnlyList<SettingsMetadata> _propertyMetadata =
            new List<SettingsMetadata>
            {
                new SettingsMetadata("InstanceName", typeof(string)),
                new SettingsMetadata("LastModifiedByUser", typeof(string)),
                new SettingsMetadata("LastModifiedByMachine", typeof(string)),
                new SettingsMetadata("LastModifiedAt", typeof(string)),
                new SettingsMetadata("Name", typeof(string)),
                new SettingsMetadata("Revision", typeof(string)),
                new SettingsMetadata("SmartFilterGroupSerialized", typeof(string)),
            };

        public SmartFilterGroupAccessor()
        {
            this.UpdateCommonMetaData();
        }

        public DateTime LastModifiedAt { get; set; }

        public string LastModifiedByMachine { get; set; }

        public string LastModifiedByUser { get; set; }

        [NotMapped]
        public IReadOnlyList<SettingsMetadata> MetadataDescriptor => _propertyMetadata;

        [Key]
        public string InstanceName { get; set; }

        /// <summary>
        /// Returns the same constant for every instance, so it tells the record type and not the
        /// filter; rows are told apart by InstanceName, the key.
        /// </summary>
        public string Name => ClassName;

        public Guid Revision { get; set; }

        public string SmartFilterGroupSerialized { get; set; }

        public void BindProperties(PropertyDataCollection storedProperties)
        {
            Argument.NotNull(storedProperties, nameof(storedProperties));
            var propertiesByName = CommonMetadataExtensions.CreateStoredPropertiesDictionary(storedProperties);

            this.SetCommonMetaDataValues(propertiesByName);
            // Null is passed as the default for a missing property, so the serialized filter can
            // come back null and callers must allow for it.
            SmartFilterGroupSerialized = (string)CommonMetadataExtensions.GetSettingValue(propertiesByName, "SmartFilterGroupSerialized", null);
        }

        /// <summary>
        /// Only the management property form can be bound, as for the other accessors of this build.
        /// </summary>
        public void BindProperties(ICollection<Tuple<string, object>> storedProperties)
        {
            throw new NotSupportedException();
        }

        public IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag()
        {
            var result = this.CreateCommonMetadataPropertyBag();
            // The filter string is added after the common metadata. It is the one value beyond
            // them, and it is the same value that BindProperties reads back under this name.
            result.Add(new KeyValuePair<string, object>("SmartFilterGroupSerialized", SmartFilterGroupSerialized));
            return result;
        }
    }
}
