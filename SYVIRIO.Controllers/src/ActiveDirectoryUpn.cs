using System;
using System.DirectoryServices.AccountManagement;
using MELRERO.Core.Win32;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The user principal name (user@domain) of a domain account, read from the directory.
    /// </summary>
    public static class ActiveDirectoryUpn
    {
        public static string GetCurrentUserPrincipalName()
        {
            return Read(() => UserPrincipal.Current?.UserPrincipalName, Environment.UserName);
        }

        /// <summary>
        /// The principal name of the account given by its SAM name (DOMAIN\user or user), looked up where the account is.
        /// </summary>
        public static string GetUserPrincipalName(string samAccountName)
        {
            return Read(() =>
            {
                using (var context = new PrincipalContext(ContextOf(samAccountName)))
                using (var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, samAccountName))
                {
                    return user?.UserPrincipalName;
                }
            }, samAccountName);
        }

        /// <summary>
        /// An account with no domain, or with this machine's name as its domain, is one of the machine's own; any other
        /// is the domain's.
        /// </summary>
        internal static ContextType ContextOf(string account)
        {
            return !WindowsAccount.TryParse(account, out WindowsAccount parsed) || string.Equals(parsed.Domain, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                ? ContextType.Machine
                : ContextType.Domain;
        }

        /// <summary>
        /// A directory that can't be reached, or an account with no principal name there, is a
        /// <see cref="UserPrincipalException"/>.
        /// </summary>
        private static string Read(Func<string> read, string account)
        {
            string upn;
            try
            {
                upn = read();
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                throw new UserPrincipalException(e.Message, e);
            }

            return upn ?? throw new UserPrincipalException(account + " has no user principal name in the directory.", null);
        }
    }
}
