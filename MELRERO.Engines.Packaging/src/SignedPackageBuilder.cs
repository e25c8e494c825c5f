/*
 * Writes a signed zip package: it creates a new zip or opens an existing one, adds parts while
 * recording each part's content type, and then signs. Create, Open and FromVersionedContainer all
 * open the archive in Update mode, which lets Sign read back every entry it hashes. Sign writes
 * contentTypes.xml, drops any old manifest and signature, hashes all entries into a new manifest,
 * signs the manifest bytes with the first certificate and stores the result as the signature
 * entry. Dispose writes the content types if Sign has not, then closes the archive and the file.
 */
using MELRERO.Core;
using MELRERO.Core.Security.Cryptography;
using MELRERO.Core.Xml;
using MELRERO.Engines.Packaging.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using static MELRERO.Engines.Packaging.SignedPackage;

namespace MELRERO.Engines.Packaging
{
    public sealed class SignedPackageBuilder : IDisposable
    {
        /// <summary>
        /// Maps each registered or loaded part to its content type; written out as
        /// contentTypes.xml.
        /// </summary>
        private readonly Dictionary<string, string> _contentTypesByPartName;

        private ZipArchive _archive;

        /// <summary>
        /// Set by SerializeContentTypes so that Dispose does not write the list again after Sign.
        /// </summary>
        private bool _areContentTypesWritten;

        private FileStream _fs;

        private SignedPackageBuilder(FileStream fs, ZipArchive zipArchive)
        {
            _contentTypesByPartName = new Dictionary<string, string>();
            _fs = fs;
            _archive = zipArchive;
        }

        public void AddPart(string partName, Stream content, string contentType)
        {
            AddPart(partName, content, contentType, CompressionLevel.Optimal);
        }

        public void AddPart(string partName, Stream content, string contentType, CompressionLevel compressionLevel)
        {
            Argument.NotNullOrEmpty(partName, nameof(partName));
            Argument.NotNull(content, nameof(content));
            Argument.NotNullOrEmpty(contentType, nameof(contentType));

            using (Stream output = CreateEntry(partName, contentType, compressionLevel).Open())
            {
                content.CopyTo(output);
            }
        }

        public static SignedPackageBuilder Create(string filePath, Version containerVersion, DateTime publishedOn)
        {
            Argument.NotNullOrEmpty(filePath, nameof(filePath));
            Argument.NotNull(containerVersion, nameof(containerVersion));

            FileStream fs = null;
            ZipArchive archive = null;

            try
            {
                // File.Create truncates an existing file, so the package starts with only the
                // properties part added below.
                fs = File.Create(filePath);
                // Update mode, because Sign reopens entries to hash them and Create mode cannot
                // read entries back.
                archive = new ZipArchive(fs, ZipArchiveMode.Update);

                var builder = new SignedPackageBuilder(fs, archive);
                builder.AddPropertiesPart(containerVersion, publishedOn);

                return builder;
            }
            catch (Exception)
            {
                archive?.Dispose();
                fs?.Dispose();
                throw;
            }
        }

        public Stream CreatePart(string partName, string contentType, CompressionLevel compressionLevel)
        {
            Argument.NotNullOrEmpty(partName, nameof(partName));
            Argument.NotNullOrEmpty(contentType, nameof(contentType));

            return CreateEntry(partName, contentType, compressionLevel).Open();
        }

        public Stream CreatePart(string partName, string contentType)
        {
            return CreatePart(partName, contentType, CompressionLevel.Optimal);
        }

        public static SignedPackageBuilder FromVersionedContainer(string filePath)
        {
            DateTime createdOn;
            Version version;
            (string name, string type)[] partTyping;
            // The package is closed before the file is reopened below for unshared read-write
            // access, which the open package would block.
            using (Package package = Package.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // A missing Created falls back to the current UTC time. A missing or malformed
                // Version makes Version.Parse throw.
                createdOn = package.PackageProperties.Created ?? DateTime.UtcNow;
                version = Version.Parse(package.PackageProperties.Version);
                // Part names come from Uri strings, for example "/a.xml" with a leading slash;
                // the slash is removed so the names match zip entry names.
                partTyping = package.GetParts().Select(part => (part.Uri.ToString().TrimStart('/'), part.ContentType)).ToArray();
            }

            SignedPackageBuilder builder = null;
            try
            {
                builder = OpenInternal(filePath);
                // Content types come from the package's parts, not from a contentTypes.xml entry.
                builder.AddPropertiesPart(version, createdOn);

                foreach ((string partName, string contentType) in partTyping)
                {
                    builder._contentTypesByPartName.Add(partName, contentType);
                }

                return builder;
            }
            catch (Exception)
            {
                builder?.Dispose();
                throw;
            }
        }

