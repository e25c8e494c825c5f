/*
 * Turns a SmartFilterRule into a predicate over T by translating its SearchOperator into the
 * Filter kind used by Condition and passing the rule's field and text along unchanged. The result
 * is null when the field names no property of T or no search method fits the property's type.
 */
using System;
using MELRERO.Core;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.SmartFilter
{
    public static class FunctionFactory
    {
        public static Func<T,bool> MakeFunction<T>(SmartFilterRule filter) where T : class
        {
            Argument.NotNull(filter, nameof(filter));

            // MapFilter runs first, so an unmapped operator throws even when the field does not
            // exist.
            return Condition<T>.Create(filter.Field, MapFilter(filter.SearchOperator), filter.SearchText);
        }

        private static Filter MapFilter(SearchOperator searchOperator)
        {
            switch (searchOperator)
            {
                case SearchOperator.Contains:
                    return Filter.Contains;
                case SearchOperator.DoesNotContain:
                    return Filter.DoesNotContain;
                case SearchOperator.StartsWith:
                    return Filter.StartsWith;
                case SearchOperator.EndsWith:
                    return Filter.EndsWith;
                case SearchOperator.Is:
                    return Filter.Is;
                case SearchOperator.IsNot:
                    return Filter.IsNot;
                case SearchOperator.WithinThePastDays:
                    return Filter.WithinThePastDays;
                // Date and numeric comparisons share one Filter; for example, IsAfter and
                // IsGreaterThan both become GreaterThan, and the property's type then decides
                // which overload is used.
                case SearchOperator.IsAfter:
                case SearchOperator.IsGreaterThan:
                    return Filter.GreaterThan;
                case SearchOperator.IsBefore:
                case SearchOperator.IsLessThan:
                    return Filter.LessThan;
                default:
                    throw new ArgumentException(Resources.UnmappedSearchOperator);
            }
        }
    }
}
