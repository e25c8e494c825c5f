/*
 * Answers three questions about a SmartFilterGroup: whether an enabled, publishing scheduled task
 * refers to it, whether it is a composite group, and how many composite groups nest it through
 * their rules. Only the scheduled check loads anything, fetching tasks asynchronously through
 * ScheduledTaskController. The other two work only on the group and the array passed in.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.SmartFilter
{
    public static class SmartFilterGroupExtensions
    {
        public static Task<bool> FilterIsScheduledAsync(this SmartFilterGroup filter, CancellationToken cancellationToken)
        {
            Argument.NotNull(filter, nameof(filter));

            // An unnamed filter cannot match a task's filter name, so tasks are not loaded at all.
            if (string.IsNullOrEmpty(filter.Name))
            {
                return Task.FromResult(false);
            }

            return FilterIsUsedByCurrentTasksAsync(filter, cancellationToken);
        }

        public static bool IsCompositeFilter(this SmartFilterGroup filter)
        {
            Argument.NotNull(filter, nameof(filter));
            // These are exact comparisons, so a value combining a composite with other flags is
            // not treated as composite.
            return filter.FilterGroupTypes == GroupTypes.PackageComposite
                   || filter.FilterGroupTypes == GroupTypes.WsusComposite
                   || filter.FilterGroupTypes == GroupTypes.AllComposite;
        }

        public static int NestedFilterUses(this SmartFilterGroup filter, SmartFilterGroup[] filters)
        {
            Argument.NotNull(filter, nameof(filter));
            Argument.NotNull(filters, nameof(filters));

            // Only Package maps to PackageComposite; every other type, including WsusPublication
            // and the composite types themselves, is checked against WsusComposite.
            var compositeGroupType = filter.FilterGroupTypes == GroupTypes.Package 
                ? GroupTypes.PackageComposite 
                : GroupTypes.WsusComposite;

            // Each composite counts once, however many of its rules nest the filter; for example,
            // three WsusComposite groups with two naming this filter give 2. Names are compared
            // case-sensitively here.
            var filterUses = filters.Where(prev => prev.FilterGroupTypes == compositeGroupType)
                                    .Count(composite => composite.Rules.Any(rule => rule.NestedFilterName == filter.Name));

            return filterUses;
        }

        private static async Task<bool> FilterIsUsedByCurrentTasksAsync(SmartFilterGroup filter, CancellationToken cancellationToken)
        {
            Argument.NotNull(filter, nameof(filter));

            var tasks = await ScheduledTaskController.LoadTasksAsync(cancellationToken).ConfigureAwait(false);
            // A task counts only if it is both enabled and publishing. The name match ignores case
            // under the current culture, unlike the case-sensitive match in NestedFilterUses.
            var isUsedByCurrentTask = tasks.Any(task => task.Enabled
                                                        && task.Publish
                                                        && string.Equals(task.Filter, filter.Name,
                                                            System.StringComparison.CurrentCultureIgnoreCase));
            return isUsedByCurrentTask;
        }
    }
}
