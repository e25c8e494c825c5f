/*
 * Tests the licence client API (LEAClientApi) in three ways: against a RefusingServer built with
 * an HTTP status, against licence and identity files written straight into its storage, and
 * through its factory. Every client the tests make shares the test's in-memory storage and fixed
 * machine identity, so files a test writes are what the client reads, and files the client writes
 * can be checked with Exists. One further test round-trips a DateTimeOffset through the text
 * converters that the mapper namespace provides.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ILS.Common.DataModels;
using ILS.Common.Logging;
using MILATEC.Client.Api;
using MILATEC.Client.Api.Mappers;
using MILATEC.Client.Api.NodeLock;
using MILATEC.Server.Api;
using RefusingLicenseServer;
using Xunit;

namespace Licensing.Tests
{
    public class ClientApiTests
    {
        /// <summary>
        /// The same store is handed to every client from CreateClient. xUnit builds a new instance
        /// of the class for each test, so each test gets a store of its own.
        /// </summary>
        private readonly InMemoryStorage _storage = new InMemoryStorage();
        /// <summary>
        /// The tests write files under _identity.MachineId so that those files belong to this
        /// machine.
        /// </summary>
        private readonly MachineIdentity _identity = new MachineIdentity(new FixedSignature(), new FixedSignature(), new FixedSignature());

        /// <summary>
        /// Only the server API differs between clients. Storage, identity, credentials (StoredUser)
        /// and the logger are the same for all of them.
        /// </summary>
        private LEAClientApi CreateClient(ILicenseServerApi serverApi)
        {
            var logger = new LoggerFacade();
            return new LEAClientApi(serverApi, _storage, _identity, logger, new StoredUser(), new Verification());
        }

        /// <summary>
        /// Each refused status maps to its own client status code: 401 gives Unauthorized and 503
        /// gives ServiceUnavailable. In both cases the response carries no Did.
        /// </summary>
        [Theory]
        [InlineData(401, LEAStatusCode.Unauthorized)]
        [InlineData(503, LEAStatusCode.ServiceUnavailable)]
        public async Task RegistrationIsRefusedAndNoIdentityIsStored(int status, LEAStatusCode expected)
        {
            using (var server = new RefusingServer(status))
            using (var client = CreateClient(new LicenseServerApi(new LoggerFacade())))
            {
                // Points the client at the local server. It is set before RegisterAsync, so the
                // only request goes there.
                client.UseCustomUri(server.Uri);

                var response = await client.RegisterAsync(CancellationToken.None);

                Assert.Equal(expected, response.StatusCode);
                Assert.Null(response.Did);
                // A refused registration leaves no did.json in storage.
                Assert.False(_storage.Exists("did.json"));
            }
        }

        /// <summary>
        /// Of the two stored licences, only the one written with this machine's id comes back, as
        /// Assert.Single shows. The whole call still reports Ok, while that one licence carries
        /// LicenseVerificationFailedBadSignature. Its fields are read all the same, for example the
        /// 2099 end date from Files.License.
        /// </summary>
        [Fact]
        public async Task StoredLicenceOfThisMachineLoadsButFailsItsSignatureCheck()
        {
            await _storage.WriteAllAsync("did.json", Files.Did(_identity.MachineId), CancellationToken.None);
            await _storage.WriteAllAsync("Patch-1.0-license.json", Files.License("Patch", _identity.MachineId), CancellationToken.None);
            await _storage.WriteAllAsync("Other-1.0-license.json", Files.License("Other", "another machine"), CancellationToken.None);
            using (var client = CreateClient(new LicenseServerApi(new LoggerFacade())))
            {
                var stored = await client.GetStoredLicensesAsync(CancellationToken.None);

                Assert.Equal(LEAStatusCode.Ok, stored.StatusCode);
                var licence = Assert.Single(stored.Licenses);
                Assert.Equal(LEAStatusCode.LicenseVerificationFailedBadSignature, licence.StatusCode);
                Assert.Equal("Patch", licence.License.ProductName);
                Assert.Equal(2099, licence.License.EndDate.Year);
            }
        }

        /// <summary>
        /// DeleteStoredLicenses removes the licence files but keeps did.json. After it,
        /// GetStoredLicensesAsync reports NoContent. Recovering Patch 1.0 puts that licence back in
        /// storage, still failing its signature check. A product that was never stored ("None")
        /// gives NotFound.
        /// </summary>
        [Fact]
        public async Task DeletedLicencesAreRecovered()
        {
            await _storage.WriteAllAsync("did.json", Files.Did(_identity.MachineId), CancellationToken.None);
            await _storage.WriteAllAsync("Patch-1.0-license.json", Files.License("Patch", _identity.MachineId), CancellationToken.None);
            using (var client = CreateClient(new LicenseServerApi(new LoggerFacade())))
            {
                client.DeleteStoredLicenses();
                Assert.Equal(LEAStatusCode.NoContent, (await client.GetStoredLicensesAsync(CancellationToken.None)).StatusCode);
                Assert.True(_storage.Exists("did.json"));

                var one = await client.RecoverStoredLicenseAsync("Patch", "1.0", CancellationToken.None);
                Assert.Equal(LEAStatusCode.LicenseVerificationFailedBadSignature, one.StatusCode);
                Assert.Equal("Patch", Assert.Single((await client.GetStoredLicensesAsync(CancellationToken.None)).Licenses).License.ProductName);
                Assert.Equal(LEAStatusCode.NotFound, (await client.RecoverStoredLicenseAsync("None", "1.0", CancellationToken.None)).StatusCode);
            }
        }

        /// <summary>
        /// Configure maps component names to assembly-qualified type names, and CreateClientAPI
        /// builds the client from them. The configuration is static, which is one reason tests here
        /// run one at a time. A count of 1 shows that a 401 on registration is not retried.
        /// </summary>
        [Fact]
        public async Task FactoryBuildsTheClientFromItsComponentNames()
        {
            LEAClientFactory.Configure(new Dictionary<string, string>
            {
                { "deviceSignature", typeof(FixedSignature).AssemblyQualifiedName },
                { "machineSignature", typeof(FixedSignature).AssemblyQualifiedName },
                { "storage", typeof(InMemoryStorage).AssemblyQualifiedName },
                { "credentials", typeof(StoredUser).AssemblyQualifiedName },
            });
            using (var server = new RefusingServer(401))
            using (var client = LEAClientFactory.CreateClientAPI())
            {
                client.UseCustomUri(server.Uri);

                var response = await client.RegisterAsync(CancellationToken.None);

                Assert.Equal(LEAStatusCode.Unauthorized, response.StatusCode);
                Assert.Equal(1, server.Requests);
            }
        }

        /// <summary>
        /// A TimeSpan needs hours and minutes of the same sign, so -3 h and -30 min give the offset
        /// -03:30. The text has the form month/day/year: 2 January becomes "01/02/2027".
        /// Assert.Equal on DateTimeOffset compares the instant only, so the exact offset is proven
        /// by the text assert, not by the round trip.
        /// </summary>
        [Fact]
        public void DatesWithANegativeOffsetOfHoursAndMinutesMapToTextAndBack()
        {
            var date = new DateTimeOffset(2027, 1, 2, 10, 5, 9, new TimeSpan(-3, -30, 0));

            string text = new DateTimeOffsetToStringConverter().Convert(date, null, null);

            Assert.Equal("01/02/2027 10:05:09 -03:30", text);
            Assert.Equal(date, new StringToDateTimeOffsetConverter().Convert(text, default(DateTimeOffset), null));
        }
    }
}
