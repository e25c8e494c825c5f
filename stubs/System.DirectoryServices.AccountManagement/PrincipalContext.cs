// Stand-in for System.DirectoryServices.AccountManagement's PrincipalContext: the store the principals are looked up
// in. The machine store is this machine's own users and groups, read from /etc/passwd and /etc/group; Mono's
// WindowsIdentity gives no SIDs, so a user is S-1-22-1-<uid> and a group S-1-22-2-<gid> (the Unix users and groups
// authorities), and group 0, the one Mono's WindowsPrincipal takes for the administrators, is BUILTIN's Administrators
// (S-1-5-32-544). This machine is the only one here: the machine store of any computer name is its own, as the
// update-server stand-in serves any name in this process. It is in no domain: a domain store can't be reached, as on a
// machine off a domain.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0,
        Domain = 1,
    }

    public class PrincipalContext : IDisposable
    {
        private List<Principal> _principals;

        public PrincipalContext(ContextType contextType) : this(contextType, null)
        {
        }

        public PrincipalContext(ContextType contextType, string name)
        {
            if (contextType != ContextType.Machine)
                throw new PrincipalServerDownException("The server could not be contacted.");
        }

        internal string Name => Environment.MachineName;

        internal IList<Principal> Principals => _principals ?? (_principals = Read());

        public void Dispose()
        {
        }

        private List<Principal> Read()
        {
            var principals = new List<Principal>();
            foreach (string[] user in Entries("/etc/passwd"))
                principals.Add(new UserPrincipal(this) { Name = user[0], Sid = new SecurityIdentifier("S-1-22-1-" + user[2]), PrimaryGroupId = user[3] });
            foreach (string[] group in Entries("/etc/group"))
            {
                bool administrators = group[2] == "0";
                var members = group.Length > 3 ? group[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                principals.Add(new GroupPrincipal(this)
                {
                    Name = administrators ? "Administrators" : group[0],
                    Sid = new SecurityIdentifier(administrators ? "S-1-5-32-544" : "S-1-22-2-" + group[2]),
                    Members = principals.OfType<UserPrincipal>().Where(u => u.PrimaryGroupId == group[2] || members.Contains(u.Name)).ToList<Principal>(),
                });
            }
            return principals;
        }

        private static IEnumerable<string[]> Entries(string file)
        {
            return File.ReadAllLines(file).Select(line => line.Split(':')).Where(fields => fields.Length > 3 && fields[2].All(char.IsDigit));
        }
    }
}