        public bool HasPartDefined(string partName)
        {
            return _archive.GetEntry(partName) != null;
        }

        public static SignedPackageBuilder Open(string filePath)
        {
            Argument.NotNullOrEmpty(filePath, nameof(filePath));

            SignedPackageBuilder builder = null;
            try
            {
                builder = OpenInternal(filePath);

                // Existing types are loaded so the rewritten list keeps them next to parts added
                // later. A missing list throws InvalidDataException.
                foreach (KeyValuePair<string, string> pair in DeserializeContentTypes(builder._archive))
                {
                    builder._contentTypesByPartName.Add(pair.Key, pair.Value);
                }

                return builder;
            }
            catch (Exception)
            {
                builder?.Dispose();
                throw;
            }
        }

        public void Sign(X509Certificate2 certificate, HashAlgorithmName hashAlgorithm)
        {
            Argument.NotNull(certificate, nameof(certificate));

            Sign(certificate.GetCertificateChain(true), hashAlgorithm);
        }

        public void Sign(X509Certificate2Collection certificateChain, HashAlgorithmName hashAlgorithm)
        {
            Argument.NotNullOrEmpty(certificateChain, nameof(certificateChain));

            using (Trace.Out().Operation("Sign"))
            {
                // Written before hashing, so contentTypes.xml is itself covered by the manifest.
                SerializeContentTypes();

                if (_archive.Mode == ZipArchiveMode.Update)
                {
                    // Removing the earlier manifest and signature keeps them out of the new hash
                    // list, so signing again still passes VerifyCertificatesAndSignatures.
                    _archive.GetEntry(SignatureManifestEntryName)?.Delete();
                    _archive.GetEntry(SignaturePath)?.Delete();
                }

                (string fileName, byte[] hash)[] entriesToSign =
                    _archive.Entries
                            .Select(entry => ToSignatureManifestEntry(entry, hashAlgorithm))
                            .ToArray();

                // ToArray has already hashed every entry, before the manifest entry is added to
                // Entries.
                byte[] signature;

                using (Stream input = SerializeSignatureManifest(certificateChain, entriesToSign, hashAlgorithm).Open())
                {
                    // The first certificate signs the manifest bytes read back from the archive,
                    // the same bytes and certificate position the accessor checks.
                    signature = certificateChain[0].SignData(input, hashAlgorithm);
                }

                // Created after hashing, so the signature never appears in the manifest; the
                // accessor skips it when looking for unlisted entries.
                using (Stream output = _archive.CreateEntry(SignaturePath).Open())
                {
                    output.Write(signature, 0, signature.Length);
                }
            }
        }

