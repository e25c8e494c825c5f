using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.Views.Properties;

namespace SYVIRIO.Views
{
    /// <summary>
    /// The members of the smart-filter bar that its XAML and its delete command call: the first load of the filters
    /// for the host view's kind, the check for scheduled tasks that use a filter, and the delete itself.
    /// </summary>
    internal sealed partial class SmartFilterControl
    {
        private async void OnLoadedAsync(object sender, RoutedEventArgs e)
        {
            if (_previouslyLoaded)
            {
                return;
            }

            _previouslyLoaded = true;
            // A main view filters catalog packages, any other host the published updates.
            _smartFilterGroupTypes = MainViewControl != null ? GroupTypes.AllPackage : GroupTypes.AllWsus;
            await LoadSmartFiltersAsync(CancellationToken.None).ConfigureAwait(true);
            UpdateTrialButton();
            StartSmartFilterChangedEvents();
        }

        private static async Task<bool> FilterIsScheduledFilterAsync(SmartFilterGroup filter, CancellationToken cancellationToken)
        {
            if (!await filter.FilterIsScheduledAsync(cancellationToken).ConfigureAwait(true))
            {
                return false;
            }

            TaskDialog.ShowOkError(string.Format(Properties.Resources.FilterScheduledCannotBeDeleted_1, filter.Name));
            return true;
        }

        private async Task DeleteSmartFilterAsync(SmartFilterGroup filter, CancellationToken cancellationToken)
        {
            await SmartFiltersController.DeleteFilterAsync(filter, cancellationToken).ConfigureAwait(true);
            LoadSmartFiltersCombo(null);
        }
    }
}
