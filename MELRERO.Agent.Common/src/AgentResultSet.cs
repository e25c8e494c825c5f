using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents a set of agent results.</summary>
    public sealed class AgentResultSet
    {
        /// <summary>
        /// Results may hold fewer items than TotalResultCount, which counts every stored match for
        /// the query, not just this set.
        /// </summary>
        private readonly IReadOnlyList<AgentResult> _results;
        private readonly int _totalResultCount;

        /// <summary>Initializes a new instance of the <see cref="AgentResultSet"/> class.</summary>
        /// <param name="results">The retrieved results.</param>
        /// <param name="totalResultCount">The total number of results in the store matching the query.</param>
        /// <exception cref="ArgumentNullException"><paramref name="results"/> is null.</exception>
        public AgentResultSet( IReadOnlyList<AgentResult> results, int totalResultCount )
        {
            Argument.NotNull( results, nameof( results ) );

            _results = results;
            // totalResultCount is not validated, neither for sign nor against results.Count; the
            // results list is kept by reference.
            _totalResultCount = totalResultCount;
        }

        /// <summary>Gets the retrieved results.</summary>
        /// <value>The retrieved results.</value>
        public IReadOnlyList<AgentResult> Results => _results;

        /// <summary>Gets the total number of results in the store matching the query.</summary>
        /// <value>The total number of results in the store matching the query.</value>
        public int TotalResultCount => _totalResultCount;
    }
}
