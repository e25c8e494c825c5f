namespace SYVIRIO.Controllers.AutomationScheduler
{
    using System;
    using System.Globalization;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using MELRERO.Core;
    using SYVIRIO.Controllers.Scheduler;
    using SYVIRIO.Controllers.TaskSchedulerWrapper;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.Wmi;

    using static MELRERO.Core.Argument;

    /// <summary>Handles scheduling of automation tasks for CVE publishing, recommended products, and custom jobs.</summary>
    public sealed class AutomationTaskScheduler
    {
        /// <summary>
        /// The argument guard is an extension method, which a static import does not bring in as a plain call.
        /// </summary>
        private static void NotNull<T>(T value, string paramName) => value.NotNull(paramName);

        private readonly RunAsCredentials _runAsCredentials;
        private readonly ISccmConnection _sccmConnection;

        /// <summary>Initializes a new instance of the <see cref="AutomationTaskScheduler"/> class.</summary>
        /// <param name="sccmConnection">The SCCM connection.</param>
        /// <param name="runAsCredentials">The credential set used to execute tasks.</param>
        public AutomationTaskScheduler(ISccmConnection sccmConnection, RunAsCredentials runAsCredentials)
        {
            _sccmConnection = sccmConnection;
            _runAsCredentials = runAsCredentials;
        }

        /// <summary>
        /// Serializes all task settings into a command-line argument string acceptable to automation executables.
        /// </summary>
        /// <param name="task">The scheduled task metadata.</param>
        /// <param name="isDifferentAccount">Indicates whether the task runs under a different account.</param>
        /// <param name="optionalArguments">Optional arguments to include in the serialized string.</param>
        /// <param name="taskType">The task type to serialize.</param>
        /// <returns>The formatted argument string.</returns>
        public string GetTaskArguments(ScheduledTask task, bool isDifferentAccount, OptionalArguments optionalArguments, TaskType taskType)
        {
            NotNull(task, nameof(task));
            NotNull(optionalArguments, nameof(optionalArguments));

            if (string.IsNullOrEmpty(task.Filter) && taskType == TaskType.Custom)
            {
                throw new ArgumentException(Properties.Resources.FilterCantBeNullIfPublishByFilterTask);
            }

            var allArguments = new StringBuilder();
            if (taskType == TaskType.UpdateImportedApplications)
            {
                allArguments.Append(" -updateApplications");
                // Imported-application updates use a separate argument set and return early. They
                // get no -task, -owner or on-behalf-of arguments.
                allArguments.AppendFormat(CultureInfo.CurrentCulture, " -sccmserver \"{0}\"", EscapeArgument(_sccmConnection.ServerName));
                if (task.UseIntune)
                {
                    allArguments.Append(" -useIntune");
                }

                if (task.UseSccm)
                {
                    allArguments.Append(" -useSccm");
                }

                // The task type is passed as its numeric value, so the enum values must stay
                // stable for the executable that parses them.
                allArguments.AppendFormat(CultureInfo.CurrentCulture, " -tasktype \"{0}\"", (int)taskType);
                return allArguments.ToString();
            }

            // The first argument has no leading space, unlike the early-return branch, which
            // starts with " -updateApplications".
            allArguments.AppendFormat(CultureInfo.CurrentCulture, "-sccmserver \"{0}\"", EscapeArgument(_sccmConnection.ServerName));
            allArguments.AppendFormat(CultureInfo.CurrentCulture, " -task \"{0}\"", EscapeArgument(task.TaskName));
            allArguments.AppendFormat(CultureInfo.CurrentCulture, " -tasktype \"{0}\"", (int)taskType);

            if (taskType == TaskType.Cve)
            {
                // CveSourcePath is read as a folder by CveControllerFactory, which enumerates
                // every file in it.
                allArguments.AppendFormat(CultureInfo.CurrentCulture, " -cve \"{0}\"", EscapeArgument(task.CveSourcePath));
            }

            if (task.UseRecommendedProductsFilter)
            {
                allArguments.Append(" -recommendedProducts");
            }

            // Both branches emit -update. -filter is added only when a filter is present, and
            // -SUGADDALL only follows a -SUG value.
            if (!string.IsNullOrEmpty(task.Filter))
            {
                allArguments.Append(" -update");
                allArguments.AppendFormat(CultureInfo.CurrentCulture, " -filter \"{0}\"", EscapeArgument(task.Filter));

                if (!string.IsNullOrEmpty(task.SoftwareUpdateGroup))
                {
                    allArguments.Append(string.Format(CultureInfo.InvariantCulture, " -SUG \"{0}\"", EscapeArgument(task.SoftwareUpdateGroup)));
                    if (task.AddAllSelectedToSoftwareUpdateGroup)
                    {
                        allArguments.Append(" -SUGADDALL");
                    }
                }
            }
            else
            {
                allArguments.Append(" -update");
                if (!string.IsNullOrEmpty(task.SoftwareUpdateGroup))
                {
                    allArguments.Append(string.Format(CultureInfo.InvariantCulture, " -SUG \"{0}\"", EscapeArgument(task.SoftwareUpdateGroup)));
                    if (task.AddAllSelectedToSoftwareUpdateGroup)
                    {
                        allArguments.Append(" -SUGADDALL");
                    }
                }
            }

            // ToFormattedArguments must return its text with its own leading separator, because it
            // is appended directly.
            allArguments.Append(optionalArguments.ToFormattedArguments());
            if (isDifferentAccount)
            {
                allArguments.Append(AccountSetup.BuildOnBehalfOfArgument());
            }

            // The owner is always the interactive user, even when the job runs under a different
            // account.
            allArguments.AppendFormat(CultureInfo.CurrentCulture, " -owner \"{0}\"", EscapeArgument(PropertiesController.FullCurrentUserName));

            return allArguments.ToString();
        }

        /// <summary>Compares the latest stored definition for the task against the provided instance.</summary>
        /// <param name="task">The task to evaluate.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>A <see cref="TaskComparison"/> describing whether the task definitions match.</returns>
        public static async Task<TaskComparison> TryCompareToLatestAsync(ScheduledTask task, CancellationToken cancellationToken)
        {
            NotNull(task, nameof(task));

            try
            {
                // ConfigureAwait(true) resumes on the captured context, which the UI callers
                // appear to rely on.
                return await ScheduledTaskController.CompareToLatestAsync(task, cancellationToken).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Logging.WriteExceptionAndInnerExceptions(ex);

                // Recoverable failures are logged and turned into Unknown. Any other exception is
                // logged and then rethrown.
                if (!ex.IsRecoverable())
                {
                    throw;
                }

                return TaskComparison.Unknown;
            }
        }

        /// <summary>Deletes a scheduled task.</summary>
        /// <param name="task">The task to delete.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns><see langword="true"/> when deletion succeeded; otherwise, <see langword="false"/>.</returns>
        public static async Task<bool> TryDeleteTaskAsync(ScheduledTask task, CancellationToken cancellationToken)
        {
            try
            {
                await ScheduledTaskController.DeleteTaskAsync(task, cancellationToken).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Logging.WriteExceptionAndInnerExceptions(ex);

                // Recoverable failures report false; other exceptions still propagate after being
                // logged.
                if (!ex.IsRecoverable())
                {
                    throw;
                }

                return false;
            }

            return true;
        }

        /// <summary>Saves the metadata of a scheduled task.</summary>
        /// <param name="task">The task to persist.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns><see langword="true"/> when the task was written successfully.</returns>
        public static async Task<bool> TrySaveTaskAsync(ScheduledTask task, CancellationToken cancellationToken)
        {
            NotNull(task, nameof(task));

            try
            {
                await ScheduledTaskController.SaveTaskMetadataAsync(task, cancellationToken).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Logging.WriteExceptionAndInnerExceptions(ex);

                if (!ex.IsRecoverable())
                {
                    throw;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Attempts to schedule an automation task, configuring the run-as account when required.
        /// </summary>
        /// <param name="task">The task to schedule.</param>
        /// <param name="optionalArguments">Optional arguments to include when the task executes.</param>
        /// <param name="taskType">The type of automation to be invoked.</param>
        /// <returns><see langword="true"/> when the scheduler accepted the job; otherwise, <see langword="false"/>.</returns>
        public bool TryScheduleTask(ScheduledTask task, OptionalArguments optionalArguments, TaskType taskType)
        {
            NotNull(task, nameof(task));

            // The comparison ignores case and needs the same name format on both sides. A
            // domain-qualified name against a bare name counts as a different account.
            bool isDifferentAccount = !string.Equals(_runAsCredentials.RunAsCredential.UserName, WindowsIdentity.GetCurrent().Name, StringComparison.OrdinalIgnoreCase);

            if (isDifferentAccount)
            {
                SetupRunAsResult setupResult = AccountSetup.SetupRunAsAccount(_runAsCredentials);
                // On failure the result message is logged twice, once here and once in the branch
                // below.
                Logging.WriteLog(AccountSetup.ResultMessage(setupResult));

                if (setupResult != SetupRunAsResult.Success)
                {
                    Logging.WriteLog(AccountSetup.ResultMessage(setupResult));
                    return false;
                }
            }

            // TaskType is set on the caller's object before scheduling, so it stays changed even
            // if scheduling later fails.
            task.TaskType = taskType;
            string taskArguments = GetTaskArguments(task, isDifferentAccount, optionalArguments, taskType);

            if (!Scheduler.TaskScheduler.ScheduleTask(task.Schedule, _runAsCredentials.RunAsCredential, task.UserDescription, taskArguments, task.TaskName))
            {
                Logging.WriteLog(Properties.Resources.FailedToScheduleTask);
                return false;
            }

            Logging.WriteLog(Properties.Resources.RecurringJobScheduled);

            return true;
        }

        /// <summary>
        /// Applies Windows command-line quoting rules for text placed inside double quotes.
        /// Backslashes count as literal except directly before a quote or at the end. For example,
        /// a\" becomes a\\\" (2*1+1 backslashes, then the quote), and a trailing c:\dir\ becomes
        /// c:\dir\\ so the closing quote is not escaped.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Null and empty are returned unchanged, so an empty value produces "" on the
                // command line.
                return value;
            }

            var result = new StringBuilder();
            int backslashes = 0;
            foreach (char character in value)
            {
                if (character == '\\')
                {
                    backslashes++;
                    continue;
                }

                result.Append('\\', character == '"' ? (backslashes * 2) + 1 : backslashes);
                backslashes = 0;
                result.Append(character);
            }

            result.Append('\\', backslashes * 2);
            return result.ToString();
        }
    }
}
