/*
 * Picks the nested filter groups a composite filter may contain from the base controller's
 * PreviousFilters and exposes them sorted by name. SetAvailableNestedFilters must run before
 * CurrentNestedFilters is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace SYVIRIO.Controllers.SmartFilter
{
    public sealed class CompositeFilterBuilderController : FilterBuilderBaseController
    {
        /// <summary>
        /// Null until SetAvailableNestedFilters runs; each call replaces it with a new array.
        /// </summary>
        private IList<SmartFilterGroup> _currentNestedFilters;

        public CompositeFilterBuilderController(SmartFilterGroup filter, ISmartFiltersController smartFiltersController, GroupTypes groupType)
            : base(filter, smartFiltersController, groupType) { }

        public CompositeFilterBuilderController(ISmartFiltersController smartFiltersController, GroupTypes groupType)
            : base(smartFiltersController, groupType) { }

        public IList<SmartFilterGroup> CurrentNestedFilters => _currentNestedFilters;

        public void SetAvailableNestedFilters(GroupTypes groupTypes)
        {
            // Keeps filters of the requested group type, plus Default-category filters except the
            // one named SmartFilter_StarAll (name compared ignoring case), then orders them with
            // LogicalStringComparer.
            _currentNestedFilters = PreviousFilters
                .Where(filter => filter.FilterGroupTypes == groupTypes
                    || (filter.FilterCategory == FilterCategory.Default
                    && !string.Equals(filter.Name, SmartFilterResources.SmartFilter_StarAll, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(s => s.Name, LogicalStringComparer.Default)
                .ToArray();
        }
    }
}
