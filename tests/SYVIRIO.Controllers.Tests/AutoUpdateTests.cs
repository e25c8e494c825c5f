/*
 * Checks the update client against a local HTTP server that serves a fixed JSON manifest. The test
 * picks a free port and serves exactly one request with the manifest. ConfiguredDomain points the
 * configured manifest address at that port and runs CheckForUpdate in a separate application
 * domain. The result comes back as one pipe-joined string stored in that domain's data.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SYVIRIO.Controllers.AutoUpdate;
using Xunit;

namespace SYVIRIO.Controllers.Tests
{
    /// <summary>
    /// Sharing this collection with the other tests that rewrite the same config file keeps xUnit
    /// from running them in parallel.
    /// </summary>
    [Collection(ConfiguredDomain.Collection)]
    public class AutoUpdateTests
    {
        private const string Manifest = @"{ ""LatestVersion"": ""99.0"", ""Description"": ""Newer"", ""DownloadUrl"": ""http://localhost/download"",
  ""Eols"": [ { ""MinVersion"": ""90.0"", ""MaxVersion"": ""98.0"", ""Date"": ""2031-01-01"" },
              { ""MinVersion"": ""0.0"", ""MaxVersion"": ""98.0"", ""Date"": ""2030-01-01"", ""Messages"": [
      { ""Id"": 1, ""Type"": ""Notification"", ""StartDate"": ""2000-01-01"", ""AllowDisable"": true },
      { ""Id"": 2, ""Type"": ""Modal"", ""StartDate"": ""2001-01-01"" },
      { ""Id"": 3, ""Type"": ""EndOfLife"", ""StartDate"": ""2100-01-01"" } ] } ] }";

        /// <summary>
        /// The manifest comes from the setting AutoUpdateUrl, pointed at a server that the test starts.
        /// </summary>
        [Fact]
        public void ManifestGivesTheLatestVersionAndTheCurrentEndOfLifeMessage()
        {
            // Binding to port 0 lets the system choose a free port, and the probe is stopped at
            // once so the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://localhost:{port}/");
                listener.Start();
                Task serving = Task.Run(() =>
                {
                    // GetContext blocks until one request arrives, so the serving task ends only
                    // after the client has fetched the manifest, which the ten-second Wait below
                    // checks.
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(Manifest);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                string result = ConfiguredDomain.Run("http://localhost/syvirio/autoupdate/AutoUpdate.xml", $"http://localhost:{port}/AutoUpdate.json", CheckForUpdate);

                // The fields follow their order in CheckForUpdate: update available, latest
                // version, end-of-life year, and the Id and type of the message the client takes
                // as current.
                Assert.Equal("True|99.0|2030|2|Modal", result);
                Assert.True(serving.Wait(TimeSpan.FromSeconds(10)));
            }
        }

        private static void CheckForUpdate()
        {
            AutoUpdateResult result = AutoUpdateClient.CheckForUpdateAsync(CancellationToken.None).GetAwaiter().GetResult();
            EndOfLifeMessage message = result.FindCurrentMessage();
            AppDomain.CurrentDomain.SetData("result", string.Join("|", result.UpdateAvailable, result.LatestVersion, result.Eol.Date.Year, message.Id, message.MessageType));
        }
    }
}
