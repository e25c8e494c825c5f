using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Tests;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class AlertTests
    {
        /// <summary>
        /// As the console's alerts view does: the alerts loaded (the defaults on a new database) and saved, then
        /// subscribers added to one and removed; another console reads the subscriptions back from the database.
        /// </summary>
        [Fact]
        public async Task SubscriptionsAreSavedAndReadBack()
        {
            using (new TestDatabase())
            {
                ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
                var controller = new AlertsController(site);
                await controller.PopulateAsync(CancellationToken.None);
                await controller.SaveAllAsync(CancellationToken.None);
                Alert alert = await controller.GetAlertByIdAsync(AlertId.PublicationFailure, CancellationToken.None);
                await alert.AddSubscriptionAsync("admin@example.org", CancellationToken.None);
                await alert.AddSubscriptionAsync("ops@example.org", CancellationToken.None);
                await alert.DeleteSubscriptionAsync(new[] { "admin@example.org" }, CancellationToken.None);

                var reader = new AlertsController(site);
                Assert.Equal(new[] { "ops@example.org" }, (await reader.GetAlertByIdAsync(AlertId.PublicationFailure, CancellationToken.None)).Subscribers);
                Assert.Empty((await reader.GetAlertByIdAsync(AlertId.UpdatesPublished, CancellationToken.None)).Subscribers);
            }
        }
    }
}
