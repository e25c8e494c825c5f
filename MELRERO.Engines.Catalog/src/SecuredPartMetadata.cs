namespace MELRERO.Engines.Catalog
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml;
    using System.Xml.XPath;
    using MELRERO.Core.Xml;

    using Resources = MELRERO.Engines.Catalog.Properties.Resources;

    /// <summary>
    /// Holds the decrypted symmetric key and cipher settings for one secured part, plus the URI of
    /// the part that carries its encrypted content; built only by Parse.
    /// </summary>
    public sealed class SecuredPartMetadata
    {
        private readonly CompressionAlgorithm _compression;
        private readonly Uri _contentPartUri;
        private readonly byte[] _initializationVector;
        private readonly byte[] _key;
        private readonly CipherMode _mode;
        private readonly PaddingMode _padding;

        private SecuredPartMetadata(
            byte[] initializationVector,
            byte[] aesKey,
            CipherMode mode,
            PaddingMode padding,
            CompressionAlgorithm compression,
            Uri contentPartUri)
        {
            _initializationVector = initializationVector;
            _key = aesKey;
            _mode = mode;
            _padding = padding;
            _compression = compression;
            _contentPartUri = contentPartUri;
        }

        ////
        //// Summary:
        ////     The compression algorithm applied to this part before encryption.
        ////
        //// Remarks: Some parts will be stored or downloaded instead of compressed.
        public CompressionAlgorithm Compression
        {
            get { return _compression; }
        }

        ////
        //// Summary:
        ////     Gets the URI of the part which contains the encrypted and compressed content
        ////     for the containing part.
        ////
        //// Remarks: The package URI where the compressed and encrypted content for this
        ////     part is stored.
        public Uri ContentPartUri
        {
            get { return _contentPartUri; }
        }

        internal byte[] InitializationVector
        {
            get { return _initializationVector; }
        }

        internal byte[] Key
        {
            get { return _key; }
        }

        internal CipherMode Mode
        {
            get { return _mode; }
        }

        internal PaddingMode Padding
        {
            get { return _padding; }
        }

        ////
        //// Summary:
        ////     Reads the required decryption information to extract the content from the encrypted
        ////     part.
        ////
        //// Returns:
        ////     The metadata which corresponds to the specified access certificate.
        ////
        //// Parameters:
        ////   reader:
        ////     The xml reader positioned on the docProps/secured.xml _rels entries.
        ////
        ////   accessCertificate:
        ////     The private key certificate to decrypt the symmetric key into in memory.
        ////
        ////   contentPartUri:
        ////     The uri of the matching content part.
        ////
        internal static SecuredPartMetadata Parse(
            XmlReader reader, X509Certificate2 accessCertificate, Uri contentPartUri)
        {
            // The wrapped key attribute is named per certificate, so each access certificate finds
            // its own copy by thumbprint; a certificate with no matching entry yields no key to
            // decrypt.
            string cryptoKeyValue = reader.GetAttributeAsString(string.Format(CultureInfo.InvariantCulture, "symKey_{0}", accessCertificate.Thumbprint));
            byte[] aesKey;
            // The RSA key is disposed right after unwrapping, so only the plain AES key bytes
            // outlive this block.
            using (var key = accessCertificate.GetRSAPrivateKey())
            {
                // The key must have been wrapped with PKCS#1 v1.5 padding; decrypting with another
                // padding or the wrong private key throws a CryptographicException.
                aesKey = key.Decrypt(Convert.FromBase64String(cryptoKeyValue), RSAEncryptionPadding.Pkcs1);
            }

            // on to the AES metadata...
            var initializationVector = Convert.FromBase64String(reader.GetAttributeAsString("initVector"));

            // Enum.Parse is case-sensitive here and throws on any name that is not a member, so
            // the attribute text must match the enum member name exactly.
            var mode = (CipherMode)Enum.Parse(typeof(CipherMode), reader.GetAttributeAsString("mode"));
            var padding = (PaddingMode)Enum.Parse(typeof(PaddingMode), reader.GetAttributeAsString("padding"));

            // The compression value selects the decompression stream built later, so it must name
            // a member that the stream factory accepts.
            var compression = (CompressionAlgorithm)Enum.Parse(typeof(CompressionAlgorithm), reader.GetAttributeAsString("compression"));

            return new SecuredPartMetadata(initializationVector, aesKey, mode, padding, compression, contentPartUri);
        }
    }
}
