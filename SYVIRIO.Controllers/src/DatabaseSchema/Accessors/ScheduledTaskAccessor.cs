/*
 * Stores one scheduled task as XML text, keyed by its task name. One constructor serializes a
 * ScheduledTask object; the other takes a name and XML already read back. Both end with
 * UpdateCommonMetaData. Because the name is the only key, two tasks with the same name map to one
 * row.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using MELRERO.Core;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    public sealed class ScheduledTaskAccessor : ISharedStorageAccessor
    {
        public ScheduledTaskAccessor(ScheduledTask scheduledTask)
        {
            // The task and its name are both checked before serializing, because the name becomes
            // InstanceName, the key.
            Argument.NotNull(scheduledTask, nameof(scheduledTask));
            Argument.NotNull(scheduledTask.TaskName, nameof(scheduledTask.TaskName));
            InstanceName = scheduledTask.TaskName;
            ScheduledTaskSerialized = AccessorUtilities.Serialize(scheduledTask);
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Primary constructor for use in reading from persistent storage
        /// </summary>
        public ScheduledTaskAccessor(string taskName, string serialized)
        {
            Argument.NotNull(taskName, nameof(taskName));
            Argument.NotNull(serialized, nameof(serialized));
            InstanceName = taskName;
            ScheduledTaskSerialized = serialized;
            this.UpdateCommonMetaData();
        }

        public ScheduledTaskAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Unlike the other text columns, this one has no MaxLength, so no annotation caps the size
        /// of the XML.
        /// </summary>
        [Column(Order = 1)]
        public string ScheduledTaskSerialized { get; set; }

        [Key]
        [MaxLength(64)]
        [Column(Order = 0)]
        public string InstanceName { get; set; }

        [Column(Order = 2)]
        public DateTime LastModifiedAt { get; set; }
        [MaxLength(256)]
        [Column(Order = 3)]
        public string LastModifiedByMachine { get; set; }

        [MaxLength(256)]
        [Column(Order = 4)]
        public string LastModifiedByUser { get; set; }
        [Column(Order = 5)]
        public Guid Revision { get; set; }
    }
}
