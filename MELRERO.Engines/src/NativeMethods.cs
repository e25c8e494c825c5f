/*
 * Declares the STLib.dll entry points behind EncodedFile and SignatureVerifier. Each returns a
 * uint status that callers compare with ERROR_SUCCESS, throwing Win32Exception for any other
 * value, so the out values count only on success. Path strings are marshaled as UTF-16 to the
 * exact export names.
 */
using System.Runtime.InteropServices;
using MELRERO.Engines.Crypto;
using ComTypes = System.Runtime.InteropServices.ComTypes;
#pragma warning disable 1591
namespace MELRERO.Engines
{
    /// <summary>
    /// Auto-generated.
    /// </summary>
    internal static class NativeMethods
    {
        // Constants
        internal const uint ERROR_SUCCESS = 0x000000;
        /// <summary>
        /// EncodedFile.GetEncodedFileVersion returns null for this status instead of throwing.
        /// </summary>
        internal const uint ERROR_NOT_FOUND = 0x000490;

        // Functions
        [DllImport("STLib.dll", EntryPoint = "GetDecodeStream", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint GetDecodeStream(string filePath, out ComTypes.IStream outStream);
        /// <summary>
        /// Takes an IStreamOnStream wrapping the caller's Stream; the decoded IStream it returns is
        /// wrapped in StreamOnIStream.
        /// </summary>
        [DllImport("STLib.dll", EntryPoint = "GetDecodeStream2")]
        internal static extern uint GetDecodeStream2(ComTypes.IStream inStream, out ComTypes.IStream outStream);
        [DllImport("STLib.dll", EntryPoint = "GetEncodedFileVersion", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint GetEncodedFileVersion(string filePath, out ushort versionMajor, out ushort versionMinor, out ushort versionBuild, out ushort versionRevision);
        /// <summary>
        /// SignatureVerifier returns false for a missing file before calling this, so a non-success
        /// status here means a native failure.
        /// </summary>
        [DllImport("STLib.dll", EntryPoint = "IsDigitallySignedBy", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint IsDigitallySignedBy(string filePath, Signers signedBy, [MarshalAs(UnmanagedType.Bool)] out bool verificationResult);
        /// <summary>
        /// Each count comes from the matching array's Length, or zero when that array is null; two
        /// signer names give signersCount 2.
        /// </summary>
        [DllImport("STLib.dll", EntryPoint = "IsDigitallySignedByOneOf", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint IsDigitallySignedByOneOf(string filePath, nuint signersCount, string[]? signers, nuint issuersCount, string[]? issuers, [MarshalAs(UnmanagedType.Bool)] out bool verificationResult);
        [DllImport("STLib.dll", EntryPoint = "IsFileEncoded", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint IsFileEncoded(string filePath, [MarshalAs(UnmanagedType.Bool)] out bool isEncoded);
        /// <summary>
        /// Receives X509Certificate.Handle, the certificate's native handle.
        /// </summary>
        [DllImport("STLib.dll", EntryPoint = "IsSTCertificate")]
        internal static extern uint IsSTCertificate(System.IntPtr cert, [MarshalAs(UnmanagedType.Bool)] out bool result);

        // Nested types
        internal enum VerificationResult
        {
            BadDigest = 0,
            GoodDigest = 1,
            NoTrustedSignature = 2,
            InvalidFile = 3,
        }
    }
}
