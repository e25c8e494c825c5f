/*
 * Builds a smart filter that selects the updates with CVE matches. When the arguments name a
 * filter, it intersects the CVE filter with that filter, found by name for either usage. Each
 * filter built here is added to the controller's SmartFilters collection. The result is null when
 * no update ids match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYVIRIO.Controllers.AutomationScheduler;
using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.AutoPublish
{
    internal sealed class CveFilterCreator
    {
        private readonly PublisherArguments _arguments;
        private readonly ISmartFiltersController _smartFiltersController;
        private readonly IReadOnlyList<Guid> _updateIdsWithMatches;

        internal CveFilterCreator(IReadOnlyList<Guid> updateIdsWithMatches, PublisherArguments arguments, ISmartFiltersController smartFiltersController)
        {
            _arguments = arguments;
            _smartFiltersController = smartFiltersController;
            _updateIdsWithMatches = updateIdsWithMatches;
        }

        /// <summary>
        /// The result is the CVE filter alone when no filter name is given, or the intersection
        /// when a name is given.
        /// </summary>
        internal SmartFilterGroup CreateFilterForCves()
        {
            SmartFilterGroup filterForCves = CreateCveFilter();

            if (filterForCves == null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(_arguments.FilterName))
            {
                SmartFilterGroup filterToIntersect = _smartFiltersController.FindFilterByNameAndUsage(_arguments.FilterName, FilterUsage.Both);
                return IntersectCveAndGivenFilter(filterForCves, filterToIntersect);
            }
            return filterForCves;
        }

        private SmartFilterGroup CreateCveFilter()
        {
            // With no matching ids, nothing is created or added to the collection.
            if (!_updateIdsWithMatches.Any())
            {
                return null;
            }

            SmartFilterGroup filter = FilterOptions.CreateCveSmartFilter(_updateIdsWithMatches, _smartFiltersController);
            _smartFiltersController.SmartFilters.Add(filter);

            return filter;
        }

        /// <summary>
        /// The intersection is expressed as a composite filter whose rules refer to other filters
        /// by name with an AND. If the given filter is composite, it is copied under a new name and
        /// gains a rule on the CVE filter. Otherwise, if the CVE filter is composite, that filter
        /// is copied and gains a rule on the given filter. If neither is composite, a new composite
        /// is built from the CVE filter's name with a single rule on the given filter.
        /// </summary>
        private SmartFilterGroup IntersectCveAndGivenFilter(SmartFilterGroup cveSmartFilter, SmartFilterGroup intersectingFilter)
        {
            if (intersectingFilter.IsCompositeFilter())
            {
                SmartFilterGroup filterIntersection = intersectingFilter.CreateCopy(FilterOptions.CreateNewFilterName(FilterCategory.CustomCompositeFilter));
                filterIntersection.Rules.Add(new SmartFilterRule(cveSmartFilter.Name, SearchOperator.Equals, CompositeType.AND.ToString()));
                _smartFiltersController.SmartFilters.Add(filterIntersection);
                return filterIntersection;
            }

            if (cveSmartFilter.IsCompositeFilter())
            {
                SmartFilterGroup filterIntersection = cveSmartFilter.CreateCopy(FilterOptions.CreateNewFilterName(FilterCategory.CustomCompositeFilter));
                filterIntersection.Rules.Add(new SmartFilterRule(intersectingFilter.Name, SearchOperator.Equals, CompositeType.AND.ToString()));
                _smartFiltersController.SmartFilters.Add(filterIntersection);
                return filterIntersection;
            }

            // This is reached only when neither filter is composite, so a new composite is needed
            // instead of a copy.
            var smartFilterRuleList = new List<SmartFilterRule>
                                          {
                                              new SmartFilterRule(intersectingFilter.Name, SearchOperator.Equals, CompositeType.AND.ToString())
                                          };
            SmartFilterGroup filterGroup = FilterOptions.CreateCompositeFilter(
                cveSmartFilter.Name,
                smartFilterRuleList,
                FilterCategory.CustomCompositeFilter,
                _smartFiltersController);
            _smartFiltersController.SmartFilters.Add(filterGroup);
            return filterGroup;
        }

    }
}
