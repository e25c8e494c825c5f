/*
 * Tests deleting a deployment profile from the library dialog. Two profiles are written to a fresh
 * site, and DialogPresenter opens the library. A timer waits until the grid shows both rows and
 * the delete button is enabled. It then selects Pilot, clicks delete and reads the names left in
 * the grid. A new command session must also list only Broad, so the deletion has to reach the site
 * and not just the view.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class DeploymentProfileLibraryTests
    {
        [Fact]
        public void AProfileDeletedInTheLibraryIsGoneFromTheSite()
        {
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            // A unique site and server name per run keeps profiles from other runs out of this
            // list.
            site.SetSiteAndServer("profiles-" + Guid.NewGuid().ToString("N") + ".site.local");
            var factory = new SccmCommandsFactory();
            using (var commands = factory.CreateSccmCommands(site))
            {
                // Both profiles are added in one command session, which is disposed before the
                // dialog opens.
                commands.AddOrUpdateDeploymentProfile(new DeploymentProfile(Guid.Empty, "Pilot", "First ring", null, DateTime.UtcNow));
                commands.AddOrUpdateDeploymentProfile(new DeploymentProfile(Guid.Empty, "Broad", "Everyone", null, DateTime.UtcNow));
            }

            string[] listed = null;
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form library = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "DeploymentProfileLibrary" && form.Visible);
                    // While the library is not yet visible, an empty new Form is passed so Find is
                    // never given a null form.
                    var view = (GridView)((GridControl)CveDialogTests.Find(library ?? new Form(), "profileGrid")).MainView;
                    // Two rows and an enabled delete button mean the profiles have loaded; until
                    // then the tick waits another 200 ms.
                    if (view.RowCount < 2 || !CveDialogTests.Find(library, "btnDeleteProfile").Enabled)
                    {
                        return;
                    }

                    timer.Stop();
                    // Clearing the selection first leaves Pilot as the only selected row, so the
                    // delete acts on it alone.
                    view.ClearSelection();
                    view.SelectRow(Enumerable.Range(0, view.RowCount).First(row => (string)view.GetRowCellValue(row, "Name") == "Pilot"));
                    ((Button)CveDialogTests.Find(library, "btnDeleteProfile")).PerformClick();
                    // The names are read after the click, so they capture the grid as the delete
                    // left it.
                    listed = Enumerable.Range(0, view.RowCount).Select(row => (string)view.GetRowCellValue(row, "Name")).ToArray();
                    library.Close();
                };
                timer.Start();
                DialogPresenter.ShowDeploymentProfileLibrary(factory, site);
                timer.Dispose();
            });

            Assert.Equal(new[] { "Broad" }, listed);
            using (var commands = factory.CreateSccmCommands(site))
            {
                Assert.Equal(new[] { "Broad" }, commands.FindDeploymentProfiles().Select(profile => profile.Name));
            }
        }
    }
}
