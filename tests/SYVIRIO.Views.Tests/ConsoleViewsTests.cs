/*
 * Drives the console's automation scheduler view from start to finish, against a fresh settings
 * database seeded with stored settings and two filters of different group types. The view and its
 * controller are built the way the console builds them, and the controller's custom-filter command
 * runs inside a Windows Forms message loop. Meanwhile a timer on the same thread polls the open
 * forms, reads and closes any message box, and fills in and submits the scheduler dialog once it
 * is idle. When the loop exits, the test checks what the timer recorded and the task saved in the
 * database and in the task scheduler. InReach checks that a control is visible and lies within the
 * client area of every ancestor.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Tests;
using SYVIRIO.UserControls.STControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Views.Tests
{
    /// <summary>
    /// The console's part, as AdminConsoleHost does it: a view made, initialized and configured, its page and controller
    /// made with the console's site connection, and a command of the controller run on the console's UI thread.
    /// </summary>
    public class ConsoleViewsTests
    {
        /// <summary>
        /// The custom scheduler's command on the settings database: the console tells its unregistered licence, the
        /// scheduler opens with the user's stored settings (offline) and package filters, and Add saves the task with the
        /// schedule picked in its picker (each control shown within the dialog) in the database and the task scheduler.
        /// </summary>
        [Fact]
        public void TheCustomSchedulerOpensWithTheUsersSettingsAndFiltersAndSavesItsTaskAndPickedScheduleInTheDatabaseAndTheTaskScheduler()
        {
            // A unique name that nothing here creates, so the finally block deletes it only if it
            // exists.
            string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", store);
            try
            {
                // Everything that is saved and loaded inside this block uses the new database;
                // disposing it restores the connection file.
                using (new TestDatabase())
                {
                    // RunDisconnected is stored as true, so the dialog's checkbox (offline) and
                    // the saved task are both expected to show true.
                    new SettingsData { RunDisconnected = true, UseLocalSourceFolder = true }.SaveAsync(CancellationToken.None).GetAwaiter().GetResult();
                    // Only this Package filter should appear in the dialog; the WsusPublication
                    // one below must not be offered.
                    new SmartFiltersController(GroupTypes.Package).SaveFilterAsync(new SmartFilterGroup(GroupTypes.Package, "Acme", MatchStyle.All), CancellationToken.None).GetAwaiter().GetResult();
                    new SmartFiltersController(GroupTypes.WsusPublication).SaveFilterAsync(new SmartFilterGroup(GroupTypes.WsusPublication, "Acme published", MatchStyle.All), CancellationToken.None).GetAwaiter().GetResult();
                    // These are written by timer ticks on the UI thread and read after Ui.Run
                    // returns; offered also marks the dialog as filled, so it is filled only once.
                    string[] offered = null;
                    bool? offline = null, inReach = null;
                    var messages = new System.Collections.Generic.List<string>();
                    Ui.Run(() =>
                    {
                        // The timer runs inside Application.Run's message loop on this thread, so
                        // its handler can touch forms directly every 200 ms.
                        var timer = new System.Windows.Forms.Timer { Interval = 200 };
                        var watch = System.Diagnostics.Stopwatch.StartNew();
                        timer.Tick += (s, e) =>
                        {
                            Form scheduler = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "AutomationSchedulerCustom" && form.Visible);
                            // Any other visible form counts as a message, including before the
                            // scheduler appears, when scheduler is null.
                            Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != scheduler && form.Visible);
                            if (message != null)
                            {
                                // A message (the licence notice first) is read and closed; one after Add ends the run.
                                messages.Add(string.Join(" ", Ui.Descendants(message).Select(control => control.Text)));
                                // The message is closed with its first button; after that, a
                                // message that arrives once offered is set follows Add, so the
                                // scheduler is closed to let the command finish.
                                Ui.Descendants(message).OfType<Button>().First().PerformClick();
                                if (offered != null)
                                    scheduler?.Close();
                            }
                            else if (watch.Elapsed > TimeSpan.FromMinutes(2))
                            {
                                // After two minutes the scheduler is closed so the command and the
                                // loop end, and the assertions below fail instead of the test
                                // hanging.
                                scheduler?.Close();
                            }
                            else if (scheduler != null && offered == null && ((STForm)scheduler).WaitForInputIdle(0))
                            {
                                var filters = (ComboBoxEdit)Ui.Descendants(scheduler).First(control => control.Name == "cmbFilters");
                                // The offered names are captured before a filter is selected, so
                                // the assertions see the full list.
                                offered = filters.Properties.Items.Cast<SmartFilterGroup>().Select(filter => filter.Name).ToArray();
                                filters.SelectedItem = filters.Properties.Items.Cast<SmartFilterGroup>().FirstOrDefault(filter => filter.Name == "Acme");
                                offline = ((CheckEdit)Ui.Descendants(scheduler).First(control => control.Name == "chkRunDisconnected")).Checked;
                                Ui.Descendants(scheduler).First(control => control.Name == "txtName").Text = "Publish Acme";
                                // Recurring daily on Mondays only, at 06:00 (the picker's default is Sundays at 00:00).
                                Control[] picked = new[] { "rbRecurringDaily", "chkSunday", "chkMonday", "dtpRunRecurringTime" }.Select(name => Ui.Descendants(scheduler).First(control => control.Name == name)).ToArray();
                                // Reach is checked on the untouched layout, before any value
                                // changes.
                                inReach = picked.All(InReach);
                                ((CheckEdit)picked[0]).Checked = true;
                                ((CheckEdit)picked[1]).Checked = false;
                                ((CheckEdit)picked[2]).Checked = true;
                                ((TimeEdit)picked[3]).Time = DateTime.Today.AddHours(6);
                                // The click is posted so it runs after this tick returns, which
                                // leaves later ticks free to read a message that Add opens.
                                scheduler.BeginInvoke((Action)(() => ((Button)Ui.Descendants(scheduler).First(control => control.Name == "btnAdd")).PerformClick()));
                            }
                        };
                        // Polling starts before the command, so it is already running when the
                        // dialog opens.
                        timer.Start();
                        var connection = new WqlConnectionManager();
                        // A unique host name for each run.
                        connection.Connect("views-" + Guid.NewGuid().ToString("N") + ".site.local");
                        IConsoleView2 view = new AutomationSchedulerView();
                        XmlElement persisted = null;
                        // With a null element, configuration is expected to report false.
                        Assert.True(view.TryInitialize(new ScopeNode(), new AssemblyDescription(), new ViewAssemblyDescription()));
                        Assert.False(view.TryConfigure(ref persisted));
                        // The controller type and the view type come from the view, and the new
                        // view instance and the connection are passed to the controller's
                        // constructor.
                        var controller = (AutomationSchedulerViewController)Activator.CreateInstance(view.TypeOfViewController, Activator.CreateInstance(view.TypeOfView), connection);

                        // Awaits inside the command, and the continuation below, resume on this
                        // thread, where the forms and the timer live.
                        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                        Task command = controller.PatchByCustomFilterAsync();
                        // ContinueWith without options runs on success and on fault alike, so the
                        // loop always ends once the command does.
                        command.ContinueWith(_ => Application.ExitThread(), TaskScheduler.FromCurrentSynchronizationContext());
                        Application.Run();
                        timer.Dispose();
                        // Any exception from the command is rethrown here, after the loop.
                        command.GetAwaiter().GetResult();
                    });

                    // Exactly one message is allowed: the licence notice. Any second message, such
                    // as one after Add, fails here.
                    Assert.Contains("not registered", Assert.Single(messages));
                    Assert.Contains("Acme", offered);
                    Assert.DoesNotContain("Acme published", offered);
                    Assert.True(offline);
                    Controllers.Scheduler.ScheduledTask task = Assert.Single(Controllers.Scheduler.ScheduledTaskController.LoadTasksAsync(CancellationToken.None).GetAwaiter().GetResult());
                    // The owner is expected to be the current user's full name.
                    Assert.Equal(("Publish Acme", "Acme", true, PropertiesController.FullCurrentUserName), (task.UserDescription, task.Filter, task.RunDisconnected, task.OwningUserName));
                    Assert.True(inReach);
                    // Mondays only at 06:00 maps to DailyOnSpecifiedDays with Monday and a 6-hour
                    // time of day.
                    Assert.Equal((Controllers.Scheduler.IntervalType.DailyOnSpecifiedDays, Controllers.Scheduler.DaysOfWeek.Monday, (TimeSpan?)TimeSpan.FromHours(6)), (task.Schedule.IntervalType, task.Schedule.DaysOfWeek, task.Schedule.TimeOfDay));
                    using (var service = new Controllers.TaskSchedulerWrapper.TaskService())
                    {
                        // The task folder must hold exactly one task, and it must carry the saved
                        // task's name.
                        var registered = Controllers.Scheduler.TaskServiceExtensions.GetOrCreateFolder(service, Controllers.Scheduler.TaskScheduler.FolderPath).Folder.GetTasks().Single();
                        var trigger = (Controllers.TaskSchedulerWrapper.WeeklyTrigger)registered.Definition.Triggers.Single();
                        // StartBoundary is converted to local time because the picker's time was
                        // set as local 06:00 from DateTime.Today.
                        Assert.Equal((task.TaskName, Controllers.TaskSchedulerWrapper.DaysOfWeek.Monday, TimeSpan.FromHours(6)), (registered.Name, trigger.DaysOfWeek, trigger.StartBoundary.ToLocalTime().TimeOfDay));
                    }
                }
            }
            finally
            {
                // Cleared so that later code in the process does not use the deleted folder.
                Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", null);
                if (Directory.Exists(store))
                    Directory.Delete(store, true);
            }
        }

        /// <summary>Shown, and inside the client area of each control around it up to the dialog.</summary>
        private static bool InReach(Control control)
        {
            // The control's client rectangle in screen coordinates.
            System.Drawing.Rectangle bounds = control.RectangleToScreen(control.ClientRectangle);
            for (Control parent = control.Parent; parent != null; parent = parent.Parent)
            {
                // Each ancestor converts the rectangle into its own client coordinates. For
                // example, a checkbox at x=500 inside a 400-wide panel falls outside it, so the
                // method returns false.
                if (!parent.ClientRectangle.Contains(parent.RectangleToClient(bounds)))
                    return false;
            }
            // Visible is false when any parent is hidden, so this completes the "shown" part.
            return control.Visible;
        }
    }
}
