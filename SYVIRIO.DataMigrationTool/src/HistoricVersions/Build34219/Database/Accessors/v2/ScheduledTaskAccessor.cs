/*
 * Entity row for one scheduled task, keyed by the task name and holding the whole task as one
 * serialized string. One constructor serializes a ScheduledTask object and another takes text that
 * is already serialized, such as the converters produce. The parameterless constructor only runs
 * UpdateCommonMetaData.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.Scheduler;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2
{
   public sealed class ScheduledTaskAccessor : SharedStorageAccessor
   {
      public ScheduledTaskAccessor(ScheduledTask scheduledTask)
      {
         Argument.NotNull(scheduledTask, "scheduledTask");
         // TaskName becomes the key, so it is checked before anything is serialized.
         Argument.NotNull(scheduledTask.TaskName, "TaskName");

         InstanceName = scheduledTask.TaskName;
         ScheduledTaskSerialized = AccessorUtilities.Serialize(scheduledTask);
         this.UpdateCommonMetaData();
      }

      /// <summary>
      /// Stores the text as given without parsing it, so the caller decides its content.
      /// </summary>
      public ScheduledTaskAccessor(string name, string serialized)
      {
         Argument.NotNull(name, "name");
         Argument.NotNull(serialized, "serialized");

         InstanceName = name;
         ScheduledTaskSerialized = serialized;
      }

      public ScheduledTaskAccessor()
      {
         this.UpdateCommonMetaData();
      }

      [Column(Order = 1)]
      public string ScheduledTaskSerialized { get; set; }

      [Key]
      [Column(Order = 0)]
      [MaxLength(64)]
      public override string InstanceName { get; set; }

      [Column(Order = 2)]
      public override DateTime LastModifiedAt { get; set; }

      [Column(Order = 3)]
      [MaxLength(256)]
      public override string LastModifiedByMachine { get; set; }

      [Column(Order = 4)]
      [MaxLength(256)]
      public override string LastModifiedByUser { get; set; }

      [Column(Order = 5)]
      public override Guid Revision { get; set; }
   }
}
