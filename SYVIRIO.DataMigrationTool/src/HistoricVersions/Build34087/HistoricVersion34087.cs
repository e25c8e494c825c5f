/*
 * Stores, loads and deletes scheduled tasks for a historic build, and reports shared-database
 * failures as localized messages. ScheduledTaskAccessor turns a ScheduledTask into one
 * shared-storage row keyed by task name, with the task held as an XML string beside common
 * metadata. ScheduledTaskController keeps an in-memory task list and fills it from one of two
 * sources. One is a legacy task plus per-user XML files in the config folder; the other is the
 * shared database, where legacy-style names are renamed inside one transaction. Deleting a task
 * removes it from the task scheduler, from whichever store the shared-settings flag selects, and
 * from the list. SettingsAccessHandler runs a database delegate, maps MigrationsException,
 * InvalidOperationException and other exceptions to error messages passed to a callback, and tells
 * the caller whether the call succeeded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Migrations.Infrastructure;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.DataMigrationTool;
using SYVIRIO.DataMigrationTool.HistoricVersions;
using SYVIRIO.DataMigrationTool.Properties;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087
{
    /// <summary>
    /// One shared-storage row for one task, keyed by InstanceName, with the whole task held as XML
    /// in ScheduledTaskSerialized.
    /// </summary>
    public sealed class ScheduledTaskAccessor : ISharedStorageAccessor
    {
        private const string ClassName = "ScheduledTask";

        public string ScheduledTaskSerialized { get; set; }

        /// <summary>
        /// InstanceName is copied from TaskName once, and the XML is a snapshot taken here, so
        /// later changes to the task object do not reach this row. Both constructors call
        /// UpdateCommonMetaData.
        /// </summary>
        public ScheduledTaskAccessor(ScheduledTask scheduledTask)
        {
            MELRERO.Core.Argument.NotNull(scheduledTask, nameof(scheduledTask));
            MELRERO.Core.Argument.NotNull(scheduledTask.TaskName, "TaskName");

            InstanceName = scheduledTask.TaskName;
            ScheduledTaskSerialized = Serialize(scheduledTask);
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Leaves InstanceName and ScheduledTaskSerialized null until BindProperties or the setters
        /// fill them; Entity Framework also needs a parameterless constructor to materialize rows
        /// read from the context.
        /// </summary>
        public ScheduledTaskAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// The reader has no XmlResolver, so external resources named in the XML are not fetched.
        /// XmlSerializer throws InvalidOperationException when the text does not match T, and
        /// StringReader rejects null data.
        /// </summary>
        public static T Deserialize<T>(string data)
        {
            var deserializer = new XmlSerializer(typeof(T));
            using (var textReader = new StringReader(data))
            {
                var xmlReaderSettings = new XmlReaderSettings { XmlResolver = null };
                using (var xmlReader = XmlReader.Create(textReader, xmlReaderSettings))
                {
                    return (T)deserializer.Deserialize(xmlReader);
                }
            }
        }

        /// <summary>
        /// Uses the runtime type of the argument rather than T, so a null argument fails at GetType
        /// before anything is written.
        /// </summary>
        public static string Serialize<T>(T typeToSerialize)
        {
            var serializer = new XmlSerializer(typeToSerialize.GetType());
            using (var textWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(textWriter, typeToSerialize);
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Converts the stored properties into a name-to-value dictionary and hands it to the
        /// private overload, so both public overloads bind in the same way.
        /// </summary>
        public void BindProperties(PropertyDataCollection storedProperties)
        {
            MELRERO.Core.Argument.NotNull(storedProperties, nameof(storedProperties));

            Dictionary<string, object> propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);
            BindProperties((IReadOnlyDictionary<string, object>)propertiesByName);
        }

        public void BindProperties(ICollection<Tuple<string, object>> storedProperties)
        {
            Dictionary<string, object> propertiesByName = SiteSettingsRepository.CreateStoredPropertiesDictionary(storedProperties);
            BindProperties((IReadOnlyDictionary<string, object>)propertiesByName);
        }

        /// <summary>
        /// Common metadata is applied first, then the XML text. A missing key gives null through
        /// the default argument, and a value of another type fails the string cast with
        /// InvalidCastException.
        /// </summary>
        private void BindProperties(IReadOnlyDictionary<string, object> propertiesByName)
        {
            this.SetCommonMetaDataValues(propertiesByName);

            ScheduledTaskSerialized = (string)CommonMetadataExtensions.GetSettingValue(propertiesByName, "ScheduledTaskSerialized", null);
        }

        /// <summary>
        /// Primary key for the row; in LoadSharedTasks it also fixes the order in which tasks are
        /// read.
        /// </summary>
        [Key]
        public string InstanceName { get; set; }

        public DateTime LastModifiedAt { get; set; }

        public string LastModifiedByMachine { get; set; }

        public string LastModifiedByUser { get; set; }

        [NotMapped]
        public IReadOnlyList<SettingsMetadata> MetadataDescriptor => _propertyMetadata;

        /// <summary>
        /// Seven entries describe the stored columns. All are declared as string, including
        /// LastModifiedAt and Revision, whose properties are DateTime and Guid.
        /// </summary>
        [NotMapped]
        private static readonly IReadOnlyList<SettingsMetadata> _propertyMetadata = new List<SettingsMetadata>
        {
            new SettingsMetadata(nameof(InstanceName ), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedByUser), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedByMachine), typeof(string)),
            new SettingsMetadata(nameof(LastModifiedAt), typeof(string)),
            new SettingsMetadata(nameof(Name), typeof(string)),
            new SettingsMetadata(nameof(Revision), typeof(string)),
            new SettingsMetadata(nameof(ScheduledTaskSerialized), typeof(string))
        };

        /// <summary>
        /// The same constant for every instance, whatever task it holds.
        /// </summary>
        public string Name => ClassName;

        /// <summary>
        /// Copied onto the deserialized task in LoadSharedTasks.
        /// </summary>
        public Guid Revision { get; set; }

        /// <summary>
        /// Adds the XML under the same key that BindProperties reads back, so a bag written here
        /// can be bound again.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag()
        {
            var propertyBag = this.CreateCommonMetadataPropertyBag();

            propertyBag.Add(new KeyValuePair<string, object>("ScheduledTaskSerialized", ScheduledTaskSerialized));

            return propertyBag;
        }
    }

    /// <summary>
    /// Holds the in-memory list of tasks and moves tasks between it, the task scheduler, local
    /// config files and the shared database.
    /// </summary>
    public sealed class ScheduledTaskController
    {
        /// <summary>
        /// Its IsSharedSettingsEnabled flag picks the store for deletions and, on a first run, for
        /// loading.
        /// </summary>
        private readonly SettingsData _settingsData;
        private Collection<ScheduledTask> _scheduledTasks;
        public ScheduledTaskController(SettingsData settingsData)
        {
            _settingsData = settingsData;
        }

        /// <summary>
        /// Created on first read, so callers never see null.
        /// </summary>
        public Collection<ScheduledTask> ScheduledTasks => _scheduledTasks ?? (_scheduledTasks = new Collection<ScheduledTask>());

        /// <summary>
        /// The scheduler entry and the stored copy are removed before the in-memory entry. Only the
        /// first list entry whose name matches ignoring case is removed; deleting "Backup" when the
        /// list holds "backup" and "Backup" removes "backup".
        /// </summary>
        public void DeleteTask(ScheduledTask task)
        {
            MELRERO.Core.Argument.NotNull(task, nameof(task));

            if (_settingsData.IsSharedSettingsEnabled)
            {
                DeleteSharedTask(task.TaskName);
            }
            else
            {
                DeleteLocalTask(task.TaskName);
            }

            var result = ScheduledTasks.FirstOrDefault(listItem =>
                string.Equals(listItem.TaskName, task.TaskName, StringComparison.OrdinalIgnoreCase));

            if (result != null)
            {
                // The field is not null here because the ScheduledTasks getter above created it.
                _scheduledTasks.Remove(result);
            }
        }

        /// <summary>
        /// Returns a new instance every time, filled from the settings data; LoadDetails leaves its
        /// Details alone when it is not Enabled.
        /// </summary>
        private ScheduledTask LoadLegacyTask()
        {
            ScheduledTask legacyTask = new ScheduledTask(_settingsData);
            LoadDetails(legacyTask);
            return legacyTask;
        }

        /// <summary>
        /// Clears the list first, so calling it again does not duplicate tasks. A missing config
        /// folder leaves at most the legacy task in the list.
        /// </summary>
        public void LoadLocalTasks(string username)
        {
            ScheduledTasks.Clear();

            //We need to check if there are local tasks, if there are then load this first and after we have loaded it we can check if there are shared tasks as well
            ScheduledTask localLegacyTask = LoadLegacyTask();

            //We check the Legacy task here as we have already loaded it, there is no point in loading it again.
            if (localLegacyTask != null && localLegacyTask.Enabled)
            {
                // The description is formatted before TaskName is replaced, so it names the old
                // task; swapping these two lines would show the new generated name instead.
                localLegacyTask.UserDescription = string.Format(CultureInfo.CurrentCulture, Resources.LegacyTaskUserDescription_1, localLegacyTask.TaskName);
                localLegacyTask.TaskName = MigrationUtilities.NewLegacyTaskName();
                ScheduledTasks.Add(localLegacyTask);
            }

            // Now load tasks from file system regardless of shared settings enablement.
            var configDirectory = new DirectoryInfo(MigrationController.ScheduledTasksConfigFolder);

            // No folder means there are no per-user task files, so the legacy task, if any, is the
            // whole list.
            if (!configDirectory.Exists)
            {
                return;
            }

            // Reads every file in the top level of the folder whatever its extension. A file that
            // fails to parse throws out of LoadLocalTask and ends the loop, leaving the tasks
            // added so far in the list.
            foreach (var configFile in configDirectory.GetFiles())
            {
                var task = LoadLocalTask(configFile.FullName);
                // A null task means the file vanished between listing and reading. Tasks owned by
                // other users are skipped, comparing names ignoring case.
                if (task != null && string.Equals(task.OwningUserName, username, StringComparison.OrdinalIgnoreCase))
                {
                    ScheduledTasks.Add(task);
                }
            }
        }

        /// <summary>
        /// The shared database is read only when firstRun is true and shared settings are enabled;
        /// firstRun false means local loading even with shared settings on. connectionSettings must
        /// be non-null on both paths.
        /// </summary>
        public void LoadTasks(bool firstRun, string username, DatabaseConnectionSettings connectionSettings)
        {
            MELRERO.Core.Argument.NotNull(connectionSettings, nameof(connectionSettings));

            if (!firstRun || !_settingsData.IsSharedSettingsEnabled)
            {
                LoadLocalTasks(username);
                return;
            }

            LoadSharedTasks(connectionSettings.ConnectionString);
        }

        /// <summary>
        /// A disabled task returns early and keeps whatever Details it already had.
        /// </summary>
        internal static void LoadDetails(ScheduledTask task)
        {
            if (!task.Enabled)
            {
                return;
            }

            // An empty owning machine counts as this machine; with "host1.example" as the owner
            // while running on "host2", the placeholder branch is taken.
            var owningConsoleMachineName = string.IsNullOrEmpty(task.OwningConsoleMachineName) ? PropertiesController.FullyQualifiedMachineName : task.OwningConsoleMachineName;

            // Only load config if it's a local task and it's scheduled.
            if (string.Equals(owningConsoleMachineName, PropertiesController.FullyQualifiedMachineName, StringComparison.OrdinalIgnoreCase) &&
                SYVIRIO.Controllers.Scheduler.TaskScheduler.IsRecurringTaskScheduled(task.TaskName))
            {
                // Real scheduler details are read only for a task owned by this machine that the
                // scheduler reports as scheduled.
                task.Details = TaskServiceExtensions.GetScheduledTaskDetails(SYVIRIO.Controllers.Scheduler.TaskScheduler.FolderPath, task.TaskName);
            }
            else
            {
                // The placeholder shows no run history and is marked Enabled, with the fixed
                // local-machine description.
                var details = new ScheduledTaskDetails();
                details.TaskName = task.TaskName;
                details.LastRunResult = 0;
                details.State = null;
                details.LastRuntime = null;
                details.NextRuntime = null;
                // Takes RunAsUser, else RunAsProxyUser.
                details.UserId = task.RunAsUser ?? task.RunAsProxyUser ?? null;
                details.Description = Resources.DescriptionDisplayedOnLocalMachine;
                details.Enabled = true;
                task.Details = details;
            }
        }

        /// <summary>
        /// Tries to read and parse the file up to five times, counting i down from 5 to 1. A
        /// missing file returns null at once. Other IO errors, including a missing directory, wait
        /// one second and retry. Argument and parse errors become SettingsException without a
        /// retry, and any other exception is rethrown unchanged.
        /// </summary>
        internal static ScheduledTask LoadLocalTask(string filePath)
        {
            // We attempt to access the file a maximum amount of 5 times. 
            Exception lastException = null;
            for (var i = 5; i > 0; i--)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(ScheduledTask));
                    using (var sourceFile = File.OpenRead(filePath))
                    {
                        var xmlReaderSettings = new XmlReaderSettings {XmlResolver = null};
                        using (XmlReader reader = XmlReader.Create(sourceFile, xmlReaderSettings))
                        {
                            var task = (ScheduledTask) serializer.Deserialize(reader);
                            LoadDetails(task);
                            return task;
                        }
                    }
                }
                catch (IOException ioException)
                {
                    //This handles a scenario where the task settings file has been deleted by the user or for some reason is being accessed by 2 processes at the same time
                    if (ioException is FileNotFoundException)
                    {
                        return null;
                    }
                    lastException = ioException;
                    // The wait also follows the fifth failure, so five IO errors cost about five
                    // seconds before the final throw.
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                }
                catch (Exception exception)
                {
                    // XmlSerializer reports malformed or mismatched XML as
                    // InvalidOperationException, so bad file content ends up here rather than in
                    // the retry path.
                    if (exception is ArgumentException || exception is InvalidOperationException)
                    {
                        throw new SettingsException(exception.Message, exception);
                    }
                    throw;
                }
            }

            // Reached only after five IO failures in a row, so this carries the last of them.
            throw new SettingsException(lastException?.Message, lastException);
        }

        /// <summary>
        /// The scheduler entry is deleted even when the config folder does not exist. An
        /// IOException while deleting the file is only logged; other exceptions propagate.
        /// </summary>
        private static void DeleteLocalTask(string taskName)
        {
            MELRERO.Core.Argument.NotNullOrEmpty(taskName, nameof(taskName));

            SYVIRIO.Controllers.Scheduler.TaskScheduler.DeleteTaskByName(taskName);

            if (!Directory.Exists(MigrationController.ScheduledTasksConfigFolder))
            {
                return;
            }

            // The file name is the Base64 of the UTF-8 name: "Task" is bytes 54 61 73 6B, which
            // encode to "VGFzaw==".
            var filePath = Path.Combine(MigrationController.ScheduledTasksConfigFolder, EncodeTaskNameAsBase64(taskName));
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (IOException exception)
                {
                    Logging.WriteLog(exception.Message);
                }
            }
        }

        /// <summary>
        /// Removes the scheduler entry first, then the database row; the repository is disposed
        /// when the block ends, even on failure.
        /// </summary>
        private static void DeleteSharedTask(string taskName)
        {
            MELRERO.Core.Argument.NotNullOrEmpty(taskName, nameof(taskName));

            SYVIRIO.Controllers.Scheduler.TaskScheduler.DeleteTaskByName(taskName);

            // Dispose DB connection as soon as possible.
            using (var repository = new HistoricVersions.Build34087.Database.Repositories.SharedScheduledTasksRepository())
            {
                repository.DeleteByName(taskName);
            }
        }

        private static string EncodeTaskNameAsBase64(string taskName)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(taskName));
        }

        /// <summary>
        /// Reads every shared row in InstanceName order inside one transaction. Each task gets the
        /// row's Revision, fresh Details and IsShared set to true before it is added to the list.
        /// The list is cleared first, so it holds only shared tasks afterwards.
        /// </summary>
        private void LoadSharedTasks(string connectionString)
        {
            ScheduledTasks.Clear();

            using (var context = new SharedStorageContext34087(connectionString))
            {
                using (var transaction = context.Database.BeginTransaction())
                {
                    var scheduleTasks = context.ScheduledTasks.OrderBy(accessor => accessor.InstanceName);

                    foreach (var accessor in scheduleTasks)
                    {
                        var task = ScheduledTaskAccessor.Deserialize<ScheduledTask>(accessor.ScheduledTaskSerialized);
                        task.Revision = accessor.Revision;
                        // Details are loaded while the task still has its old name, so a name
                        // containing "@" is looked up in the scheduler under that name.
                        LoadDetails(task);
                        task.IsShared = true;
                        // A name containing "@" is treated as legacy: its row is removed, and a
                        // new row is added under a newly generated name, with the old name kept in
                        // the description.
                        if (task.TaskName.Contains("@"))
                        {
                            context.ScheduledTasks.Remove(accessor);
                            task.UserDescription = string.Format(CultureInfo.CurrentCulture, Resources.LegacyTaskUserDescription_1, task.TaskName);
                            task.TaskName = MigrationUtilities.NewLegacyTaskName();
                            // Serialized after the rename, so the new row's key and XML both carry
                            // the new name.
                            var transferAccessor = new ScheduledTaskAccessor(task);
                            context.ScheduledTasks.Add(transferAccessor);
                        }

                        ScheduledTasks.Add(task);
                    }

                    // The removals and additions are saved and committed together; an exception
                    // before Commit disposes the transaction uncommitted, though tasks already
                    // added to the list stay there.
                    context.SaveChanges();
                    transaction.Commit();
                }
            }
        }
    }

    public static class SettingsAccessErrorResourceExtensions
    {
        /// <summary>
        /// Maps each listed error to its resource text. Any value not listed falls through to
        /// default, which is null for a string.
        /// </summary>
        public static string ToLocalizedString(this SettingsAccessError settingsAccessError)
        {
            switch (settingsAccessError)
            {
                case SettingsAccessError.None:
                    return Resources.SuccessAccessingSettings;

                case SettingsAccessError.Argument:
                    return Resources.ErrorInvalidSettingsArguments;

                case SettingsAccessError.FileNotFound:
                    return Resources.FileNotFound_1;

                case SettingsAccessError.IO:
                    return Resources.ErrorSettingsIO;

                case SettingsAccessError.Unknown:
                    return Resources.Unknown;

                case SettingsAccessError.InvalidOperation:
                    return Resources.ErrorInvalidSettingsOperation;

                case SettingsAccessError.RpcServerUnavailable:
                    return Resources.ErrorRpcServerUnavailable;

                case SettingsAccessError.DatabaseNotFound:
                    return Resources.DatabaseNotFound;

                case SettingsAccessError.DatabaseVersionError:
                    return Resources.DatabaseVersionError;

                case SettingsAccessError.DatabaseGeneralError:
                    return Resources.DatabaseGeneralError;
            }

            return default;
        }
    }

    /// <summary>
    /// An immutable title and message pair. It can only be built by the private factories below and
    /// is handed to the caller's callback when a database call fails.
    /// </summary>
    public sealed class SettingsAccessHandler
    {
        private readonly string _errorMessage;
        private readonly string _errorName;

        private SettingsAccessHandler(string errorMessage, string errorName)
        {
            _errorMessage = errorMessage;
            _errorName = errorName;
        }

        public string ErrorMessage => _errorMessage;

        public string ErrorName => _errorName;

        /// <summary>
        /// Returns true only when the action completes. MigrationsException is reported as a
        /// version error and InvalidOperationException as database-not-found. Any other exception
        /// is reported as a general error and swallowed unless IsCritical says otherwise, in which
        /// case it is rethrown after the callback runs.
        /// </summary>
        public static bool TryAccessDatabase(Action methodToAccessSharedSettings,
            Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettings, nameof(methodToAccessSharedSettings));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            try
            {
                methodToAccessSharedSettings();
                return true;
            }
            catch (MigrationsException)
            {
                HandleDatabaseVersionError(handler);
                return false;
            }
            catch (InvalidOperationException)
            {
                HandleDatabaseAccessError(handler);
                return false;
            }
            catch (Exception exception)
            {
                HandleGeneralDatabaseError(handler);

                if (exception.IsCritical())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// On failure Result is default(TResult), which can equal a real value such as 0 for int,
        /// so callers must check Success rather than the result.
        /// </summary>
        public static (bool Success, TResult Result) TryAccessDatabase<TResult>(Func<TResult> methodToAccessSharedSettings,
            Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettings, nameof(methodToAccessSharedSettings));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            var result = default(TResult);

            try
            {
                result = methodToAccessSharedSettings();
                return (true, result);
            }
            catch (MigrationsException)
            {
                HandleDatabaseVersionError(handler);
                return (false, result);
            }
            catch (InvalidOperationException)
            {
                HandleDatabaseAccessError(handler);
                return (false, result);
            }
            catch (Exception exception)
            {
                HandleGeneralDatabaseError(handler);

                if (exception.IsCritical())
                {
                    throw;
                }

                return (false, result);
            }
        }

        /// <summary>
        /// Binds the argument into a closure and reuses the parameterless overload, so error
        /// mapping stays in one place.
        /// </summary>
        public static bool TryAccessDatabase<T>(Action<T> methodToAccessSharedSettings, T inParameter,
            Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettings, nameof(methodToAccessSharedSettings));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            return TryAccessDatabase(() => { methodToAccessSharedSettings(inParameter); }, handler);
        }

        /// <summary>
        /// Same closure approach as above, returning the tuple from the Func overload.
        /// </summary>
        public static (bool Success, TResult Result) TryAccessDatabase<T1, TResult>(Func<T1, TResult> methodToAccessSharedSettings,
            T1 inParameter, Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettings, nameof(methodToAccessSharedSettings));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            return TryAccessDatabase<TResult>(() => methodToAccessSharedSettings(inParameter), handler);
        }

        /// <summary>
        /// Binds both arguments into a closure and reuses the parameterless Action overload.
        /// </summary>
        public static bool TryAccessDatabase<T1, T2>(Action<T1, T2> methodToAccessSharedSettings, T1 inParameter,
            T2 inParameter2, Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettings, nameof(methodToAccessSharedSettings));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            return TryAccessDatabase(() => { methodToAccessSharedSettings(inParameter, inParameter2); }, handler);
        }

        /// <summary>
        /// Binds both arguments into a closure and reuses the parameterless Func overload.
        /// </summary>
        public static (bool Success, TResult Result) TryAccessDatabase<T1, T2, TResult>(Func<T1, T2, TResult> methodToAccessSharedSettings,
            T1 inParameter, T2 inParameter2, Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettings, nameof(methodToAccessSharedSettings));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            return TryAccessDatabase<TResult>(() => methodToAccessSharedSettings(inParameter, inParameter2), handler);
        }

        /// <summary>
        /// Has no success flag: a failure returns default(TResult), so a caller can tell failure
        /// apart only by its callback having run. An exception thrown before the delegate returns
        /// its task is caught the same way.
        /// </summary>
        public static async Task<TResult> TryAccessDatabaseAsync<TResult>(Func<Task<TResult>> methodToAccessSharedSettingsAsync,
            Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettingsAsync, nameof(methodToAccessSharedSettingsAsync));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            var result = default(TResult);

            try
            {
                // ConfigureAwait(false) lets the rest of this method, including the callback on
                // failure, run off the caller's synchronization context, such as a UI thread.
                result = await methodToAccessSharedSettingsAsync().ConfigureAwait(false);
                return result;
            }
            catch (MigrationsException)
            {
                HandleDatabaseVersionError(handler);
                return result;
            }
            catch (InvalidOperationException)
            {
                HandleDatabaseAccessError(handler);
                return result;
            }
            catch (Exception exception)
            {
                HandleGeneralDatabaseError(handler);

                if (exception.IsCritical())
                {
                    throw;
                }

                return result;
            }
        }

        /// <summary>
        /// Same handling as the parameterless async overload, with one argument passed straight to
        /// the delegate.
        /// </summary>
        public static async Task<TResult> TryAccessDatabaseAsync<T1, TResult>(Func<T1, Task<TResult>> methodToAccessSharedSettingsAsync,
            T1 inParameter, Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettingsAsync, nameof(methodToAccessSharedSettingsAsync));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            var result = default(TResult);

            try
            {
                result = await methodToAccessSharedSettingsAsync(inParameter).ConfigureAwait(false);
                return result;
            }
            catch (MigrationsException)
            {
                HandleDatabaseVersionError(handler);
                return result;
            }
            catch (InvalidOperationException)
            {
                HandleDatabaseAccessError(handler);
                return result;
            }
            catch (Exception exception)
            {
                HandleGeneralDatabaseError(handler);

                if (exception.IsCritical())
                {
                    throw;
                }

                return result;
            }
        }

        /// <summary>
        /// Unlike the overloads above, it returns the awaited value directly; the result variable
        /// is only used on the failure paths.
        /// </summary>
        public static async Task<TResult> TryAccessDatabaseAsync<T1, T2, TResult>(Func<T1, T2, Task<TResult>> methodToAccessSharedSettingsAsync,
            T1 inParameter, T2 inParameter2, Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettingsAsync, nameof(methodToAccessSharedSettingsAsync));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            var result = default(TResult);

            try
            {
                return await methodToAccessSharedSettingsAsync(inParameter, inParameter2).ConfigureAwait(false);
            }
            catch (MigrationsException)
            {
                HandleDatabaseVersionError(handler);
                return result;
            }
            catch (InvalidOperationException)
            {
                HandleDatabaseAccessError(handler);
                return result;
            }
            catch (Exception exception)
            {
                HandleGeneralDatabaseError(handler);

                if (exception.IsCritical())
                {
                    throw;
                }

                return result;
            }
        }

        /// <summary>
        /// Same pattern with three arguments; every failure returns default(TResult) after the
        /// callback runs.
        /// </summary>
        public static async Task<TResult> TryAccessDatabaseAsync<T1, T2, T3, TResult>(Func<T1, T2, T3, Task<TResult>> methodToAccessSharedSettingsAsync,
            T1 inParameter, T2 inParameter2, T3 inParameter3, Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettingsAsync, nameof(methodToAccessSharedSettingsAsync));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            var result = default(TResult);

            try
            {
                return await methodToAccessSharedSettingsAsync(inParameter, inParameter2, inParameter3).ConfigureAwait(false);
            }
            catch (MigrationsException)
            {
                HandleDatabaseVersionError(handler);
                return result;
            }
            catch (InvalidOperationException)
            {
                HandleDatabaseAccessError(handler);
                return result;
            }
            catch (Exception exception)
            {
                HandleGeneralDatabaseError(handler);

                if (exception.IsCritical())
                {
                    throw;
                }

                return result;
            }
        }

        /// <summary>
        /// Wraps the delegate so it returns true and reuses the generic overload. The bool is
        /// dropped, so the returned task shows completion only and not success.
        /// </summary>
        public static Task TryAccessDatabaseAsync(Func<Task> methodToAccessSharedSettingsAsync,
            Action<SettingsAccessHandler> handler)
        {
            MELRERO.Core.Argument.NotNull(methodToAccessSharedSettingsAsync, nameof(methodToAccessSharedSettingsAsync));
            MELRERO.Core.Argument.NotNull(handler, nameof(handler));

            return TryAccessDatabaseAsync<bool>(async () =>
            {
                await methodToAccessSharedSettingsAsync().ConfigureAwait(false);
                return true;
            }, handler);
        }

        /// <summary>
        /// All three factories share one title and differ only in the message taken from the
        /// matching SettingsAccessError.
        /// </summary>
        private static SettingsAccessHandler CreateDatabaseNotFoundError()
        {
            var errorName = Resources.TitleSettingsAccessError;
            var errorMessage = SettingsAccessError.DatabaseNotFound.ToLocalizedString();
            return new SettingsAccessHandler(errorMessage, errorName);
        }

        private static SettingsAccessHandler CreateDatabaseSchemaVersionError()
        {
            var errorName = Resources.TitleSettingsAccessError;
            var errorMessage = SettingsAccessError.DatabaseVersionError.ToLocalizedString();
            return new SettingsAccessHandler(errorMessage, errorName);
        }

        private static SettingsAccessHandler CreateGeneralDatabaseError()
        {
            var errorName = Resources.TitleSettingsAccessError;
            var errorMessage = SettingsAccessError.DatabaseGeneralError.ToLocalizedString();
            return new SettingsAccessHandler(errorMessage, errorName);
        }

        /// <summary>
        /// InvalidOperationException from a database call is reported with the database-not-found
        /// message.
        /// </summary>
        private static void HandleDatabaseAccessError(Action<SettingsAccessHandler> handler)
        {
            var settingsErrorMessage = CreateDatabaseNotFoundError();
            // The null-conditional call allows a null handler, which the public entry points
            // already reject.
            handler?.Invoke(settingsErrorMessage);
        }

        private static void HandleDatabaseVersionError(Action<SettingsAccessHandler> handler)
        {
            var settingsErrorMessage = CreateDatabaseSchemaVersionError();
            handler?.Invoke(settingsErrorMessage);
        }

        private static void HandleGeneralDatabaseError(Action<SettingsAccessHandler> handler)
        {
            var settingsErrorMessage = CreateGeneralDatabaseError();
            handler?.Invoke(settingsErrorMessage);
        }
    }
}
