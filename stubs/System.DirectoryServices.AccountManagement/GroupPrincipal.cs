// Stand-in for System.DirectoryServices.AccountManagement's GroupPrincipal: a group of a store (see PrincipalContext)
// and its members. Groups of this machine hold users only, so a recursive listing is the plain one.
using System.Collections.Generic;

namespace System.DirectoryServices.AccountManagement
{
    public class GroupPrincipal : Principal
    {
        public GroupPrincipal(PrincipalContext context) : base(context)
        {
        }

        internal IList<Principal> Members { get; set; } = new List<Principal>();

        public static GroupPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return Find<GroupPrincipal>(context, null, identityValue);
        }

        public static GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Find<GroupPrincipal>(context, identityType, identityValue);
        }

        public PrincipalSearchResult<Principal> GetMembers(bool recursive)
        {
            return new PrincipalSearchResult<Principal>(Members);
        }
    }
}
