using Dalrotia.SoftwareUpdater.ConfigurationManager;
using ServiceStack.Text;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Core.Tests
{
    public class ConfigurationFileTests
    {
        [Fact]
        public void SavedConfigurationLoadsBack()
        {
            using (var folder = new TempFolder())
            {
                var path = folder.File("config.json");
                var manager = new ConfigurationFileManager(path);
                Assert.Null(manager.LoadConfiguration());

                manager.Save(new JsonObject { ["Interval"] = "4", ["Server"] = "http://127.0.0.1/" });

                var loaded = new ConfigurationFileManager().LoadConfiguration(path);
                Assert.Equal("4", loaded["Interval"]);
                Assert.Equal("http://127.0.0.1/", loaded["Server"]);
            }
        }
    }
}
