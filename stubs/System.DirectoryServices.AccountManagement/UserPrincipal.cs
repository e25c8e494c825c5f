// Stand-in for System.DirectoryServices.AccountManagement's UserPrincipal: a user of a store (see PrincipalContext).
namespace System.DirectoryServices.AccountManagement
{
    public class UserPrincipal : Principal
    {
        internal UserPrincipal(PrincipalContext context) : base(context)
        {
        }

        /// <summary>
        /// The user this program runs as, among this machine's users.
        /// </summary>
        public static UserPrincipal Current => FindByIdentity(new PrincipalContext(ContextType.Machine), IdentityType.SamAccountName, Environment.UserName);

        /// <summary>
        /// A machine user's principal name is user@machine.
        /// </summary>
        public override string UserPrincipalName => Name + "@" + Context.Name;

        internal string PrimaryGroupId { get; set; }

        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return Find<UserPrincipal>(context, null, identityValue);
        }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Find<UserPrincipal>(context, identityType, identityValue);
        }
    }
}
