using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Threading.Tasks;

namespace SYVIRIO.Forms
{
    /// <summary>The user accounts of the current domain, offered as suggestions where a user name is typed.</summary>
    internal static class ActiveDirectoryUser
    {
        /// <summary>The account names of the domain's users; none when the machine is in no domain or the directory can't be read.</summary>
        public static Task<IReadOnlyList<string>> GetUsernamesInCurrentDomainAsync() => Task.Run(() =>
        {
            try
            {
                return SearchUsernames();
            }
            catch (Exception ex)
            {
                Controllers.Logging.WriteLog(ex);
                return (IReadOnlyList<string>)Array.Empty<string>();
            }
        });

        private static IReadOnlyList<string> SearchUsernames()
        {
            var names = new List<string>();
            using (var searcher = new DirectorySearcher("(&(objectCategory=person)(objectClass=user))", new[] { "sAMAccountName" }) { PageSize = 500 })
            using (SearchResultCollection results = searcher.FindAll())
            {
                foreach (SearchResult result in results)
                {
                    if (result.Properties["sAMAccountName"].Count > 0)
                        names.Add((string)result.Properties["sAMAccountName"][0]);
                }
            }
            return names;
        }
    }
}
