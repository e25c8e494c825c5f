/*
 * Keeps an in-memory list of smart filter groups for one set of group types and mirrors each
 * change to a shared repository. LoadFiltersAsync rebuilds the list from the built-in defaults
 * plus the stored filters whose group types fit this controller. Save, overwrite and delete each
 * open a repository for that call, write to it first and only then patch the list, so an exception
 * from the repository leaves the list as it was. Name lookups ignore case under the current
 * culture.
 */
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using SYVIRIO.Controllers.Properties;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.SmartFilter {
    public sealed class SmartFiltersController : ISmartFiltersController {
        /// <summary>
        /// Built once in the constructor and re-added on every load, so the same default instances
        /// reappear after each reload.
        /// </summary>
        private readonly IReadOnlyList<SmartFilterGroup> _defaultSmartFilters;

        /// <summary>
        /// Stays empty until LoadFiltersAsync runs.
        /// </summary>
        private readonly List<SmartFilterGroup> _allSmartFilters = new List<SmartFilterGroup>(16);

        private readonly GroupTypes _groupTypes;

        public SmartFiltersController(GroupTypes groupTypes) {
            _groupTypes = groupTypes;
            _defaultSmartFilters = SmartFilterDefaultGroupFactory.CreateDefaultFilters(groupTypes);
        }

        public GroupTypes GroupTypes => _groupTypes;

        public async Task SaveFilterAsync(SmartFilterGroup filter, CancellationToken cancellationToken) {
            Argument.NotNull(filter, nameof(filter));

            using (SharedSmartFiltersRepository repository = new SharedSmartFiltersRepository()) {
                SmartFilterGroupAccessor item = new SmartFilterGroupAccessor(filter);
                await repository.SaveSmartFilterAsync(item, cancellationToken).ConfigureAwait(false);
            }

            // The lookup ignores case and usage, so saving "Recent" replaces the first cached
            // entry named "recent", whatever its usage.
            SmartFilterGroup existingFilter = FindFilterByName(filter.Name);
            if (existingFilter != null) {
                _allSmartFilters.Remove(existingFilter);
            }

            _allSmartFilters.Add(filter);
            Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, "Saved filter '{0}'", filter.Name));
        }

        public async Task OverwriteFilterAsync(SmartFilterGroup filterToSave,
                                               SmartFilterGroup filterToRemove,
                                               IReadOnlyList<SmartFilterGroup> filtersThatReferencedOldFilter,
                                               CancellationToken cancellationToken) {
            Argument.NotNull(filterToSave, nameof(filterToSave));
            Argument.NotNull(filterToRemove, nameof(filterToRemove));

            using (SharedSmartFiltersRepository repository = new SharedSmartFiltersRepository()) {
                SmartFilterGroupAccessor saveFilter = new SmartFilterGroupAccessor(filterToSave);
                SmartFilterGroupAccessor removeFilter = new SmartFilterGroupAccessor(filterToRemove);
                List<SmartFilterGroupAccessor> compositeFilters =
                    filtersThatReferencedOldFilter.Select(compositeFilter => new SmartFilterGroupAccessor(compositeFilter)).ToList();
                // This check ignores case ordinally, while the lookups use the current culture.
                // Renaming "Old" to "New" takes the first branch, but "old" to "OLD" counts as the
                // same name.
                if (!string.Equals(filterToRemove.Name, filterToSave.Name, System.StringComparison.OrdinalIgnoreCase)) {
                    await repository.OverwriteFilterAsync(saveFilter,
                                                          removeFilter,
                                                          compositeFilters,
                                                          cancellationToken)
                                    .ConfigureAwait(false);
                }
                else {
                    await repository.OverwriteFilterNoNameChange(saveFilter,
                                                                 removeFilter,
                                                                 compositeFilters,
                                                                 cancellationToken).ConfigureAwait(false);
                }
            }

            // The old instance goes first, then whatever entry already carries the new name. If
            // FindFilterByName finds nothing, it returns null and that Remove takes nothing out.
            _allSmartFilters.Remove(filterToRemove);
            _allSmartFilters.Remove(FindFilterByName(filterToSave.Name));
            _allSmartFilters.Add(filterToSave);
            Logging.WriteLog(
                             string.Format(CultureInfo.CurrentCulture,
                                           "Overwrote filter '{0}' with filter '{1}",
                                           filterToRemove.Name,
                                           filterToSave.Name));
        }

        public async Task DeleteFilterAsync(SmartFilterGroup filter, CancellationToken cancellationToken) {
            Argument.NotNull(filter, nameof(filter));
            // A failed check ends the method without an exception, and the reason is only written
            // to the log.
            if (!await CanFilterBeDeletedAsync(filter, false, cancellationToken).ConfigureAwait(false)) {
                return;
            }

            using (SharedSmartFiltersRepository repository = new SharedSmartFiltersRepository()) {
                await repository.DeleteByNameAsync(filter.Name, cancellationToken).ConfigureAwait(false);
            }

            // Removes the instance passed in, matched by the list's equality and not by name.
            _allSmartFilters.Remove(filter);

            Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, "Deleted filter '{0}'", filter.Name));
        }

        public SmartFilterGroup FindFilterByNameAndUsage(string name, FilterUsage usage) {
            Argument.NotNullOrEmpty(name, nameof(name));
            // The first entry matching both name and usage wins. After a load the defaults come
            // first, so a default beats a stored filter with the same name and usage.
            return _allSmartFilters.FirstOrDefault(filter => string.Equals(filter.Name, name, System.StringComparison.CurrentCultureIgnoreCase) &&
                                                             filter.Usage == usage);
        }

        public SmartFilterGroup FindFilterByName(string name) {
            // There is no argument check here. A null name matches only an entry whose name is
            // also null.
            return _allSmartFilters
                .FirstOrDefault(filter => string.Equals(filter.Name, name, System.StringComparison.CurrentCultureIgnoreCase));
        }

        public async Task LoadFiltersAsync(CancellationToken cancellationToken) {
            // Clearing and then adding the defaults before the stored filters fixes the list order
            // the lookups depend on.
            _allSmartFilters.Clear();

            _allSmartFilters.AddRange(_defaultSmartFilters);

            List<SmartFilterGroup> storedFilters = new List<SmartFilterGroup>();
            using (SharedSmartFiltersRepository repository = new SharedSmartFiltersRepository()) {
                foreach (SmartFilterGroupAccessor accessor in await repository.LoadSmartFiltersAsync(cancellationToken)
                                                                              .ConfigureAwait(false)) {
                    SmartFilterGroup smartFilterGroup =
                        accessor.SmartFilterGroupSerialized.Deserialize<SmartFilterGroup>();

                    // Keeps a stored filter only when every one of its flags is set here. A
                    // controller for A|B keeps an A filter but skips an A|C one. A filter with no
                    // flags always passes.
                    if (!_groupTypes.HasFlag(smartFilterGroup.FilterGroupTypes)) {
                        continue;
                    }

                    // The saved timestamp comes from the repository record, not from the
                    // serialized filter.
                    smartFilterGroup.LastModifiedDate = accessor.LastModifiedAt;
                    storedFilters.Add(smartFilterGroup);
                }
            }

            Logging.WriteLog(string.Format(CultureInfo.CurrentCulture,
                                           "Loaded {0} {1} filters",
                                           storedFilters.Count,
                                           _groupTypes));

            // Stored filters are appended after the defaults and only after the count has been
            // logged.
            _allSmartFilters.AddRange(storedFilters);
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers' edits change the cache directly.
        /// </summary>
        public IList<SmartFilterGroup> SmartFilters => _allSmartFilters;

        private async Task<bool> CanFilterBeDeletedAsync(SmartFilterGroup filter,
                                                         bool allowDeleteFilterUsedInComposite,
                                                         CancellationToken cancellationToken) {
            // The checks run in this order, and the first failure logs its reason and returns
            // false.
            if (filter.FilterCategory == FilterCategory.Default) {
                Logging.WriteLog(Resources.CantDeleteDefaultFilters);
                return false;
            }

            if (await filter.FilterIsScheduledAsync(cancellationToken).ConfigureAwait(false)) {
                Logging.WriteLog(Resources.CantDeleteScheduledFilter);
                return false;
            }

            // DeleteFilterAsync passes false, so for it this check always runs. A filter
            // referenced by any cached composite is refused. The list is copied into an array
            // before the call.
            if (!allowDeleteFilterUsedInComposite && filter.NestedFilterUses(_allSmartFilters.ToArray()) > 0) {
                Logging.WriteLog(Resources.CantDeleteFilterUsedByComposites);
                return false;
            }

            // Refuses a filter whose name, ignoring case ordinally, is absent from the cache, for
            // example one deleted before or never loaded.
            if (!_allSmartFilters.Any(existingFilter => string.Equals(existingFilter.Name,
                                                                      filter.Name,
                                                                      System.StringComparison.OrdinalIgnoreCase))) {
                Logging.WriteLog(Resources.CannotDeleteFilterNotInList);
                return false;
            }

            return true;
        }
    }
}
