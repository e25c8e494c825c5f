using System.IO;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Core.Tests
{
    public class ProductSettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBackFromSwuConfigJson()
        {
            using (var folder = new TempFolder())
            {
                var settings = new ProductSettings(folder.Path);
                Assert.True(settings.Setting.ChromeBrowser);

                Assert.True(settings.SaveBrowserSetting(false));
                Assert.True(settings.SaveAutoUpdateSetting(ProductSettingsEntity.ProductAutoUpdateMode.Selection, "1-52,3-7"));

                Assert.True(File.Exists(folder.File("SwuConfig.json")));
                var reloaded = new ProductSettings(folder.Path);
                Assert.False(reloaded.Setting.ChromeBrowser);
                Assert.Equal(new[] { "1-52", "3-7" }, reloaded.GetAutoUpdateIdList());
            }
        }
    }
}
