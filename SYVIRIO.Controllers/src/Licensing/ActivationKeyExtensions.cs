/*
 * Derives a 32-byte SHA-256 thumbprint of an activation key from its invariant upper-case text,
 * encoded as UTF-16.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using MELRERO.Licensing.Common;

namespace SYVIRIO.Controllers.Licensing
{
    internal static class ActivationKeyExtensions
    {
        internal static byte[] GetThumbprint(this ActivationKey activationKey)
        {
            // Upper-casing first makes keys that differ only in letter case, such as "ab-12" and
            // "AB-12", give the same thumbprint.
            byte[] bytes = Encoding.Unicode.GetBytes(activationKey.Key.ToUpperInvariant());
            using (SHA256 cryptoService = SHA256.Create())
            {
                return cryptoService.ComputeHash(bytes);
            }
        }

    }
}
