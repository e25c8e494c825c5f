/*
 * Upgrades one v1 alert event row to the v2 shape by wrapping its old details text in a new
 * AlertEventDetails, with empty strings and the default TaskType.
 */
using System;
using MELRERO.Core;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters.v1
{
   internal sealed class AlertEventConverterV1 : Converter
   {
      internal AlertEventConverterV1()
      {
         ConvertsFromVersion = 1;
         ConvertsTable = "AlertEventAccessor";
      }

      internal override SharedStorageAccessor Convert(SharedStorageAccessor input)
      {
         Argument.NotNull(input, "input");

         var old = (Accessors.v1.AlertEventAccessor) input;
         var details = new AlertEventDetails(old.Details, string.Empty, default(TaskType), string.Empty);
         // Guid.Parse throws on an instance name that is not a GUID. A valid name is rewritten in
         // lowercase hyphenated form, so braced or uppercase names change text.
         return new Accessors.v2.AlertEventAccessor(Guid.Parse(old.InstanceName), old.Id, old.TriggeredAt, old.NotifiedAt, details);
      }
   }
}
