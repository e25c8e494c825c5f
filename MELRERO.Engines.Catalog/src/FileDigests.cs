namespace MELRERO.Engines.Catalog
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using MELRERO.Core;
    using MELRERO.Core.Security.Cryptography;

    /// <summary>Digests calculated over a file.</summary>
    public sealed class FileDigests
    {
        private readonly byte[] _md5Digest;
        private readonly string _md5DigestBase64Encoded;
        private readonly string _md5DigestHexEncoded;
        private readonly byte[] _sha1Digest;
        private readonly string _sha1DigestBase64Encoded;
        private readonly string _sha256DigestBase64Encoded;
        private readonly byte[] _sha265Digest;

        // Source: http://www.w3.org/TR/2002/REC-xmldsig-core-20020212/#sha1. Section 2.1.1
        /// <summary>The partner manifest name sha a 1</summary>
        public const string PartnerManifestNameSha1 = "http://www.w3.org/2000/09/xmldsig#sha1";

        /// <summary>The partner manifest name sha a 256</summary>
        public const string PartnerManifestNameSha256 = "http://www.w3.org/2001/04/xmlenc#sha256";

        private FileDigests(byte[] md5Digest, byte[] sha1Digest, byte[] sha265Digest)
        {
            _md5Digest = md5Digest;
            _sha1Digest = sha1Digest;
            _sha265Digest = sha265Digest;
            // A null digest gives empty encoded strings rather than null.
            _md5DigestHexEncoded = (md5Digest != null) ? md5Digest.ToArray().ToHexString() : string.Empty;
            _md5DigestBase64Encoded = (md5Digest != null) ? Convert.ToBase64String(md5Digest.ToArray()) : string.Empty;
            _sha1DigestBase64Encoded = (sha1Digest != null) ? Convert.ToBase64String(sha1Digest.ToArray()) : string.Empty;
            _sha256DigestBase64Encoded = (sha265Digest != null) ? Convert.ToBase64String(sha265Digest.ToArray()) : string.Empty;
        }

        /// <summary>Gets digest of md.</summary>
        /// <value>The digest of md.</value>
        public string MD5Base64String => _md5DigestBase64Encoded;

        /// <summary>Gets digest of md.</summary>
        /// <value>The digest of md.</value>
        public string MD5HexString => _md5DigestHexEncoded;

        /// <summary>Gets digest of SHA.</summary>
        /// <value>The digest of SHA.</value>
        public string Sha1Base64String => _sha1DigestBase64Encoded;

        /// <summary>Gets digest of SHA.</summary>
        /// <value>The digest of SHA.</value>
        public string Sha256Base64String => _sha256DigestBase64Encoded;

        /// <summary>Calculate digests.</summary>
        /// <remarks>Will calculate MD5, SHA1 and SHA256 digests.</remarks>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The calculated digests.</returns>
        public static FileDigests CalculateDigests(string fileName)
        {
            byte[] localMD5, localSha1, localSha256;

            using (FileStream source = File.OpenRead(fileName))
            {
                using (HashAlgorithm md5 = HashAlgorithmFactory.Create(HashAlgorithmName.MD5))
                {
                    using (HashAlgorithm sha1 = HashAlgorithmFactory.Create(HashAlgorithmName.SHA1))
                    {
                        using (HashAlgorithm sha256 = HashAlgorithmFactory.Create(HashAlgorithmName.SHA256))
                        {
                            // The file is read once in 64 KiB blocks and fed to all three hashes,
                            // so each is computed in a single pass.
                            const int BufferSize = 65536;
                            var buffer = new byte[BufferSize];
                            int bytesRead;

                            while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                md5.TransformBlock(buffer, 0, bytesRead, null, 0);
                                sha1.TransformBlock(buffer, 0, bytesRead, null, 0);
                                sha256.TransformBlock(buffer, 0, bytesRead, null, 0);
                            }

                            // An empty final block completes each hash; Hash is only available
                            // after it.
                            md5.TransformFinalBlock(buffer, 0, 0);
                            sha1.TransformFinalBlock(buffer, 0, 0);
                            sha256.TransformFinalBlock(buffer, 0, 0);

                            localMD5 = md5.Hash;
                            localSha1 = sha1.Hash;
                            localSha256 = sha256.Hash;
                        }
                    }
                }
            }

            return new FileDigests(localMD5, localSha1, localSha256);
        }

        /// <summary>Gets digest of md.</summary>
        /// <returns>The digest of md.</returns>
        public byte[] GetMD5Digest() => _md5Digest;

        /// <summary>Gets the digest of SHA.</summary>
        ///
        /// <returns>The digest of SHA.</returns>
        public byte[] GetSha1Digest() => _sha1Digest;

        /// <summary>Gets digest of SHA.</summary>
        /// <returns>The digest of SHA.</returns>
        public byte[] GetSha265Digest() => _sha265Digest;
    }
}
