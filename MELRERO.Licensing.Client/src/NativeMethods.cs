/*
 * Declares the STLib.dll entry points for machine identification and license validation, both
 * returning a uint status that callers compare with ERROR_SUCCESS.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using MELRERO.Core.Win32;

namespace MELRERO.Licensing.Client
{
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "These methods must be ANSI")]
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        internal const uint ERROR_SUCCESS = 0;

        /// <summary>
        /// Both buffers are returned as SafeHGlobalBuffer handles owned and freed by the caller.
        /// </summary>
        [DllImport("STLib.dll")]
        internal static extern uint STLicenseCalculateMachineId(
            out SafeHGlobalBuffer machineId,
            out UIntPtr machineIdSize,
            out SafeHGlobalBuffer machineIdChecksum,
            out UIntPtr machineIdChecksumSize);

        /// <summary>
        /// Unicode marshals the activation key as a UTF-16 string. ExactSpelling stops the runtime
        /// from searching for A/W-suffixed names, and a null array is passed alongside a size of
        /// zero.
        /// </summary>
        [DllImport("STLib.dll", CharSet = CharSet.Unicode, ExactSpelling = true, PreserveSig = true, SetLastError = false)]
        internal static extern uint STLicenseValidateLicense(
            byte[] licenseData,
            UIntPtr licenseDataSize,
            byte[] lvalidationKey,
            UIntPtr validationKeySize,
            string activationKey);
    }
}
