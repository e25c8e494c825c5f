using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using MELRERO.Core;
using MELRERO.Core.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Provides utilities to manage a PKG file. That is, opens a PKG and subsequenly reads or extracts the 
    /// content of the Parts in the PKG.
    /// </summary>
    /// <remarks>
    /// Under the primary package level relationship type, there are relationships each indexed with the 'Thumbprint'
    /// of the certificate. When consuming the PKG content, only the parts related through the 'Thumbprint' of the
    /// access certificate are read and decrypted; a certificate without such a relationship gives access to nothing.
    /// </remarks>
    public sealed class SecureContainerAccessor : IDisposable
    {
        /// <summary>
        /// For PKGs created with .Net 4.5 packaging, the package relationship type for the primary as declared by 
        /// the Primary Relationship.
        /// </summary>
        private const string PrimaryPartMetadataRelationshipTypeBase = "http://schemas.calvavex.com/2014/01/opc";


        /// <summary>
        /// Cert to use in generation of keys.
        /// </summary>
        private readonly X509Certificate2 _accessCert;

        /// <summary>
        /// Provides access to the content in the PKG file.
        /// </summary>
        private VersionedContainerAccessor _accessor;

        private SecureContainerAccessor(VersionedContainerAccessor accessor, X509Certificate2 accessCert)
        {
            _accessor = accessor;
            _accessCert = accessCert;
        }

        /// <summary>
        /// Indicates when the content contained within this PKG was built.
        /// </summary>
        public DateTime PublishedOn
        {
            get { return _accessor.PublishedOn; }
        }


        /// <summary>
        /// Version of the PKG being accessed.
        /// </summary>
        public Version Version
        {
            get { return _accessor.Version; }
        }

        /// <summary>
        /// Create an instance to incapsulate the decrypting/extracting/reading of a PKG file.
        /// </summary>
        /// <param name="containerFilePath">Path to PKG file on user's hard drive.</param>
        /// <param name="accessCert">Certificate that will be used to decrypt the contents of the file.</param>
        public static SecureContainerAccessor Create(string containerFilePath, X509Certificate2 accessCert)
        {
            // Kept outside the try so a partly built accessor can be disposed if construction
            // fails.
            VersionedContainerAccessor versionedContainerAccessor = null;
            try
            {
                versionedContainerAccessor = VersionedContainerAccessor.Create(containerFilePath);
                return new SecureContainerAccessor(versionedContainerAccessor, accessCert);
            }
            catch (Exception)
            {
                versionedContainerAccessor?.Dispose();
                throw;
            }
        }


        public SecuredPartMetadataReader CreateReader(SecuredPartMetadata metadata)
        {
            Argument.NotNull(metadata, "metadata");
            return new SecuredPartMetadataReader(_accessor, metadata);
        }


        /// <summary>
        /// Extract all PKG Content Parts, may include the associated PartMetadata Parts.
        /// </summary>
        /// <param name="outputFolder">Path where to save contents.</param>
        public void ExtractAllParts(string outputFolder)
        {
            foreach (SecuredPartMetadata metadata in FindAccessibleParts())
            {
                // Each part is written under outputFolder at a path derived from its part URI,
                // creating subfolders as needed.
                string outputFile = metadata.ContentPartUri.RelativeToLocalPath(outputFolder);
                string containerFolder = Path.GetDirectoryName(outputFile);

                if (!string.IsNullOrEmpty(containerFolder))
                {
                    Directory.CreateDirectory(containerFolder);
                }

                // Create truncates an existing file, so no trailing bytes remain
                // past the newly written content.
                using (var outputStream = File.Create(outputFile))
                {
                    ExtractContentTo(metadata, outputStream);
                }
            }
        }


        /// <summary>
        /// Extracts a single part to a stream.
        /// </summary>
        /// <param name="metadata">Metadata describing the value to extract.</param>
        /// <param name="outputStream">Stream to extract the content to.</param>
        public void ExtractContentTo(SecuredPartMetadata metadata, Stream outputStream)
        {
            Argument.NotNull(metadata, "metadata");
            Argument.NotNull(outputStream, "outputStream");

            using (SecuredPartMetadataReader reader = CreateReader(metadata))
            {
                using (Stream metadataStream = reader.Open())
                {
                    metadataStream.CopyTo(outputStream);
                }
            }
        }

        /// <summary>
        /// Find the SecuredPartMetadata content that this PkgAccessor is able to decrypt and
        /// provides access to.
        /// </summary>
        /// <remarks>
        /// return array of <see cref="SecuredPartMetadata" /> that apply to this container.
        /// </remarks>
        public IReadOnlyList<SecuredPartMetadata> FindAccessibleParts()
        {
            string myThumbprint = _accessCert.Thumbprint;
            // The relationship type is the base URI plus the certificate thumbprint, so only parts
            // published for this certificate are found; another certificate finds none.
            string relationshipType = string.Format(CultureInfo.InvariantCulture,
                "{0}/{1}",
                PrimaryPartMetadataRelationshipTypeBase,
                myThumbprint);

            return _accessor
                .GetPartsByPackageLevelRelationshipType(relationshipType)
                .Select(ParseMetadata)
                .ToArray();
        }


        /// <summary>
        /// Release all resources that are contained within this instance of PkgAccessor.
        /// </summary>
        public void Dispose()
        {
            if (_accessor != null)
            {
                _accessor.Dispose();
                _accessor = null;
            }
        }

        /// <summary>
        /// Unknown or absent algorithms pass the stream through unchanged; the returned stream owns
        /// and closes the decrypted stream.
        /// </summary>
        internal static Stream DeCompressionStreamFactory(CompressionAlgorithm algorithm, Stream decryptedStream)
        {
            switch (algorithm)
            {
                case CompressionAlgorithm.Deflate:
                    return new DeflateStream(decryptedStream, CompressionMode.Decompress);

                case CompressionAlgorithm.GZip:
                    return new GZipStream(decryptedStream, CompressionMode.Decompress);

                default:
                    return decryptedStream;
            }
        }

        private Uri GetRelatedPartUri(PackagePart sourcePart)
        {
            // The per-part relationship id is the thumbprint prefixed with an underscore; null is
            // returned when the part has no relationship for this certificate.
            string relationshipName =  string.Format(CultureInfo.InvariantCulture, "_{0}", _accessCert.Thumbprint);

            if (!sourcePart.RelationshipExists(relationshipName))
            {
                return null;
            }

            PackageRelationship relationship = sourcePart.GetRelationship(relationshipName);
            return PackUriHelper.ResolvePartUri(sourcePart.Uri, relationship.TargetUri);
        }


        private SecuredPartMetadata ParseMetadata(PackagePart metadataPart)
        {
            Uri uri = GetRelatedPartUri(metadataPart);

            using (Stream metadataStream = metadataPart.GetStream())
            {
                using (XmlReader xmlr = XmlReaderExtensions.CreateContentOnly(metadataStream))
                {
                    // Moves to the primaryPartMetadata element before parsing; if it is absent the
                    // reader ends up at end of file.
                    xmlr.ReadToFollowing("primaryPartMetadata");
                    return SecuredPartMetadata.Parse(xmlr, _accessCert, uri);
                }
            }
        }
    }
}
