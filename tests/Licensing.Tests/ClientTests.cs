/*
 * Tests a second licensing client library, with no server that knows the key. The tests calculate
 * the machine id, build offline and isolated-network activation requests, create and validate
 * licences, read offline activation responses, and try online activation against a RefusingServer.
 * Request and response files go to temporary paths that each test deletes in finally. Expected
 * outcomes come from the library itself: refusals, nulls and LicensingException error numbers.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Licensing.Client;
using MELRERO.Licensing.Common;
using MELRERO.Licensing.Serialization.V8;
using RefusingLicenseServer;
using Xunit;

namespace Licensing.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// Passes the 25-character format check shown in CommonTests.
        /// </summary>
        private const string WellFormedKey = "ABCDE12345FGHIJ67890KLMNO";
        private static readonly ProductSpecification Product = new ProductSpecification("Brand", "Patch", new Version(9, 2), ProductClass.Patch);

        /// <summary>
        /// Two independent calculations must agree in both the 16-byte id and its checksum.
        /// Assert.Equal compares the arrays element by element.
        /// </summary>
        [Fact]
        public void MachineIdIsCalculatedTheSameEachTime()
        {
            MachineId first = MachineId.Calculate();

            Assert.Equal(16, first.GetMachineId().Length);
            Assert.Equal(first.GetMachineId(), MachineId.Calculate().GetMachineId());
            Assert.Equal(first.GetMachineIdChecksum(), MachineId.Calculate().GetMachineIdChecksum());
        }

        [Fact]
        public void OfflineActivationRequestFileHoldsKeysMachineAndProduct()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The offline request is written as DataContract XML, so it is read back with a
                // serializer for the same type.
                ActivationRequestBuilder.CreateOfflineActivationRequest(new[] { new STActivationKey(WellFormedKey) }, false, path, Product);

                ActivateRequest request;
                using (FileStream file = File.OpenRead(path))
                    request = (ActivateRequest)new DataContractSerializer(typeof(ActivateRequest)).ReadObject(file);
                Assert.Equal(new[] { WellFormedKey }, request.ActivationKeys);
                Assert.Equal(MachineId.Calculate().GetMachineId(), request.Machine.Identity);
                Assert.Equal("Patch", request.Product.Name);

                // Overwrites the same file with the isolated-network form, which is text. With
                // null keys there is no "Activation keys:" section, and the machine checksum
                // appears in Base64.
                ActivationRequestBuilder.CreateIsolatedNetworkActivationRequest(null, true, path, Product);
                string text = File.ReadAllText(path);
                Assert.DoesNotContain("Activation keys:", text);
                Assert.Contains(Convert.ToBase64String(MachineId.Calculate().GetMachineIdChecksum()), text);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A one-byte validation does not pass Validate, and Create with the same input throws
        /// Capabilities_Generation_Failed. With every argument null, Create does not throw and
        /// returns a licence with no activation key.
        /// </summary>
        [Fact]
        public void LicenceThatTheNativeCheckRefusesIsNotCreated()
        {
            var capabilities = new MemoryStream();
            LicenseCapability.Serialize(new[] { LicenseCapability.Create(3, 25) }, capabilities);

            Assert.False(License.Validate(capabilities.ToArray(), new byte[] { 1 }, WellFormedKey));
            var ex = Assert.Throws<LicensingException>(() => License.Create(capabilities.ToArray(), new byte[] { 1 }, new STActivationKey(WellFormedKey)));
            Assert.Equal(ErrorNumber.Capabilities_Generation_Failed, ex.ErrorNumber);
            Assert.Null(License.Create(null, null, null).ActivationKey);
        }

        [Fact]
        public void OfflineResponseThatTheNativeCheckRefusesGivesNoLicence()
        {
            string path = Path.GetTempFileName();
            try
            {
                // An empty key list and eight zero bytes of capabilities, enough for the response
                // to deserialize.
                var response = new ActivateResponse
                {
                    ActivationKeys = new ActivationKeyInfoDto[0],
                    License = new LicenseDto { ActivationKey = WellFormedKey, Capabilities = new byte[8], Validation = new byte[] { 1 } }
                };
                using (FileStream file = File.Create(path))
                    new DataContractSerializer(typeof(ActivateResponse)).WriteObject(file, response);

                // Both offline readers give null for a response whose licence is refused, rather
                // than throwing.
                Assert.Null(LicenseClient.ActivateOffline(path));
                Assert.Null(LicenseClient.ActivateOfflineLegacy(path));
                File.WriteAllText(path, "not a response");
                // Text that is not a serialized response throws LicensingException with
                // ErrorNumber.Unknown.
                Assert.Equal(ErrorNumber.Unknown, Assert.Throws<LicensingException>(() => LicenseClient.ActivateOffline(path)).ErrorNumber);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task OnlineActivationIsRefusedByTheServer()
        {
            using (var server = new RefusingServer(503))
            {
                var keys = new[] { new STActivationKey(WellFormedKey) };

                // Only the first exception's error number is checked. The count of 2 shows that
                // each activation call sent exactly one request.
                var ex = await Assert.ThrowsAsync<LicensingException>(() => LicenseClient.ActivateAsync(keys, server.Uri, Product, CancellationToken.None));
                await Assert.ThrowsAsync<LicensingException>(() => LicenseClient.ActivateTrialAsync(server.Uri, Product, CancellationToken.None));
                Assert.Equal(ErrorNumber.Unknown, ex.ErrorNumber);
                Assert.Equal(2, server.Requests);
            }
        }
    }
}
