/*
 * Opens a signed zip package for reading, exposes its properties and per-part content types, and
 * checks its signature. Open loads properties.xml and contentTypes.xml up front and keeps the file
 * stream and archive open for later part reads, so the accessor must be disposed. Verification
 * reads the signature manifest, then checks the certificate chain, then each listed entry hash,
 * then that no unlisted entry exists besides the manifest and signature, and last the signature
 * over the raw manifest bytes. ResolvedSigningChain wraps X509Chain building, and
 * SignatureManifest carries the parsed manifest between these steps.
 */
using MELRERO.Core;
using MELRERO.Core.Diagnostics;
using MELRERO.Core.Security.Cryptography;
using MELRERO.Core.Xml;
using MELRERO.Engines.Packaging.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static MELRERO.Engines.Packaging.SignedPackage;

namespace MELRERO.Engines.Packaging
{
    public class SignedPackageAccessor : IDisposable
    {
        private readonly IReadOnlyDictionary<string, string> _contentTypesByPartName;

        private readonly DateTime _createOn;

        private readonly Version _version;

        private ZipArchive _archive;

        private FileStream _fs;

        /// <summary>
        /// Takes over the other instance's file stream and archive. The other instance's fields are
        /// nulled, so disposing it afterwards cannot close resources now used here.
        /// </summary>
        protected SignedPackageAccessor(SignedPackageAccessor other)
        {
            Argument.NotNull(other, nameof(other));

            _fs = other._fs;
            _archive = other._archive;
            _version = other._version;
            _createOn = other._createOn;
            _contentTypesByPartName = other._contentTypesByPartName;

            other._fs = null;
            other._archive = null;
        }

        private SignedPackageAccessor(FileStream fs, ZipArchive archive, Version version, DateTime createOn, IReadOnlyDictionary<string, string> contentTypesByPartName)
        {
            _fs = fs;
            _archive = archive;
            _createOn = createOn;
            _contentTypesByPartName = contentTypesByPartName;
            _version = version;
        }

        public DateTime PublishedOn => _createOn;

        public Version Version => _version;

        public string GetPartContentType(string partName)
        {
            Argument.NotNullOrEmpty(partName, nameof(partName));

            // Returns null for a part with no recorded content type, including entries that exist
            // in the zip but are not listed in contentTypes.xml.
            return !_contentTypesByPartName.TryGetValue(partName, out string contentType) ? null : contentType;
        }

        public bool IsValidPartName(string partName)
        {
            Argument.NotNullOrEmpty(partName, nameof(partName));

            // Checks the zip entries directly, so a name can be valid here while
            // GetPartContentType returns null for it.
            return _archive.GetEntry(partName) != null;
        }

        public static SignedPackageAccessor Open(string path)
        {
            FileStream fs = null;
            ZipArchive archive = null;

            try
            {
                // Lets other handles read or delete the file while this accessor holds it open.
                fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
                archive = new ZipArchive(fs, ZipArchiveMode.Read);
                (Version version, DateTime createOn) = ReadVersionInfo(archive);
                // A missing properties or content-types entry throws InvalidDataException, and the
                // catch below closes the archive and then the file before rethrowing.
                var contentTypesByPartName = DeserializeContentTypes(archive);

                return new SignedPackageAccessor(fs, archive, version, createOn, contentTypesByPartName);
            }
            catch (Exception)
            {
                archive?.Dispose();
                fs?.Dispose();
                throw;
            }
        }

        public virtual Stream OpenPart(string partPath)
        {
            Argument.NotNullOrEmpty(partPath, nameof(partPath));

            // Returns null when no entry has exactly this name; the caller owns the returned
            // stream.
            return _archive.GetEntry(partPath)?.Open();
        }

