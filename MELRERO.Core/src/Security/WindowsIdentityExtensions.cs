/*
 * Logs a user on through the Win32 LogonUser call and returns the session's identity as a
 * WindowsIdentity. The SecureData overload turns the secret into a SecureString and hands it to
 * the SecureString overload, which copies it into an unmanaged UTF-16 buffer for the call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using MELRERO.Core.Win32;

namespace MELRERO.Core.Security
{
    public static class WindowsIdentityExtensions
    {
        /// <summary>
        /// Logs the user on with the default provider and returns the identity of the session.
        /// </summary>
        /// <exception cref="Win32Exception">The logon failed.</exception>
        public static WindowsIdentity LogOnUser(string userName, string domain, SecureString password, LogOnType logOnType)
        {
            Argument.NotNullOrEmpty(userName, nameof(userName));
            Argument.NotNull(password, nameof(password));

            // The plain password exists in unmanaged memory only until the outer finally zeroes
            // and frees it, whether the logon succeeds or fails.
            IntPtr passwordPointer = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                // LOGON32_PROVIDER_WINNT50 is the one provider that supports NewCredentials.
                uint provider = logOnType == LogOnType.NewCredentials ? 3u : 0u;
                if (!NativeMethods.LogonUser(userName, domain, passwordPointer, (uint)logOnType, provider, out IntPtr token))
                    throw new Win32Exception();
                try
                {
                    return new WindowsIdentity(token);
                }
                finally
                {
                    // The WindowsIdentity constructor duplicates the token, so this handle is
                    // closed here whether or not construction succeeded.
                    NativeMethods.CloseHandle(token);
                }
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(passwordPointer);
            }
        }

        public static WindowsIdentity LogOnUser(string userName, string domain, SecureData password, LogOnType logOnType)
        {
            Argument.NotNull(password, nameof(password));
            // The temporary SecureString is disposed as soon as the logon returns.
            using (var securePassword = password.FromSecureData())
                return LogOnUser(userName, domain, securePassword, logOnType);
        }
    }
}
