// Stand-in for System.DirectoryServices.AccountManagement's Principal: a user or group of a store (see PrincipalContext)
// with its names and SID, found by identity.
using System.Linq;
using System.Security.Principal;

namespace System.DirectoryServices.AccountManagement
{
    public enum IdentityType
    {
        SamAccountName = 0,
        Name = 1,
        UserPrincipalName = 2,
        Sid = 4,
    }

    public abstract class Principal : IDisposable
    {
        internal Principal(PrincipalContext context)
        {
            Context = context;
        }

        internal PrincipalContext Context { get; }

        public string Name { get; set; }

        /// <summary>
        /// The name of a machine account is its SAM name.
        /// </summary>
        public string SamAccountName => Name;

        public virtual string UserPrincipalName => null;

        public SecurityIdentifier Sid { get; internal set; }

        public bool IsMemberOf(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            using (GroupPrincipal group = GroupPrincipal.FindByIdentity(context, identityType, identityValue))
                return group != null && group.Members.Any(member => member.Sid == Sid);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The principal of the store that the value names in the identity's form, or in any form when none is given;
        /// a SAM name may start with the store's name (MACHINE\user).
        /// </summary>
        internal static T Find<T>(PrincipalContext context, IdentityType? identityType, string identityValue) where T : Principal
        {
            return context.Principals.OfType<T>().FirstOrDefault(principal => identityValue != null && principal.Is(identityType, identityValue));
        }

        private bool Is(IdentityType? identityType, string value)
        {
            int separator = value.IndexOf('\\');
            string samName = separator < 0 || string.Equals(value.Substring(0, separator), Context.Name, StringComparison.OrdinalIgnoreCase) ? value.Substring(separator + 1) : null;
            return (identityType ?? IdentityType.SamAccountName) == IdentityType.SamAccountName && string.Equals(SamAccountName, samName, StringComparison.OrdinalIgnoreCase)
                || (identityType ?? IdentityType.Name) == IdentityType.Name && string.Equals(Name, value, StringComparison.OrdinalIgnoreCase)
                || (identityType ?? IdentityType.UserPrincipalName) == IdentityType.UserPrincipalName && string.Equals(UserPrincipalName, value, StringComparison.OrdinalIgnoreCase)
                || (identityType ?? IdentityType.Sid) == IdentityType.Sid && string.Equals(Sid.Value, value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
