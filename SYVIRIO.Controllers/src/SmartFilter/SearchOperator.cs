namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Comparison operators offered when building search criteria.
    /// </summary>
    public enum SearchOperator
    {
        Contains,
        DoesNotContain,
        Is,
        IsNot,
        StartsWith,
        EndsWith,
        IsBefore,
        IsAfter,
        IsLessThan,
        IsGreaterThan,
        WithinThePastDays,
        /// <summary>
        /// The operators of a composite filter's rules, which name a nested filter.
        /// </summary>
        NestedFilter,
        Composite,
        And,
        Equals
    }
}
