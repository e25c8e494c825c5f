/*
 * Upgrades the rows of one table, one step at a time, from the schema version they were read at to
 * the version listed in TableVersions.Versions. TransformTable walks the versions and calls
 * TransformAccessors for each one. That method finds the converter for the table and starting
 * version and maps every row through it. The version table is not converted but replaced with a
 * fixed list.
 */
using System.Collections.Generic;
using System.Linq;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters;
using VersionAccessor = SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v1.VersionAccessor;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database
{
    internal static class TableTransformer
    {
        /// <summary>
        /// For example, version 1 with a target of 2 runs one pass using the converter from version
        /// 1. A version already at or above the target skips the loop and returns the input list
        /// itself.
        /// </summary>
        internal static IReadOnlyList<SharedStorageAccessor> TransformTable(string table, IReadOnlyList<SharedStorageAccessor> accessors, int version)
        {
            IReadOnlyList<SharedStorageAccessor> currentAccessors = accessors;
            // The comparison is ordinal and case-sensitive against "VersionAccessor". For this
            // table the incoming rows and version are ignored.
            if (string.Equals(table, nameof(VersionAccessor), System.StringComparison.Ordinal))
            {
                return BuildVersions();
            }

            // Each pass feeds the previous pass's output into the next, so the steps must run in
            // ascending order. A table at version 1 with target 3 goes from 1 to 2, then from 2 to
            // 3.
            for (int schemaVersion = version; schemaVersion < TableVersions.Versions[table]; schemaVersion++)
            {
                currentAccessors = TransformAccessors(table, currentAccessors, schemaVersion);
            }

            return currentAccessors;
        }

        /// <summary>
        /// Pairs fourteen table names with schema versions. These match the accessor versions
        /// TableSaver casts each table to.
        /// </summary>
        private static IReadOnlyList<SharedStorageAccessor> BuildVersions()
        {
            return new SharedStorageAccessor[]
            {
                new Accessors.v1.VersionAccessor("AlertEventAccessor", 2),
                new VersionAccessor("AlertsAccessor", 1),
                new VersionAccessor("ApplicationAccessor", 2),
                new VersionAccessor("AlertSubscriptionAccessor", 1),
                new VersionAccessor("OperationStateAccessor", 1),
                new VersionAccessor("ApplicationSettingsAccessor", 1),
                new VersionAccessor("IntuneApplicationAccessor", 1),
                new VersionAccessor("ScheduledTaskAccessor", 2),
                new VersionAccessor("SmartFilterGroupAccessor", 2),
                new VersionAccessor("TemplateAssociationAccessor", 1),
                new VersionAccessor("UpdateGroupStateAccessor", 1),
                new VersionAccessor("UpdateTemplateAccessor", 1),
                new VersionAccessor("UserSettingsAccessor", 1),
                new VersionAccessor("VersionAccessor", 1)
            };
        }

        private static IReadOnlyList<SharedStorageAccessor> TransformAccessors(string table, IReadOnlyList<SharedStorageAccessor> accessors, int version)
        {
            List<SharedStorageAccessor> transformedAccessors = new List<SharedStorageAccessor>();

            // First throws InvalidOperationException when no converter matches this table and
            // version, which halts the whole table. If several converters match, the earliest one
            // in the list is used.
            Converter converter = AllConverters.Converters.First(item => item.ConvertsTable.Equals(table, System.StringComparison.Ordinal) && item.ConvertsFromVersion == version);
            // The output keeps the input order and count, with one converted row per source row.
            // An empty input gives an empty list, although a missing converter has already thrown
            // above.
            foreach (SharedStorageAccessor existingAccessor in accessors)
            {
                SharedStorageAccessor newAccessor = converter.Convert(existingAccessor);

                transformedAccessors.Add(newAccessor);
            }

            return transformedAccessors;
        }
    }
}
