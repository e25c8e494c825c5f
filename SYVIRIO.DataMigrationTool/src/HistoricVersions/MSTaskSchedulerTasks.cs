/*
 * Deletes a named Windows Task Scheduler task from the product's folder, which sits under the
 * company folder.
 */
using SYVIRIO.Branding;
using SYVIRIO.Controllers.TaskSchedulerWrapper;
using static SYVIRIO.Controllers.Scheduler.TaskServiceExtensions;

namespace SYVIRIO.DataMigrationTool.HistoricVersions
{
    internal static class MSTaskSchedulerTasks
    {
        /// <summary>
        /// Builds the scheduler path "\Company\Product" from the branding names.
        /// </summary>
        static readonly string FolderPath = @"\" + Branded.CompanyFolderName + @"\" + Branded.ProductFolderName;

        internal static void DeleteTaskByName(string taskName)
        {
            DeleteTaskHierarchy(FolderPath, taskName, removePath: false);
        }

        /// <summary>
        /// Does nothing when the folder is absent. When removePath is true, it also deletes the
        /// path if it is left empty.
        /// </summary>
        static void DeleteTaskHierarchy(string path, string name, bool removePath)
        {
            using (TaskService taskService = new TaskService())
            {
                TaskFolderCollection? allFolders = null;
                TaskFolder? folder = null;
                try
                {
                    (bool exists, allFolders, folder) = taskService.TryGetFolder(path);
                    if (exists)
                    {
                        folder!.DeleteTaskIfExists(name, false);
                        if (removePath)
                            taskService.DeletePathIfEmpty(path);
                    }
                }
                finally
                {
                    // The folder handles are disposed even if the deletion throws.
                    allFolders?.Dispose();
                    folder?.Dispose();
                }
            }
        }
    }
}
