using System.IO;
using System.Linq;
using Dalrotia.Acp;
using Dalrotia.Common.Licensing;
using Dalrotia.SoftwareUpdater.CommunicationManager.Acp;
using ServiceStack.Text;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Service.Tests
{
    public class AcpTests
    {
        [Fact]
        public void LaunchersPostOfAQuickActionRunsItsCallback()
        {
            // Each test builds its own handler and broker, so the quick-action repository starts
            // with no actions.
            var acp = new AcpHandler { MessageBroker = new AcpMessageBroker("updater") };
            acp.RegisterConnectCommunication();
            string ran = null;
            // Adding an action after connecting is what gives the repository its one quick action;
            // Single() fails if there are none or several.
            acp.ActionHandler.Add(new ActionWrapper { Id = "scan", Command = "scan-now", Text = "Scan", Action = c => ran = c });

            var quickAction = acp.QuickActionRepository.GetAll().Single().Attributes;
            Assert.Equal("acp://updater/swu-actions", quickAction.ActionUri);
            Response response = null;
            // This replays the launcher's post: the action's own verb and its serialized payload,
            // sent to the path that ActionUri names.
            acp.MessageBroker.DispatchRequest(Request.Create(quickAction.ActionVerb, "updater", "/swu-actions", JsonSerializer.SerializeToString(quickAction.ActionPayload)), r => response = r);

            Assert.Equal(201, response.Status);
            Assert.Equal("scan-now", ran);
        }

        [Fact]
        public void WithoutTheLauncherNoLicenceIsGiven()
        {
            var broker = new AcpMessageBroker("updater");
            // The random folder does not exist, so the file can only exist afterwards if the
            // provider writes it.
            var cache = new FileInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "license.json"));
            var provider = new BestLicenseProvider("updater", broker, new JsonLicenseCache(cache));

            // Nothing answers on the broker, so no licence comes back and nothing is cached.
            Assert.Null(provider.GetLicenseAsync().Result);
            Assert.False(cache.Exists);
        }
    }
}
