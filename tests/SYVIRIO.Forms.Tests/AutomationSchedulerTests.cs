using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using DevExpress.XtraEditors;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class AutomationSchedulerTests
    {
        private static string[] OfferedFilters(string scheduler, Action show)
        {
            string[] offered = null;
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == scheduler && form.Visible);
                    if (dialog == null)
                    {
                        return;
                    }

                    timer.Stop();
                    offered = ((ComboBoxEdit)CveDialogTests.Find(dialog, "cmbFilters")).Properties.Items.Cast<SmartFilterGroup>().Select(filter => filter.Name).OrderBy(name => name).ToArray();
                    dialog.Close();
                };
                timer.Start();
                show();
                timer.Dispose();
            });
            return offered;
        }

        [Fact]
        public void TheSchedulersOfferTheUsersFiltersAndHideThoseMadeForCveTasks()
        {
            var filters = new SmartFiltersController(GroupTypes.Package);
            SmartFilterGroup initial = SmartFilterDefaultGroupFactory.CreateDefaultFilters(GroupTypes.Package).First(filter => filter.IsInitialFilter);
            filters.SmartFilters.Add(initial);
            filters.SmartFilters.Add(new SmartFilterGroup(GroupTypes.Package, "Acme", MatchStyle.All));
            filters.SmartFilters.Add(new SmartFilterGroup(GroupTypes.Package, "Cve 2026", MatchStyle.All) { FilterCategory = FilterCategory.AutomationSchedulerCve });
            var settings = new SettingsData();
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            site.SetSiteAndServer("scheduler-" + Guid.NewGuid().ToString("N") + ".site.local");

            string[] users = new[] { "Acme", initial.Name }.OrderBy(name => name).ToArray();
            Assert.Equal(users, OfferedFilters("AutomationSchedulerCve", () => DialogPresenter.ShowPatchByCve(settings, site, filters)));
            Assert.Equal(users, OfferedFilters("AutomationSchedulerRecommendedProducts", () => DialogPresenter.ShowPatchInstalledProducts(settings, filters.SmartFilters, site)));
            Assert.DoesNotContain("Cve 2026", OfferedFilters("AutomationSchedulerCustom", () => DialogPresenter.ShowPatchByCustomFilter(settings, site, filters)));
        }

        /// <summary>
        /// A new task is the current user's on this machine: it takes the user's offline setting, and Add asks no
        /// question about taking it over (with no database here, the save stops at the database, silently under Mono).
        /// </summary>
        [Fact]
        public void ANewTaskIsTheCurrentUsersSoAddingItAsksNoOwnershipQuestion()
        {
            var filters = new SmartFiltersController(GroupTypes.Package);
            filters.SmartFilters.Add(SmartFilterDefaultGroupFactory.CreateDefaultFilters(GroupTypes.Package).First(filter => filter.IsInitialFilter));
            var settings = new SettingsData { RunDisconnected = true };
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            site.SetSiteAndServer("scheduler-" + Guid.NewGuid().ToString("N") + ".site.local");
            var connectionSettings = new DatabaseConnectionSettings();
            string saved = File.Exists(connectionSettings.FilePath) ? File.ReadAllText(connectionSettings.FilePath) : null;
            File.Delete(connectionSettings.FilePath);
            bool? offline = null;
            var questions = new List<string>();
            try
            {
                Ui.Run(() =>
                {
                    StateEventAggregator.InitDefault();
                    int ticks = 0;
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "AutomationSchedulerCustom" && form.Visible);
                        if (dialog == null)
                        {
                            return;
                        }

                        foreach (Form question in Application.OpenForms.Cast<Form>().Where(form => form != dialog).ToArray())
                        {
                            questions.Add(question.Text);
                            question.Close();
                        }

                        if (++ticks == 1)
                        {
                            offline = ((CheckEdit)CveDialogTests.Find(dialog, "chkRunDisconnected")).Checked;
                            dialog.BeginInvoke((Action)(() => ((Button)CveDialogTests.Find(dialog, "btnAdd")).PerformClick()));
                        }
                        else if (ticks == 6)
                        {
                            timer.Stop();
                            dialog.Close();
                        }
                    };
                    timer.Start();
                    DialogPresenter.ShowPatchByCustomFilter(settings, site, filters);
                    timer.Dispose();
                });
            }
            finally
            {
                if (saved != null)
                {
                    File.WriteAllText(connectionSettings.FilePath, saved);
                }
            }

            Assert.True(offline);
            Assert.Empty(questions);
        }
    }
}