        public IReadOnlyList<X509Certificate2> ResolveSigningCertificateChain()
        {
            // Returns each chain element's certificate in X509Chain order, whether or not Build
            // reported the chain valid.
            var manifest = DeserializeSignatureManifest(_archive.GetEntry(SignatureManifestEntryName));

            using (var resolvedChain = new ResolvedSigningChain(manifest.CertificateChain))
            {
                var certificateChain = new List<X509Certificate2>();
                foreach (var chainElement in resolvedChain.Chain.ChainElements)
                {
                    certificateChain.Add(chainElement.Certificate);
                }

                return certificateChain;
            }
        }

        /// <summary>
        /// The first failing check returns false and skips the later ones. A missing manifest
        /// throws instead, and so does a hash algorithm that HashAlgorithm.Create cannot resolve.
        /// </summary>
        public virtual bool VerifyCertificatesAndSignatures()
        {
            ZipArchiveEntry signatureManifestEntry = _archive.GetEntry(SignatureManifestEntryName);

            if (signatureManifestEntry == null)
            {
                throw new InvalidOperationException(Resources.NoSignatureManifest);
            }

            SignatureManifest signatureManifest = DeserializeSignatureManifest(signatureManifestEntry);

            if (!IsValidCertificateChain(signatureManifest.CertificateChain))
            {
                return false;
            }

            if (signatureManifest.Entries.Any(entity =>
            {
                (byte[] hash, string fileName) = entity;
                return !IsValidHash(hash, fileName, signatureManifest.HashAlgorithm);
            }))
            {
                return false;
            }

            // Every archive entry other than the manifest and the signature must be listed, so a
            // part added after signing makes verification fail. Names are compared ordinally.
            var signedEntryNames = new HashSet<string>(signatureManifest.Entries.Select(entry => entry.name), StringComparer.Ordinal);
            if (_archive.Entries.Any(entry =>
                !string.Equals(entry.FullName, SignatureManifestEntryName, StringComparison.Ordinal) &&
                !string.Equals(entry.FullName, SignaturePath, StringComparison.Ordinal) &&
                !signedEntryNames.Contains(entry.FullName)))
            {
                return false;
            }

            return IsValidManifestSignature(signatureManifest);
        }

        /// <summary>
        /// Throws when <see cref="VerifyCertificatesAndSignatures"/> finds the package or its
        /// signature not valid.
        /// </summary>
        public void VerifyParts()
        {
            if (!VerifyCertificatesAndSignatures())
            {
                throw new InvalidDataException(Resources.NoValidSignaturePart);
            }
        }

        #region Overidden

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed objects are held, so the finalizer path has nothing to release. The archive
        /// goes before the stream it reads, and nulling both makes repeated calls harmless.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (_archive != null)
            {
                _archive.Dispose();
                _archive = null;
            }

            if (_fs != null)
            {
                _fs.Dispose();
                _fs = null;
            }
        }

        #endregion Overidden

        #region Helpers

        private static SignatureManifest DeserializeSignatureManifest(ZipArchiveEntry signatureManifestEntry)
        {
            // The buffer has the entry's uncompressed length, and the MemoryStream over it is
            // fixed-size, so the copy fills it exactly. The same array becomes DataToVerify, so
            // the signature is checked against the raw manifest bytes.
            var manifest = new byte[signatureManifestEntry.Length];

            using (var stream = new MemoryStream(manifest))
            {
                using (Stream input = signatureManifestEntry.Open())
                {
                    input.CopyTo(stream);
                }
                stream.Position = 0;

                var entries = new List<(byte[] hash, string name)>();
                var certificates = new List<X509Certificate2>();

                HashAlgorithmName hashAlgorithm;

                using (var reader = XmlReaderExtensions.CreateContentOnly(stream))
                {
                    reader.ReadToDescendant("signatureManifest");
                    // Reads the identifier that the builder writes with ToIdentityUrl under the
                    // hashAlogrithm attribute.
                    hashAlgorithm = HashAlgorithmNameExtensions.FromIdentityUrl(reader.GetAttributeAsString(HashAlgorithmAttributeName));
                    reader.MoveToElement();
                    reader.ReadToDescendant("entries");
                    reader.ReadToDescendant("entry");
                    while (reader.IsOnElement("entry"))
                    {
                        var name = reader.GetAttributeAsString("name");
                        var hash = Convert.FromBase64String(reader.GetAttributeAsString("hash"));
                        reader.MoveToElement();

                        entries.Add((hash, name));

                        reader.ReadToNextSibling("entry");
                    }

                    // After the last entry the reader sits at the end of the entries element, so
                    // the next sibling sought is certificateChain.
                    reader.ReadToNextSibling("certificateChain");
                    reader.ReadToDescendant("x509Cert");
                    while (reader.IsOnElement("x509Cert"))
                    {
                        // ReadElementContentAsString consumes the whole x509Cert element, so the
                        // loop moves on without ReadToNextSibling. Certificates keep document
                        // order, with the signer first.
                        var cert = new X509Certificate2(Convert.FromBase64String(reader.ReadElementContentAsString()));
                        certificates.Add(cert);
                    }
                }

                return new SignatureManifest(manifest, entries, certificates, hashAlgorithm);
            }
        }

