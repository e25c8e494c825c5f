/*
 * Copies the shared metadata of an ISharedStorageAccessor to and from key/value form and stamps it
 * on change. CreateCommonMetadataPropertyBag writes the fields under the fixed keys below,
 * SetCommonMetaDataValues reads them back from a dictionary by the same keys, and
 * UpdateCommonMetaData sets the current time, machine, user and a fresh revision.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using SYVIRIO.Controllers;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    internal static class CommonMetadataExtensions
    {
        static readonly string instanceName = "InstanceName";
        static readonly string name = "Name";
        static readonly string lastModifiedByUser = "LastModifiedByUser";
        static readonly string lastModifiedByMachine = "LastModifiedByMachine";
        static readonly string lastModifiedAt = "LastModifiedAt";
        static readonly string revision = "Revision";

        /// <summary>
        /// The timestamp is written with the round-trip "o" format and invariant culture, so that
        /// SetCommonMetaDataValues can parse it back with ParseExact.
        /// </summary>
        internal static List<KeyValuePair<string, object?>> CreateCommonMetadataPropertyBag(this ISharedStorageAccessor accessor) => new()
        {
            new(instanceName, accessor.InstanceName),
            new(name, accessor.Name),
            new(lastModifiedByUser, accessor.LastModifiedByUser),
            new(lastModifiedByMachine, accessor.LastModifiedByMachine),
            new(lastModifiedAt, accessor.LastModifiedAt.ToString("o", DateTimeFormatInfo.InvariantInfo)),
            new(revision, accessor.Revision)
        };

        /// <summary>
        /// Returns the stored object unconverted, so a caller's string cast throws
        /// InvalidCastException when the stored value is of another type.
        /// </summary>
        internal static object GetSettingValue(IReadOnlyDictionary<string, object> storedProperties, string name, object defaultValue)
        {
            return storedProperties.TryGetValue(name, out var value)
                ? value
                : defaultValue;
        }

        internal static void SetCommonMetaDataValues(this ISharedStorageAccessor accessor, IReadOnlyDictionary<string, object> propertiesByName)
        {
            accessor.InstanceName = (string)GetSettingValue(propertiesByName, instanceName, null);
            accessor.LastModifiedByUser = (string)GetSettingValue(propertiesByName, lastModifiedByUser, null);
            accessor.LastModifiedByMachine = (string)GetSettingValue(propertiesByName, lastModifiedByMachine, null);

            // A missing timestamp becomes DateTime.MinValue. A present one is converted to UTC, so
            // a value ending in "+02:00" is shifted back two hours.
            string lastModified = (string)GetSettingValue(propertiesByName, lastModifiedAt, null);
            accessor.LastModifiedAt = (lastModified is not null)
                ? DateTime.ParseExact(lastModified, "o", CultureInfo.InvariantCulture).ToUniversalTime()
                : DateTime.MinValue;

            // Revision has no default here, so a missing key makes Guid.Parse throw
            // ArgumentNullException.
            accessor.Revision = Guid.Parse((string)GetSettingValue(propertiesByName, revision, null));
        }

        internal static void UpdateCommonMetaData(this ISharedStorageAccessor accessor)
        {
            accessor.LastModifiedAt = DateTime.UtcNow;
            accessor.LastModifiedByMachine = PropertiesController.FullyQualifiedMachineName;
            accessor.LastModifiedByUser = PropertiesController.FullCurrentUserName;
            // A new Guid on every call gives each save a distinct revision.
            accessor.Revision = Guid.NewGuid();
        }
    }
}
