using System.Security.Cryptography;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>Extension methods for <see cref="HashAlgorithmName"/>.</summary>
    public static class HashAlgorithmNameExtensions
    {
        /// <summary>Converts a compatible RSA-signed digest algorithm object identifier (OID) to a cryptographic hash algorithm name.</summary>
        /// <param name="oid">The object identifier (OID) to convert.</param>
        /// <returns>The corresponding cryptographic hash algorithm name or null.</returns>
        public static HashAlgorithmName? FromCompatibleRsaOid(string oid)
        {
            // Only exact OID strings match; any other value, including null, falls through to the
            // default case and returns null rather than throwing.
            switch (oid)
            {
                case OidConstants.RsaSha1Rsa:
                    return HashAlgorithmName.SHA1;
                // Three OIDs map to SHA256 here, so a round trip through this method and back
                // cannot recover the original digest size of the last two.
                case OidConstants.RsaSha256Rsa:
                case OidConstants.RsaSha384Rsa:
                case OidConstants.RsaSha512Rsa:
                    return HashAlgorithmName.SHA256;
                default:
                    return null;
            }
        }

        /// <summary>Converts a string that specifies a generator and identity service cryptographic algorithm to a cryptographic hash algorithm name.</summary>
        /// <param name="algorithmIdUrl">The string that specifies the cryptographic hash algorithm to convert.</param>
        /// <returns>The cryptographic hash algorithm name.</returns>
        /// <exception cref="System.ArgumentNullException">The <paramref name="algorithmIdUrl"/> is <see langword="null"/> or empty.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The <paramref name="algorithmIdUrl"/> does not specify a known hash algorithm.</exception>
        public static HashAlgorithmName FromIdentityUrl(this string algorithmIdUrl)
        {
            // Null or empty input is rejected before the switch, so it raises
            // ArgumentNullException rather than the out-of-range error below.
            Argument.NotNullOrEmpty(algorithmIdUrl, nameof(algorithmIdUrl));

            // Matching is exact and case-sensitive; a URL that differs only in casing or a
            // trailing slash is treated as unknown.
            switch (algorithmIdUrl)
            {
                case "http://www.w3.org/2000/09/xmldsig#sha1":
                    return HashAlgorithmName.SHA1;
                case "http://www.w3.org/2001/04/xmlenc#sha256":
                    return HashAlgorithmName.SHA256;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(algorithmIdUrl), algorithmIdUrl, Properties.Resources.HashAlgorithmNotSupported);
            }
        }

        /// <summary>Converts a cryptographic hash algorithm name to a generator and identity service cryptographic algorithm identifier URL.</summary>
        /// <param name="hashAlgorithm">The cryptographic hash algorithm name to convert.</param>
        /// <returns>The cryptographic hash algorithm identifier URL.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The <paramref name="hashAlgorithm"/> name represents a hash algorithm that is unknown.</exception>
        public static string ToIdentityUrl(this HashAlgorithmName hashAlgorithm)
        {
            // Only SHA256 and SHA1 have URLs; every other name, including a default
            // HashAlgorithmName, throws.
            if (hashAlgorithm == HashAlgorithmName.SHA256) return "http://www.w3.org/2001/04/xmlenc#sha256";
            if (hashAlgorithm == HashAlgorithmName.SHA1) return "http://www.w3.org/2000/09/xmldsig#sha1";

            throw new System.ArgumentOutOfRangeException(nameof(hashAlgorithm), hashAlgorithm, Properties.Resources.HashAlgorithmNotSupported);
        }
    }
}
