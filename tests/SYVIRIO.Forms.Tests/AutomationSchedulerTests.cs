using System;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using DevExpress.XtraEditors;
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
    }
}
