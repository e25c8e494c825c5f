/*
 * Round-trips a Credential through a DataContractSerializer whose CredentialSurrogate gets an AES
 * transform, which encrypts the password on write and decrypts it on read. A second test checks
 * that both signature checks report false for a file that does not exist.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using MELRERO.Core.Security;
using MELRERO.Engines.Crypto;
using MELRERO.Engines.Serialization;
using Xunit;

namespace MELRERO.Engines.Tests
{
    public class CredentialSerializationTests
    {
        /// <summary>
        /// maxItemsInObjectGraph is int.MaxValue and object references are off; one AES instance
        /// must supply both encryptor and decryptor so that key and IV match.
        /// </summary>
        private static DataContractSerializer Serializer(ICryptoTransform transform) =>
            new DataContractSerializer(typeof(MELRERO.Core.Security.Credential), null, int.MaxValue, false, false, new CredentialSurrogate(transform));

        [Fact]
        public void Credential_TravelsWithItsPasswordEncryptedAndComesBackWhole()
        {
            // The password is UTF-16 text bytes wrapped in SecureData.
            var credential = new MELRERO.Core.Security.Credential(@"example\user", SecureData.FromByteArray(Encoding.Unicode.GetBytes("pa55word")));
            using (var aes = Aes.Create())
            {
                var stream = new MemoryStream();
                Serializer(aes.CreateEncryptor()).WriteObject(stream, credential);
                Assert.DoesNotContain("pa55word", Encoding.UTF8.GetString(stream.ToArray()));
                Assert.Contains(@"example\user", Encoding.UTF8.GetString(stream.ToArray()));

                // The stream must be rewound before the same bytes can be read back.
                stream.Position = 0;
                var read = (MELRERO.Core.Security.Credential)Serializer(aes.CreateDecryptor()).ReadObject(stream);
                Assert.Equal(@"example\user", read.UserName);
                // Unprotect gives back the bytes, which are decoded as UTF-16, the same encoding
                // used to write them.
                Assert.Equal("pa55word", Encoding.Unicode.GetString(read.Password.Unprotect().Value));
            }
        }

        [Fact]
        public void SignatureCheck_OfAMissingFileIsFalse()
        {
            // A fresh GUID in the name ensures that no such file exists.
            var missing = Path.Combine(Path.GetTempPath(), "missing-" + System.Guid.NewGuid() + ".exe");
            Assert.False(SignatureVerifier.IsSigned(missing));
            Assert.False(SignatureVerifier.IsSignedBy(missing, Signers.MicrosoftOrST));
        }
    }
}
