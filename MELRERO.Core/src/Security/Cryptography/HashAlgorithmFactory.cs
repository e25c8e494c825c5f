using System;
using System.Security.Cryptography;

namespace MELRERO.Core.Security.Cryptography
{
    public static class HashAlgorithmFactory
    {
        /// <summary>
        /// A new instance of the named hash algorithm.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The algorithm is not MD5 or of the SHA family.</exception>
        public static HashAlgorithm Create(HashAlgorithmName hashAlgorithm)
        {
            if (hashAlgorithm == HashAlgorithmName.MD5) return MD5.Create();
            if (hashAlgorithm == HashAlgorithmName.SHA1) return SHA1.Create();
            if (hashAlgorithm == HashAlgorithmName.SHA256) return SHA256.Create();
            if (hashAlgorithm == HashAlgorithmName.SHA384) return SHA384.Create();
            if (hashAlgorithm == HashAlgorithmName.SHA512) return SHA512.Create();
            throw new ArgumentOutOfRangeException(nameof(hashAlgorithm), hashAlgorithm, Properties.Resources.HashAlgorithmNotSupported);
        }
    }
}
