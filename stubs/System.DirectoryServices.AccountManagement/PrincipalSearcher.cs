// Stand-in for System.DirectoryServices.AccountManagement's PrincipalSearcher and PrincipalSearchResult: the principals
// of the filter's store and kind whose name matches the filter's (* stands for any text).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.DirectoryServices.AccountManagement
{
    public class PrincipalSearcher : IDisposable
    {
        private readonly Principal _queryFilter;

        public PrincipalSearcher(Principal queryFilter)
        {
            _queryFilter = queryFilter;
        }

        public PrincipalSearchResult<Principal> FindAll()
        {
            // Only the filter's exact type and Name select principals here, and a null Name
            // matches all of them; the library's searcher also matches every other property set on
            // the filter.
            var name = new Regex("^" + Regex.Escape(_queryFilter.Name ?? "*").Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
            return new PrincipalSearchResult<Principal>(_queryFilter.Context.Principals.Where(principal => principal.GetType() == _queryFilter.GetType() && name.IsMatch(principal.Name)));
        }

        public void Dispose()
        {
        }
    }

    public class PrincipalSearchResult<T> : IEnumerable<T>, IDisposable
    {
        private readonly List<T> _results;

        internal PrincipalSearchResult(IEnumerable<T> results)
        {
            _results = results.ToList();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
