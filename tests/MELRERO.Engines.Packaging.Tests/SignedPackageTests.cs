/*
 * Builds packages with SignedPackageBuilder into a temporary file that Dispose deletes, then reads
 * them back. One test signs a package with a certificate loaded from a Base64 PFX beside the test
 * binaries and trusts that certificate in the current user's Root store while the test runs. It
 * checks that verification passes before a part is rewritten through the zip API and fails after.
 * The other test writes an access manifest whose session key is AES-encrypted under an identity's
 * key, and checks that only that identity can read the encrypted part.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MELRERO.Engines.Packaging;
using Xunit;

namespace MELRERO.Engines.Packaging.Tests
{
    public class SignedPackageTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes its own package file.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pkg");

        public void Dispose() => File.Delete(_path);

        // A self-signed test certificate with its key (signer.pfx.b64, password "p"), made with openssl.
        private static X509Certificate2 CreateCertificate()
        {
            // The PFX is read as Base64 text from the test assembly's base directory.
            var pfx = Convert.FromBase64String(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "signer.pfx.b64")));
            return new X509Certificate2(pfx, "p", X509KeyStorageFlags.Exportable);
        }

        private void Build(X509Certificate2 certificate)
        {
            // The package is finished when the builder is disposed, so Sign must be called inside
            // this block.
            using (var builder = SignedPackageBuilder.Create(_path, new Version(1, 2, 3, 4), new DateTime(2026, 12, 13, 0, 0, 0, DateTimeKind.Utc)))
            {
                builder.AddPart("content/readme.txt", new MemoryStream(Encoding.UTF8.GetBytes("hello")), "text/plain");
                // Signs with SHA-256, using a collection that holds only this certificate.
                builder.Sign(new X509Certificate2Collection(certificate), HashAlgorithmName.SHA256);
            }
        }

        [Fact]
        public void SignedPackage_OpensWithItsPartsAndVerifiesOnlyWhileUntouched()
        {
            var certificate = CreateCertificate();
            Build(certificate);
            // Adding the self-signed certificate to the Root store lets its chain validate; the
            // finally block removes it again even when an assertion fails.
            var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            root.Open(OpenFlags.ReadWrite);
            // A copy built from RawData carries the public certificate only, without the private
            // key.
            root.Add(new X509Certificate2(certificate.RawData));
            try
            {
                using (var package = SignedPackageAccessor.Open(_path))
                {
                    Assert.Equal(new Version(1, 2, 3, 4), package.Version);
                    using (var reader = new StreamReader(package.OpenPart("content/readme.txt")))
                        Assert.Equal("hello", reader.ReadToEnd());
                    // Verification is checked before any change, so the later false result comes
                    // from the edit alone.
                    Assert.True(package.VerifyCertificatesAndSignatures());
                }

                // Update mode rewrites the entry, and "HELLO" has the same five-byte length as
                // "hello", so only the content of the part changes.
                using (var zip = ZipFile.Open(_path, ZipArchiveMode.Update))
                using (var writer = new StreamWriter(zip.GetEntry("content/readme.txt").Open()))
                    writer.Write("HELLO");
                using (var package = SignedPackageAccessor.Open(_path))
                    Assert.False(package.VerifyCertificatesAndSignatures());
            }
            finally
            {
                root.Remove(new X509Certificate2(certificate.RawData));
                root.Dispose();
            }
        }

        /// <summary>
        /// The IV is the first IV-length bytes of the key, so the same key always gives the same
        /// ciphertext; Aes.Create defaults to CBC and PKCS7, which match the manifest's mode and
        /// padding.
        /// </summary>
        private static byte[] Encrypt(byte[] key, byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = key.Take(aes.IV.Length).ToArray();
                using (var encryptor = aes.CreateEncryptor())
                    return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        [Fact]
        public void EncryptedPart_OpensOnlyWithTheIdentitysKey()
        {
            // The 16-byte access key (bytes 1 to 16) gives AES-128, and the 32-byte session key
            // (bytes 100 to 131) gives AES-256.
            var accessKey = AccessKey.Create("reader@example", Enumerable.Range(1, 16).Select(i => (byte)i).ToArray());
            var sessionKey = Enumerable.Range(100, 32).Select(i => (byte)i).ToArray();
            // The part is listed as uncompressed, and its session key is encrypted under the
            // access key and labelled with that key's id.
            var manifest = "<accessManifest mode=\"CBC\" padding=\"PKCS7\"><parts><part path=\"content/secret.txt\" isCompressed=\"false\">"
                + "<accessKey id=\"" + accessKey.Id + "\">" + Convert.ToBase64String(Encrypt(accessKey.Key, sessionKey)) + "</accessKey></part></parts></accessManifest>";
            using (var builder = SignedPackageBuilder.Create(_path, new Version(2, 0), DateTime.UtcNow))
            {
                // The manifest goes in as an ordinary part beside the encrypted content, and no
                // signature is added to this package.
                builder.AddPart("v2.0/metadata/accessManifest.xml", new MemoryStream(Encoding.UTF8.GetBytes(manifest)), "text/xml");
                builder.AddPart("content/secret.txt", new MemoryStream(Encrypt(sessionKey, Encoding.UTF8.GetBytes("secret"))), "application/octet-stream");
            }

            // Opening with the listed identity and its key recovers the session key and decrypts
            // the part.
            using (var package = SecurePackageAccessor.Open(_path, "reader@example", accessKey.Key))
            using (var reader = new StreamReader(package.OpenPart("content/secret.txt")))
                Assert.Equal("secret", reader.ReadToEnd());
            // An identity that the manifest does not name cannot extract the part, even with the
            // right key bytes.
            using (var package = SecurePackageAccessor.Open(_path, "someone@example", accessKey.Key))
                Assert.Throws<InvalidOperationException>(() => package.ExtractPartContentTo("content/secret.txt", new MemoryStream()));
        }
    }
}
