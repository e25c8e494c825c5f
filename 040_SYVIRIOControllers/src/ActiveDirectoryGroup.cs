using System;
using System.Collections.Generic;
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
    }
}
