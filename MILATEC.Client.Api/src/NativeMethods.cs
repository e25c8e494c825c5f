/*
 * P/Invoke declarations for the Windows Credential Manager in advapi32: read, write and free
 * credentials, with the CREDENTIAL struct and the type and persistence enums they use. A
 * successful CredRead returns a pointer to memory the system allocated, which must be released
 * with CredFree after its fields are copied out. SetLastError lets callers read the Win32 error
 * code through Marshal.GetLastWin32Error when a call returns false.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace MILATEC.Client.Api
{
    internal static class NativeMethods
    {
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool CredFree([In] IntPtr buffer);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CredRead(string target, CRED_TYPE type, int reservedFlag, out IntPtr credentialPtr);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CredWrite([In] ref CREDENTIAL userCredential, [In] uint flags);

        /// <summary>
        /// Field order and Unicode layout must match the native CREDENTIAL structure; reordering
        /// fields breaks marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct CREDENTIAL
        {
            internal readonly int Flags;
            internal int Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            internal string TargetName;

            [MarshalAs(UnmanagedType.LPWStr)]
            internal string Comment;
            internal FILETIME LastWritten;
            /// <summary>
            /// Size of the blob in bytes, not characters.
            /// </summary>
            internal int CredentialBlobSize;
            internal IntPtr CredentialBlob;
            internal int Persist;
            internal int AttributeCount;
            internal IntPtr CredAttribute;

            [MarshalAs(UnmanagedType.LPWStr)]
            internal readonly string TargetAlias;

            [MarshalAs(UnmanagedType.LPWStr)]
            internal string UserName;
        }

        internal enum CRED_PERSIST
        {
            SESSION = 1,
            LOCAL_MACHINE = 2,
            ENTERPRISE = 3,
        }

        internal enum CRED_TYPE
        {
            GENERIC = 1,
            DOMAIN_PASSWORD = 2,
            DOMAIN_CERTIFICATE = 3,
            DOMAIN_VISIBLE_PASSWORD = 4,
            MAXIMUM = 5,
        }
    }
}
