using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dalrotia.SoftwareUpdater.Inspector.Utils
{
    /// <summary>
    /// Compares version strings by their numeric parts in order ("1.10" is above "1.9"); a missing part counts
    /// as 0, and an empty version is below any other.
    /// </summary>
    public class VersionChecker : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (string.IsNullOrWhiteSpace(x) || string.IsNullOrWhiteSpace(y))
            {
                return string.IsNullOrWhiteSpace(x).CompareTo(string.IsNullOrWhiteSpace(y)) * -1;
            }
            MatchCollection left = Regex.Matches(x, @"\d+"), right = Regex.Matches(y, @"\d+");
            for (int i = 0; i < Math.Max(left.Count, right.Count); i++)
            {
                long l = i < left.Count ? long.Parse(left[i].Value) : 0, r = i < right.Count ? long.Parse(right[i].Value) : 0;
                if (l != r) return l.CompareTo(r);
            }
            return 0;
        }
    }
}
