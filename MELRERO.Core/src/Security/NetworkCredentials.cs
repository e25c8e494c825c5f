using System;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using MELRERO.Core.Win32;

namespace MELRERO.Core.Security
{
    public static class NetworkCredentials
    {
        /// <summary>
        /// Runs the action with the credential's identity for network access (a NewCredentials
        /// logon), while local access keeps the caller's identity.
        /// </summary>
        public static void RunAs(Credential credential, Action action)
        {
            Argument.NotNull(credential, nameof(credential));
            Argument.NotNull(action, nameof(action));

            var windowsCredentials = new WindowsCredentials(credential.UserName, credential.Password);
            using (WindowsIdentity identity = WindowsIdentityExtensions.LogOnUser(windowsCredentials.UserName, windowsCredentials.Domain, windowsCredentials.Password, LogOnType.NewCredentials))
            using (identity.Impersonate())
            {
                action();
            }
        }

        /// <summary>
        /// The identity of the account from a network logon with the password.
        /// </summary>
        /// <exception cref="IOException">The logon failed; its HResult is the Windows error's.</exception>
        public static WindowsIdentity GetWindowsIdentityForUser(string userName, SecureData password)
        {
            var windowsCredentials = new WindowsCredentials(userName, password);
            try
            {
                return WindowsIdentityExtensions.LogOnUser(windowsCredentials.UserName, windowsCredentials.Domain, password, LogOnType.Network);
            }
            catch (Win32Exception e)
            {
                throw new IOException(e.Message, unchecked((int)0x80070000) | e.NativeErrorCode);
            }
        }
    }
}
