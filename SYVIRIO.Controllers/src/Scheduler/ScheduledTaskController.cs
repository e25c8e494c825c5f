using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// The automation tasks: their settings are kept in the shared database, each runs as a task of this machine's
    /// task scheduler on the console machine that owns it.
    /// </summary>
    public static class ScheduledTaskController
    {
        /// <summary>
        /// <see cref="TaskComparison.Deleted"/> when the task is no longer stored, <see cref="TaskComparison.Altered"/>
        /// when it was saved again since <paramref name="task"/> was read.
        /// </summary>
        public static async Task<TaskComparison> CompareToLatestAsync(ScheduledTask task, CancellationToken cancellationToken)
        {
            Argument.NotNull(task, nameof(task));

            ScheduledTask latest = await GetTaskByNameAsync(task.TaskName, cancellationToken).ConfigureAwait(false);
            if (latest == null || latest.MarkedForDeletion)
                return TaskComparison.Deleted;

            return latest.Revision == task.Revision ? TaskComparison.Unaltered : TaskComparison.Altered;
        }

        /// <summary>
        /// A task of this machine is removed from the task scheduler and the database; the task of another console
        /// machine is marked for deletion, and removes itself when it next runs there.
        /// </summary>
        public static async Task DeleteTaskAsync(ScheduledTask task, CancellationToken cancellationToken)
        {
            Argument.NotNull(task, nameof(task));

            using (var repository = new SharedScheduledTasksRepository())
            {
                if (task.IsLocal || string.IsNullOrEmpty(task.OwningConsoleMachineName))
                {
                    TaskScheduler.DeleteTaskByName(task.TaskName);
                    await repository.DeleteByNameAsync(task.TaskName, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    var marked = new ScheduledTask(task) { MarkedForDeletion = true };
                    await repository.SaveScheduledTaskAsync(new ScheduledTaskAccessor(marked), cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// A copy of the task being edited, or a new enabled task of the current user on this machine.
        /// </summary>
        public static ScheduledTask GetOriginalOrCreateNewTask(ScheduledTask originalTask, bool runDisconnected, bool publish)
        {
            if (originalTask != null)
                return new ScheduledTask(originalTask);

            return new ScheduledTask
            {
                Enabled = true,
                OwningConsoleMachineName = PropertiesController.FullyQualifiedMachineName,
                OwningUserName = PropertiesController.FullCurrentUserName,
                Publish = publish,
                RunDisconnected = runDisconnected
            };
        }

        /// <summary>
        /// The stored task of that name, or null.
        /// </summary>
        public static async Task<ScheduledTask> GetTaskByNameAsync(string taskName, CancellationToken cancellationToken)
        {
            using (var repository = new SharedScheduledTasksRepository())
            {
                ScheduledTaskAccessor accessor = await repository.GetByNameAsync(taskName, cancellationToken).ConfigureAwait(false);
                return accessor == null ? null : FromAccessor(accessor);
            }
        }

        /// <summary>
        /// A task kept in a file of an older version, which stored each task as XML in the user's tasks folder.
        /// </summary>
        public static ScheduledTask LoadLocalTask(string filePath) => ScheduledTask.FromXml(File.ReadAllText(filePath));

        /// <summary>
        /// The stored tasks by name, but those marked for deletion.
        /// </summary>
        public static async Task<List<ScheduledTask>> LoadTasksAsync(CancellationToken cancellationToken)
        {
            using (var repository = new SharedScheduledTasksRepository())
            {
                IReadOnlyList<ScheduledTaskAccessor> accessors = await repository.LoadAllAsync(cancellationToken).ConfigureAwait(false);
                return accessors.OrderBy(accessor => accessor.InstanceName, StringComparer.OrdinalIgnoreCase)
                                .Select(FromAccessor)
                                .Where(task => !task.MarkedForDeletion)
                                .ToList();
            }
        }

        /// <summary>
        /// Stores the task, owned by this machine and user when it has no owner yet; the task gets the stored revision.
        /// </summary>
        public static async Task SaveTaskMetadataAsync(ScheduledTask task, CancellationToken cancellationToken)
        {
            Argument.NotNull(task, nameof(task));

            if (string.IsNullOrEmpty(task.OwningConsoleMachineName))
            {
                task.OwningConsoleMachineName = PropertiesController.FullyQualifiedMachineName;
                task.OwningUserName = PropertiesController.FullCurrentUserName;
            }

            var accessor = new ScheduledTaskAccessor(task);
            using (var repository = new SharedScheduledTasksRepository())
                await repository.SaveScheduledTaskAsync(accessor, cancellationToken).ConfigureAwait(false);
            task.Revision = accessor.Revision;
        }

        /// <summary>
        /// Writes the package identifiers, 16 bytes each, for the publisher's <c>-packages</c> argument.
        /// </summary>
        public static void SerializePackageIds(IEnumerable<Guid> packageIds, string fileName)
        {
            Argument.NotNull(packageIds, nameof(packageIds));

            using (FileStream stream = File.Create(fileName))
            {
                foreach (Guid packageId in packageIds)
                {
                    byte[] bytes = packageId.ToByteArray();
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// Whether a task can be scheduled under the run-as account: a test task, due in a year, is registered with
        /// its credential and removed again.
        /// </summary>
        public static bool ScheduleTestTask(RunAsCredentials runAsCredentials, StringBuilder errors)
        {
            Argument.NotNull(runAsCredentials, nameof(runAsCredentials));
            Argument.NotNull(errors, nameof(errors));

            string taskName = TaskScheduler.NewTaskName();
            Schedule schedule = ScheduleBuilder.CreateRunOnceLocalTime(DateTime.Now.AddYears(1));
            if (!TaskScheduler.ScheduleTask(schedule, runAsCredentials.RunAsCredential, Properties.Resources.TaskScheduler, string.Empty, taskName, false))
                return false;

            TaskScheduler.DeleteTaskByName(taskName, false);
            return true;
        }

        private static ScheduledTask FromAccessor(ScheduledTaskAccessor accessor)
        {
            ScheduledTask task = ScheduledTask.FromXml(accessor.ScheduledTaskSerialized);
            // The revision is not part of the XML; it is the stored record's.
            task.Revision = accessor.Revision;
            if (task.Enabled && task.IsLocal)
                task.Details = TaskServiceExtensions.GetScheduledTaskDetails(TaskScheduler.FolderPath, task.TaskName);
            return task;
        }
    }
}
