/*
 * Checks that the license server client returns an HTTP refusal as a result rather than throwing.
 * A RefusingServer answers with a chosen status, the client is pointed at it with UseCustomUri,
 * and the test reads the status and error type back from the returned container. The second test
 * takes a port from a server that is already disposed, so nothing listens there, and expects the
 * failed connection to be reported as ServiceUnavailable.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ILS.Common.DataModels;
using ILS.Common.DataModels.Rest;
using ILS.Common.Logging;
using MILATEC.Server.Api;
using RefusingLicenseServer;
using Xunit;

namespace Licensing.Tests
{
    public class ServerApiTests
    {
        /// <summary>
        /// Credentials passed unchanged to both calls.
        /// </summary>
        private static readonly UserDto User = new UserDto { UserName = "user", Password = "secret" };

        [Theory]
        [InlineData(401)]
        [InlineData(503)]
        public async Task LicenceRequestComesBackAsTheServersRefusal(int status)
        {
            using (var server = new RefusingServer(status))
            using (var api = new LicenseServerApi(new LoggerFacade()))
            {
                api.UseCustomUri(server.Uri);
                var request = new LicenseRequestDto { ProductName = "Patch", ProductVersion = "1.0", MachineId = "m" };

                RestContainer container = await api.GetLicenseAsync(User, request, CancellationToken.None);

                Assert.Equal(status, container.statusCode);
                Assert.Equal(typeof(RestError).ToString(), container.type);
                // A count of one shows the client sent the request once and did not repeat it
                // after the refusal.
                Assert.Equal(1, server.Requests);
            }
        }

        [Fact]
        public async Task NoServerListeningIsReportedAsServiceUnavailable()
        {
            int port;
            // The port is read while the server runs; the server is disposed when the using ends,
            // so the later call finds no listener on that port.
            using (var server = new RefusingServer(401))
                port = server.Port;

            using (var api = new LicenseServerApi(new LoggerFacade()))
            {
                api.UseCustomUri(new Uri($"http://localhost:{port}"));

                var response = await api.AuthenticateAsync(User, CancellationToken.None);

                Assert.Equal(HttpStatusCode.ServiceUnavailable, response.StatusCode);
            }
        }
    }
}
