/*
 * Holds one manifest entry: the encrypted copies of its session key, one per identity id, plus
 * whether the content is compressed and whether it uses the common key.
 */
using System.Collections.Generic;

namespace MELRERO.Engines.Packaging
{
   internal sealed class SecurePartAccessData
   {
      private readonly bool _isCompressed;
      private readonly IReadOnlyList<EncryptedAccessKey> _keys;
      private readonly bool _usesCommonMetadata;

      public SecurePartAccessData(IReadOnlyList<EncryptedAccessKey> accessKeys, bool isCompressed, bool usesCommonMetadata)
      {
         _keys = accessKeys;
         _isCompressed = isCompressed;
         _usesCommonMetadata = usesCommonMetadata;
      }

      internal bool IsCompressed => _isCompressed;

      internal IReadOnlyList<EncryptedAccessKey> Keys => _keys;

      /// <summary>
      /// When true, Keys is ignored on lookup and the common session key is used instead.
      /// </summary>
      internal bool UsesCommonMetadata => _usesCommonMetadata;
   }

   /// <summary>
   /// One identity's copy of a session key: the hashed id, and the key encrypted under that
   /// identity's key.
   /// </summary>
   internal sealed class EncryptedAccessKey
   {
      private readonly string _id;
      private readonly byte[] _keyCipher;
      
      internal EncryptedAccessKey(string id, byte[] key)
      {
         _id = id;
         _keyCipher = key;
      }

      internal string Id => _id;

      internal byte[] KeyCipher => _keyCipher;
   }
}
