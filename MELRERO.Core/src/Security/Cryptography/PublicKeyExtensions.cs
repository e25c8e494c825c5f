using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core.Win32;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    /// Builds RSA keys from certificate public keys via CNG instead of the legacy provider.
    /// </summary>
    public static class PublicKeyExtensions
    {
        /// <summary>
        /// Returns a valid RSA key from the specified public key.
        /// </summary>
        /// <param name="publicKey">The public key containing the RSA key.</param>
        /// <returns>The RSA key in <paramref name="publicKey"/>.</returns>
        public static RSA GetRsaPublicKey(this PublicKey publicKey)
        {
            Argument.NotNull(publicKey, nameof(publicKey));

            byte[] publicKeyBlob;

            uint cbDecoded = 0;

            bool success;
            SafeHGlobalHandle pPublicKeyInfo;

            // X509_ASN_ENCODING | PKCS_7_ASN_ENCODING, CNG_RSA_PUBLIC_KEY_BLOB, CRYPT_DECODE_ALLOC_FLAG
            success = NativeMethods.CryptoApi.CryptDecodeObjectEx(
                65537u,
                (IntPtr)72u,
                publicKey.EncodedKeyValue.RawData,
                (uint)publicKey.EncodedKeyValue.RawData.Length,
                32768u,
                IntPtr.Zero,
                out pPublicKeyInfo,
                ref cbDecoded);

            // The handle is disposed on both paths, including when decoding failed and it may be
            // empty.
            using (pPublicKeyInfo)
            {
                if (!success)
                {
                    throw new CryptographicException(Marshal.GetLastWin32Error());
                }

                // Copies out exactly cbDecoded bytes before the native buffer is freed.
                publicKeyBlob = pPublicKeyInfo.ToArray((int)cbDecoded);
            }

            // The blob holds only the public part, so the result can verify but never sign.
            using (CngKey key = CngKey.Import(publicKeyBlob, CngKeyBlobFormat.GenericPublicBlob))
            {
                return new RSACng(key);
            }
        }

        /// <summary>
        /// Verifies the specified data and RSA signature using the RSA key in the specified public key.
        /// </summary>
        /// <param name="publicKey">The public key containing the RSA key to use to verify <paramref name="signature"/>.</param>
        /// <param name="dataToVerify">The data to verify.</param>
        /// <param name="signature">The signature to verify.</param>
        /// <param name="hashAlgorithm">The algorithm to use to verify <paramref name="signature"/>.</param>
        /// <returns><c>true</c> if the signature is valid; otherwise, <c>false</c>.</returns>
        public static bool VerifyData(this PublicKey publicKey, byte[] dataToVerify, byte[] signature, HashAlgorithmName hashAlgorithm)
        {
            // publicKey itself is checked inside GetRsaPublicKey.
            Argument.NotNull(dataToVerify, nameof(dataToVerify));
            Argument.NotNull(signature, nameof(signature));

            using (RSA rsa = publicKey.GetRsaPublicKey())
            {
                // Only PKCS#1 v1.5 padding is accepted; PSS signatures report false.
                return rsa.VerifyData(dataToVerify, signature, hashAlgorithm, RSASignaturePadding.Pkcs1);
            }
        }
    }
}
