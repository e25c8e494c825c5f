/*
 * Abstract base for the storage entities, declaring five overridable metadata properties, so that
 * converters can take and return any row through this one type.
 */
using System;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors
{
   public abstract class SharedStorageAccessor
   {
      public abstract DateTime LastModifiedAt { get; set; }

      public abstract string LastModifiedByMachine { get; set; }

      public abstract string LastModifiedByUser { get; set; }

      public abstract string InstanceName { get; set; }

      public abstract Guid Revision { get; set; }
   }
}
