using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The groups of an account, as the directory names them.
    /// </summary>
    public static class ActiveDirectoryGroup
    {
        /// <summary>
        /// The names (DOMAIN\group) of the identity's groups that belong to a domain, not to this
        /// machine or to the built-in authorities.
        /// </summary>
        public static IList<string> GetDomainGroupNames(WindowsIdentity identity)
        {
            var local = new[] { Environment.MachineName, "BUILTIN", "NT AUTHORITY", "NT SERVICE" };
            return (identity.Groups ?? new IdentityReferenceCollection())
                .Translate(typeof(NTAccount), false)
                .OfType<NTAccount>()
                .Select(group => group.Value)
                .Where(name => name.Contains("\\") && !local.Contains(name.Substring(0, name.IndexOf('\\')), StringComparer.OrdinalIgnoreCase))
                .ToList();
        }

        /// <summary>
        /// The group of the machine's own accounts with this SID; null when it has none.
        /// </summary>
        public static GroupMember GetGroupBySid(string computerName, string sid)
        {
            using (var context = new PrincipalContext(ContextType.Machine, computerName))
            using (var group = GroupPrincipal.FindByIdentity(context, IdentityType.Sid, sid))
            {
                return group == null ? null : new GroupMember(group.Name, PrincipalType.Group);
            }
        }

        /// <summary>
        /// The names of the machine's groups that match the pattern (* stands for any text).
        /// </summary>
        public static IList<string> GetGroupNames(string computerName, string pattern)
        {
            using (var context = new PrincipalContext(ContextType.Machine, computerName))
            using (var filter = new GroupPrincipal(context) { Name = pattern })
            using (var searcher = new PrincipalSearcher(filter))
            {
                var names = new List<string>();
                foreach (Principal group in searcher.FindAll())
                {
                    names.Add(group.Name);
                }

                return names;
            }
        }

        /// <summary>
        /// The members of one of the machine's groups; with recursive, also the members of the groups within it.
        /// </summary>
        public static IList<GroupMember> GetGroupMembers(string computerName, string groupName, bool recursive)
        {
            using (var context = new PrincipalContext(ContextType.Machine, computerName))
            using (var group = GroupPrincipal.FindByIdentity(context, groupName)
                ?? throw new InvalidOperationException("Group not found: " + groupName))
            {
                var members = new List<GroupMember>();
                foreach (Principal member in group.GetMembers(recursive))
                {
                    members.Add(new GroupMember(member.UserPrincipalName ?? member.Name, member is GroupPrincipal ? PrincipalType.Group : PrincipalType.User));
                }

                return members;
            }
        }
    }
}
