/*
 * Converts the metadata fields shared by every ISharedStorageAccessor to and from name/value
 * collections. CreateCommonMetadataPropertyBag writes six fields, with LastModifiedAt as a
 * round-trip "o" string. SetCommonMetaDataValues reads them back from a dictionary that
 * CreateStoredPropertiesDictionary builds from a System.Management PropertyDataCollection, using
 * GetSettingValue for missing keys. UpdateCommonMetaData stamps the current time, machine, user
 * and a fresh revision, and the accessor constructors call it.
 */
namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build1488
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;
    using System.Globalization;
    using System.Management;
    using MELRERO.Core;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.DatabaseSchema;

    internal static class CommonMetadataExtensions
    {
        internal static List<KeyValuePair<string, object>> CreateCommonMetadataPropertyBag(this ISharedStorageAccessor accessor)
        {
            // Callers append their own fields to this list, so it is returned as a mutable List
            // rather than a read-only view.
            return new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("InstanceName", accessor.InstanceName),
                new KeyValuePair<string, object>("Name", accessor.Name),
                new KeyValuePair<string, object>("LastModifiedByUser", accessor.LastModifiedByUser),
                new KeyValuePair<string, object>("LastModifiedByMachine", accessor.LastModifiedByMachine),
                new KeyValuePair<string, object>(
                    "LastModifiedAt", accessor.LastModifiedAt.ToString("o", DateTimeFormatInfo.InvariantInfo)),
                new KeyValuePair<string, object>("Revision", accessor.Revision)
            };
        }

        internal static Dictionary<string, object> CreateStoredPropertiesDictionary(PropertyDataCollection storedProperties)
        {
            var result = new Dictionary<string, object>();

            foreach (PropertyData property in storedProperties)
            {
                // Dictionary.Add throws ArgumentException if two properties share a name.
                result.Add(property.Name, property.Value);
            }

            return result;
        }

        internal static object GetSettingValue(
            IReadOnlyDictionary<string, object> storedProperties, string name, object defaultValue)
        {
            // The default is used only when the key is absent; a key stored with a null value
            // returns null.
            return storedProperties.TryGetValue(name, out var result) ? result : defaultValue;
        }

        internal static void SetCommonMetaDataValues(
            this ISharedStorageAccessor accessor, IReadOnlyDictionary<string, object> propertiesByName)
        {
            accessor.InstanceName = (string)GetSettingValue(propertiesByName, "InstanceName", null);
            accessor.LastModifiedByUser = (string)GetSettingValue(propertiesByName, "LastModifiedByUser", null);
            accessor.LastModifiedByMachine = (string)GetSettingValue(propertiesByName, "LastModifiedByMachine", null);
            // A missing timestamp becomes the smallest value a SQL Server datetime accepts; a
            // present one must match the "o" round-trip format exactly and is converted to UTC.
            var lastModifiedAt = (string)GetSettingValue(propertiesByName, "LastModifiedAt", null);
            accessor.LastModifiedAt = lastModifiedAt == null
                ? SqlDateTime.MinValue.Value
                : DateTime.ParseExact(
                    lastModifiedAt, "o", CultureInfo.InvariantCulture)
                    .ToUniversalTime();
            // Clamps parsed times earlier than the SQL datetime minimum up to that minimum, so the
            // value still fits a SQL datetime column.
            if (accessor.LastModifiedAt <= SqlDateTime.MinValue.Value)
            {
                accessor.LastModifiedAt = SqlDateTime.MinValue.Value;
            }

            // Guid.Parse throws if Revision is missing (null) or is not a valid GUID string.
            accessor.Revision = Guid.Parse((string)GetSettingValue(propertiesByName, "Revision", null));
        }

        internal static void UpdateCommonMetaData(this ISharedStorageAccessor accessor)
        {
            accessor.LastModifiedAt = DateTime.UtcNow;
            accessor.LastModifiedByMachine = PropertiesController.FullyQualifiedMachineName;
            accessor.LastModifiedByUser = PropertiesController.FullCurrentUserName;
            // A new Revision on every call marks each save as a distinct version.
            accessor.Revision = Guid.NewGuid();
        }
    }
}
