/*
 * Upgrades one v1 application row to v2 and carries over the id, instance name, imported version,
 * content folder and in-place flag.
 */
using MELRERO.Core;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters.v1
{
   internal sealed class ApplicationConverterV1 : Converter
   {
      internal ApplicationConverterV1()
      {
         ConvertsFromVersion = 1;
         ConvertsTable = "ApplicationAccessor";
      }

      internal override SharedStorageAccessor Convert(SharedStorageAccessor input)
      {
         Argument.NotNull(input, "input");

         var old = (Accessors.v1.ApplicationAccessor) input;
         // Fields new in v2 start empty: IntuneImportedVersion and Owner as empty strings, and
         // Status as null.
         return new Accessors.v2.ApplicationAccessor(old.ApplicationId, old.InstanceName, old.ImportedVersion, string.Empty, old.ContentFolder, old.UpdateInPlace, string.Empty, null);
      }
   }
}
