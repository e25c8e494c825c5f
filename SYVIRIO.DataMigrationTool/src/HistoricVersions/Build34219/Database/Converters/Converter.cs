/*
 * Base for table converters. ConvertsFromVersion and ConvertsTable name the table version an
 * instance upgrades, and Convert maps one row of it.
 */
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters
{
   internal abstract class Converter
   {
      internal int ConvertsFromVersion { get; set; }

      internal string ConvertsTable { get; set; }

      internal abstract SharedStorageAccessor Convert(SharedStorageAccessor input);
   }
}
