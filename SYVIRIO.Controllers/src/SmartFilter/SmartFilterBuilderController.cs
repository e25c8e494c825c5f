using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    ///  SYVIRIO.Controllers.SmartFilter.SmartFilterBuilderController has the responsibility for checking SmartFilterGroups
    /// that are related to this composite filter.
    /// </summary>
    public sealed class SmartFilterBuilderController : FilterBuilderBaseController
    {
        private readonly int _usesInCompositeFilters;

        /// <summary>
        /// Constructs a FilterBuilderController with the given filter and controller instances.
        /// </summary>
        /// <param name="filter">SmartFilterGroup to edit or make a copy of.</param>
        /// <param name="smartFiltersController">ISmartFiltersController that is used to pass interactions with the actual instance that is
        /// passed into the ctor.</param>
        /// <param name="groupType">GroupType to create.</param>
        public SmartFilterBuilderController(SmartFilterGroup filter, ISmartFiltersController smartFiltersController, GroupTypes groupType)
            : base(filter, smartFiltersController, groupType)
        {
            // The count is taken once at construction from a snapshot array and is not refreshed
            // after later saves.
            _usesInCompositeFilters = CurrentFilter?.NestedFilterUses(smartFiltersController.SmartFilters.ToArray()) ?? 0;
        }

        /// <summary>
        /// Constructs a FilterBuilderController with an empty SmartFilterGroup specified by its GroupType.
        /// </summary>
        /// <param name="smartFiltersController">ISmartFiltersController that is used to pass interactions with the actual instance that is
        /// passed into the ctor.</param>
        /// <param name="groupType">GroupType to create.</param>
        public SmartFilterBuilderController(ISmartFiltersController smartFiltersController, GroupTypes groupType)
            : base(smartFiltersController, groupType)
        {
            _usesInCompositeFilters = CurrentFilter?.NestedFilterUses(smartFiltersController.SmartFilters.ToArray()) ?? 0;
        }

        public int UsesInCompositeFilters
        {
            get
            {
                return _usesInCompositeFilters;
            }
        }

        /// <summary>
        /// Checks the smart filter composite to see if an update to the nested referenced filter is necessary.
        /// </summary>
        /// <param name="saveOption">What option was selected when saving the filter composite.</param>
        /// <returns>Whether the composite filter requires an update to the referenced filter.</returns>
        public bool IsCompositeReferenceUpdateRequired(SaveOption saveOption)
        {
            // Names are compared ignoring case here, so a rename that only changes case does not
            // trigger a reference update.
            return saveOption == SaveOption.Overwrite
                && !string.Equals(OriginalName, CurrentFilter.Name, StringComparison.OrdinalIgnoreCase)
                && UsesInCompositeFilters > 0;
        }

        /// <summary>
        /// Renames references to a nested filter in all composite filters of the matching composite type.
        /// </summary>
        /// <param name="filter">Filter to adjust references to.</param>
        /// <param name="oldName">Name of the old filter to update references to.</param>
        /// <returns>An IReadOnlyList(SmartFilterGroup) that contains the composite filters of the matching type.</returns>
        public IReadOnlyList<SmartFilterGroup> RenameReferencesInComposites(SmartFilterGroup filter, string oldName)
        {
            Argument.NotNull(filter, nameof(filter));

            // Every group type other than Package maps to the deployment composite type.
            var compositeType = filter.FilterGroupTypes == GroupTypes.Package ? GroupTypes.PackageComposite : GroupTypes.DeploymentComposite;
            var results = new List<SmartFilterGroup>();

            foreach (var loadedFilter in SmartFiltersController.SmartFilters.Where(prev => prev.FilterGroupTypes == compositeType))
            {
                // Matching ignores case, so references are renamed whatever case they were stored
                // in.
                foreach (var rule in loadedFilter.Rules.Where(rule => string.Equals(rule.NestedFilterName, oldName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    rule.NestedFilterName = filter.Name;
                }

                // Every composite of the matching type is returned, whether or not any of its
                // rules changed.
                results.Add(loadedFilter);
            }

            return results;
        }
    }
}
