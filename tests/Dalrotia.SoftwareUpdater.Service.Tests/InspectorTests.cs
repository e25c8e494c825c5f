using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Inspector.Collectors.Drivers;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Service.Tests
{
    public class InspectorTests
    {
        [Fact]
        public void DriverScanFindsNoUpdateWithoutWindowsUpdate()
        {
            var collector = new DriverUpdateCollector();
            collector.Scan(new SwuLicenseStatus("swu"));

            Assert.Empty(collector.GetDriverManagerInstance().UpdatesCollectionMetadata);
            Assert.All(collector.Get(EApplicationTypes.Installed), p => Assert.False(p.IsOutDated));
        }
    }
}
