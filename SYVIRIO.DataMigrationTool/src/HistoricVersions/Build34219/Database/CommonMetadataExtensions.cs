/*
 * Stamps a shared storage record with the UTC time, the fully qualified machine name, the current
 * user's full name and a fresh Guid revision, marking who last changed it and when.
 */
using System;
using SYVIRIO.Controllers;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database
{
    internal static class CommonMetadataExtensions
    {
        internal static void UpdateCommonMetaData(this SharedStorageAccessor accessor)
        {
            accessor.LastModifiedAt = DateTime.UtcNow;
            accessor.LastModifiedByMachine = PropertiesController.FullyQualifiedMachineName;
            accessor.LastModifiedByUser = PropertiesController.FullCurrentUserName;
            // A new Guid on every update gives each saved change a revision value distinct from
            // earlier ones.
            accessor.Revision = Guid.NewGuid();
        }
    }
}
