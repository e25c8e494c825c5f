// Stand-in for the outside ILS.Common library: SecureString to and from clear text.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ILS.Common.Security
{
    public static class SecureStringExtensions
    {
        public static string ConvertToUnsecureString(this SecureString secure)
        {
            if (secure == null)
                return null;

            IntPtr unmanaged = Marshal.SecureStringToGlobalAllocUnicode(secure);
            try
            {
                return Marshal.PtrToStringUni(unmanaged);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanaged);
            }
        }

        public static SecureString FromClearTextCharArray(this char[] chars)
        {
            var secure = new SecureString();
            foreach (char c in chars)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }
    }
}
