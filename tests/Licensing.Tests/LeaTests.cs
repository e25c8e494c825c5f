/*
 * Tests LeaClient's server calls against a RefusingServer, and StorageOnlyLeaClient's loading of
 * stored licences from an in-memory store. Server refusals must surface as LeaException with a
 * matching ServerLicenseStatus. A stored licence that fails verification must be sorted into the
 * error group.
 */
using System;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Security;
using MELRERO.Licensing.Lea;
using RefusingLicenseServer;
using Xunit;

namespace Licensing.Tests
{
    public class LeaTests
    {
        /// <summary>
        /// Handed to both clients as the machine signature and built into MachineId. For a machine
        /// named PC1, MachineId is the Base64 of ":PC1:0011AABBCCDD".
        /// </summary>
        private const string Signature = "0011AABBCCDD";
        private readonly MemoryLeaStorage _storage = new MemoryLeaStorage();

        // The id that the client builds from the machine signature alone (no drive or network part).
        private static string MachineId => Convert.ToBase64String(Encoding.UTF8.GetBytes(":" + Environment.MachineName + ":" + Signature));

        /// <summary>
        /// The date function both clients receive. It adds one day to the date it is given.
        /// </summary>
        private static DateTime NextDay(DateTime date) => date.AddDays(1);

        /// <summary>
        /// One seat rule for "Patch" with the value 1. The password is passed as the UTF-8 bytes of
        /// "secret".
        /// </summary>
        private LeaClient CreateClient(RefusingServer server)
        {
            var credential = new Credential("user", SecureData.FromByteArray(Encoding.UTF8.GetBytes("secret")));
            return new LeaClient(server.Uri, new[] { new SeatConsumptionRule("Patch", 1) }, Signature, credential, _storage, NextDay);
        }

        /// <summary>
        /// A 401 maps to InvalidCredentials after a single request, with no retry.
        /// </summary>
        [Fact]
        public async Task EntitlementInformationReportsInvalidCredentials()
        {
            using (var server = new RefusingServer(401))
            using (var client = CreateClient(server))
            {
                var ex = await Assert.ThrowsAsync<LeaException>(() => client.GetEntitlementInformationAsync("IT", "2026", CancellationToken.None));

                Assert.Equal(ServerLicenseStatus.InvalidCredentials, ex.ServerLicenseStatus);
                Assert.Equal(1, server.Requests);
            }
        }

        /// <summary>
        /// A 503 maps to ServiceUnavailable.
        /// </summary>
        [Fact]
        public async Task LicenceConsumptionReportsServiceUnavailable()
        {
            using (var server = new RefusingServer(503))
            using (var client = CreateClient(server))
            {
                var ex = await Assert.ThrowsAsync<LeaException>(() => client.ConsumeLicensesAsync("IT", "2026", CancellationToken.None));

                Assert.Equal(ServerLicenseStatus.ServiceUnavailable, ex.ServerLicenseStatus);
            }
        }

        /// <summary>
        /// The files are written under this machine's id, so the licence is read as this machine's.
        /// It then lands in OtherErrorLicenses with the status OtherError, and no licence counts as
        /// successful.
        /// </summary>
        [Fact]
        public async Task StoredLicenceThatFailsVerificationIsNoSuccess()
        {
            await _storage.WriteAllAsync("did.json", Files.Did(MachineId), CancellationToken.None);
            await _storage.WriteAllAsync("Patch-1.0-license.json", Files.License("Patch", MachineId), CancellationToken.None);
            using (var client = new StorageOnlyLeaClient(Signature, _storage, NextDay))
            {
                CategorizedLicenseResults results = await client.LoadLocalConsumedAsync(CancellationToken.None);

                ConsumedLicense licence = Assert.Single(results.OtherErrorLicenses);
                Assert.Equal("Patch", licence.Name);
                Assert.Equal(ServerLicenseStatus.OtherError, licence.StatusFromServer);
                Assert.Empty(results.SuccessfulLicenses);
            }
        }
    }
}
