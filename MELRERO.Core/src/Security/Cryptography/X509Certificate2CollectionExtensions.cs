using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>Additional functionality for certificate collections.</summary>
    public static class X509Certificate2CollectionExtensions
    {
        /// <summary>Returns a collection of certificates filtered by content of the Enhanced Key Usage (EKU) extension.</summary>
        /// <param name="thisCollection">The certificates to seek and match against the <paramref name="oidQuery"/>.</param>
        /// <param name="oidQuery">The object identifier (OID) to search for.</param>
        /// <returns>The collection of <see cref="X509Certificate2"/> certificates that matches the criteria.</returns>
        [SecuritySafeCritical]
        public static IEnumerable<X509Certificate2> FindByEnhancedKeyUsage(this X509Certificate2Collection thisCollection, string oidQuery)
        {
            // Null or empty input is checked at call time, but the filter itself runs lazily when
            // the result is enumerated.
            Argument.NotNull(thisCollection, nameof(thisCollection));
            Argument.NotNullOrEmpty(oidQuery, nameof(oidQuery));

            // A certificate with no EKU extension never matches, even though such a certificate
            // may be usable for any purpose. Comparison is by exact OID value, not by friendly
            // name.
            return thisCollection.Cast<X509Certificate2>()
                    .Where(cert => cert.Extensions.OfType<X509EnhancedKeyUsageExtension>()
                        .SelectMany(ext => ext.EnhancedKeyUsages.Cast<System.Security.Cryptography.Oid>())
                        .Any(oid => oid.Value == oidQuery));
        }
    }
}
