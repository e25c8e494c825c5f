/*
 * Removes a keyed item by passing a different instance with the same key, then adds under that key
 * again, and expects a single item carrying the new name.
 */
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    public class ConcurrentFastBindingListTests
    {
        [Fact]
        public void RemovingByAnotherInstanceOfTheKeyLeavesNoDuplicateOnTheNextAdd()
        {
            var servers = new ConcurrentFastBindingList<int, ControlsFormTests.Server>(s => s.UniqueId);
            servers.AddOrUpdate(new ControlsFormTests.Server { UniqueId = 1, Name = "wsus01" });

            servers.RemoveItem(new ControlsFormTests.Server { UniqueId = 1, Name = "wsus01" });
            servers.AddOrUpdate(new ControlsFormTests.Server { UniqueId = 1, Name = "wsus02" });

            Assert.Equal("wsus02", Assert.Single(servers).Name);
        }
    }
}
