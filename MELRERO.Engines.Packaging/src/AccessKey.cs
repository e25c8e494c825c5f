using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using MELRERO.Core;
using MELRERO.Engines.Packaging.Properties;

namespace MELRERO.Engines.Packaging
{
   /// <summary>
   ///    This represents a key used for a Secure package. The AccessKey has two parts, an identity used to store
   ///    the key and the key bytes to use for encryption/decryption.
   ///    <para />
   ///    The identity is stored obfuscated in the format file by being base64 encoded from the SHA-256 hash.
   ///    <para />
   ///    The Key is the byte[] that contains the actual key bytes used to encrypt/decrypt the package.
   /// </summary>
   public sealed class AccessKey
   {
      /// <summary>
      ///    This defines the byte length of the key values. Key values are limited to 128 bits or 16 bytes.
      /// </summary>
      public const int KeyByteLength = 16;

      /// <summary>
      ///    This the expected bit length of keys 128.
      /// </summary>
      public const int KeySize = 128;

      private readonly string _id;
      private readonly byte[] _key;

      private AccessKey(string id, byte[] key)
      {
         // The key array is kept without a copy, and Key returns that same array. Changing the
         // caller's array later changes this key.
         _id = id;
         _key = key;
      }

      /// <summary>
      ///    Identity string of the key.
      /// </summary>
      public string Id => _id;

      /// <summary>
      ///    Key bytes of the key.
      /// </summary>
      public byte[] Key => _key;

      /// <summary>
      ///    Creates an instance of AccessKey.
      /// </summary>
      /// <param name="identity">Key identity. Must not be empty.</param>
      /// <param name="key">Key value. Must not be empty. Must be 128 bits (16 bytes).</param>
      /// <returns>An AccessKey instance with its Identity value encoded.</returns>
      public static AccessKey Create(string identity, byte[] key)
      {
         // The identity is never stored as given. Only its SHA-256 form becomes Id, and that form
         // is what the access manifest ids are compared against.
         Argument.NotNullOrEmpty(identity, nameof(identity));
         Argument.NotNullOrEmpty( key, nameof(key));
         // Only an exact 16-byte key passes, so a 24- or 32-byte AES key is rejected too.
         ValidKeyLength(key);

         return new AccessKey(EncodeIdentity(identity), key);
      }

      /// <summary>
      ///    Validates the key length to be KeyByteLength, and throws an exception if it is not.
      /// </summary>
      /// <param name="key">The byte[] to validate.</param>
      public static void ValidKeyLength(byte[] key)
      {
         Argument.NotNullOrEmpty(key, nameof(key));
         if (key.Length != KeyByteLength)
         {
            throw new ArgumentException(
               string.Format(CultureInfo.InvariantCulture, Resources.KeyLengthMustBeXBytes_1, KeyByteLength), nameof(key));
         }
      }


      /// <summary>
      ///    This encodes the identity to be stored in the file format.
      /// </summary>
      private static string EncodeIdentity(string identity)
      {
         using (SHA256 sha = SHA256.Create())
         {
            // Encoding.Unicode is UTF-16 little-endian, so changing the encoding changes every
            // stored id. The 32-byte hash always encodes to 44 base64 characters.
            return Convert.ToBase64String(sha.ComputeHash(Encoding.Unicode.GetBytes(identity)));
         }
      }
   }
}
