namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// An enum denoting if criteria should be added, removed, or filtered within a composite SmartFilterGroup
    /// </summary>
    public enum CompositeType
    {
        /// <summary>
        /// None is -1, so Add stays 0 and Remove stays 1.
        /// </summary>
        None = -1,
        /// <summary>
        /// Add criteria to a composite SmartFilterGroup
        /// </summary>
        Add,
        /// <summary>
        /// Remove criteria as defined by a composite SmartFilterGroup
        /// </summary>
        Remove,        
        /// <summary>
        /// Filters original already-applied criteria again using criteria within the composite SmartFilterGroup
        /// </summary>
        FilterAgain,
        /// <summary>
        /// Other names that callers give the same combinations.
        /// </summary>
        Filter = FilterAgain,
        AND = FilterAgain,
        Or = Add,
        Union = Add
    }

    /// <summary>
    /// Operator codes are explicit and not in order, so adding a member needs a value that is not
    /// yet used.
    /// </summary>
    internal enum Filter
    {
        None = 0,
        Equal = 13,
        NotEqual = 35,
        LessThan = 20,
        GreaterThan = 15,
        Contains = 46,
        StartsWith = 47,
        Is = 48,
        IsNot = 49,
        DoesNotContain = 50,
        EndsWith = 51,
        /// <summary>
        /// Unlike SearchOperator, there is no IsBefore or IsAfter, so date comparisons map to
        /// LessThan or GreaterThan.
        /// </summary>
        WithinThePastDays = 52,
    }
}
