using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Core.Tests
{
    public class LicenseRequestTests
    {
        private sealed class TokenProvider : ILauncherTokenProvider
        {
            public string CurrentToken => "launcher-token";
        }

        /// <summary>
        /// A licence server on this machine that refuses every request: 401 for the token, 503 for the rest.
        /// </summary>
        private sealed class RefusingServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly List<string> Requests = new List<string>();
            public readonly string Address;

            public RefusingServer()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Address = $"http://127.0.0.1:{port}/";
                listener.Prefixes.Add(Address);
                listener.Start();
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    lock (Requests) Requests.Add(context.Request.Url.PathAndQuery);
                    context.Response.StatusCode = context.Request.Url.AbsolutePath.EndsWith("token") ? 401 : 503;
                    context.Response.Close();
                }
            }

            public void Dispose() => listener.Close();
        }

        [Fact]
        public void RefusedLicenceRequestsLeaveTheUpdaterUnpaid()
        {
            using (var server = new RefusingServer())
            {
                var client = new HttpClient(new Uri(server.Address)) { Timeout = 5000 };
                var requester = new LicenseRequester(client, new TokenProvider(), "device-1");

                var status = requester.RequestLicense();

                Assert.NotEqual(LicenseTypes.Paid, status.LicenseType);
                Assert.NotEqual(LicenseTypes.Evaluation, status.LicenseType);
                Assert.False(requester.ActivateOtc("ONE-TIME-CODE"));
                Assert.Contains(server.Requests, r => r.StartsWith("/token?grant_type=authorization_code&client_id=updater&code=lt-launcher-launcher-token"));
            }
        }
    }
}
