/*
 * Round-trips ConfigurationOptions through its file: one instance loads, sets UseProxy and saves,
 * and a second instance loads and must see the change. Any existing file at
 * ConfigurationOptionsPath is copied before the test and written back afterwards, or deleted if
 * there was none.
 */
using System.IO;
using System.Threading.Tasks;
using SYVIRIO.Controllers.Settings;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    public class SettingsTests
    {
        [Fact]
        public async Task ConfigurationOptionsAreSavedAndLoadedBack()
        {
            var saved = new ConfigurationOptions();
            string backup = File.Exists(saved.ConfigurationOptionsPath) ? File.ReadAllText(saved.ConfigurationOptionsPath) : null;
            try
            {
                // As the console does: loaded (which makes the folder on a new machine), changed, saved.
                await saved.LoadAsync();
                saved.UseProxy = true;
                await saved.SaveAsync();

                // A new instance has to read the value from the file, so the assert checks what
                // was saved, not the first instance's memory.
                var loaded = new ConfigurationOptions();
                await loaded.LoadAsync();

                Assert.True(loaded.UseProxy);
            }
            finally
            {
                if (backup == null)
                    File.Delete(saved.ConfigurationOptionsPath);
                else
                    File.WriteAllText(saved.ConfigurationOptionsPath, backup);
            }
        }
    }
}
