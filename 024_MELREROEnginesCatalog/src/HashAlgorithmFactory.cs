using System.Security.Cryptography;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Creates the hash algorithm that a <see cref="HashAlgorithmName"/> names.
    /// </summary>
    internal static class HashAlgorithmFactory
    {
        internal static HashAlgorithm Create(HashAlgorithmName hashAlgorithmName)
        {
            return HashAlgorithm.Create(hashAlgorithmName.Name)
                ?? throw new CryptographicException(hashAlgorithmName.Name);
        }
    }
}
