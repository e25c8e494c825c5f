/*
 * Checks that the inventory scan recommends packages matching software recorded on a site's
 * clients. Two add/remove-program records are written through WQL to a fresh site, and the dialog
 * is shown with two packages. Once shown, it polls the recommendation grid, captures its data
 * source and closes. Only Acme Viewer is expected, since Acme has an installed program and Zed has
 * none.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Products;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class InventoryScanTests
    {
        [Fact]
        public void ProductsInstalledOnTheSitesClientsAreRecommended()
        {
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            site.SetSiteAndServer("inventory-" + Guid.NewGuid().ToString("N") + ".site.local");
            using (var query = new WqlQuery(site.ServerName))
            {
                // One program from the Acme vendor, which a package also names, and one from a
                // vendor no package has.
                foreach (var (name, publisher) in new[] { ("Acme Viewer 2.1", "Acme"), ("Other Tool", "Other") })
                {
                    var program = query.Connection.CreateInstance("SMS_G_System_ADD_REMOVE_PROGRAMS");
                    program["DisplayName0"].StringValue = name;
                    program["Publisher0"].StringValue = publisher;
                    program.Put();
                }
            }

            PackageInfo[] packages =
            {
                new PackageInfo { PackageId = Guid.NewGuid(), VendorName = "Acme", ProductName = "Viewer" },
                new PackageInfo { PackageId = Guid.NewGuid(), VendorName = "Zed", ProductName = "Zapper" },
            };
            BindingList<RecommendedProduct> recommended = null;
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                // The filter callback does nothing here, because only the recommendation grid is
                // read.
                using (var dialog = new InventoryScan(packages, new SmartFiltersController(GroupTypes.Package), filter => { }, new SccmCommandsFactory(), site))
                {
                    dialog.Shown += async (s, e) =>
                    {
                        var grid = (GridControl)CveDialogTests.Find(dialog, "gdRecommendedProducts");
                        for (int i = 0; i < 100 && grid.DataSource == null; i++)
                        {
                            await Task.Delay(100);
                        }

                        recommended = (BindingList<RecommendedProduct>)grid.DataSource;
                        // Closing ends ShowDialog, which lets Ui.Run return with recommended set.
                        dialog.Close();
                    };
                    dialog.ShowDialog();
                }
            });
            Assert.Equal(new[] { ("Acme", "Viewer") }, recommended.Select(product => (product.Vendor, product.DisplayName)));
        }
    }
}
