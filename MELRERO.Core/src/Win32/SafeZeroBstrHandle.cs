namespace MELRERO.Core.Win32
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// The plain text of a <see cref="SecureString"/> as a BSTR, cleared and freed on release.
    /// </summary>
    internal sealed class SafeZeroBstrHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private static readonly SafeZeroBstrHandle _invalidHandle = new SafeZeroBstrHandle();

        private SafeZeroBstrHandle()
            : base(true)
        {
        }

        internal SafeZeroBstrHandle(SecureString value)
            : base(true)
        {
            SetHandle(Marshal.SecureStringToBSTR(value));
        }

        internal static SafeZeroBstrHandle InvalidHandle => _invalidHandle;

        protected override bool ReleaseHandle()
        {
            Marshal.ZeroFreeBSTR(handle);
            return true;
        }
    }
}
