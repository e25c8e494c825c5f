using System;
using System.Collections.Generic;
using System.Globalization;
using MELRERO.Core;

namespace SYVIRIO.Controllers.SmartFilter
{
    public static class SmartFilterGroupFactory
    {
        /// <summary>
        /// Builds a filter that's supposed to show the latest packages in a catalog.
        /// </summary>
        /// <param name="controller">ISmartFiltersController instance.</param>
        /// <returns>A SmartFilterGroup that shows only packages that are "not" superseded if an override doesn't already exist,
        /// null if an override exists.</returns>
        public static SmartFilterGroup BuildLatestFilter(ISmartFiltersController controller)
        {
            Argument.NotNull(controller, nameof(controller));

            // The built-in filter is created only when no catalog filter of that name exists, so a
            // user's filter of the same name takes precedence.
            if (controller.FindFilterByNameAndUsage(SmartFilterResources.SmartFilter_LatestPatches, FilterUsage.Catalog) == null)
            {
                var newFilter = new SmartFilterGroup(GroupTypes.Package, SmartFilterResources.SmartFilter_LatestPatches, MatchStyle.Any);
                // MatchStyle.Any with a single rule just applies that rule: updates whose
                // superseded field is not "Yes".
                newFilter.AddRule(new SmartFilterRule("IsSupersededYes", SearchOperator.IsNot, "Yes"));
                return newFilter;
            }

            return null;
        }

        /// <summary>
        /// Builds a filter that shows the updates of the recommended products.
        /// </summary>
        /// <param name="recommendedProducts">The list of recommended products.</param>
        /// <param name="time">DateTime that displays in the filter name.</param>
        /// <returns>A new filter for showing only updates based on a recommended products list.</returns>
        public static SmartFilterGroup BuildRecommendedProductsFilter(IReadOnlyCollection<string> recommendedProducts, DateTime time)
        {
            Argument.NotNull(recommendedProducts, nameof(recommendedProducts));

            // The time is formatted with the current culture, so the name text depends on the
            // user's locale.
            var combinedName = string.Format(CultureInfo.CurrentCulture, "{0} - {1}", SmartFilterResources.SmartFilter_RecommendedProducts, time);
            var result = new SmartFilterGroup(GroupTypes.Package, combinedName, MatchStyle.Any, FilterCategory.RecommendedProducts);

            // Each product adds one rule, and with MatchStyle.Any an update matches when its
            // product equals any of them; an empty list gives a filter with no rules.
            foreach (var recommended in recommendedProducts)
            {
                result.AddRule(new SmartFilterRule("ProductName", SearchOperator.Is, recommended));
            }

            return result;
        }

        /// <summary>
        /// Builds a composite filter that combines the given filter with the latest patches filter.
        /// </summary>
        /// <param name="time">DateTime that displays in the filter name.</param>
        /// <param name="filterName">Name of the filter whose results are filtered again by the latest patches filter.</param>
        /// <returns>A new filter for showing superseded updates' replacements a user may have missed.</returns>
        public static SmartFilterGroup BuildRecommendedUpdatesFilter(DateTime time, string filterName)
        {
            var filter = new SmartFilterGroup(
                GroupTypes.PackageComposite,
                string.Format(CultureInfo.CurrentCulture, "{0} - {1}", SmartFilterResources.SmartFilter_RecommendedUpdates, time),
                MatchStyle.All,
                FilterCategory.RecommendedUpdates);
            // In this composite the rule field holds a nested filter name and the search text the
            // combining step; "Add" brings in the named filter's results.
            filter.AddRule(new SmartFilterRule(filterName, SearchOperator.Is, "Add"));
            // "FilterAgain" narrows the combined results by the latest-patches filter, so this
            // filter relies on a filter of that name existing.
            filter.AddRule(new SmartFilterRule(
                SmartFilterResources.SmartFilter_LatestPatches,
                SearchOperator.Is,
                "FilterAgain"));
            return filter;
        }
    }
}
