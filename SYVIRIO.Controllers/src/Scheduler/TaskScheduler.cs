/*
 * Creates, checks and deletes hidden Windows Task Scheduler tasks that run a publisher executable,
 * using the TaskSchedulerWrapper types. ScheduleRecurringTask sets up a run-as account when needed
 * and builds the command line and description. It passes them to ScheduleTask, which fills in the
 * publisher executable and the branded folder and calls CreateTask. CreateTask builds the task
 * definition, adds one trigger per Schedule through AddTrigger, deletes any task of the same name
 * and registers the new one. Deletion and lookup open their own TaskService and dispose the folder
 * objects they get. Helpers also start processes under other credentials and test for the batch
 * logon right.
 */
namespace SYVIRIO.Controllers.Scheduler {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Principal;
    using System.Text;
    using MELRERO.Core;
    using MELRERO.Core.Security;
    using MELRERO.Core.Win32;
    using SYVIRIO.Branding;
    using SYVIRIO.Controllers.TaskSchedulerWrapper;
    using SYVIRIO.Controllers.Wmi;
    using static Properties.Resources;
    using Timer = System.Threading.Timer;

    /// <summary>
    ///     Contains functions for use testing and setting up scheduled tasks.
    /// </summary>
    public static class TaskScheduler {
        /// <summary>
        /// Root-relative scheduler folder made of the branded company and product segments, each
        /// preceded by a backslash; every task this class creates through ScheduleTask lands here.
        /// </summary>
        public static readonly string FolderPath = $@"\{Branded.CompanyFolderName}\{Branded.ProductFolderName}";

        /// <summary>
        /// Default recurring task name, suffixed with the qualified user name so each user gets a
        /// distinct default name in the shared folder.
        /// </summary>
        public static readonly string RecurringTaskName =
            $@"{Branded.RecurringTaskName}.{PropertiesController.QualifiedUserName}";

        /// <summary>
        /// Sets a three-day ExecutionTimeLimit on whatever trigger is passed in. AddTrigger calls
        /// it only for run-now, run-once and weekday triggers, not for boot or monthly ones.
        /// </summary>
        public static void ApplyWindows2012Fix(Trigger trigger) {
            Argument.NotNull(trigger, nameof(trigger));
            // TaskDefinition.ExecutionTimeLimit has the same behavior on Windows 2012+ as DeleteExpiredTaskAfter
            // But existing Windows scheduled tasks wrongly use ExecutionTimeLimit instead of DeleteExpiredTaskAfter
            // Need to retain ExecutionTimeLimit for already created triggers.
            trigger.ExecutionTimeLimit = TimeSpan.FromDays(3);
        }

        /// <summary>
        /// Single-schedule overload with logging turned on; wraps the schedule in a one-element
        /// array for the array overload.
        /// </summary>
        public static bool CreateTask(
            Schedule schedule,
            Credential credential,
            string description,
            string action,
            string arguments,
            string folderPath,
            string taskName) =>
            CreateTask(new[] {schedule}, credential, description, action, arguments, folderPath, taskName, true);

        /// <summary>
        /// Single-schedule overload that lets the caller turn off the scheduled and replaced log
        /// entries.
        /// </summary>
        public static bool CreateTask(
            Schedule schedule,
            Credential credential,
            string description,
            string action,
            string arguments,
            string folderPath,
            string taskName,
            bool logging) =>
            CreateTask(new[] {schedule}, credential, description, action, arguments, folderPath, taskName, logging);

        // ReSharper disable once TooManyArguments
        public static void CreateTask(
            Schedule[] schedules,
            Credential credential,
            string description,
            string action,
            string arguments,
            string folderPath,
            string taskName) =>
            CreateTask(schedules, credential, description, action, arguments, folderPath, taskName, true);

