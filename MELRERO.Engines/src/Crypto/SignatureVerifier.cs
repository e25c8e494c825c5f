using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;

namespace MELRERO.Engines.Crypto
{
    /// <summary>
    /// Used to verify an electronic signature.
    /// </summary>
    public static class SignatureVerifier
    {
        /// <summary>
        /// Verifies whether a digital signature signed by either MELRERO or Microsoft exists on the specified target file.
        /// </summary>
        /// <param name="filePath">
        /// The full path to the target file.
        /// </param>
        /// <returns>
        /// <b>true</b> if the file contains a digital signature and that signature is verified by MELRERO; Otherwise, <b>false</b>.
        /// </returns>
        public static bool IsSigned(string filePath) => IsSignedBy(filePath, null, null);


        /// <summary>
        /// Verifies whether a digital signature signed by a trusted authority exists on the specified target file.
        /// </summary>
        /// <param name="filePath">
        /// The full path to the target file.
        /// </param>
        /// <param name="signers">
        /// Signer(s) that must be used when verifying the signature on the file.
        /// </param>
        /// <returns>
        /// <b>true</b> if the file contains a digital signature and that signature is verified by one of the designated authorities;
        /// Otherwise, <b>false</b>.
        /// </returns>
        public static bool IsSignedBy(string filePath, Signers signers)
        {
            // A missing file gives false instead of going to the native call; any native failure
            // on a file that exists throws.
            if (!File.Exists(filePath))
                return false;
            // Signers is a flags value, so MicrosoftOrST accepts a signature from either party and
            // None passes no signer bits.
            uint hr = NativeMethods.IsDigitallySignedBy(filePath, signers, out bool result);
            if (hr != NativeMethods.ERROR_SUCCESS)
                throw new Win32Exception((int)hr);
            return result;
        }

        /// <summary>
        /// Verifies whether a digital signature signed by a trusted authority exists on the specified target file.
        /// </summary>
        /// <param name="filePath">
        /// The full path to the target file.
        /// </param>
        /// <param name="signers">
        /// Array of subject names of certificates that the signer list comprises.
        /// </param>
        /// <param name="issuers">
        /// Array of subject names of certificates up the CA chain.
        /// </param>
        /// <returns>
        /// <b>true</b> if the file contains a digital signature and that signature is verified by at least one certificate listed in the signer list;
        /// otherwise, <b>false</b>.
        /// </returns>
        public static bool IsSignedBy(string filePath, string[]? signers, string[]? issuers)
        {
            // The check before the call means a missing file never causes an exception, though
            // another process could still remove the file before the native call runs.
            if (!File.Exists(filePath))
                return false;
            // A null array is passed with a count of zero, so each count always matches its array;
            // with both null the native library picks the default signers IsSigned relies on.
            uint hr = NativeMethods.IsDigitallySignedByOneOf(filePath, signers == null ? UIntPtr.Zero : (UIntPtr)signers.Length, signers, issuers == null ? UIntPtr.Zero : (UIntPtr)issuers.Length, issuers, out bool result);
            if (hr != NativeMethods.ERROR_SUCCESS)
                throw new Win32Exception((int)hr);
            return result;
        }

        /// <summary>
        /// Determines whether the specified X.509 certificate is an MELRERO certificate.
        /// </summary>
        /// <param name="certificate">
        /// A <see cref="X509Certificate"/> to validate.
        /// </param>
        /// <returns>
        /// <b>true</b> if the <paramref name="certificate"/> is an MELRERO certificate; otherwise, <b>false</b>.
        /// </returns>
        public static bool IsSTCertificate(X509Certificate certificate)
        {
            Argument.NotNull(certificate, nameof(certificate));
            // The native handle of the certificate is passed, so the certificate must not be
            // disposed until the call returns.
            var hr = NativeMethods.IsSTCertificate(certificate.Handle, out bool result);
            if (hr != NativeMethods.ERROR_SUCCESS)
                throw new Win32Exception((int)hr);
            return result;
        }
    }
}
