using System;
using System.Linq;
using System.Windows.Forms;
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
        private static string[] OfferedFilters(string scheduler, params object[] arguments)
        {
            string[] offered = null;
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                using (var dialog = (Form)Activator.CreateInstance(typeof(CveDialog).Assembly.GetType("SYVIRIO.Forms." + scheduler), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, arguments, null))
                {
                    dialog.Shown += (s, e) => dialog.BeginInvoke((Action)(() =>
                    {
                        offered = ((ComboBoxEdit)CveDialogTests.Find(dialog, "cmbFilters")).Properties.Items.Cast<SmartFilterGroup>().Select(filter => filter.Name).ToArray();
                        dialog.Close();
                    }));
                    dialog.ShowDialog();
                }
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

            Assert.Equal(new[] { "Acme", initial.Name }.OrderBy(name => name), OfferedFilters("AutomationSchedulerCve", settings, site, filters).OrderBy(name => name));
            Assert.Equal(new[] { "Acme", initial.Name }.OrderBy(name => name), OfferedFilters("AutomationSchedulerRecommendedProducts", settings, site, filters.SmartFilters).OrderBy(name => name));
            Assert.DoesNotContain("Cve 2026", OfferedFilters("AutomationSchedulerCustom", settings, site, filters));
        }
    }
}
