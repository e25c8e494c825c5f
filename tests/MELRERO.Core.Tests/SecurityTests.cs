/*
 * Checks CmsMessage signing with certificates loaded from pfx files in the Data folder beside the
 * test binaries. A signed message verifies and yields its content, and a single flipped bit in
 * that content makes verification fail. A message signed by a different certificate is refused and
 * its content comes back null. The certificate's own SignData and VerifyData pair is checked the
 * same way.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MELRERO.Core.Security.Cryptography;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class SecurityTests
    {
        // Self-signed RSA certificates with their keys (Certificate.CreateSelfSigned needs
        // CertificateRequest, which Mono lacks).
        private static X509Certificate2 Load(string name)
        {
            // The pfx is opened with an empty password and as exportable, so its private key is
            // available for signing.
            return new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name), string.Empty, X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Returns the first offset at which part occurs in buffer, or -1 if it never does. The
        /// loop stops once fewer bytes than part's length remain: a 10-byte buffer and a 7-byte
        /// part are tried at offsets 0 to 3.
        /// </summary>
        private static int IndexOf(byte[] buffer, byte[] part)
        {
            for (int i = 0; i + part.Length <= buffer.Length; i++)
                if (new ArraySegment<byte>(buffer, i, part.Length).SequenceEqual(part)) return i;
            return -1;
        }

        [Fact]
        public void SignedMessagesAndSignaturesVerifyOnlyUnchanged()
        {
            using (X509Certificate2 signer = Load("signer.pfx"))
            {
                byte[] data = Encoding.UTF8.GetBytes("catalog");
                byte[] signed = CmsMessage.SignMessage(data, signer);

                Assert.True(CmsMessage.TryVerifyMessage(signed, signer, out byte[] content));
                Assert.Equal(data, content);
                // The check expects the content bytes to sit unchanged inside the signed message.
                // Flipping the lowest bit of the first one alters the signed content while leaving
                // the signature bytes intact.
                int at = IndexOf(signed, data);
                signed[at] ^= 1;
                Assert.False(CmsMessage.TryVerifyMessage(signed, signer, out _));

                byte[] signature = signer.SignData(data, HashAlgorithmName.SHA256);
                Assert.True(signer.VerifyData(data, signature, HashAlgorithmName.SHA256));
                // Changing the data after signing must make the old signature fail.
                data[0] ^= 1;
                Assert.False(signer.VerifyData(data, signature, HashAlgorithmName.SHA256));
            }
        }

        [Fact]
        public void MessageSignedByAnotherCertificateIsRefused()
        {
            using (X509Certificate2 signer = Load("signer.pfx"))
            using (X509Certificate2 other = Load("other.pfx"))
            {
                byte[] signed = CmsMessage.SignMessage(Encoding.UTF8.GetBytes("catalog"), other);
                Assert.False(CmsMessage.TryVerifyMessage(signed, signer, out byte[] content));
                // A refused message also leaves its out content null.
                Assert.Null(content);
            }
        }
    }
}
