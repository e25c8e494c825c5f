/*
 * Checks one file's signature by copying its path, a file-info struct, a trust-data struct and the
 * action GUID into unmanaged memory. It passes the three pointers to the native WinVerifyTrust and
 * then frees all four blocks. The blocks point to one another, so each must stay allocated until
 * the native call returns.
 */
namespace SYVIRIO.Controllers
{
    using System;
    using System.Runtime.InteropServices;

    using MELRERO.Core;

    /// <summary>
    /// Checks a file's Authenticode signature with the system's trust provider (WinVerifyTrust,
    /// the generic verify action, whole-chain revocation checks, no user interface).
    /// </summary>
    public static class AuthenticodeTools
    {
        /// <summary>WINTRUST_ACTION_GENERIC_VERIFY_V2.</summary>
        private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// Returns the native call's result unchanged. Argument rejects a null or empty path before
        /// any memory is allocated.
        /// </summary>
        public static WinVerifyTrustResult WinVerifyTrust(this string filePath)
        {
            Argument.NotNullOrEmpty(filePath, nameof(filePath));

            // Copied as a UTF-16 string because the file-info struct holds only a pointer to it.
            var path = Marshal.StringToCoTaskMemUni(filePath);
            var fileInfo = new WinTrustFileInfo { StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo)), FilePath = path };
            var fileInfoPointer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            var data = new WinTrustData
            {
                StructSize = (uint)Marshal.SizeOf(typeof(WinTrustData)),
                UIChoice = 2, // WTD_UI_NONE
                RevocationChecks = (uint)RevocationCheckFlags.WholeChain,
                UnionChoice = 1, // WTD_CHOICE_FILE
                FileInfo = fileInfoPointer,
                StateAction = 0, // WTD_STATEACTION_IGNORE
                ProvFlags = (uint)TrustProviderFlags.RecovationCheckChainExcludeRoot,
            };
            var dataPointer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustData)));
            // 16 bytes is the size of a Guid; ToByteArray gives the same byte layout that a native
            // GUID has in memory.
            var actionPointer = Marshal.AllocCoTaskMem(16);
            try
            {
                // False because the blocks are freshly allocated and hold no earlier structure
                // whose pointers would need releasing.
                Marshal.StructureToPtr(fileInfo, fileInfoPointer, false);
                Marshal.StructureToPtr(data, dataPointer, false);
                Marshal.Copy(GenericVerifyV2.ToByteArray(), 0, actionPointer, 16);
                // No window handle is passed, which matches the no-UI choice.
                return NativeMethods.WinVerifyTrust(IntPtr.Zero, actionPointer, dataPointer);
            }
            finally
            {
                // Runs whether the call returns or throws, so none of the four blocks outlives the
                // method.
                Marshal.FreeCoTaskMem(actionPointer);
                Marshal.FreeCoTaskMem(dataPointer);
                Marshal.FreeCoTaskMem(fileInfoPointer);
                Marshal.FreeCoTaskMem(path);
            }
        }

        /// <summary>
        /// Sequential layout keeps the fields in declared order, which must match the native
        /// structure; StructSize is filled from this layout's size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustFileInfo
        {
            public uint StructSize;
            public IntPtr FilePath;
            public IntPtr File;
            public IntPtr KnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public uint StructSize;
            public IntPtr PolicyCallbackData;
            public IntPtr SipClientData;
            public uint UIChoice;
            public uint RevocationChecks;
            public uint UnionChoice;
            public IntPtr FileInfo;
            public uint StateAction;
            public IntPtr StateData;
            public IntPtr UrlReference;
            public uint ProvFlags;
            public uint UIContext;
            public IntPtr SignatureSettings;
        }
    }
}
