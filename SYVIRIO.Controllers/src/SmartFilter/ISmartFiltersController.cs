/*
 * Declares the contract for a filter store: SmartFilters exposes the SmartFilterGroup list,
 * lookups go by name or by name and FilterUsage, and load, delete, save and overwrite run
 * asynchronously with a cancellation token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.SmartFilter
{
    public interface ISmartFiltersController
    {
        IList<SmartFilterGroup> SmartFilters { get; }
        Task DeleteFilterAsync(SmartFilterGroup filter, System.Threading.CancellationToken cancellationToken);
        SmartFilterGroup FindFilterByName(string name);
        SmartFilterGroup FindFilterByNameAndUsage(string name, FilterUsage usage);
        Task LoadFiltersAsync(System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// Takes both the group to save and the group to remove, plus the groups that referenced
        /// the old filter.
        /// </summary>
        Task OverwriteFilterAsync(SmartFilterGroup filterToSave, SmartFilterGroup filterToRemove, 
            IReadOnlyList<SmartFilterGroup> filtersThatReferencedOldFilter, System.Threading.CancellationToken cancellationToken);
        Task SaveFilterAsync(SmartFilterGroup filter, System.Threading.CancellationToken cancellationToken);
    }
}