        // ReSharper disable once TooManyArguments
        public static bool CreateTask(
            Schedule[] schedules,
            Credential credential,
            string description,
            string action,
            string arguments,
            string folderPath,
            string taskName,
            bool logging) {
            // schedules may be empty, which registers a task with no triggers; a null element
            // would fail inside AddTrigger when it reads IntervalType.
            Argument.NotNull(schedules, nameof(schedules));
            Argument.NotNullOrEmpty(action, nameof(action));

            // Wraps an unquoted path in double quotes so a path with spaces stays one executable
            // path. For example, C:\Program Files\p.exe becomes "C:\Program Files\p.exe". A value
            // that already starts with a quote is left as it is.
            if (!action.StartsWith("\"", StringComparison.Ordinal))
                action = string.Format(CultureInfo.CurrentCulture, "\"{0}\"", action);

            try {
                // The service, definition and action are all disposable wrapper objects; the
                // nested usings release them even when registration throws.
                using (var taskService = new TaskService())
                using (var task = taskService.NewTask())
                using (var execAction = task.Actions.Create<ExecAction>()) {
                    execAction.Path = action;
                    execAction.Arguments = arguments;
                    task.RegistrationInfo.Description = description;
                    task.RegistrationInfo.Author = PropertiesController.QualifiedUserName;
                    task.RegistrationInfo.Date = DateTime.UtcNow;
                    // Hidden keeps the task out of the default Task Scheduler view.
                    task.Settings.Hidden = true;

                    // Triggers must be added before registration, because CreateTriggers also
                    // decides DeleteExpiredTaskAfter from the finished trigger list.
                    CreateTriggers(task, schedules);
                    using (TaskFolder folder = taskService.GetOrCreateFolder(folderPath).Folder) {
                        // Any task with the same name is removed first, so registering again
                        // replaces the old task instead of colliding with it. The folder is
                        // created if missing.
                        folder.DeleteTaskIfExists(taskName, logging);
                        // The registered task object is only needed to confirm success, so the
                        // empty using disposes it right away.
                        using (folder.RegisterTaskDefinition(taskName, task, credential)) { }
                    }
                }

                // Written only after registration returned without throwing.
                if (logging) Logging.WriteLog(TaskScheduled_2, taskName, description);

                return true;
            } catch (COMException exception) {
                Logging.WriteLog(
                    ExceptionMessage_3,
                    Properties.Resources.TaskScheduler,
                    Dash,
                    exception.Message);
                // When the COM message carries this specific error code, a second log entry
                // suggesting a policy cause is written before returning false.
                if (exception.Message.Contains("0x80070520")) Logging.WriteLog(PossiblePolicyError);

                return false;
            } catch (Win32Exception exception) {
                Logging.WriteLog(
                    ExceptionMessage_3,
                    Properties.Resources.TaskScheduler,
                    Dash,
                    exception.Message);
                return false;
            } catch (UnauthorizedAccessException exception) {
                // Access-denied failures get their own message resource. Other exception types are
                // not caught here and reach the caller.
                Logging.WriteLog(
                    ScheduleTaskUnauthorizedAccessMessage,
                    Properties.Resources.TaskScheduler,
                    Dash,
                    exception.Message);
                return false;
            }
        }

        public static void DeleteRecurringTask(string taskName) {
            // Only null selects the default recurring name; an empty string is passed on as is.
            string newTaskName = taskName ?? RecurringTaskName;
            DeleteTaskHierarchy(FolderPath, newTaskName, false);
        }

        // Needed because not all packages have their corresponding publish and package tasks in a task hierarchy
        // that can be deleted recursively
        public static void DeleteTaskByName(string taskName) => DeleteTaskByName(taskName, true);

        /// <summary>
        /// Looks only in FolderPath and leaves the folder in place even when it becomes empty.
        /// </summary>
        public static void DeleteTaskByName(string taskName, bool logging) {
            DeleteTaskHierarchy(FolderPath, taskName, false, logging);
        }

