/*
 * Holds the Win32 declarations used to start a process under another user's token and to release
 * the handles that this returns. The structs use sequential layout, so their fields are marshalled
 * in the order the native API expects; changing the field order or types breaks the call.
 * CreateProcessAsUser fills PROCESS_INFORMATION with process and thread handles that the caller
 * then owns and must pass to CloseHandle. The Unicode character set on the import and on
 * STARTUPINFO makes the strings marshal as UTF-16, which matches the wide form of the function.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalrotia.SoftwareUpdater.Core.Impersonation
{
    /// <summary>
    ///     Win32 process creation under another user's token
    /// </summary>
    internal static class ProcessUtility
    {
        /// <summary>
        /// Both handles here are open after a successful call and stay open until closed with
        /// CloseHandle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public uint dwProcessId;
            public uint dwThreadId;
        }

        /// <summary>
        /// Length must be set to this struct's marshalled size before the struct is passed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SECURITY_ATTRIBUTES
        {
            /// <summary>
            /// Set to Marshal.SizeOf of the struct; the API reads it to know the struct's version.
            /// </summary>
            public int Length;
            public IntPtr lpSecurityDescriptor;
            public bool bInheritHandle;
        }

        /// <summary>
        /// cb must hold the struct's marshalled size; lpDesktop selects the window station and
        /// desktop that the new process gets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public uint dwX;
            public uint dwY;
            public uint dwXSize;
            public uint dwYSize;
            public uint dwXCountChars;
            public uint dwYCountChars;
            public uint dwFillAttribute;
            public uint dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// SetLastError keeps the Win32 error so that Marshal.GetLastWin32Error can read it after a
        /// false return; the process and thread attributes are passed by ref, so callers supply a
        /// struct even when they want the defaults.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, string lpCommandLine,
            ref SECURITY_ATTRIBUTES lpProcessAttributes, ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandles,
            uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo,
            ref PROCESS_INFORMATION lpProcessInformation);

        /// <summary>
        /// Each handle from PROCESS_INFORMATION needs its own call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);
    }
}
