/*
 * Declares the advapi32 LSA structures and calls that open a policy handle and list the accounts
 * holding a user right. Sequential layout keeps each struct's fields in declared order, matching
 * the native layout. The buffer from LsaEnumerateAccountsWithUserRight is released with
 * LsaFreeMemory and the handle from LsaOpenPolicy with LsaClose. The calls return NTSTATUS codes,
 * which LsaNtStatusToWinError maps to Win32 errors.
 */
namespace SYVIRIO.ConfigurationChecks
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>LSA_UNICODE_STRING of advapi32: lengths in bytes.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct LSA_UNICODE_STRING
    {
        /// <summary>
        /// Both lengths count bytes, so a string of n characters has Length 2n.
        /// </summary>
        public ushort Length;
        public ushort MaximumLength;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Buffer;
    }

    /// <summary>LSA_OBJECT_ATTRIBUTES of advapi32.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct LSA_OBJECT_ATTRIBUTES
    {
        /// <summary>
        /// LsaOpenPolicy does not use these attributes; they are passed zeroed.
        /// </summary>
        public int Length;
        public IntPtr RootDirectory;
        public IntPtr ObjectName;
        public uint Attributes;
        public IntPtr SecurityDescriptor;
        public IntPtr SecurityQualityOfService;
    }

    /// <summary>LSA_ENUMERATION_INFORMATION of advapi32: one SID.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct LSA_ENUMERATION_INFORMATION
    {
        /// <summary>
        /// The enumeration buffer holds countReturned of these structs.
        /// </summary>
        public IntPtr PSid;
    }

    /// <summary>The LSA calls of advapi32 that <see cref="SecurityWrapper"/> makes.</summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// An array of one element passes a pointer to the name; null targets the local machine.
        /// </summary>
        [DllImport("advapi32.dll", PreserveSig = true)]
        internal static extern uint LsaOpenPolicy(LSA_UNICODE_STRING[] systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, uint desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        internal static extern uint LsaEnumerateAccountsWithUserRight(IntPtr policyHandle, LSA_UNICODE_STRING[] userRights, out IntPtr enumerationBuffer, out uint countReturned);

        [DllImport("advapi32.dll")]
        internal static extern uint LsaFreeMemory(IntPtr buffer);

        [DllImport("advapi32.dll")]
        internal static extern uint LsaClose(IntPtr objectHandle);

        /// <summary>
        /// Its parameter is int while the calls above return uint, so their status must be cast
        /// before it is passed.
        /// </summary>
        [DllImport("advapi32.dll")]
        internal static extern int LsaNtStatusToWinError(int status);
    }
}
