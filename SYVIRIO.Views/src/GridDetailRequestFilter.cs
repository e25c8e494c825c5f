using System;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Xpf.Grid;

namespace SYVIRIO.Views
{
    /// <summary> 
    ///  In DevExpress, CurrentItem and SelectedItem reflect the same item (management grid)
    /// </summary>
    /// <remarks>
    /// We only need to update the DetailsView no more than once per SelectedItem change,
    ///  however, we can get multiple NotifyPropertyChanged events (CurrentItem & SelectedItem)
    ///  - we MUST use SelectedItem for our data so 
    ///     we must eliminate dupes BEFORE updating the DetailsView;
    ///  - that's even easier when xaml guarantees the order notifications arrive in:
    ///     CurrentItem is notified before SelectedItem.
    /// </remarks>
    internal sealed class GridDetailRequestFilter<TElement> : IDisposable where TElement : class
    {
        private TElement _previousSelection;
        
        private SemaphoreSlim _detailsLock = new SemaphoreSlim(1, 1);
        
        public void Dispose()
        {
            _detailsLock?.Dispose();
            _detailsLock = null;
        }

        internal void Reset()
        {
            _previousSelection = default;
        }

        internal async Task ToggleDetailsAsync(STXpfGrid grid, DetailsTitleControl details,
            Func<TElement, Task> displayDetailsAsync, Action clearDetailsPanel)
        {
            // Zero or several selected items clear and hide the details and forget the last item,
            // so selecting the same single item again reloads it.
            if (grid.SelectedItems.Count != 1)
            {
                _previousSelection = default;
                clearDetailsPanel();
                details.ShowDetailsPanel(false);
                return;
            }
            
            var item = grid.SelectedItem as TElement;
            // The duplicate change notifications for one selection stop here without waiting for
            // the lock.
            if (item == _previousSelection)
                return;

            try {
                // The wait and the release are both inside the try, so a disposed or null lock
                // fails in the wait and then again in the release.
                await _detailsLock.WaitAsync().ConfigureAwait(true);

                // Even with a lock, the SelectedItem can change again after the lock has been acquired.
                //  Thus, make sure we haven't been superseded before we ACTUALLY retrieve the details.
                var currentItem = grid.SelectedItem as TElement;
                if (!ReferenceEquals(item, currentItem))
                    return;

                // The item is recorded before it is displayed, so a repeat notification during a
                // slow load is dropped instead of loading it a second time.
                _previousSelection = item;
                await displayDetailsAsync(item).ConfigureAwait(true);
            }
            finally
            {
                _detailsLock.Release();
            }
        }
    }
}