        /// <summary>
        ///     Generate string formatted for Console /create command.
        /// </summary>
        /// <returns>String formatted for console /create command</returns>
        public static string GetScheduleCreationArgumentsFromTask(
            ScheduledTask task,
            bool isDifferentAccount,
            string sccmServerName) {
            // The returned string is the argument list for the publisher executable that
            // ScheduleTask registers.
            Argument.NotNull(task, nameof(task));
            Argument.NotNull(sccmServerName, nameof(sccmServerName));

            var arguments = new StringBuilder();
            arguments.AppendFormat(CultureInfo.CurrentCulture, "-sccmserver \"{0}\"", sccmServerName);
            arguments.AppendFormat(CultureInfo.CurrentCulture, " -task \"{0}\"", task.TaskName);
            // -update, -filter and the optional -SUG are added only when the task publishes and
            // has a filter. Trace: server srv, task T1, Publish with filter f, Synchronize set,
            // same account gives -sccmserver "srv" -task "T1" -update -filter "f" -sync -owner
            // "<current user>".
            if (task.Publish && task.Filter != null) {
                arguments.Append(" -update");
                arguments.AppendFormat(CultureInfo.CurrentCulture, " -filter \"{0}\"", task.Filter);
                if (!string.IsNullOrEmpty(task.SoftwareUpdateGroup))
                    arguments.Append(string.Format(
                        CultureInfo.InvariantCulture,
                        " -SUG \"{0}\"",
                        task.SoftwareUpdateGroup));
            }

            if (task.RunDisconnected) arguments.Append(" -offline");

            if (task.PublishRevisions) arguments.Append(" -revisions");

            if (task.Synchronize) arguments.Append(" -sync");

            if (task.PublishMetadataOnly) arguments.Append(" -metadataOnly");

            // When the task runs under a different account, AccountSetup supplies an extra
            // argument so the run records on whose behalf it acts.
            if (isDifferentAccount) arguments.Append(AccountSetup.BuildOnBehalfOfArgument());

            arguments.AppendFormat(
                CultureInfo.CurrentCulture,
                " -owner \"{0}\"",
                PropertiesController.FullCurrentUserName);

            return arguments.ToString();
        }

