using System;
using System.DirectoryServices.AccountManagement;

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
        /// The principal name of the account given by its SAM name (DOMAIN\user or user).
        /// </summary>
        public static string GetUserPrincipalName(string samAccountName)
        {
            return Read(() =>
            {
                using (var context = new PrincipalContext(ContextType.Domain))
                using (var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, samAccountName))
                {
                    return user?.UserPrincipalName;
                }
            }, samAccountName);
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
