namespace MELRERO.Engines.Catalog
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    using MELRERO.Core;
    using MELRERO.Engines.Packaging;

    ////
    //// Summary:
    ////     A stream like interface which provides access to encrypted and compressed container parts
    ////     exposing the operations via a Stream paradigm.
    public sealed class SecuredPartMetadataReader : IDisposable
    {
        /// <summary>
        /// Disposal runs outer to inner: the crypto stream first, then the raw part stream, then
        /// the transform, then the Aes instance.
        /// </summary>
        private readonly Aes _aes;
        private readonly CryptoStream _cryptoStream;
        private readonly Stream _encryptedPrimaryPartContent;
        private readonly Stream _restoredStream;
        private readonly ICryptoTransform _transform;

        ////
        //// Summary:
        ////     Opens a secured multi-part package part and decrypts and decompresses
        ////     the content from the encrypted part to plain and logically decompressed part.
        ////
        //// Parameters:
        ////   accessor:
        ////     An open, readable Secured Multi-Part Package Accessor to retrieve the encrypted
        ////     content from.
        ////
        ////   metadata:
        ////     Metadata parsed into decrypted parameters.
        ////
        //// Exceptions:
        ////   T:System.ArgumentNullException:
        ////     <paramref name="accessor">accessor</paramref> is null.
        public SecuredPartMetadataReader(VersionedContainerAccessor accessor, SecuredPartMetadata metadata)
        {
            Argument.NotNull(accessor, "accessor");
            Argument.NotNull(metadata, "metadata");

            // Key, IV, mode and padding must all be set before CreateDecryptor, because the
            // decryptor captures the values current at that moment.
            _aes = Aes.Create();
            _aes.Key = metadata.Key;
            _aes.IV = metadata.InitializationVector;
            _aes.Mode = metadata.Mode;
            _aes.Padding = metadata.Padding;

            _transform = _aes.CreateDecryptor();
            _encryptedPrimaryPartContent = accessor.OpenPart(metadata.ContentPartUri.ToString());
            // Read mode decrypts lazily as the caller reads, so no content is decrypted until the
            // stream returned by Open is consumed.
            _cryptoStream = new CryptoStream(_encryptedPrimaryPartContent, _transform, CryptoStreamMode.Read);
            // Decompression wraps decryption because content was compressed before it was
            // encrypted; reversing the order would feed ciphertext to the decompressor.
            _restoredStream = SecureContainerAccessor.DeCompressionStreamFactory(metadata.Compression, _cryptoStream);
        }

        /// <summary>
        /// Every call returns the same stream instance, which this reader owns and disposes;
        /// callers should not expect a fresh stream per call.
        /// </summary>
        public Stream Open()
        {
            return _restoredStream;
        }

        public void Dispose()
        {
            if (_cryptoStream != null)
            {
                _cryptoStream.Dispose();
            }

            if (_encryptedPrimaryPartContent != null)
            {
                _encryptedPrimaryPartContent.Dispose();
            }

            if (_transform != null)
            {
                _transform.Dispose();
            }

            if (_aes != null)
            {
                _aes.Dispose();
            }
        }
    }
}
