using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;

namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Runs smart filters over a list of items: a single filter by its rules, a composite filter by
    /// combining the results of the filters that its rules name.
    /// </summary>
    public static class SmartFilterQuery
    {
        /// <summary>
        /// The items that match the filter's rules: any rule with <see cref="MatchStyle.Any"/>, every rule
        /// with <see cref="MatchStyle.All"/>. A filter with no rules matches every item.
        /// </summary>
        public static IReadOnlyList<T> ExecuteSingleFilter<T>(IEnumerable<T> items, SmartFilterGroup filter)
            where T : class
        {
            Argument.NotNull(items, nameof(items));
            Argument.NotNull(filter, nameof(filter));

            if (filter.Rules.Count == 0)
                return items.ToArray();

            Func<T, bool>[] conditions = filter.Rules.Select(rule => FunctionFactory.MakeFunction<T>(rule)
                ?? throw new SmartFilterException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SmartFilterInvalidField_2, filter.Name, rule.Field)))
                .ToArray();

            return filter.MatchType == MatchStyle.All
                ? items.Where(item => conditions.All(condition => condition(item))).ToArray()
                : items.Where(item => conditions.Any(condition => condition(item))).ToArray();
        }

        public static Task<IReadOnlyList<T>> ExecuteSingleFilterAsync<T>(IEnumerable<T> items, SmartFilterGroup filter, CancellationToken cancellationToken)
            where T : class =>
            Task.Run(() => ExecuteSingleFilter(items, filter), cancellationToken);

        /// <summary>
        /// Runs the nested filters in the order of the composite's rules: the first rule's filter gives
        /// the starting result; then Add joins a nested filter's matches to the result, Remove takes
        /// them out, FilterAgain keeps only the result's items that the nested filter matches.
        /// </summary>
        public static IReadOnlyList<T> ExecuteCompositeFilter<T>(IEnumerable<T> items, SmartFilterGroup filter, IEnumerable<SmartFilterGroup> allFilters)
            where T : class
        {
            Argument.NotNull(items, nameof(items));
            Argument.NotNull(filter, nameof(filter));
            Argument.NotNull(allFilters, nameof(allFilters));

            T[] source = items.ToArray();
            SmartFilterGroup[] filters = allFilters.ToArray();
            var result = new List<T>();
            foreach (SmartFilterRule rule in filter.Rules)
            {
                SmartFilterGroup nested = filters.FirstOrDefault(candidate => !ReferenceEquals(candidate, filter)
                    && string.Equals(candidate.Name, rule.NestedFilterName, StringComparison.CurrentCultureIgnoreCase))
                    ?? throw new SmartFilterException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SmartFilterNestedFilterNotFound_2, filter.Name, rule.NestedFilterName));

                if (ReferenceEquals(rule, filter.Rules[0]))
                {
                    result.AddRange(Run(source, nested, filters));
                    continue;
                }

                switch (rule.CompositeType)
                {
                    case CompositeType.Add:
                        result.AddRange(Run(source, nested, filters).Except(result));
                        break;
                    case CompositeType.Remove:
                        var removed = new HashSet<T>(Run(source, nested, filters));
                        result.RemoveAll(removed.Contains);
                        break;
                    case CompositeType.FilterAgain:
                        result = Run(result, nested, filters).ToList();
                        break;
                    default:
                        throw new SmartFilterException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SmartFilterInvalidCompositeType_2, filter.Name, rule.SearchText));
                }
            }

            return result;
        }

        public static Task<IReadOnlyList<T>> ExecuteCompositeFilterAsync<T>(IEnumerable<T> items, SmartFilterGroup filter, IEnumerable<SmartFilterGroup> allFilters, CancellationToken cancellationToken)
            where T : class =>
            Task.Run(() => ExecuteCompositeFilter(items, filter, allFilters), cancellationToken);

        private static IReadOnlyList<T> Run<T>(IEnumerable<T> items, SmartFilterGroup filter, SmartFilterGroup[] allFilters)
            where T : class =>
            filter.IsCompositeFilter() ? ExecuteCompositeFilter(items, filter, allFilters) : ExecuteSingleFilter(items, filter);
    }
}
