/*
 * Checks the scheduled-task path of the automation features against a task store redirected,
 * through the TASKSCHD_INTEROP_STORE environment variable, to a fresh temporary folder that is
 * unset and deleted in finally. The first test schedules a weekly publishing task through
 * AutomationTaskScheduler, reads its description and command-line arguments back through
 * TaskService, deletes it, and schedules it again for the logged-on user without a password. The
 * second registers a definition directly in a folder and checks ContainsTask, the stored action,
 * the next run time and DeleteTaskIfExists.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Text;
using MELRERO.Core.Security;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.TaskSchedulerWrapper;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class TaskSchedulerTests
    {
        /// <summary>
        /// A publishing task as the automation dialogs schedule it: registered under the run-as account (here the current
        /// one), read back from the task scheduler with the publisher's arguments, and deleted; then without a password.
        /// </summary>
        [Fact]
        public void AutomationTaskIsScheduledThroughTheAutomationSchedulerAndDeleted()
        {
            // A new folder name on each run means no tasks from earlier runs are present; the
            // variable is set before any task object is created.
            string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", store);
            try
            {
                ISccmConnection connection = new SccmConnectionFactory().GetSccmConnection();
                connection.SetSiteAndServer("automation.site.local");
                // The account is the current Windows identity, so registration runs under an
                // account that exists on the machine; the password is passed as UTF-16 bytes.
                var credential = new Credential(WindowsIdentity.GetCurrent().Name, SecureData.FromByteArray(System.Text.Encoding.Unicode.GetBytes("secret")));
                var scheduler = new AutomationTaskScheduler(connection, new RunAsCredentials(credential, false, null, false));
                // With no original task this gives a new one, whose name, filter, description and
                // weekly schedule are filled in before scheduling.
                ScheduledTask task = ScheduledTaskController.GetOriginalOrCreateNewTask(null, false, true);
                task.TaskName = TaskScheduler.NewTaskName();
                task.Filter = "Acme";
                task.UserDescription = "Publish Acme";
                task.Schedule = ScheduleBuilder.CreateRunWeekly(TimeSpan.FromHours(3), Scheduler.DaysOfWeek.Monday);

                // The Synchronize option is expected to show up as -sync after the filter in the
                // arguments checked below.
                Assert.True(scheduler.TryScheduleTask(task, new OptionalArguments { Synchronize = true }, TaskType.Custom));

                Assert.True(TaskScheduler.IsRecurringTaskScheduled(task.TaskName));
                using (var taskService = new TaskService())
                {
                    // Single checks that exactly one task with this name exists in the publisher's
                    // folder.
                    RegisteredTask registered = taskService.GetOrCreateFolder(TaskScheduler.FolderPath).Folder.GetTasks().Single(t => t.Name == task.TaskName);
                    Assert.StartsWith("Publish Acme", registered.Definition.RegistrationInfo.Description);
                    string arguments = ((ExecAction)registered.Definition.Actions.First()).Arguments;
                    // StartsWith leaves room for more arguments after -sync; the task type appears
                    // as its integer value.
                    Assert.StartsWith($"-sccmserver \"automation.site.local\" -task \"{task.TaskName}\" -tasktype \"{(int)TaskType.Custom}\" -update -filter \"Acme\" -sync", arguments);
                }

                TaskScheduler.DeleteTaskByName(task.TaskName);

                // After deletion the same name must no longer count as scheduled.
                Assert.False(TaskScheduler.IsRecurringTaskScheduled(task.TaskName));

                // The logged-on user without a password, as the dialogs give it: their test task and the task itself are
                // registered to run in the user's logon session.
                var loggedOnUser = new RunAsCredentials(new Credential(WindowsIdentity.GetCurrent().Name, new SecureString().ToSecureData()), false, null, false);
                // An empty SecureString stands for no password; the test task must schedule with
                // it, and its messages go into a StringBuilder that is not read.
                Assert.True(ScheduledTaskController.ScheduleTestTask(loggedOnUser, new StringBuilder()));
                Assert.True(new AutomationTaskScheduler(connection, loggedOnUser).TryScheduleTask(task, new OptionalArguments(), TaskType.Custom));
                using (var taskService = new TaskService())
                {
                    // Single over every task in the folder shows that the test task is not left
                    // there and that the task was registered once.
                    RegisteredTask registered = taskService.GetOrCreateFolder(TaskScheduler.FolderPath).Folder.GetTasks().Single();
                    Assert.Equal(task.TaskName, registered.Name);
                    // Without a password the principal uses an interactive token, so it runs in
                    // the user's logon session.
                    Assert.Equal(TaskLogOnType.InteractiveToken, registered.Definition.Principal.LogOnType);
                }
            }
            finally
            {
                // Unset even when an assertion fails, so the redirection does not outlive the
                // test.
                Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", null);
                if (Directory.Exists(store))
                    Directory.Delete(store, true);
            }
        }

        [Fact]
        public void AutomationTaskIsRegisteredReadBackAndDeleted()
        {
            string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", store);
            try
            {
                // A day ahead, so the time trigger's start is still the next run time when it is
                // read back.
                DateTime start = DateTime.Now.AddDays(1);
                using (var taskService = new TaskService())
                using (TaskDefinition definition = taskService.NewTask())
                {
                    ExecAction action = definition.Actions.Create<ExecAction>();
                    action.Path = "publisher.exe";
                    action.Arguments = "-task \"T1\"";
                    definition.RegistrationInfo.Description = "automation";
                    definition.Triggers.Create<TimeTrigger>().StartBoundary = start;

                    TaskFolder folder = taskService.GetOrCreateFolder(@"\SYVIRIO\Publisher").Folder;
                    // The nested folder is created if it does not exist, and the definition is
                    // registered there as T1 for SYSTEM with an empty password.
                    folder.RegisterTaskDefinition("T1", definition, new Credential("SYSTEM", SecureData.FromByteArray(new byte[0])));

                    Assert.True(folder.ContainsTask("T1"));
                    RegisteredTask task = folder.GetTasks().Single();
                    Assert.Equal("automation", task.Definition.RegistrationInfo.Description);
                    Assert.Equal("-task \"T1\"", ((ExecAction)task.Definition.Actions.First()).Arguments);
                    // Both sides use the sortable "s" format, which drops fractions of a second.
                    Assert.Equal(start.ToString("s"), task.NextRunTime.Value.ToString("s"));

                    folder.DeleteTaskIfExists("T1", false);

                    Assert.False(folder.ContainsTask("T1"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", null);
                if (Directory.Exists(store))
                    Directory.Delete(store, true);
            }
        }
    }
}