        /// <summary>
        /// Logs any status other than NoError, but accepts only revocation-lookup failures. For
        /// example, RevocationStatusUnknown | OfflineRevocation masks to NoError and passes, while
        /// NotTimeValid | OfflineRevocation leaves NotTimeValid and fails.
        /// </summary>
        private static bool IsAllowedStatus(X509Certificate2 certificate, X509ChainStatus chainStatus)
        {
            if (chainStatus.Status != X509ChainStatusFlags.NoError)
            {
                Trace.Out().Warning("Certificate '{0}' validation policy failed with: {1}.", certificate.Thumbprint, chainStatus.Status);
            }

            return (chainStatus.Status & ~(X509ChainStatusFlags.RevocationStatusUnknown | X509ChainStatusFlags.OfflineRevocation)) == X509ChainStatusFlags.NoError;
        }

        /// <summary>
        /// An empty list fails here, which also keeps ResolvedSigningChain from reading index 0 of
        /// an empty list. Otherwise the chain passes if Build succeeded, or if every element's
        /// statuses are only revocation-related, since revocation is checked offline.
        /// </summary>
        private static bool IsValidCertificateChain(IReadOnlyList<X509Certificate2> certificates)
        {
            if (certificates.Count == 0)
            {
                return false;
            }

            using (var resolvedChain = new ResolvedSigningChain(certificates))
            {
                if (resolvedChain.IsValid)
                {
                    return true;
                }

                foreach (X509ChainElement element in resolvedChain.Chain.ChainElements)
                {
                    if (!element.ChainElementStatus.All(s => IsAllowedStatus(element.Certificate, s)))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// A listed entry that is absent from the archive gives false. The hash covers the
        /// uncompressed entry content, the same content ToSignatureManifestEntry hashes when
        /// signing.
        /// </summary>
        private bool IsValidHash(IReadOnlyCollection<byte> expectedHash, string name, HashAlgorithmName hashAlgorithm)
        {
            var entry = _archive.GetEntry(name);
            if (entry == null)
            {
                return false;
            }

            using (Stream input = entry.Open())
            using (HashAlgorithm algorithm = HashAlgorithm.Create(hashAlgorithm.Name))
            {
                if (algorithm == null)
                {
                    throw new CryptographicException(string.Format(CultureInfo.CurrentCulture, Resources.HashAlgorithmNotSupported_1, hashAlgorithm.Name));
                }

                byte[] checkStampHash = algorithm.ComputeHash(input);
                return checkStampHash.SequenceEqual(expectedHash);
            }
        }

        /// <summary>
        /// The signature entry is not in the manifest, so it is checked here: the first manifest
        /// certificate verifies it over the exact manifest bytes with the manifest's algorithm. A
        /// missing entry gives false.
        /// </summary>
        private bool IsValidManifestSignature(SignatureManifest signatureManifest)
        {
            ZipArchiveEntry signatureEntry = _archive.GetEntry(SignaturePath);
            if (signatureEntry == null)
            {
                return false;
            }

            X509Certificate2 certificate = signatureManifest.CertificateChain[0];

            var signature = new byte[signatureEntry.Length];
            using (Stream input = signatureEntry.Open())
            using (var stream = new MemoryStream(signature))
            {
                input.CopyTo(stream);

                return certificate.VerifyData(signatureManifest.DataToVerify, signature, signatureManifest.HashAlgorithm);
            }
        }

        /// <summary>
        /// A missing properties entry throws InvalidDataException, and a version string that
        /// Version.Parse rejects also throws.
        /// </summary>
        private static (Version version, DateTime createOn) ReadVersionInfo(ZipArchive archive)
        {
            ZipArchiveEntry propertiesEntry = archive.GetEntry(SignedPackage.Properties.Path);
            if (propertiesEntry == null)
            {
                throw new InvalidDataException(Resources.NoPropertyInformation);
            }

            using (Stream stream = propertiesEntry.Open())
            using (var reader = XmlReaderExtensions.CreateContentOnly(stream))
            {
                reader.ReadToDescendant(SignedPackage.Properties.ElementName);
                Version version = Version.Parse(reader.GetAttributeAsString(SignedPackage.Properties.VersionAttributeName));
                DateTime createdOn = reader.GetAttributeAsDateTime(SignedPackage.Properties.CreatedOnAttributeName);

                return (version, createdOn);
            }
        }

        #endregion Helpers

        #region Nested types

        /// <summary>
        /// Builds a chain for the first certificate, with every given certificate in ExtraStore so
        /// intermediates need not be installed locally. Revocation is checked only against cached
        /// data. The chain is disposed if Build throws.
        /// </summary>
        private sealed class ResolvedSigningChain : IDisposable
        {
            private readonly bool _isValid;

            private X509Chain _chain;

            internal ResolvedSigningChain(IReadOnlyList<X509Certificate2> certificates)
            {
                _chain = new X509Chain();
                try
                {
                    _chain.ChainPolicy.ExtraStore.AddRange(new X509Certificate2Collection(certificates.ToArray()));
                    _chain.ChainPolicy.RevocationMode = X509RevocationMode.Offline;

                    _isValid = _chain.Build(certificates[0]);
                }
                catch (Exception)
                {
                    _chain.Dispose();
                    _chain = null;
                    throw;
                }
            }

            public X509Chain Chain => _chain;

            public bool IsValid => _isValid;

            public void Dispose()
            {
                if (_chain != null)
                {
                    _chain.Dispose();
                    _chain = null;
                }
            }
        }

        /// <summary>
        /// Holds the raw bytes the signature covers, the (hash, name) pairs, the certificates in
        /// document order and the hash algorithm.
        /// </summary>
        private sealed class SignatureManifest
        {
            private readonly IReadOnlyList<X509Certificate2> _certificateChain;

            private readonly byte[] _dataToVerify;

            private readonly HashAlgorithmName _hashAlgorithm;

            private readonly IReadOnlyList<(byte[] hash, string name)> _signatureEntries;

            internal SignatureManifest(byte[] dataToVerify, IReadOnlyList<(byte[] hash, string name)> signatureEntries, IReadOnlyList<X509Certificate2> certificateChain, HashAlgorithmName hashAlgorithm)
            {
                _dataToVerify = dataToVerify;
                _signatureEntries = signatureEntries;
                _certificateChain = certificateChain;
                _hashAlgorithm = hashAlgorithm;
            }

            internal IReadOnlyList<X509Certificate2> CertificateChain => _certificateChain;

            internal byte[] DataToVerify => _dataToVerify;

            internal IReadOnlyList<(byte[] hash, string name)> Entries => _signatureEntries;

            internal HashAlgorithmName HashAlgorithm => _hashAlgorithm;
        }

        #endregion Nested types
    }
}
