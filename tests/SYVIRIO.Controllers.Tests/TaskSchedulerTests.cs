using System;
using System.IO;
using System.Linq;
using MELRERO.Core.Security;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.TaskSchedulerWrapper;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class TaskSchedulerTests
    {
        [Fact]
        public void AutomationTaskIsRegisteredReadBackAndDeleted()
        {
            string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", store);
            try
            {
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
                    folder.RegisterTaskDefinition("T1", definition, new Credential("SYSTEM", SecureData.FromByteArray(new byte[0])));

                    Assert.True(folder.ContainsTask("T1"));
                    RegisteredTask task = folder.GetTasks().Single();
                    Assert.Equal("automation", task.Definition.RegistrationInfo.Description);
                    Assert.Equal("-task \"T1\"", ((ExecAction)task.Definition.Actions.First()).Arguments);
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