        public static bool HasLogOnAsBatchJobPrivileges(Credential credential) {
            Argument.NotNull(credential, nameof(credential));

            // An account name WindowsAccount cannot parse counts as lacking the privilege, and no
            // logon is attempted.
            if (!WindowsAccount.TryParse(credential.UserName, out WindowsAccount windowsAccount)) return false;

            using SecureString credentialPassword = credential.Password.FromSecureData();

            // A batch logon succeeds only when the account holds the log on as batch job right, so
            // success here means true.
            try {
                using (WindowsIdentityExtensions.LogOnUser(
                    windowsAccount.UserName,
                    windowsAccount.Domain,
                    credentialPassword,
                    LogOnType.LOGON32_LOGON_BATCH)) { }
            } catch (Win32Exception) {
                // After the batch logon fails, a new-credentials logon is tried; if it succeeds
                // the method returns false. If this logon also throws, the Win32Exception reaches
                // the caller instead of a result.
                using (WindowsIdentityExtensions.LogOnUser(
                    windowsAccount.UserName,
                    windowsAccount.Domain,
                    credentialPassword,
                    LogOnType.LOGON32_LOGON_NEW_CREDENTIALS)) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Unlike DeleteRecurringTask, both null and empty select the default recurring name.
        /// </summary>
        public static bool IsRecurringTaskScheduled(string taskName) =>
            string.IsNullOrEmpty(taskName)
                ? IsNamedTaskScheduled(FolderPath, RecurringTaskName)
                : IsNamedTaskScheduled(FolderPath, taskName);

        public static string NewTaskName() {
            // Yields T followed by 17 digits, from four-digit year to milliseconds, in UTC, so
            // names sort in creation order.
            DateTime timestamp = DateTime.UtcNow;
            return $"T{timestamp.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture)}";
        }

        public static void ScheduleRecurringTask(
            ScheduledTask task,
            RunAsCredentials runAsCredentials,
            StringBuilder errors,
            ISccmConnection sccmConnection) {
            Argument.NotNull(task, nameof(task));
            Argument.NotNull(runAsCredentials, nameof(runAsCredentials));
            Argument.NotNull(errors, nameof(errors));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent();
            // A case-insensitive name match with the current Windows identity means no account
            // setup is needed and no on-behalf-of argument is added.
            bool isDifferentAccount = !string.Equals(
                runAsCredentials.RunAsCredential.UserName,
                currentIdentity.Name,
                StringComparison.OrdinalIgnoreCase);
            if (isDifferentAccount) {
                // On any result other than Success the message goes to both the log and errors,
                // and nothing is scheduled.
                SetupRunAsResult setupResult = AccountSetup.SetupRunAsAccount(runAsCredentials);
                Logging.WriteLog(AccountSetup.ResultMessage(setupResult));
                if (setupResult != SetupRunAsResult.Success) {
                    errors.Append(AccountSetup.ResultMessage(setupResult));
                    return;
                }
            }

            string arguments = GetScheduleCreationArgumentsFromTask(task, isDifferentAccount, sccmConnection.ServerName);
            // Four parts are joined with single spaces whether empty or not. With only Synchronize
            // set, the result is three spaces followed by the Synchronize text.
            var description = string.Format(
                CultureInfo.CurrentCulture,
                "{0} {1} {2} {3}",
                task.Publish ? DownloadLatestCatalogs : string.Empty,
                task.Publish ? string.Format(CultureInfo.CurrentCulture, AutoPublishUsingFilter_1, task.Filter)
                    : string.Empty,
                task.PublishRevisions ? PublishRevisions : string.Empty,
                task.Synchronize ? Synchronize : string.Empty);
            // A user description, when present, is put in front and separated by " *** " from the
            // generated text.
            string detailedDescription = string.IsNullOrWhiteSpace(task.UserDescription)
                ? description
                : string.Format(CultureInfo.CurrentCulture, "{0} *** {1}", task.UserDescription, description);

            // Failure is reported through errors rather than an exception, so callers must check
            // the builder after the call.
            if (!ScheduleTask(task.Schedule, runAsCredentials.RunAsCredential, detailedDescription, arguments,
                task.TaskName)) {
                errors.Append(FailedToScheduleTask);
                return;
            }

            Logging.WriteLog(RecurringJobScheduled);
        }

        public static bool ScheduleTask(
            Schedule schedule,
            Credential credential,
            string description,
            string arguments,
            string taskName) =>
            ScheduleTask(schedule, credential, description, arguments, taskName, true);

        public static bool ScheduleTask(
            Schedule schedule,
            Credential credential,
            string description,
            string arguments,
            string taskName,
            bool logging) {
            Argument.NotNull(schedule, nameof(schedule));
            Argument.NotNull(credential, nameof(credential));
            Argument.NotNullOrEmpty(taskName, nameof(taskName));

            // Fixes the executable to the publisher path and the folder to FolderPath, so only the
            // schedule, account, text and name vary.
            return CreateTask(
                schedule,
                credential,
                description,
                PropertiesController.PublisherExecutablePath,
                arguments,
                FolderPath,
                taskName,
                logging);
        }

        /// <summary>
        ///     Not all of the commands that can be run from the console, such as /offline,
        ///     require the publisher to have valid credentials in order to run, so it is
        ///     OK to run it under the same account as the current process.
        /// </summary>
        public static void StartProcess(string fileName, string arguments) {
            // Runs under the current process account; any exception from Process.Start reaches the
            // caller.
            Process.Start(CreateProcessStartInfo(fileName, arguments));
        }

        /// <summary>
        /// Returns false, after logging, for any non-critical failure, including an unparsable user
        /// name or a failed start.
        /// </summary>
        public static bool StartProcess(string fileName, string arguments, Credential runAsCredential) {
            Argument.NotNull(runAsCredential, nameof(runAsCredential));

            try {
                ProcessStartInfo processStartInfo = CreateProcessStartInfo(fileName, arguments);

                // Parse is used here, unlike the TryParse in HasLogOnAsBatchJobPrivileges; its
                // failure lands in the catch below.
                WindowsAccount windowsAccount = WindowsAccount.Parse(runAsCredential.UserName);
                processStartInfo.Domain = windowsAccount.Domain;
                processStartInfo.UserName = windowsAccount.UserName;
                // Setting UserName and Password works only because CreateProcessStartInfo sets
                // UseShellExecute to false.
                processStartInfo.Password = runAsCredential.Password.FromSecureData();

                using Process process = Process.Start(processStartInfo);
                return process != null;
            } catch (Exception exception) {
                // Critical exceptions, as IsCritical judges them, are rethrown instead of being
                // logged and turned into false.
                if (exception.IsCritical()) throw;
                Logging.WriteLog(
                    ExceptionMessage_3,
                    Properties.Resources.TaskScheduler,
                    Dash,
                    exception.Message);
                return false;
            }
        }

        internal static void AddTrigger(TaskDefinition taskDefinition, Schedule schedule) {
            // Each case creates one trigger on the definition; the using disposes only the
            // wrapper, and the trigger stays in the definition's collection.
            switch (schedule.IntervalType) {
                case IntervalType.OnEveryReboot: {
                    using var trigger = taskDefinition.Triggers.Create<BootTrigger>();
                    // Delay and repetition are set only when given. Without an end boundary the
                    // trigger stays open-ended.
                    if (schedule.Delay.HasValue) trigger.Delay = schedule.Delay.Value;

                    if (schedule.Interval.HasValue) trigger.Repetition.Interval = schedule.Interval.Value;

                    if (schedule.EndBoundary.HasValue)
                        trigger.EndBoundary = schedule.EndBoundary.Value;
                    else
                        trigger.EndBoundary = null;
                    break;
                }
                // This guarded case must stay ahead of the plain None case, which would otherwise
                // take run-now schedules as well.
                case IntervalType.None when schedule.IsRunNow: {
                    using var trigger = taskDefinition.Triggers.Create<RegistrationTrigger>();
                    // A registration trigger fires when the task is registered. Without an
                    // explicit end, its end is one minute after start, which makes CreateTriggers
                    // enable expired-task deletion.
                    trigger.StartBoundary = DateTime.UtcNow;
                    if (schedule.Interval.HasValue) trigger.Repetition.Interval = schedule.Interval.Value;

                    if (schedule.EndBoundary.HasValue)
                        trigger.EndBoundary = schedule.EndBoundary.Value;
                    else
                        trigger.EndBoundary = trigger.StartBoundary.AddMinutes(1);

                    ApplyWindows2012Fix(trigger);
                    break;
                }
                // Run-once schedules need a StartBoundary or TimeOfDay, otherwise
                // SetRunOnceTriggerBoundaries throws.
                case IntervalType.None: {
                    using var trigger = taskDefinition.Triggers.Create<TimeTrigger>();
                    SetRunOnceTriggerBoundaries(trigger, schedule);
                    ApplyWindows2012Fix(trigger);
                    break;
                }
                // Days of the week are handled by a weekly trigger; the cast expects Schedule's
                // flag values to match the wrapper's DaysOfWeek flags.
                case IntervalType.DailyOnSpecifiedDays: {
                    using var trigger = taskDefinition.Triggers.Create<WeeklyTrigger>();
                    // The time of day is added to local midnight before conversion to UTC, so
                    // 02:00 means 02:00 local time today.
                    trigger.StartBoundary =
                        (DateTime.Today + (schedule.TimeOfDay ?? TimeSpan.Zero)).ToUniversalTime();
                    trigger.DaysOfWeek = (TaskSchedulerWrapper.DaysOfWeek) schedule.DaysOfWeek;
                    trigger.EndBoundary = null;

                    ApplyWindows2012Fix(trigger);
                    break;
                }
                case IntervalType.MonthlyOnSpecificDaysOfMonth: {
                    using var trigger = taskDefinition.Triggers.Create<MonthlyTrigger>();
                    // Here local midnight is converted to UTC first and the time of day is added
                    // afterwards. At UTC+2 with TimeOfDay 02:00, 22:00 UTC of the previous day
                    // plus two hours gives 00:00 UTC.
                    if (!schedule.StartBoundary.HasValue)
                        trigger.StartBoundary = DateTime.Today.ToUniversalTime() +
                                                (schedule.TimeOfDay ?? TimeSpan.Zero);
                    else
                        trigger.StartBoundary = schedule.StartBoundary.Value;
                    trigger.DaysOfMonth = (DaysOfMonth) schedule.DaysOfMonth;
                    trigger.EndBoundary = null;
                    break;
                }
                // Relative days, such as a weekday in chosen weeks, repeat in every month because
                // MonthsOfYear is set to All.
                case IntervalType.MonthlyOnRelativeDaysOfMonth: {
                    using var trigger = taskDefinition.Triggers.Create<MonthlyDaysOfWeekTrigger>();
                    trigger.StartBoundary = DateTime.Today.ToUniversalTime() +
                                            (schedule.TimeOfDay ?? TimeSpan.Zero);
                    trigger.DaysOfWeek = (TaskSchedulerWrapper.DaysOfWeek) schedule.DaysOfWeek;
                    trigger.MonthsOfYear = MonthsOfYear.All;
                    trigger.WeeksOfMonth = (TaskSchedulerWrapper.WeeksOfMonth) schedule.WeeksOfMonth;
                    trigger.EndBoundary = null;
                    break;
                }
                // Any other interval type, including combinations not listed above, aborts the
                // whole CreateTask call before any folder is touched.
                default:
                    throw new ArgumentException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "Task '{0}' has unexpected interval type '{1}'.",
                            taskDefinition.RegistrationInfo.Description,
                            schedule.IntervalType));
            }
        }

