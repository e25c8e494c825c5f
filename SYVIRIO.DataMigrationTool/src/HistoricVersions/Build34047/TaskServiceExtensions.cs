/*
 * Reads the details of one Windows Task Scheduler task, found by folder path and task name, and
 * walks scheduler folder paths one level at a time. GetScheduledTaskDetails opens a TaskService,
 * resolves the folder through the TryGetFolder extension, then scans that folder's tasks for a
 * case-insensitive name match and copies its run state, settings, principal and first action into
 * a ScheduledTaskDetails. TryGetFolder splits the path on backslashes and calls TryGetSubFolder
 * for each segment. Each step disposes the folder it is leaving, so only the current folder stays
 * open.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.TaskSchedulerWrapper;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
    internal static class TaskServiceExtensions
    {
        /// <summary>
        /// Returns null when the folder path does not resolve, when no task in it has the given
        /// name, or when enumeration raises a Win32Exception, which is logged rather than thrown.
        /// </summary>
        internal static ScheduledTaskDetails GetScheduledTaskDetails(string folderPath, string taskName)
        {
            using (TaskService scheduler = new TaskService())
            {
                // Declared outside the try so the finally block can dispose whatever folder
                // TryGetFolder handed back.
                TaskFolder taskFolder = null;
                try
                {
                    if (!scheduler.TryGetFolder(folderPath, out taskFolder))
                    {
                        return null;
                    }

                    try
                    {
                        // The true argument asks GetTasks to include hidden tasks, so a hidden
                        // task can still be matched by name.
                        using (RegisteredTaskCollection tasks = taskFolder.GetTasks(true))
                        {
                            foreach (RegisteredTask registeredTask in tasks)
                            {
                                // Names are compared ordinal and case-insensitive, so "Backup"
                                // matches "backup"; the first match in enumeration order wins.
                                if (string.Equals(registeredTask.Name, taskName, StringComparison.OrdinalIgnoreCase))
                                {
                                    ScheduledTaskDetails scheduledTask = new ScheduledTaskDetails
                                    {
                                        TaskName = registeredTask.Name,
                                        LastRunResult = registeredTask.LastRunResult,
                                        State = registeredTask.State,
                                        LastRuntime = registeredTask.LastRunTime,
                                        NextRuntime = registeredTask.NextRunTime,
                                        Description = registeredTask.Definition.RegistrationInfo.Description,
                                        Enabled = registeredTask.Definition.Settings.Enabled,
                                        UserId = registeredTask.Definition.Principal.UserId
                                    };

                                    // We assume there is only one action that can be run at time of scheduling and use that action for the Execution Path and Arguments.
                                    if (registeredTask.Definition.Actions.Any())
                                    {
                                        // Only the first action is read; any further actions are
                                        // ignored.
                                        ExecAction execAction = (ExecAction) registeredTask.Definition.Actions.First();
                                        if (execAction != null)
                                        {
                                            scheduledTask.ExecPath = execAction.Path;
                                            scheduledTask.ExecArguments = execAction.Arguments;
                                        }
                                    }
                                    return scheduledTask;
                                }
                                // Tasks that do not match are disposed at once, so they are not
                                // left open while the scan goes on.
                                registeredTask.Dispose();
                            }
                        }

                        return null;
                    }
                    catch (Win32Exception e1)
                    {
                        Logging.WriteLog(e1.Message);
                        return null;
                    }
                }
                finally
                {
                    // Runs on every exit path, including the null returns and the logged
                    // exception.
                    taskFolder?.Dispose();
                }
            }
        }

        /// <summary>
        /// On success the caller owns the returned folder and must dispose it. Resolving "\A\B"
        /// opens the root, then A, then B, and disposes root and A along the way. A path made only
        /// of separators, such as "\", gives no segments and returns the root folder itself.
        /// </summary>
        internal static bool TryGetFolder(this TaskService taskService, string path, out TaskFolder folder)
        {
            Argument.NotNull(taskService, nameof(taskService));
            Argument.NotNullOrEmpty(path, nameof(path));

            TaskFolder currentFolder = null;
            try
            {
                currentFolder = taskService.RootFolder;

                foreach (string folderName in ToFolderNames(path))
                {
                    TaskFolder subFolder;
                    if (!TryGetSubFolder(currentFolder, folderName, out subFolder))
                    {
                        folder = null;
                        return false;
                    }

                    // The parent is disposed only after the child has been found, so the walk
                    // always holds a live folder.
                    currentFolder.Dispose();
                    currentFolder = subFolder;
                }

                folder = currentFolder;
                return true;
            }
            catch
            {
                // Releases the folder held when the exception was raised before passing the
                // exception on.
                currentFolder?.Dispose();
                throw;
            }
        }

        private static string[] ToFolderNames(string path)
        {
            // RemoveEmptyEntries drops the empty pieces made by leading, trailing or doubled
            // backslashes, so "\A\\B\" yields ["A", "B"].
            return path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Scans the direct children of currentFolder for a case-insensitive name match and stops
        /// at the first one. Non-matching children are disposed as it goes, and the matching child
        /// is handed to the caller undisposed.
        /// </summary>
        private static bool TryGetSubFolder(TaskFolder currentFolder, string subFolderName, out TaskFolder subFolder)
        {
            subFolder = null;
            try
            {
                foreach (TaskFolder taskFolder in currentFolder.GetFolders())
                {
                    subFolder = string.Equals(taskFolder.Name, subFolderName, StringComparison.OrdinalIgnoreCase) ? taskFolder : null;
                    if (subFolder != null)
                    {
                        break;
                    }
                    taskFolder.Dispose();
                }

                return subFolder != null;
            }
            catch (Exception)
            {
                // If enumeration fails after a match was set, the matched child is disposed before
                // rethrowing.
                subFolder?.Dispose();
                throw;
            }
        }
    }
}
