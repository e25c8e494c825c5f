using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Common Vulnerabilities and Exposures ids (CVE-yyyy-nnnn): found in a text, and mapped to the
    /// catalog updates that address them.
    /// </summary>
    public static class Cve
    {
        private static readonly Regex CveIdPattern = new Regex(@"CVE-\d{4}-\d{4,}", RegexOptions.IgnoreCase);

        /// <summary>
        /// Reads the whole stream and returns the CVE ids it names, in upper case.
        /// </summary>
        public static ISet<string> FindCves(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                return FindCves(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// Maps each CVE id that a package names to the ids of the packages that name it.
        /// </summary>
        public static Dictionary<string, IList<Guid>> UpdatesByCve(IEnumerable<PackageInfo> packageInfos)
        {
            var updatesByCve = new Dictionary<string, IList<Guid>>(StringComparer.OrdinalIgnoreCase);
            foreach (PackageInfo packageInfo in packageInfos)
            {
                foreach (string cveId in FindCves(packageInfo.CveId ?? string.Empty))
                {
                    if (!updatesByCve.TryGetValue(cveId, out IList<Guid> updateIds))
                    {
                        updatesByCve.Add(cveId, updateIds = new List<Guid>());
                    }

                    updateIds.Add(packageInfo.UniqueId);
                }
            }

            return updatesByCve;
        }

        private static ISet<string> FindCves(string text)
        {
            return new HashSet<string>(
                CveIdPattern.Matches(text).Cast<Match>().Select(match => match.Value.ToUpperInvariant()),
                StringComparer.OrdinalIgnoreCase);
        }
    }
}
