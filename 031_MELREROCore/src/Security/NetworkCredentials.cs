using System;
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
        public static WindowsIdentity GetWindowsIdentityForUser(string userName, SecureData password)
        {
            var windowsCredentials = new WindowsCredentials(userName, password);
            return WindowsIdentityExtensions.LogOnUser(windowsCredentials.UserName, windowsCredentials.Domain, password, LogOnType.Network);
        }
    }
}
