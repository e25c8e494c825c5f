/*
 * Copies the shared audit fields of an ISharedStorageAccessor between the accessor and name/value
 * collections. CreateCommonMetadataPropertyBag writes the fields out, with the date as a
 * round-trip string. CreateStoredPropertiesDictionary turns WMI property data into a lookup, and
 * SetCommonMetaDataValues reads the fields back from that lookup. UpdateCommonMetaData stamps the
 * accessor with the current UTC time, machine, user and a new revision.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Management;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
    internal static class CommonMetadataExtensions
    {
        /// <summary>
        /// LastModifiedAt is written with the "o" round-trip pattern and invariant format info,
        /// which is the exact form SetCommonMetaDataValues parses back.
        /// </summary>
        internal static List<KeyValuePair<string, object>> CreateCommonMetadataPropertyBag(this ISharedStorageAccessor accessor)
        {
            return new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("InstanceName", accessor.InstanceName),
                new KeyValuePair<string, object>("Name", accessor.Name),
                new KeyValuePair<string, object>("LastModifiedByUser", accessor.LastModifiedByUser),
                new KeyValuePair<string, object>("LastModifiedByMachine", accessor.LastModifiedByMachine),
                new KeyValuePair<string, object>("LastModifiedAt", accessor.LastModifiedAt.ToString("o", DateTimeFormatInfo.InvariantInfo)),
                new KeyValuePair<string, object>("Revision", accessor.Revision)
            };
        }

        /// <summary>
        /// Keys use the default case-sensitive comparer, and Add throws if two properties share a
        /// name.
        /// </summary>
        internal static Dictionary<string, object> CreateStoredPropertiesDictionary(PropertyDataCollection storedProperties)
        {
            var propertiesByName = new Dictionary<string, object>();
            foreach (PropertyData data in storedProperties)
            {
                propertiesByName.Add(data.Name, data.Value);
            }

            return propertiesByName;
        }

        /// <summary>
        /// Returns defaultValue only when the key is absent; a key that is present with a null
        /// value yields null.
        /// </summary>
        internal static object GetSettingValue(IReadOnlyDictionary<string, object> storedProperties, string name, object defaultValue)
        {
            return storedProperties.TryGetValue(name, out object value)
                ? value
                : defaultValue;
        }

        internal static void SetCommonMetaDataValues(this ISharedStorageAccessor accessor, IReadOnlyDictionary<string, object> propertiesByName)
        {
            // Each cast throws if a stored value is present but is not a string; a missing key
            // gives null.
            accessor.InstanceName = (string)GetSettingValue(propertiesByName, "InstanceName", null);
            accessor.LastModifiedByUser = (string)GetSettingValue(propertiesByName, "LastModifiedByUser", null);
            accessor.LastModifiedByMachine = (string)GetSettingValue(propertiesByName, "LastModifiedByMachine", null);
            var lastModifiedAt = (string)GetSettingValue(propertiesByName, "LastModifiedAt", null);
            // A missing date becomes DateTime.MinValue, which the next check raises to the
            // smallest value SQL datetime accepts; parsed dates are converted to UTC.
            accessor.LastModifiedAt = lastModifiedAt != null ? DateTime.ParseExact(lastModifiedAt, "o", CultureInfo.InvariantCulture).ToUniversalTime() : DateTime.MinValue;
            if (accessor.LastModifiedAt <= DateTime.MinValue)
            {
                accessor.LastModifiedAt = SqlDateTime.MinValue.Value;
            }

            // A missing or malformed Revision makes Guid.Parse throw, so the property set must
            // carry one.
            accessor.Revision = Guid.Parse((string)GetSettingValue(propertiesByName, "Revision", null));
        }

        /// <summary>
        /// Replaces all four audit fields at once: a UTC timestamp, the current machine and user,
        /// and a fresh revision GUID.
        /// </summary>
        internal static void UpdateCommonMetaData(this ISharedStorageAccessor accessor)
        {
            accessor.LastModifiedAt = DateTime.UtcNow;
            accessor.LastModifiedByMachine = PropertiesController.FullyQualifiedMachineName;
            accessor.LastModifiedByUser = PropertiesController.FullCurrentUserName;
            accessor.Revision = Guid.NewGuid();
        }
    }
}
