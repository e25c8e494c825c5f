using System;
using System.DirectoryServices.AccountManagement;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The domain this machine is joined to.
    /// </summary>
    public static class ActiveDirectoryDomain
    {
        /// <summary>
        /// Empty when the machine is in no domain.
        /// </summary>
        public static string GetDomainName()
        {
            return IPGlobalProperties.GetIPGlobalProperties().DomainName;
        }

        /// <summary>
        /// Whether the account is in its domain's Domain Admins group; an account of this machine is in none. The
        /// directory's errors come as UserPrincipalException, with the error as its InnerException.
        /// </summary>
        public static bool IsDomainAdmin(GroupMember administratorsGroup, string userAccount)
        {
            if (ActiveDirectoryUpn.ContextOf(userAccount) == ContextType.Machine)
            {
                return false;
            }

            try
            {
                using (var context = new PrincipalContext(ContextType.Domain))
                using (var user = UserPrincipal.FindByIdentity(context, userAccount))
                {
                    if (user == null)
                    {
                        return false;
                    }
                    var domainAdmins = new SecurityIdentifier(WellKnownSidType.AccountDomainAdminsSid, user.Sid.AccountDomainSid);
                    return user.IsMemberOf(context, IdentityType.Sid, domainAdmins.Value);
                }
            }
            catch (Exception exception) when (exception is PrincipalException || exception is InvalidOperationException || exception is UnauthorizedAccessException || exception is COMException)
            {
                throw new UserPrincipalException(exception.Message, exception);
            }
        }
    }
}
