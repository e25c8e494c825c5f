using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using System;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Extension methods for common meta-data.
    /// </summary>
    internal static class CommonMetadataExtensions
    {
        /// <summary>
        /// Updates common meta-data with server timestamp and new revision id.
        /// </summary>
        /// <param name="accessor">The accessor whose meta-data to update.</param>
        internal static void UpdateCommonMetaData(this ISharedStorageAccessor accessor)
        {
            // The timestamp is UTC, so machines in different time zones compare consistently.
            accessor.LastModifiedAt = DateTime.UtcNow;
            accessor.LastModifiedByMachine = PropertiesController.FullyQualifiedMachineName;
            accessor.LastModifiedByUser = PropertiesController.FullCurrentUserName;
            // A fresh Guid is made on every call, so each update gets a distinct revision even
            // when no other field changed.
            accessor.Revision = Guid.NewGuid();
        }
    }
}
