/*
 * Reads an access manifest from a signed package and decrypts its parts with AES, using session
 * keys that are themselves stored AES-encrypted under the caller's key. Open turns the identity
 * and key into an AccessKey and parses the manifest into a cipher mode, a padding mode and a list
 * of encrypted key copies per part path. It then decrypts the shared session key, if the manifest
 * has one. OpenPart and ExtractPartContentTo look up a part's session key and wrap the raw part
 * stream in a DecryptStream, which also inflates content the manifest marks as compressed. Parts
 * the manifest does not list pass through OpenPart unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Xml;

namespace MELRERO.Engines.Packaging
{
   public sealed class SecurePackageAccessor : SignedPackageAccessor
   {
      /// <summary>
      /// Keyed by the manifest's path attribute. The empty-string entry holds the commonAccess key
      /// list rather than a real part.
      /// </summary>
      private readonly IReadOnlyDictionary<string, SecurePartAccessData> _accessDataByPartPath;
      private readonly CipherMode _cipherMode;
      /// <summary>
      /// Decrypted once in Open; null when the manifest has no commonAccess element or none of its
      /// keys carries the caller's id.
      /// </summary>
      private readonly byte[] _commonAccessKey;
      /// <summary>
      /// Its Id is the base64 SHA-256 of the identity, which is compared with the id attribute of
      /// each accessKey element.
      /// </summary>
      private readonly AccessKey _derivedAccessKey;
      private readonly PaddingMode _padding;


      private SecurePackageAccessor(SignedPackageAccessor internalAccessor, AccessKey derivedAccessKey,
         byte[] commonAccessKey, IReadOnlyDictionary<string, SecurePartAccessData> accessDataByPartPath, CipherMode cipherMode,
         PaddingMode padding)
         : base(internalAccessor)
      {
         _derivedAccessKey = derivedAccessKey;
         _commonAccessKey = commonAccessKey;
         _accessDataByPartPath = accessDataByPartPath;
         _padding = padding;
         _cipherMode = cipherMode;
      }

      public static SecurePackageAccessor Open(string path, string identity, byte[] key)
      {
         using (SignedPackageAccessor packageAccessor = SignedPackageAccessor.Open(path))
         {
            var derivedAccessKey = AccessKey.Create(identity, key);
            var (accessManifest, cipherMode, padding) = ReadPartMetaData(packageAccessor);

            byte[] commonAccessKey = null;
            // The common entry is decrypted up front, so parts flagged useCommon need no key
            // decryption when opened.
            if (accessManifest.TryGetValue(string.Empty, out SecurePartAccessData partAccessData))
            {
               commonAccessKey = DecryptSessionKey(derivedAccessKey, padding, cipherMode, partAccessData);
            }

            return new SecurePackageAccessor(packageAccessor, derivedAccessKey, commonAccessKey, accessManifest, cipherMode,
               padding);
         }
      }

      /// <summary>
      ///    See <seealso cref="PackagePartAccessor.OpenPart(string)" />.
      /// </summary>
      public override Stream OpenPart(string partPath)
      {
         Argument.NotNullOrEmpty(partPath, nameof(partPath));

         var (key, isCompressed) = FindSessionDecryptionData(partPath);
         // A null key means the part is not in the manifest, or no stored key copy matches the
         // caller's id, or it uses a common key that was not available.
         if (key == null)
         {
            // A listed part with no usable key throws instead of returning its raw encrypted
            // bytes; only unlisted parts fall through to the plain stream.
            if (_accessDataByPartPath.ContainsKey(partPath))
            {
               throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                  Properties.Resources.NoPartAccessDefined_1, partPath));
            }

            return base.OpenPart(partPath);
         }

         // The returned stream owns the part stream and the AES objects, so the caller must
         // dispose it.
         return DecryptStream.Create(_cipherMode, _padding, base.OpenPart(partPath), key, isCompressed);
      }

      /// <summary>
      ///    Extracts a part by decrypting it using the access key stored for the given part path and writing the results
      ///    (decompressing the part if it was compressed by the secure package).
      /// </summary>
      /// <param name="partPath">Path of the part in the package to extract.</param>
      /// <param name="targetStream">The stream to receive the decrypted results.</param>
      public void ExtractPartContentTo(string partPath, Stream targetStream)
      {
         Argument.NotNullOrEmpty(partPath, nameof(partPath));

         var (key, isCompressed) = FindSessionDecryptionData(partPath);
         // Unlike OpenPart, this also throws for parts absent from the manifest, since every
         // extracted part is decrypted.
         if (key == null)
         {
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
               Properties.Resources.NoPartAccessDefined_1, partPath));
         }

         // Disposing the decrypt stream closes the CryptoStream, and by default that also closes
         // the part stream beneath it.
         using (DecryptStream decryptionStream = DecryptStream.Create(_cipherMode, _padding, base.OpenPart(partPath), key, isCompressed))
         {
            decryptionStream.CopyTo(targetStream);
         }
      }

      private (byte[] key, bool isCompressed) FindSessionDecryptionData(string partPath)
      {
         SecurePartAccessData partAccessData;
         if (!_accessDataByPartPath.TryGetValue(partPath, out partAccessData))
         {
            return (null, false);
         }

         if (partAccessData.UsesCommonMetadata)
         {
            // This may return null when the common key could not be decrypted, and callers then
            // treat the part as inaccessible.
            return (_commonAccessKey, partAccessData.IsCompressed);
         }

         // Per-part keys are not cached, so each open repeats this AES decryption.
         return (DecryptSessionKey(_derivedAccessKey, _padding, _cipherMode, partAccessData), partAccessData.IsCompressed);
      }

      private static byte[] DecryptSessionKey(AccessKey derivedAccessKey, PaddingMode padding, CipherMode cipherMode,
         SecurePartAccessData targetPartAccessKey)
      {
         // Picks the first stored copy whose id equals the caller's hashed identity, using an
         // ordinal comparison; a null return tells callers the caller has no access.
         EncryptedAccessKey keyMetaData = targetPartAccessKey.Keys.FirstOrDefault(key =>
            string.Equals(key.Id, derivedAccessKey.Id, StringComparison.Ordinal));
         if (keyMetaData == null)
         {
            return null;
         }

         using (Aes aes = Aes.Create())
         {
            var iv = new byte[aes.IV.Length];
            Array.Copy(derivedAccessKey.Key, iv, iv.Length);

            aes.IV = iv;
            aes.Key = derivedAccessKey.Key;
            aes.Padding = padding;
            aes.Mode = cipherMode;
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
               // Decrypts the whole key cipher in one call, stripping padding as configured; wrong
               // key bytes usually surface here as a CryptographicException on bad padding.
               return decryptor.TransformFinalBlock(keyMetaData.KeyCipher, 0, keyMetaData.KeyCipher.Length);
            }
         }
      }

      /// <summary>
      /// Manifest entries record compression per part, so inflation is layered on top of decryption
      /// only when that flag is set.
      /// </summary>
      private static Stream ToDeflateStream(Stream inputStream, bool isCompressed)
      {
         return isCompressed ? new DeflateStream(inputStream, CompressionMode.Decompress) : inputStream;
      }

      private static (IReadOnlyDictionary<string, SecurePartAccessData> partAccessData, CipherMode cipher, PaddingMode padding)
         ReadPartMetaData(SignedPackageAccessor packageAccessor)
      {
         // The manifest lives at a fixed path inside the package; a missing part fails here before
         // any key work.
         using (Stream manifestPart = packageAccessor.OpenPart("v2.0/metadata/accessManifest.xml"))
         using (XmlReader xdr = XmlReaderExtensions.CreateContentOnly(manifestPart))
         {
            xdr.ReadToDescendant("accessManifest");

            xdr.MustBeOnElement("accessManifest");

            // Enum.Parse is case-sensitive by default, so the mode and padding attributes must
            // spell enum member names exactly (for example "CBC", "PKCS7").
            var cipherMode = (CipherMode) Enum.Parse(typeof(CipherMode), xdr.GetAttributeAsString("mode"));
            var padding = (PaddingMode) Enum.Parse(typeof(PaddingMode), xdr.GetAttributeAsString("padding"));

            xdr.MoveToElement();

            var partAccessData = new Dictionary<string, SecurePartAccessData>();

            // Steps onto the first child, so commonAccess is recognised only when it comes before
            // any part element.
            xdr.Read();
            if (xdr.IsOnElement("commonAccess"))
            {
               var accessData = new SecurePartAccessData(ReadAccessKeys(xdr), false, true);

               // Stored as not compressed and useCommon true; the empty key keeps it apart from
               // real part paths.
               partAccessData.Add(string.Empty, accessData);
               xdr.ReadEndElement();
            }

            // Dictionary.Add throws ArgumentException if two part elements share a path.
            xdr.ReadToDescendant("part");
            while (xdr.IsOnElement("part"))
            {
               bool isCompressed = xdr.GetAttributeAsBoolean("isCompressed");
               // A missing useCommon attribute means the part carries its own key list.
               bool useCommon = xdr.GetOptionalAttributeAsBoolean("useCommon") ?? false;
               string path = xdr.GetAttributeAsString("path");

               xdr.MoveToElement();

               var accessData = new SecurePartAccessData(ReadAccessKeys(xdr), isCompressed, useCommon);

               partAccessData.Add(path, accessData);
               xdr.MoveToElement();
               // Moves on past this part's accessKey children to the next part sibling; the loop
               // ends when none is left.
               xdr.ReadToNextSibling("part");
            }

            return (partAccessData, cipherMode, padding);
         }
      }

      /// <summary>
      /// Collects each accessKey child as an id attribute paired with base64 element text,
      /// returning an empty list when there are none.
      /// </summary>
      private static List<EncryptedAccessKey> ReadAccessKeys(XmlReader reader)
      {
         var keys = new List<EncryptedAccessKey>();

         reader.ReadToDescendant("accessKey");
         while (reader.IsOnElement("accessKey"))
         {
            string id = reader.GetAttributeAsString("id");

            reader.MoveToElement();

            // This is sad, but we need to move into the element to be able to get its content.
            reader.Read();
            // FromBase64String throws FormatException if the element text is not valid base64.
            byte[] keyBytes = Convert.FromBase64String(reader.ReadContentAsString());

            keys.Add(new EncryptedAccessKey(id, keyBytes));
            reader.ReadToNextSibling("accessKey");
         }

         return keys;
      }

      /// <summary>
      /// Read-only stream over the chain: part stream, then CryptoStream, then an optional
      /// DeflateStream. It also keeps the Aes and decryptor so that disposal releases them.
      /// </summary>
      private sealed class DecryptStream : Stream
      {
         private Aes _aes;
         private ICryptoTransform _decryptor;
         private CryptoStream _cryptoStream;
         private Stream _resultStream;

         private DecryptStream(Aes aes, ICryptoTransform decryptor, CryptoStream cryptoStream, Stream stream)
         {
            _aes = aes;
            _decryptor = decryptor;
            _cryptoStream = cryptoStream;
            _resultStream = stream;
         }

         internal static DecryptStream Create(CipherMode cipherMode, PaddingMode padding, Stream encryptedContent, byte[] key,
            bool isCompressed)
         {
            Aes aes = null;
            ICryptoTransform decryptor = null;
            CryptoStream cryptoStream = null;
            try
            {
               aes = Aes.Create();
               aes.Mode = cipherMode;
               aes.Padding = padding;
               aes.Key = key;
               var iv = new byte[aes.IV.Length];
               Array.Copy(aes.Key, iv, iv.Length);

               decryptor = aes.CreateDecryptor(key, iv);

               cryptoStream = new CryptoStream(encryptedContent, decryptor, CryptoStreamMode.Read);

               // From here on, the DecryptStream owns every object created above.
               return new DecryptStream(aes, decryptor, cryptoStream, ToDeflateStream(cryptoStream, isCompressed));
            }
            catch (Exception)
            {
               // On any failure the incoming part stream and any partly built objects are disposed
               // before rethrowing, so the caller has nothing left to clean up.
               encryptedContent.Dispose();
               cryptoStream?.Dispose();
               decryptor?.Dispose();
               aes?.Dispose();
               throw;
            }
         }

         public override void Flush() => _resultStream.Flush();

         /// <summary>
         /// Both CryptoStream and DeflateStream report CanSeek false and throw
         /// NotSupportedException here.
         /// </summary>
         public override long Seek(long offset, SeekOrigin origin) => _resultStream.Seek(offset, origin);

         public override void SetLength(long value) => _resultStream.SetLength(value);

         public override int Read(byte[] buffer, int offset, int count) => _resultStream.Read(buffer, offset, count);

         public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

         public override bool CanRead => _resultStream.CanRead;

         public override bool CanSeek => _resultStream.CanSeek;

         public override bool CanWrite => false;

         public override long Length => _resultStream.Length;

         public override long Position
         {
            // Reports 0 after disposal, once _resultStream has been set to null.
            get => _resultStream?.Position ?? 0;
            set => throw new NotSupportedException();
         }

         public override void Close()
         {
            _resultStream?.Close();
            _cryptoStream?.Close();
         }

         /// <summary>
         /// Fields are set to null after release, so a second Dispose call finds nothing left to
         /// free.
         /// </summary>
         protected override void Dispose(bool disposing)
         {
            Close();

            _resultStream = null;
            _cryptoStream = null;
            if (_decryptor != null)
            {
               _decryptor.Dispose();
               _decryptor = null;
            }

            if (_aes != null)
            {
               _aes.Dispose();
               _aes = null;
            }

            base.Dispose(disposing);
         }
      }
   }
}