        /// <summary>
        /// No window is created and the shell is bypassed, which is needed for running the process
        /// under other credentials.
        /// </summary>
        private static ProcessStartInfo CreateProcessStartInfo(string fileName, string arguments) =>
            new ProcessStartInfo(fileName, arguments) {CreateNoWindow = true, UseShellExecute = false};

        private static void CreateTriggers(TaskDefinition taskDefinition, Schedule[] schedules) {
            // Triggers are added in array order.
            foreach (Schedule schedule in schedules) AddTrigger(taskDefinition, schedule);

            // If at least one trigger has an end boundary, the task is set to be deleted one day
            // after it expires. Open-ended boot, weekly and monthly triggers do not enable this on
            // their own.
            foreach (Trigger trigger in taskDefinition.Triggers)
                if (trigger.EndBoundary.HasValue)
                    taskDefinition.Settings.DeleteExpiredTaskAfter = TimeSpan.FromDays(1);
        }

        private static void DeleteTaskHierarchy(string path, string name, bool removePath) {
            DeleteTaskHierarchy(path, name, removePath, true);
        }

        /// <summary>
        /// Does nothing when the folder is missing. When removePath is set, the folder is removed
        /// afterwards if it holds nothing else.
        /// </summary>
        private static void DeleteTaskHierarchy(string path, string name, bool removePath, bool logging) {
            using var taskService = new TaskService();
            TaskFolder folder = null;
            TaskFolderCollection subFolders = null;
            // TryGetFolder hands back the folder and its subfolder collection; both are released
            // in finally, even when the delete throws.
            try {
                (bool exists, subFolders, folder) = taskService.TryGetFolder(path);
                if (exists) {
                    folder.DeleteTaskIfExists(name, logging);
                    if (removePath) taskService.DeletePathIfEmpty(path);
                }
            } finally {
                folder?.Dispose();
                subFolders?.Dispose();
            }
        }

