/*
 * Declares P/Invoke entry points into a 7z library, the Windows Installer API in msi.dll and
 * WinVerifyTrust in Wintrust.dll. Strings are marshalled as UTF-16, and the output buffers are
 * char arrays that the caller allocates and sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace SYVIRIO.Controllers
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Windows success code 0, which the two msi.dll functions return when they succeed.
        /// </summary>
        internal const uint ERROR_SUCCESS = 0;

        /// <summary>
        /// Because SetLastError is false, the outcome is visible only through the returned int and
        /// the extracted count.
        /// </summary>
        [DllImport("7z.dll", SetLastError = false, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        internal static extern int ExtractFilesWithType(
            [MarshalAs(UnmanagedType.LPWStr)] string archivePath,
            [MarshalAs(UnmanagedType.LPWStr)] string filePathInArchive,
            [MarshalAs(UnmanagedType.LPWStr)] string destinationDir,
            [MarshalAs(UnmanagedType.LPWStr)] string archiveType,
            out ulong extracted);

        /// <summary>
        /// Returns the product code at iProductIndex among products that share the upgrade code.
        /// Callers step the index up from 0 until the result is no longer ERROR_SUCCESS. dwReserved
        /// must be 0, and the buffer needs room for a 38-character GUID plus its terminator.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern uint MsiEnumRelatedProducts(
            [MarshalAs(UnmanagedType.LPWStr)]  //Name of upgrade code.
                string lpUpgradeCode,
            uint dwReserved,
            uint iProductIndex,
            [Out]  //Buffer for product code.
                char[] lpProductBuf
        );

        /// <summary>
        /// len goes in as the buffer size in characters and comes back as the value length without
        /// the terminator. A buffer that is too small yields ERROR_MORE_DATA, and len then holds
        /// the size needed.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern uint MsiGetProductInfo(
            [MarshalAs(UnmanagedType.LPWStr)] //Specific product, or patch, code.
                string szProduct,
            [MarshalAs(UnmanagedType.LPWStr)] //Property to retrieve.
                string szProperty,
            [Out] //Buffer for the property value.
                char[] lpValueBuf,
            ref uint len
        );

        /// <summary>
        /// The status comes back as the return value, typed as WinVerifyTrustResult, rather than
        /// through GetLastError.
        /// </summary>
        [DllImport("Wintrust.dll", SetLastError = false, CallingConvention = CallingConvention.StdCall)]
        internal static extern WinVerifyTrustResult WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);
    }
}
