/*
 * Opens the scheduler dialogs through DialogPresenter on a UI thread and drives them with a
 * WinForms timer that polls Application.OpenForms every 200 ms, because each show call blocks
 * until its dialog closes. OfferedFilters reads the names in a dialog's filter combo. The two task
 * tests press Add in the custom scheduler and record the text of each message box that appears. On
 * each tick the timer finds the dialog by its type name and treats any other visible form as a
 * message: it reads the message, clicks its first button, and closes the dialog when the test is
 * done or a time limit passes. Closing the dialog lets show return so the test can assert. Every
 * UI run first calls StateEventAggregator.InitDefault.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using DevExpress.XtraEditors;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Tests;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class AutomationSchedulerTests
    {
        /// <summary>
        /// Returns the sorted names, so the comparison ignores combo order; the result stays null
        /// if no visible form of the type named by scheduler was seen.
        /// </summary>
        private static string[] OfferedFilters(string scheduler, Action show)
        {
            string[] offered = null;
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // Matched on the runtime type name passed in scheduler, and only while
                    // visible.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == scheduler && form.Visible);
                    if (dialog == null)
                    {
                        return;
                    }

                    // Stopped before reading, so a later tick cannot handle the same dialog again
                    // while it closes.
                    timer.Stop();
                    // Each combo item is a SmartFilterGroup; only the names are kept, sorted.
                    offered = ((ComboBoxEdit)CveDialogTests.Find(dialog, "cmbFilters")).Properties.Items.Cast<SmartFilterGroup>().Select(filter => filter.Name).OrderBy(name => name).ToArray();
                    dialog.Close();
                };
                timer.Start();
                show();
                // Reached only after show returns, that is after the dialog closed.
                timer.Dispose();
            });
            return offered;
        }

        [Fact]
        public void TheSchedulersOfferTheUsersFiltersAndHideThoseMadeForCveTasks()
        {
            var filters = new SmartFiltersController(GroupTypes.Package);
            // The default set's initial filter stands for a filter every user has.
            SmartFilterGroup initial = SmartFilterDefaultGroupFactory.CreateDefaultFilters(GroupTypes.Package).First(filter => filter.IsInitialFilter);
            filters.SmartFilters.Add(initial);
            filters.SmartFilters.Add(new SmartFilterGroup(GroupTypes.Package, "Acme", MatchStyle.All));
            // A filter marked AutomationSchedulerCve is one made for CVE tasks; no dialog may
            // offer it.
            filters.SmartFilters.Add(new SmartFilterGroup(GroupTypes.Package, "Cve 2026", MatchStyle.All) { FilterCategory = FilterCategory.AutomationSchedulerCve });
            var settings = new SettingsData();
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            // A site name made unique by a GUID, so runs do not share state keyed by site.
            site.SetSiteAndServer("scheduler-" + Guid.NewGuid().ToString("N") + ".site.local");

            // The expected offer is the user's two own filters, sorted as OfferedFilters sorts.
            string[] users = new[] { "Acme", initial.Name }.OrderBy(name => name).ToArray();
            Assert.Equal(users, OfferedFilters("AutomationSchedulerCve", () => DialogPresenter.ShowPatchByCve(settings, site, filters)));
            Assert.Equal(users, OfferedFilters("AutomationSchedulerRecommendedProducts", () => DialogPresenter.ShowPatchInstalledProducts(settings, filters.SmartFilters, site)));
            // For the custom scheduler only the absence of the CVE-task filter is checked.
            Assert.DoesNotContain("Cve 2026", OfferedFilters("AutomationSchedulerCustom", () => DialogPresenter.ShowPatchByCustomFilter(settings, site, filters)));
        }

        /// <summary>
        /// A new task in the custom scheduler with no filter to select (the user has none) is refused with a message when
        /// Add is pressed.
        /// </summary>
        [Fact]
        public void ANewTaskWithNoFilterSelectedIsRefusedWithAMessage()
        {
            using (new TestDatabase())
            {
                // No filter is added, so the custom dialog has none to select.
                var filters = new SmartFiltersController(GroupTypes.Package);
                ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
                site.SetSiteAndServer("scheduler-" + Guid.NewGuid().ToString("N") + ".site.local");
                var messages = new List<string>();
                Ui.Run(() =>
                {
                    StateEventAggregator.InitDefault();
                    bool added = false;
                    // Bounds the wait: with no message after one minute, the dialog is closed so
                    // show returns and the assertion fails.
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "AutomationSchedulerCustom" && form.Visible);
                        // While the dialog is open, any other visible form is taken as the message
                        // box; its text is the text of all its descendant controls joined by
                        // spaces.
                        Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != dialog && form.Visible);
                        if (message != null)
                        {
                            messages.Add(string.Join(" ", Ui.Descendants(message).Select(control => control.Text)));
                            // The first button dismisses the message, then the dialog is closed,
                            // since one message is all this test expects.
                            Ui.Descendants(message).OfType<Button>().First().PerformClick();
                            dialog?.Close();
                        }
                        else if (watch.Elapsed > TimeSpan.FromMinutes(1))
                        {
                            dialog?.Close();
                        }
                        else if (!added && dialog != null && ((STForm)dialog).WaitForInputIdle(0))
                        {
                            // Add is pressed once, and only after WaitForInputIdle(0) reports the
                            // dialog idle; added stops later ticks from pressing again.
                            added = true;
                            ((CheckEdit)CveDialogTests.Find(dialog, "rbLoggedOnUser")).Checked = true;
                            // Queued with BeginInvoke, so the tick handler returns before Add runs
                            // and before any message it opens.
                            dialog.BeginInvoke((Action)(() => ((Button)CveDialogTests.Find(dialog, "btnAdd")).PerformClick()));
                        }
                    };
                    timer.Start();
                    DialogPresenter.ShowPatchByCustomFilter(new SettingsData(), site, filters);
                    timer.Dispose();
                });

                // Exactly one message is expected, and it must carry the required-filter text.
                Assert.Contains("Filter is required.", Assert.Single(messages));
            }
        }

        /// <summary>
        /// A stored task of the current user reopened for editing: Add under another account whose settings are stored
        /// is refused; under the logged-on user, with no password, the change is saved without a question about taking
        /// the task over.
        /// </summary>
        [Fact]
        public void AnEditedTaskIsSavedWithoutAnOwnershipQuestionAndARunAsAccountWithStoredSettingsIsRefused()
        {
            // Each run gets its own folder, named through TASKSCHD_INTEROP_STORE; the finally
            // block clears the variable and deletes the folder whatever the outcome.
            string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", store);
            try
            {
                using (new TestDatabase())
                {
                    // Settings are stored for the account the dialog names on the first press, so
                    // that choice must be refused.
                    new SettingsData(@"acme\operator").SaveAsync(CancellationToken.None).GetAwaiter().GetResult();
                    var filters = new SmartFiltersController(GroupTypes.Package);
                    filters.SmartFilters.Add(SmartFilterDefaultGroupFactory.CreateDefaultFilters(GroupTypes.Package).First(filter => filter.IsInitialFilter));
                    // The task is built, saved and loaded back, so the dialog edits a stored task
                    // and not a new one.
                    ScheduledTask task = ScheduledTaskController.GetOriginalOrCreateNewTask(null, false, true);
                    task.TaskName = TaskScheduler.NewTaskName();
                    task.Filter = filters.SmartFilters[0].Name;
                    task.Schedule = ScheduleBuilder.CreateRunWeekly(TimeSpan.FromHours(3), DaysOfWeek.Monday);
                    Assert.True(AutomationTaskScheduler.TrySaveTaskAsync(task, CancellationToken.None).GetAwaiter().GetResult());
                    // Single requires that exactly one task is stored, the one just saved; the
                    // dialog is opened on this loaded copy.
                    task = ScheduledTaskController.LoadTasksAsync(CancellationToken.None).GetAwaiter().GetResult().Single();
                    ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
                    site.SetSiteAndServer("scheduler-" + Guid.NewGuid().ToString("N") + ".site.local");
                    var messages = new List<string>();
                    Ui.Run(() =>
                    {
                        StateEventAggregator.InitDefault();
                        // Counts the presses of Add; a new press waits until step equals
                        // messages.Count, so the second press comes only after the refusal from
                        // the first was read.
                        int step = 0;
                        var watch = System.Diagnostics.Stopwatch.StartNew();
                        var timer = new Timer { Interval = 200 };
                        timer.Tick += (s, e) =>
                        {
                            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "AutomationSchedulerCustom" && form.Visible);
                            Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != dialog && form.Visible);
                            if (message != null)
                            {
                                // The refusal is read and closed; any other message ends the run.
                                messages.Add(string.Join(" ", Ui.Descendants(message).Select(control => control.Text)));
                                Ui.Descendants(message).OfType<Button>().First().PerformClick();
                                if (messages.Count > 1)
                                    dialog?.Close();
                            }
                            else if (watch.Elapsed > TimeSpan.FromMinutes(2))
                            {
                                // The two-minute limit closes the dialog, so show returns even if
                                // no message appears.
                                dialog?.Close();
                            }
                            else if (dialog != null && ((STForm)dialog).WaitForInputIdle(0) && step == messages.Count)
                            {
                                // First the other account, then the logged-on user.
                                ((CheckEdit)CveDialogTests.Find(dialog, step == 0 ? "rbDifferentUser" : "rbLoggedOnUser")).Checked = true;
                                // True only on the first press, so the user name and Synchronize
                                // are set once; the later assertion that the saved task has
                                // Synchronize relies on the box staying checked after the refusal.
                                if (step++ == 0)
                                {
                                    CveDialogTests.Find(dialog, "txtUserName").Text = @"acme\operator";
                                    ((CheckEdit)CveDialogTests.Find(dialog, "chkSynchronize")).Checked = true;
                                }
                                dialog.BeginInvoke((Action)(() => ((Button)CveDialogTests.Find(dialog, "btnAdd")).PerformClick()));
                            }
                        };
                        timer.Start();
                        // Passing task opens the dialog for editing that stored task.
                        DialogPresenter.ShowPatchByCustomFilter(new SettingsData(), site, filters, task);
                        timer.Dispose();
                    });

                    // A single message means the second press, under the logged-on user, produced
                    // none.
                    Assert.Contains("The connection ID has been configured with other settings.", Assert.Single(messages));
                    ScheduledTask saved = ScheduledTaskController.LoadTasksAsync(CancellationToken.None).GetAwaiter().GetResult().Single();
                    Assert.True(saved.Synchronize);
                    // The task still belongs to the current user, as no takeover took place.
                    Assert.Equal(PropertiesController.FullCurrentUserName, saved.OwningUserName);
                    Assert.True(TaskScheduler.IsRecurringTaskScheduled(saved.TaskName));
                }
            }
            finally
            {
                // Cleared so later tests do not see this folder.
                Environment.SetEnvironmentVariable("TASKSCHD_INTEROP_STORE", null);
                if (Directory.Exists(store))
                    Directory.Delete(store, true);
            }
        }
    }
}
