/*
 * Checks the activation key format rule, and that a licence container survives a
 * serialize/deserialize round trip with its key, capabilities, signature and key states intact.
 */
using System;
using System.IO;
using MELRERO.Licensing.Common;
using Xunit;

namespace Licensing.Tests
{
    public class CommonTests
    {
        // Format checks only: no server knows these keys.
        private const string WellFormedKey = "ABCDE12345FGHIJ67890KLMNO";

        /// <summary>
        /// Traced cases: the key lowercased fails, and the same key one character short (24) fails.
        /// The constructor throws ArgumentException with a message that quotes the key it refused.
        /// </summary>
        [Fact]
        public void ActivationKeyMustBeTwentyFiveUppercaseLettersOrDigits()
        {
            Assert.True(STActivationKey.IsWellFormed(WellFormedKey));
            Assert.False(STActivationKey.IsWellFormed(WellFormedKey.ToLowerInvariant()));
            Assert.False(STActivationKey.IsWellFormed(WellFormedKey.Substring(1)));
            var ex = Assert.Throws<ArgumentException>(() => new STActivationKey("ABC-DE"));
            Assert.Contains("'ABC-DE' is not a valid activation key format.", ex.Message);
        }

        /// <summary>
        /// The capability made by Create(3, 25) reads back with the value 25, and the key state's
        /// seat count of 25 reads back too.
        /// </summary>
        [Fact]
        public void LicenceContainerKeepsKeyCapabilitiesSignatureAndKeyStates()
        {
            var capabilities = new MemoryStream();
            LicenseCapability.Serialize(new[] { LicenseCapability.Create(3, 25) }, capabilities);
            var license = new STLicense(new STActivationKey(WellFormedKey), capabilities.ToArray(), new byte[] { 1, 2, 3 });
            var states = new ActivationKeyStateSet(new[]
            {
                new ActivationKeyState(WellFormedKey, new ActivationKeyStateProperties(new DateTime(2027, 1, 1), null, 25), ErrorNumber.NoError)
            });

            var package = new MemoryStream();
            new LicenseContainer(license, states).Serialize(package);
            package.Position = 0;
            // Position was reset to 0 first. Without that, the stream would sit at its end after
            // Serialize and nothing would be read.
            LicenseContainer read = LicenseContainerSerializer.Deserialize(package);

            Assert.Equal(WellFormedKey, read.License.ActivationKey.Key);
            Assert.Equal(25, Assert.Single(LicenseCapability.Deserialize(read.License.GetCapabilities())).ValueAsNumeric());
            Assert.Equal(new byte[] { 1, 2, 3 }, read.License.GetSignature());
            Assert.Equal(25, Assert.Single(read.ActivationKeyStateSet.KeyStates).Properties.SeatCount);
        }
    }
}