        /// <summary>
        /// Returns false when the folder is missing or null, without creating it, unlike
        /// CreateTask.
        /// </summary>
        private static bool IsNamedTaskScheduled(string folderPath, string taskName) {
            using var taskService = new TaskService();
            TaskFolder folder = null;
            TaskFolderCollection subFolders = null;
            try {
                (bool exists, subFolders, folder) = taskService.TryGetFolder(folderPath);
                if (!exists) return false;

                return folder != null && folder.ContainsTask(taskName);
            } finally {
                folder?.Dispose();
                subFolders?.Dispose();
            }
        }

        /// <summary>
        /// Sets a one-day window for a single run: start from StartBoundary if given, otherwise
        /// from today's TimeOfDay.
        /// </summary>
        private static void SetRunOnceTriggerBoundaries(TimeTrigger trigger, Schedule schedule) {
            DateTime startBoundary;
            // An explicit start is converted to UTC and used as is, even if it is already in the
            // past.
            if (schedule.StartBoundary.HasValue)
                startBoundary = schedule.StartBoundary.Value.ToUniversalTime();
            else if (schedule.TimeOfDay.HasValue) {
                startBoundary = DateTime.Today.Add(schedule.TimeOfDay.Value).ToUniversalTime();
                // A time already passed today moves to tomorrow. At 15:00 with TimeOfDay 09:00,
                // the start becomes 09:00 tomorrow.
                if (startBoundary < DateTime.UtcNow) startBoundary = startBoundary.AddDays(1);
            } else {
                // Without a start or a time of day there is nothing to anchor the single run to.
                throw new ArgumentException(InvalidIntervalParameters);
            }

            trigger.StartBoundary = startBoundary;
            // The end one day after start gives the trigger an end boundary, so CreateTriggers
            // will also enable expired-task deletion.
            trigger.EndBoundary = trigger.StartBoundary.AddDays(1);
        }
    }
}
