/*
 * Keeps an in-memory list of scheduled tasks, loads it from either the shared site settings or
 * local files, and deletes tasks from the local task scheduler. LoadTasks picks the source. Each
 * loader clears the list, builds ScheduledTask objects, fills their Details through LoadDetails,
 * and renames tasks whose name contains an '@'. DeleteTask removes a task from the scheduler first
 * and then from the list. The settings data passed to the constructor decides shared versus local
 * mode and supplies the legacy task.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.DataMigrationTool.Properties;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{

    /// <summary>
    /// Controller for Scheduled Tasks
    /// </summary>
    public sealed class ScheduledTaskController
    {
        private readonly SettingsData _settingsData;
        /// <summary>
        /// Created on first access through ScheduledTasks, so direct uses of this field must come
        /// after that getter has run.
        /// </summary>
        private Collection<ScheduledTask> _scheduledTasks;

        public ScheduledTaskController(SettingsData settingsData)
        {
            _settingsData = settingsData;
        }

        public Collection<ScheduledTask> ScheduledTasks
        {
            get { return _scheduledTasks = _scheduledTasks ?? new Collection<ScheduledTask>(); }
        }

        /// <summary>
        /// Deletes a task.  
        /// Calls Delete<b>Local</b>Task, Delete<b>Shared</b>Task, or DeleteLegacyTask depending on the local settings
        /// </summary>
        /// <param name="task">The task to delete</param>
        public void DeleteTask(ScheduledTask task)
        {
            task.NotNull("task");

            // Legacy is checked first, so a legacy task goes through DeleteLegacyTask even when
            // shared settings are on. Shared and local deletion both end in DeleteTaskByName with
            // the task's name.
            if (task.IsLegacyTask)
                DeleteLegacyTask();
            else if (_settingsData.IsSharedSettingsEnabled)
                DeleteSharedTask(task.TaskName);
            else
                DeleteLocalTask(task.TaskName);

            //Remove from list
            var taskToRemove = ScheduledTasks.FirstOrDefault(listItem => string.Equals(listItem.TaskName, task.TaskName, StringComparison.OrdinalIgnoreCase));
            // Only the first entry whose name matches, ignoring case, is removed. The field can be
            // used directly because the getter call above has already created the list.
            if (taskToRemove != null)
                _scheduledTasks.Remove(taskToRemove);
        }

        /// <summary>
        /// Load a collection of Tasks from various sources
        /// </summary>
        /// <param name="sccmConnection"></param>
        /// <param name="firstRun"></param>
        /// <param name="username"></param>
        public void LoadTasks(ISccmConnection sccmConnection, bool firstRun, string username)
        {
            // Shared tasks are read only on a first run with shared settings enabled. Every other
            // call, including later runs in shared mode, reads the local tasks for the given user.
            if (firstRun && _settingsData.IsSharedSettingsEnabled)
            {
                LoadSharedTasks(sccmConnection);
            }
            else
            {
                LoadLocalTasks(username);
            }
        }

        /// <summary>
        /// Remove the legacy task
        /// </summary>
        private static void DeleteLegacyTask()
        {
            // Passes null rather than a task name, so the legacy task is not looked up by its
            // TaskName.
            TaskScheduler.DeleteRecurringTask(null);
        }

        /// <summary>
        /// Delete a task from the local task scheduler.
        /// </summary>
        /// <param name="taskName"></param>
        private static void DeleteLocalTask(string taskName)
        {
            taskName.NotNullOrEmpty("taskName");
            TaskScheduler.DeleteTaskByName(taskName);
        }

        /// <summary>
        /// Delete a shared task from the local task scheduler.
        /// </summary>
        /// <param name="taskName"></param>
        private static void DeleteSharedTask(string taskName)
        {
            taskName.NotNullOrEmpty("taskName");
            TaskScheduler.DeleteTaskByName(taskName);
        }

        private static void LoadDetails(ScheduledTask task)
        {
            // Disabled tasks get no details here, so a freshly deserialized disabled task keeps
            // Details null.
            if (task.Enabled)
            {
                // An empty owning machine counts as this machine. Real details are read from the
                // scheduler only when the owner is this machine and the task is scheduled here.
                // Otherwise placeholder details are built; for example, an enabled task owned by
                // another console gets the resource description and no run times.
                var machineName = string.IsNullOrEmpty(task.OwningConsoleMachineName) ? PropertiesController.FullyQualifiedMachineName : task.OwningConsoleMachineName;
                if (string.Equals(machineName, PropertiesController.FullyQualifiedMachineName, StringComparison.OrdinalIgnoreCase) && TaskScheduler.IsRecurringTaskScheduled(task.TaskName))
                {
                    task.Details = TaskServiceExtensions.GetScheduledTaskDetails(TaskScheduler.FolderPath, task.TaskName);
                }
                else
                {
                    // UserId takes RunAsUser and falls back to RunAsProxyUser only when RunAsUser
                    // is null; an empty string is kept.
                    task.Details = new ScheduledTaskDetails
                                       {
                                           TaskName = task.TaskName,
                                           LastRunResult = 0,
                                           State = null,
                                           LastRuntime = null,
                                           NextRuntime = null,
                                           Description = Resources.DescriptionDisplayedOnLocalMachine,
                                           Enabled = true,
                                           UserId = task.RunAsUser ?? task.RunAsProxyUser
                                       };
                }
            }
        }

        private ScheduledTask LoadLegacyTask()
        {
            // Built from the settings data, so it is flagged legacy and named after the owning or
            // current user.
            var returnVal = new ScheduledTask(_settingsData);
            LoadDetails(returnVal);
            return returnVal;
        }

        /// <summary>
        /// Load a task from local output
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static ScheduledTask LoadLocalTask(string filePath)
        {
            //When reading these files from a network share, this controller seems vulnerable to triggering an IOException "The file is being used by another process".
            Exception lastException = null;
            // Tries up to five times, sleeping one second after each IOException other than
            // FileNotFoundException. A file that stays locked delays the load by about five
            // seconds before the last error is wrapped in a SettingsException.
            for (var loadLocalTaskAttemptsRemaining = 5; loadLocalTaskAttemptsRemaining > 0; loadLocalTaskAttemptsRemaining--)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(ScheduledTask));
                    using(var stream = File.OpenRead(filePath))
                    using(var xmlReader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null })) {
                    
                        var returnVal = (ScheduledTask)serializer.Deserialize(xmlReader);
                        LoadDetails(returnVal);
                        return returnVal;
                    }
                }
                catch (IOException ioException)
                {
                    // A missing file yields null at once instead of being retried.
                    if (ioException is FileNotFoundException)
                        return null;
                    lastException = ioException;
                    Thread.Sleep(1000);
                }
                catch (Exception exception)
                {
                    // XmlSerializer reports malformed XML as InvalidOperationException, so bad
                    // content surfaces as a SettingsException. Other exception types are rethrown
                    // with their stack trace intact.
                    if (exception is ArgumentException || exception is InvalidOperationException)
                        throw new SettingsException(exception.Message, exception);

                    throw;
                }
            }

            throw new SettingsException(lastException?.Message, lastException);
        }

        /// <summary>
        /// Load a collection of ScheduledTasks from the Local configuration
        /// </summary>
        private void LoadLocalTasks(string username)
        {
            ScheduledTasks.Clear();
            // The legacy task is listed only when it is enabled. Its old name must be written into
            // UserDescription before TaskName is replaced, so the order of the next two lines
            // matters.
            var legacyTask = LoadLegacyTask();
            if (legacyTask != null && legacyTask.Enabled)
            {
                legacyTask.UserDescription = string.Format(CultureInfo.CurrentCulture, Resources.LegacyTaskUserDescription_1, legacyTask.TaskName);
                legacyTask.TaskName = MigrationUtilities.NewLegacyTaskName();
                ScheduledTasks.Add(legacyTask);
            }

            var taskOutputDirectory = new DirectoryInfo(MigrationController.ScheduledTasksConfigFolder);

            // Without the folder, only the enabled legacy task, if there is one, is listed.
            if (!taskOutputDirectory.Exists)
                return;

            // GetFiles is not recursive and returns every file whatever its extension. Each file
            // is deserialized, and only tasks whose owner matches username, ignoring case, are
            // kept.
            var files = taskOutputDirectory.GetFiles();
            foreach (var fileInfo in files)
            {
                var task = LoadLocalTask(fileInfo.FullName);
                if (String.Equals(task.OwningUserName, username, StringComparison.OrdinalIgnoreCase))
                {
                    //Legacy tasks had a '.', but not an '@'.  This supports loading tasks from both legacy and new-style task representations
                    if (task.TaskName.Contains("@"))
                    {
                        task.UserDescription = string.Format(CultureInfo.CurrentCulture, Resources.LegacyTaskUserDescription_1, task.TaskName);
                        task.TaskName = MigrationUtilities.NewLegacyTaskName();
                    }
                    ScheduledTasks.Add(task);
                }
            }

        }

        /// <summary>
        /// Load a collection of ScheduledTasks from the Shared configuration
        /// </summary>
        private void LoadSharedTasks(ISccmConnection sccmConnection)
        {
            ScheduledTasks.Clear();
            
            var repository = new SiteSettingsRepository(sccmConnection);
            // The loop below orders the accessors by InstanceName with the default string comparer
            // before turning each one into a task.
            var sharedAccessors = repository.FindAll<ScheduledTaskAccessor>();
            foreach (var accessor in sharedAccessors.OrderBy(accessor => accessor.InstanceName))
            {
                var returnVal = ScheduledTaskAccessor.Deserialize<ScheduledTask>(accessor.ScheduledTaskSerialized);
                // Revision is not part of the XML, so it is taken from the accessor.
                returnVal.Revision = accessor.Revision;
                LoadDetails(returnVal);
                // IsShared is also XmlIgnore and comes back false after deserializing, so it is
                // set here for every shared task.
                returnVal.IsShared = true;
                //Legacy tasks had a '.', but not an '@'.  This supports loading tasks from both legacy and new-style task representations
                if (returnVal.TaskName.Contains("@"))
                {
                    returnVal.UserDescription = string.Format(CultureInfo.CurrentCulture, Resources.LegacyTaskUserDescription_1, returnVal.TaskName);
                    returnVal.TaskName = MigrationUtilities.NewLegacyTaskName();
                }

                ScheduledTasks.Add(returnVal);
            }            
        }



        
    }
}
