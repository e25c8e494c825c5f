using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MELRERO.Core;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.TaskSchedulerWrapper;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// Extension helpers over the task scheduler wrapper; every TaskFolder and collection they hand
    /// back must be disposed by the caller.
    /// </summary>
    public static class TaskServiceExtensions
    {
        /// <summary>
        /// Returns <see langword="true"/> if the task folder contains a task.
        /// </summary>
        public static bool ContainsTask(this TaskFolder folder, string name)
        {
            Argument.NotNull(folder, nameof(folder));

            try
            {
                using (var tasks = folder.GetTasks())
                {
                    // Each enumerated task is disposed as soon as its name is compared, so tasks
                    // skipped by Any after a match are never created.
                    return tasks.Any(task => CheckTaskNameMatchAndDispose(name, task));
                }
            }
            catch (Win32Exception e)
            {
                // A scheduler failure is logged and treated as "not found" rather than rethrown.
                Logging.WriteLog(Resources.ExceptionMessage_3, Resources.TaskScheduler,
                    Resources.Dash, e.Message);
            }

            return false;
        }

        /// <summary>
        /// Deletes the folders along path from the deepest up, stopping at the first one that
        /// cannot be removed; a path that only partly exists removes just the part that was found.
        /// </summary>
        public static void DeletePathIfEmpty(this TaskService taskService, string path)
        {
            Argument.NotNull(taskService, nameof(taskService));

            using (var root = taskService.RootFolder)
            {
                Stack<Tuple<TaskFolder, string>>? directoryStack = null;

                try
                {
                    // Each stack entry pairs a parent folder with its child's name, because
                    // DeleteFolder has to be called on the parent.
                    directoryStack = BuildDirectoryStack(root, path);

                    // Process folders, from deepest to shallowest.
                    var folder = directoryStack.Count > 0 ? directoryStack.Pop() : null;

                    while (folder != null)
                    {
                        // The parent is disposed here even when the loop returns or breaks; the
                        // finally block only handles entries still on the stack.
                        using (var registered = folder.Item1)
                        {
                            try
                            {
                                // Try deleting the folder, presuming it were empty.
                                registered.DeleteFolder(folder.Item2);
                            }
                            catch (UnauthorizedAccessException)
                            {
                                // Can''t do anything about this, stop searching.
                                return;
                            }
                            catch (COMException e)
                            {
                                // The folder wasn''t empty, not an error, but
                                // we also can''t do anything else, stop searching.
                                Logging.WriteLog(Resources.ExceptionMessage_3,
                                    Resources.TaskScheduler, folder.Item2, e.Message);
                                // Any COM failure ends the walk, since an ancestor of a folder
                                // that stays cannot be empty either.
                                return;
                            }

                            // Deleting the folder may make its parent empty, so continue.
                            using (var folders = registered.GetFolders())
                            {
                                // If the parent still holds other subfolders it cannot be deleted,
                                // so the climb stops here.
                                if (folders.Count > 0)
                                {
                                    break;
                                }
                            }
                        }

                        folder = directoryStack.Count > 0
                            ? directoryStack.Pop()
                            : null;
                    }
                }
                finally
                {
                    // Dispose the remaining folders.
                    var disposeFolders = directoryStack?.ToArray();
                    // Entries popped by the loop were already disposed through the using block, so
                    // only the ones left on the stack are disposed here.
                    foreach (var folder in disposeFolders ?? Enumerable.Empty<Tuple<TaskFolder, string>>())
                    {
                        folder.Item1.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Delete Task only if exists. 
        /// </summary>
        public static void DeleteTaskIfExists(this TaskFolder folder, string taskName, bool logging)
        {
            Argument.NotNull(folder, nameof(folder));
            Argument.NotNullOrEmpty(taskName, nameof(taskName));

            try
            {
                // The existence check lets a missing task be a silent no-op instead of an error
                // from DeleteTask.
                if (ContainsTask(folder, taskName))
                {
                    folder.DeleteTask(taskName);
                    if (logging)
                    {
                        Logging.WriteLog(Resources.ScheduledTaskDeleted_1, taskName);
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }
        }
        /// <summary>
        /// Attempts to find a folder at the given path within the task service. Creates a folder if
        /// it doesn''t exist.
        /// </summary>
        /// <param name="taskService">
        ///     The task service to access.
        /// </param>
        /// <param name="path">
        ///     The path of the folder to find, create and return.
        /// </param>
        /// <returns>
        ///     The folder at <paramref name="path"/>.
        /// </returns>
        public static (TaskFolderCollection? Collection, TaskFolder Folder) GetOrCreateFolder(
            this TaskService taskService,
            string path)
        {
            Argument.NotNull(taskService, nameof(taskService));

            // On success the caller owns both the returned collection and the folder.
            var (found, collection, folder) = taskService.TryGetFolder(path);

            // When the folder is missing, the collection returned is null, because TryGetFolder
            // disposes what it acquired before reporting failure.
            if (found) return (collection, folder);

            using (var root = taskService.RootFolder)
            {
                // Allow all users be able to read and open this task.
                var securityDescriptor = CreateAuthenticatedUsersSecurityDescriptor(root);

                // Create is given the whole path, so any missing intermediate folders come from
                // the scheduler rather than from this code.
                return (collection, root.Create(path, securityDescriptor));
            }
        }

        /// <summary>
        /// Returns null when the folder or task is missing or the scheduler fails; the name is
        /// matched case-insensitively.
        /// </summary>
        internal static ScheduledTaskDetails? GetScheduledTaskDetails(string folderPath, string taskName)
        {
            

            using (var taskService = new TaskService())
            {
                TaskFolder? folder = null;
                TaskFolderCollection? collection = null;

                try
                {
                    var (found, subCollection, subFolder) = taskService.TryGetFolder(folderPath);
                    collection = subCollection;
                    folder = subFolder;
                    if (!found) return null;

                    try
                    {
                        using (var tasks = folder.GetTasks())
                        {
                            foreach (var task in tasks)
                            {
                                if (string.Equals(task.Name, taskName, StringComparison.OrdinalIgnoreCase))
                                {
                                    var details = new ScheduledTaskDetails
                                    {
                                        TaskName = task.Name,
                                        LastRunResult = task.LastRunResult,
                                        State = task.State,
                                        LastRuntime = task.LastRunTime,
                                        NextRuntime = task.NextRunTime,
                                        Description = task.Definition.RegistrationInfo.Description,
                                        Enabled = task.Definition.Settings.Enabled,
                                        UserId = task.Definition.Principal.UserId,                                     

                                    };
                                    // Only the first action is read, and the cast throws if that
                                    // action is not an ExecAction.
                                    if (task.Definition.Actions.Any())
                                    {
                                        var execAction = (ExecAction)task.Definition.Actions.First();
                                        if (execAction != null)
                                        {
                                            details.ExecPath = execAction.Path;
                                            details.ExecArguments = execAction.Arguments;
                                        }
                                    }
                       
                                    // The matching task is not disposed on this path; only the
                                    // tasks that do not match are disposed in the loop.
                                    return details;
                                }
                                task.Dispose();
                            }
                        }
                        return null;
                    }
                    catch (Win32Exception e)
                    {
                        Logging.WriteLog(Resources.ExceptionMessage_3, Resources.TaskScheduler, Resources.Dash, e.Message);
                        return null;
                    }
                    
                }
                finally
                {
                    // The folder and collection come from TryGetFolder and are owned here, so they
                    // are released whether or not a task matched.
                    folder?.Dispose();
                    collection?.Dispose();
                }
            }
        }

        /// <summary>
        /// Walks path one segment at a time from the root, for example "A\\B" visits root, then A,
        /// then B; on success the caller owns the last folder and its parent collection.
        /// </summary>
        public static (bool Success, TaskFolderCollection? Collection, TaskFolder? Folder) TryGetFolder(
            this TaskService taskService,
            string path)
        {
            Argument.NotNull(taskService, nameof(taskService));
            // An empty path is rejected, so a successful result never points at the root itself.
            Argument.NotNullOrEmpty(path, nameof(path));

            TaskFolder? current = null;
            TaskFolderCollection? collection = null;

            try
            {
                current = taskService.RootFolder;   
                foreach (var subFolderName in ToFolderNames(path))
                {
                    var (found, folders, folder) = TryGetSubFolder(
                        current,
                        subFolderName);

                    if (!found)
                    {
                        // On a miss the method already owns the partial results and frees them, so
                        // the caller gets nothing to dispose.
                        folders?.Dispose();
                        collection?.Dispose();

                        return (false, null, null);
                    }

                    // Dispose the previous current folder
                    // and set the new current one.
                    // Note that the first folder, since it's 
                    // the result of TaskService.RootFolder
                    // must also be disposed.
                    current.Dispose();
                    // The new folder belongs to folders, so that collection is kept alive
                    // alongside it until the next step replaces both.
                    current = folder;

                    // Dispose the previous collection.
                    collection?.Dispose();
                    collection = folders;
                }

                return (true, collection, current);
            }
            catch
            {
                // An inner method threw, we can't
                // acquire any more resources.
                // Dispose the acquired ones and rethrow.
                current?.Dispose();
                collection?.Dispose();
                throw;
            }
        }
        /// <summary>
        /// Builds (parent, child name) pairs from the root down, stopping at the first segment that
        /// is missing, so popping yields the deepest folder first.
        /// </summary>
        private static Stack<Tuple<TaskFolder, string>> BuildDirectoryStack(
            TaskFolder currentFolder,
            string path)
        {
            var folderNames = ToFolderNames(path);

            var stack = new Stack<Tuple<TaskFolder, string>>(folderNames.Length);

            TaskFolder? folder = null;
            TaskFolderCollection? folders = null;

            try
            {
                foreach (var subFolderName in folderNames)
                {
                    // current is captured before currentFolder advances, so each entry holds the
                    // parent of the folder it names.
                    var current = currentFolder;

                    var (found, currentFolders, currentSubFolder) = TryGetSubFolder(
                        currentFolder,
                        subFolderName);

                    folders = currentFolders;
                    folder = currentSubFolder;

                    if (!found)
                    {
                        break;
                    }

                    // TaskFolders must be disposed, after deleting
                    // the last folder from the stack the last folder
                    // from the directory, the next one would be oversaturated
                    // resulting in a potential attempt to concurrently modify
                    // the folder.
                    //
                    // It's also important to note that the reference of the stack
                    // for delete must be the parent for delete to work.
                    stack.Push(Tuple.Create(current, folder.Name));

                    // Pushed parents are disposed by the caller; only the last folder and
                    // collection reached here are disposed in the finally block.
                    currentFolder = folder;
                }
            }
            finally
            {
                folder?.Dispose();
                folders?.Dispose();
            }

            return stack;
        }

        /// <summary>
        /// Compares the Registered Task name with the given <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="task">The Registered Task.</param>
        /// <returns></returns>
        private static bool CheckTaskNameMatchAndDispose(string name, RegisteredTask task)
        {
            // The caller lets this method take ownership of the task, which is disposed whatever
            // the result.
            using (task)
            {
                return string.Equals(task.Name, name, StringComparison.OrdinalIgnoreCase);
            }
        }
        /// <summary>
        /// Creates a security descriptor that has ''AuthenticatedUser'' identity with ''Read'' 
        /// access to the task to be created.
        /// </summary>
        /// <param name="root">
        ///     The root task folder.
        /// </param>
        /// <returns>
        ///     The security descriptor.
        /// </returns>
        /// <exception cref="Win32Exception">
        ///     The task folder access has been denied.
        /// </exception>
        private static string CreateAuthenticatedUsersSecurityDescriptor(TaskFolder root)
        {
            // Starts from the root folder's discretionary ACL, so existing entries are carried
            // over to the new folder.
            var sddl = root.GetSecurityDescriptorSddlForm(
                System.Security.AccessControl.SecurityInfos.DiscretionaryAcl);

            var sd = new System.Security.AccessControl.CommonSecurityDescriptor(true, true, sddl);

            // Turns protection off so inherited entries still flow into the new folder; existing
            // inherited entries are preserved.
            sd.SetDiscretionaryAclProtection(false, true);

            var sid = new System.Security.Principal.SecurityIdentifier(
                System.Security.Principal.WellKnownSidType.AuthenticatedUserSid,
                null);

            // Removes any earlier entries for Authenticated Users before adding one, so there are
            // no duplicates.
            sd.PurgeAccessControl(sid);
            sd.DiscretionaryAcl.AddAccess(
                System.Security.AccessControl.AccessControlType.Allow,
                sid,
                -1,
                System.Security.AccessControl.InheritanceFlags.ContainerInherit
                | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                System.Security.AccessControl.PropagationFlags.None);

            // Only the audit and access sections go into the result; owner and group are left out.
            return sd.GetSddlForm(
                System.Security.AccessControl.AccessControlSections.Audit
                | System.Security.AccessControl.AccessControlSections.Access);
        }

        private static string[] ToFolderNames(string path)
        {
            // Backslash separators; empty segments from leading, trailing or doubled slashes are
            // dropped, so "\\A\\\\B\\" gives A and B.
            return path.Split(new[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static (
            bool Success,
            TaskFolderCollection? Collection,
            TaskFolder? Folder) TryGetSubFolder(
            TaskFolder currentFolder,
            string subFolderName)
        {
            TaskFolderCollection? collection = null;

            TaskFolder? folder = null;

            try
            {
                // The collection is returned alongside the match because the match is enumerated
                // from it; non-matching siblings are disposed along the way.
                collection = currentFolder.GetFolders();

                foreach (var currentSubFolder in collection)
                {
                    folder = string.Equals(
                        currentSubFolder.Name,
                        subFolderName,
                        StringComparison.OrdinalIgnoreCase)
                    ? currentSubFolder : null;

                    if (folder != null)
                    {
                        break;
                    }

                    currentSubFolder.Dispose();
                }

                var found = folder != null;

                return (found, collection, folder);
            }
            catch (Exception)
            {
                folder?.Dispose();
                collection?.Dispose();

                throw;
            }
        }
    }
}
