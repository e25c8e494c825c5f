/*
 * Builds the fixed list of table converters once, in the static constructor, and hands it out as a
 * read-only list; all four convert from version 1.
 */
using System.Collections.Generic;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters.v1;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters
{
   internal static class AllConverters
   {
      private static readonly List<Converter> _allConverters;

      static AllConverters()
      {
         // Callers that iterate Converters see the converters in this order.
         _allConverters = new List<Converter>
         {
            new AlertEventConverterV1(),
            new ApplicationConverterV1(),
            new ScheduledTaskConverterV1(),
            new SmartFilterGroupConverterV1()
         };
      }

      internal static IReadOnlyList<Converter> Converters => _allConverters;
   }
}
