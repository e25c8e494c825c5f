using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using MELRERO.Core;
using MELRERO.Core.Security;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Runs code with a credential's network identity, as needed to read from a UNC share.
    /// </summary>
    internal static class NetworkCredentials
    {
        internal static void RunAs(Credential credential, Action action)
        {
            var windowsCredentials = new WindowsCredentials(credential.UserName, credential.Password);
            using (var password = windowsCredentials.Password.FromSecureData())
            {
                IntPtr plainPassword = Marshal.SecureStringToGlobalAllocUnicode(password);
                try
                {
                    if (!NativeMethods.LogonUser(windowsCredentials.UserName, windowsCredentials.Domain, plainPassword,
                            NativeMethods.LOGON32_LOGON_NEW_CREDENTIALS, NativeMethods.LOGON32_PROVIDER_WINNT50, out var token))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    using (token)
                    {
                        WindowsIdentity.RunImpersonated(token, action);
                    }
                }
                finally
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(plainPassword);
                }
            }
        }
    }
}