        /// <summary>
        /// The archive is disposed before the file stream, since disposing an Update-mode archive
        /// writes the zip into that stream.
        /// </summary>
        public void Dispose()
        {
            if (!_areContentTypesWritten)
            {
                SerializeContentTypes();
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

        private void AddPropertiesPart(Version containerVersion, DateTime publishedOn)
        {
            using (Stream output = CreateEntry(SignedPackage.Properties.Path, "text/xml", CompressionLevel.Optimal).Open())
            using (var xmlWriter = XmlWriter.Create(output))
            {
                xmlWriter.WriteStartElement(SignedPackage.Properties.ElementName);
                // RoundtripKind keeps the DateTime kind: a UTC value ends in Z, and a local value
                // carries its offset.
                xmlWriter.WriteAttributeString(SignedPackage.Properties.CreatedOnAttributeName, XmlConvert.ToString(publishedOn, XmlDateTimeSerializationMode.RoundtripKind));
                xmlWriter.WriteAttributeString("version", containerVersion.ToString());
            }
        }

        /// <summary>
        /// Every added part goes through here so its content type is recorded. A name already in
        /// the list throws ArgumentException.
        /// </summary>
        private ZipArchiveEntry CreateEntry(string partName, string contentType, CompressionLevel compressionLevel)
        {
            ZipArchiveEntry result = _archive.CreateEntry(partName, compressionLevel);
            _contentTypesByPartName.Add(partName, contentType);
            return result;
        }

        private static SignedPackageBuilder OpenInternal(string filePath)
        {
            FileStream fs = null;
            ZipArchive archive = null;

            try
            {
                // Update mode needs ReadWrite access; this overload opens the file with
                // FileShare.None.
                fs = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite);
                archive = new ZipArchive(fs, ZipArchiveMode.Update);

                return new SignedPackageBuilder(fs, archive);
            }
            catch (Exception)
            {
                archive?.Dispose();
                fs?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Replaces any existing entry with the full current list, using the contentTypes, entries
        /// and entry layout that DeserializeContentTypes reads.
        /// </summary>
        private void SerializeContentTypes()
        {
            if (_archive.Mode == ZipArchiveMode.Update)
            {
                _archive.GetEntry(ContentTypesEntryPath)?.Delete();
            }

            using (Stream stream = _archive.CreateEntry(ContentTypesEntryPath).Open())
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartElement("contentTypes", "http://schemas.vendor.example/2018/07/ContentTypes");
                writer.WriteAttributeString("schemaVersion", "1.0");

                writer.WriteStartElement("entries");

                foreach (KeyValuePair<string, string> pair in _contentTypesByPartName)
                {
                    writer.WriteStartElement("entry");

                    writer.WriteAttributeString("name", pair.Key);
                    writer.WriteAttributeString("contentType", pair.Value);

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            _areContentTypesWritten = true;
        }

        /// <summary>
        /// Writes the layout DeserializeSignatureManifest parses: the algorithm on the root, one
        /// entry per part with its base64 hash, and each certificate's DER bytes in chain order.
        /// </summary>
        private ZipArchiveEntry SerializeSignatureManifest(X509Certificate2Collection chain, IReadOnlyList<(string fileName, byte[] hash)> entriesToSign, HashAlgorithmName hashAlgorithm)
        {
            if (_archive.Mode == ZipArchiveMode.Update)
            {
                _archive.GetEntry(SignatureManifestEntryName)?.Delete();
            }

            ZipArchiveEntry manifest = _archive.CreateEntry(SignatureManifestEntryName);

            using (Stream output = manifest.Open())
            using (XmlWriter xmlWriter = XmlWriter.Create(output))
            {
                xmlWriter.WriteStartElement("signatureManifest", "http://schemas.vendor.example/2018/07/SignatureManifest");
                xmlWriter.WriteAttributeString("schemaVersion", "1.0");
                xmlWriter.WriteAttributeString(HashAlgorithmAttributeName, hashAlgorithm.ToIdentityUrl());

                xmlWriter.WriteStartElement("entries");

                foreach ((string fileName, byte[] hash) in entriesToSign)
                {
                    xmlWriter.WriteStartElement("entry");

                    xmlWriter.WriteAttributeString("name", fileName);
                    xmlWriter.WriteAttributeString("hash", Convert.ToBase64String(hash));

                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("certificateChain");

                foreach (X509Certificate2 cert in chain)
                {
                    xmlWriter.WriteStartElement("x509Cert");

                    // The Cert content type exports only the public certificate.
                    var data = cert.Export(X509ContentType.Cert);
                    xmlWriter.WriteBase64(data, 0, data.Length);

                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
            }

            return manifest;
        }

        /// <summary>
        /// Hashes the uncompressed entry content. An algorithm that HashAlgorithm.Create cannot
        /// resolve throws CryptographicException.
        /// </summary>
        private static (string name, byte[] hash) ToSignatureManifestEntry(ZipArchiveEntry entry, HashAlgorithmName hashAlgorithm)
        {
            using (Stream readStream = entry.Open())
            using (HashAlgorithm algorithm = HashAlgorithm.Create(hashAlgorithm.Name))
            {
                if (algorithm == null)
                {
                    throw new CryptographicException(string.Format(CultureInfo.CurrentCulture, Resources.HashAlgorithmNotSupported_1, hashAlgorithm));
                }

                return (entry.FullName, algorithm.ComputeHash(readStream));
            }
        }
    }
}
