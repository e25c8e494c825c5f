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
    /// FilterBuilderBaseController is base class for any specific filter controllers that need to import common logic.
    /// </summary>
    public class FilterBuilderBaseController
    {
        private readonly FilterBuilderMode _mode;
        private readonly SmartFilterGroup _originalFilter;
        private readonly string _originalName;
        private readonly IList<SmartFilterGroup> _previousFilters;
        private readonly ISmartFiltersController _smartFiltersController;
        private readonly FilterUsage _usage;

        private SmartFilterGroup _currentFilter;
        private bool _filtersChanged;
        private SmartFilterGroup _filterToReplace;
        private string _newFilterName;

        /// <summary>
        /// Constructs a FilterBuilderBaseController that loads in a given SmartFilterGroup and ISmartFiltersController instance.
        /// </summary>
        /// <param name="filter">SmartFilterGroup to edit or make a copy of. If created from a default filter, FilterBuilderMode will be "New"
        /// and _currentFilter.Name will be the name of the default filter marked as a copy.</param>
        /// <param name="smartFiltersController">ISmartFiltersController that is used to pass interactions with the actual instance that is
        /// passed into the ctor.</param>
        /// <param name="groupType">GroupType to create.</param>
        public FilterBuilderBaseController(SmartFilterGroup filter, ISmartFiltersController smartFiltersController, GroupTypes groupType)
        {
            Argument.NotNull(filter, nameof(filter));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            _smartFiltersController = smartFiltersController;
            _previousFilters = _smartFiltersController.SmartFilters;
            _originalFilter = filter;
            _usage = groupType.Usage();
            // The controller edits a copy, so the original filter is left untouched until a save
            // happens.
            _currentFilter = filter.CreateCopy(filter.Name);

            // A default filter is never edited in place; it opens as a new filter under a "copy
            // of" name, and the original name is empty so any name counts as a change.
            if (_originalFilter.FilterCategory == FilterCategory.Default)
            {
                _currentFilter.Name = string.Format(CultureInfo.CurrentCulture, Properties.Resources.CopyOf_1, _currentFilter.Name);
                _mode = FilterBuilderMode.New;
                _originalName = string.Empty;
            }
            else
            {
                _mode = FilterBuilderMode.Edit;
                _originalName = _currentFilter.Name;
            }
        }

        /// <summary>
        /// Constructs a FilterBuilderBaseController for creating new SmartFilterGroups of a given GroupType.
        /// </summary>
        /// <param name="smartFiltersController">ISmartFiltersController that is used to pass interactions with the actual instance that is
        /// passed into the ctor.</param>
        /// <param name="groupType">GroupType to create.</param>
        public FilterBuilderBaseController(ISmartFiltersController smartFiltersController, GroupTypes groupType)
        {
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            _currentFilter = new SmartFilterGroup(groupType);
            _mode = FilterBuilderMode.New;
            _originalName = string.Empty;
            _originalFilter = null;
            _usage = groupType.Usage();

            _smartFiltersController = smartFiltersController;
            _previousFilters = _smartFiltersController.SmartFilters;
        }

        /// <summary>
        /// Gets the current filter after the user has made their changes.
        /// </summary>
        public SmartFilterGroup CurrentFilter
        {
            get
            {
                return _currentFilter;
            }

            set
            {
                _currentFilter = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this controller instance has made changes that affect the SmartFiltersController.
        /// </summary>
        public bool FiltersChanged
        {
            get
            {
                return _filtersChanged;
            }
        }

        /// <summary>
        /// Gets or sets the filter to be replaced.
        /// </summary>
        public SmartFilterGroup FilterToReplace
        {
            get
            {
                return _filterToReplace;
            }

            set
            {
                _filterToReplace = value;
            }
        }

        public FilterBuilderMode Mode
        {
            get
            {
                return _mode;
            }
        }

        public SmartFilterGroup OriginalFilter
        {
            get
            {
                return _originalFilter;
            }
        }

        /// <summary>
        /// The original name of the filter when it was first loaded.
        /// </summary>
        public string OriginalName
        {
            get
            {
                return _originalName;
            }
        }

        public IList<SmartFilterGroup> PreviousFilters
        {
            get
            {
                return _previousFilters;
            }
        }

        public ISmartFiltersController SmartFiltersController
        {
            get
            {
                return _smartFiltersController;
            }
        }

        /// <summary>
        /// Gets what type of UI this filter is optimized for.
        /// </summary>
        public FilterUsage Usage
        {
            get
            {
                return _usage;
            }
        }

        /// <summary>
        /// An empty or null-free empty collection counts as incomplete, so a filter with no rules
        /// is never treated as complete.
        /// </summary>
        public static bool AreAllFiltersComplete(ICollection<SmartFilterRule> filterRules)
        {
            if (!filterRules.IsEmpty())
            {
                return !filterRules.Any(rule => string.IsNullOrEmpty(rule.SearchText) || string.IsNullOrEmpty(rule.Field));
            }

            return false;
        }

        public static bool IsFilterNameValid(string filterName)
        {
            // Names that are blank or contain a double quote are rejected.
            return !string.IsNullOrWhiteSpace(filterName) && !filterName.Contains("\"");
        }

        /// <summary>
        /// Examines any changes to the original filter's name to determine whether the name is unchanged, changed
        /// only in case, or changed significantly.
        /// </summary>
        /// <param name="originalName">The original name of the filter being saved.</param>
        /// <param name="newName">The potentially new name of the filter being saved.</param>
        /// <returns>A value from the enumeration <see cref="FilterNameChangeOption"/> that signifies the status of our filter's new
        /// name.</returns>
        public FilterNameChangeOption EvaluateFilterNameChange(string originalName, string newName)
        {
            Argument.NotNull(originalName, nameof(originalName));
            Argument.NotNull(newName, nameof(newName));

            // Each evaluation resets the pending replacement target, so a conflict found for an
            // earlier name never carries over.
            _newFilterName = newName;
            _filterToReplace = null;

            // Despite its name, this flag is true when the names differ ordinally.
            var equals = !string.Equals(originalName, _newFilterName, StringComparison.Ordinal);
            var equalsIgnoreCase = string.Equals(originalName, _newFilterName, StringComparison.CurrentCultureIgnoreCase);

            // For example, "Latest" to "latest" gives ChangedCaseOnly, "Latest" to "Newest" gives
            // SignificantNameChange, and identical names give NoChange.
            if (equals && equalsIgnoreCase)
            {
                return FilterNameChangeOption.ChangedCaseOnly;
            }

            return equals ? FilterNameChangeOption.SignificantNameChange : FilterNameChangeOption.NoChange;
        }

        /// <summary>
        /// Loads the scheduled tasks, which <see cref="IsCurrentFilterScheduled"/> searches for the current filter.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        public Task<List<Scheduler.ScheduledTask>> GetCurrentFilterScheduleAsync(CancellationToken cancellationToken)
        {
            return Scheduler.ScheduledTaskController.LoadTasksAsync(cancellationToken);
        }

        /// <summary>
        /// Whether an enabled publishing task among <paramref name="tasks"/> names the current filter.
        /// </summary>
        public bool IsCurrentFilterScheduled(IEnumerable<Scheduler.ScheduledTask> tasks)
        {
            Argument.NotNull(tasks, nameof(tasks));

            return !string.IsNullOrEmpty(_currentFilter.Name)
                   && tasks.Any(task => task.Enabled
                                        && task.Publish
                                        && string.Equals(task.Filter, _currentFilter.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Goes through the <see cref="ISmartFiltersController"/>'s list of filters to check for name conflicts with
        /// the user's chosen name. Performs no action to remove the conflicts once detected.
        /// </summary>
        /// <param name="newName">The potentially new name of the filter being saved.</param>
        /// <param name="smartFiltersController">Instance of <see cref="ISmartFiltersController"/>.</param>
        /// <returns>The <see cref="SmartFilterGroup"/> that matches the new name of the filter, if found, else null.</returns>
        public SmartFilterGroup FindFilterWithNameConflicts(string newName, ISmartFiltersController smartFiltersController)
        {
            Argument.NotNullOrEmpty(newName, nameof(newName));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            // Only filters with the same usage are searched, so the same name may exist under
            // another usage without a conflict.
            return smartFiltersController.FindFilterByNameAndUsage(newName, Usage);
        }

        /// <summary>
        /// Calls the <see cref="ISmartFiltersController"/> referenced in this class to perform a delete operation on the
        /// specified smart filter.
        /// </summary>
        /// <param name="filterToRemove"><see cref="SmartFilterGroup"/> to remove with the
        /// <see cref="ISmartFiltersController"/> methods.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Task object used for the asynchronous call.</returns>
        public async Task DeleteFilterAsync(SmartFilterGroup filterToRemove, CancellationToken cancellationToken)
        {
            await SmartFiltersController.DeleteFilterAsync(filterToRemove, cancellationToken).ConfigureAwait(false);
            // The changed flag is set only after the call completes, so it stays false if the
            // delete throws.
            _filtersChanged = true;
        }

        /// <summary>
        /// Checks the <see cref="ISmartFiltersController"/>'s list of filters to see if the name conflicts
        /// with a default filter.
        /// </summary>
        /// <param name="newName">The user-supplied name of the new filter.</param>
        /// <returns>True if the filter is a conflict, otherwise false.</returns>
        public bool NameConflictWithDefaultFilter(string newName)
        {
            var conflict = _smartFiltersController.FindFilterByNameAndUsage(newName, Usage);

            return conflict != null && conflict.FilterCategory == FilterCategory.Default;
        }

        /// <summary>
        /// Performs the save functionality of the <see cref="ISmartFiltersController"/> for filter overwrites.
        /// </summary>
        /// <param name="filterToSave">Filter to save.</param>
        /// <param name="filterToRemove">Filter to remove.</param>
        /// <param name="filtersThatReferencedOldFilter">Filters that reference the old filter, and that have to be changed
        /// to that the old filter references the new one.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Task object used for the asynchronous operation.</returns>
        public async Task OverwriteFilterAsync(
            SmartFilterGroup filterToSave,
            SmartFilterGroup filterToRemove,
            IReadOnlyList<SmartFilterGroup> filtersThatReferencedOldFilter,
            CancellationToken cancellationToken)
        {
            await _smartFiltersController.OverwriteFilterAsync(filterToSave, filterToRemove, filtersThatReferencedOldFilter, cancellationToken)
                                         .ConfigureAwait(false);
            _filtersChanged = true;
        }

        /// <summary>
        /// Performs the save functionality of the <see cref="ISmartFiltersController"/> for single filter saving.
        /// </summary>
        /// <param name="filterToSave">Filter to save.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Task object used for the asynchronous call.</returns>
        public async Task SaveFilterAsync(SmartFilterGroup filterToSave, CancellationToken cancellationToken)
        {
            await _smartFiltersController.SaveFilterAsync(filterToSave, cancellationToken).ConfigureAwait(false);
            _filtersChanged = true;
        }

        /// <summary>
        /// Add an empty filter if the passed filter collection is empty, and it is a new filter.
        /// </summary>
        /// <param name="filters">The <see cref="SmartFilterRule"/> collection to check.</param>
        /// <returns>True if an empty filter should be added, otherwise false.</returns>
        public bool ShouldAddEmptyFilterByDefault(IEnumerable<SmartFilterRule> filters)
        {
            // A copy made from a default filter keeps its rules, so no empty rule row is added for
            // it even when it is new.
            return filters.IsEmpty() && (_mode == FilterBuilderMode.New)
                                     && (_originalFilter == null || _originalFilter.FilterCategory != FilterCategory.Default);
        }
    }
}
