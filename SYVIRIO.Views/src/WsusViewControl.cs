using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.Views
{
    /// <summary>
    /// The published updates' view as its controller puts it in the console's page: the smart-filter bar over the
    /// list of updates on the update server, and the details of the update selected.
    /// </summary>
    internal sealed class WsusViewControl : UserControl
    {
        private readonly SmartFilterControl _smartFilter = new SmartFilterControl();
        private readonly STXpfGrid _grid = new STXpfGrid { Name = "gridWsusUpdates" };
        private readonly WSusViewDetailsControl _details = new WSusViewDetailsControl();
        private readonly GridDetailRequestFilter<WsusUpdate> _detailRequests = new GridDetailRequestFilter<WsusUpdate>();
        private readonly WsusViewController _controller;

        internal WsusViewControl(WsusViewController controller)
        {
            _controller = controller;
            // The grid's settings files are chosen by the text of its DataContext (see DevExpressGridExtensions).
            DataContext = this;
            _smartFilter.WsusViewControl = this;
            _smartFilter.CurrentGridControl = _grid;

            var outer = new Grid();
            outer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            outer.RowDefinitions.Add(new RowDefinition());
            outer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(_grid, 1);
            Grid.SetRow(_details, 2);
            outer.Children.Add(_smartFilter);
            outer.Children.Add(_grid);
            outer.Children.Add(_details);
            _details.MainOuterGrid = outer;
            // The details pane's title bar folds the pane's row of this grid.
            _details.XDetailTitle.DetailRow = 2;
            _details.XDetailTitle.DetailsScrollViewer = _details.XDetailsViewerScrollViewer;
            _details.XDetailTitle.ConfigureNewGrid(outer);
            Content = outer;
            _grid.SelectedItemChanged += OnSelectedUpdateChangedAsync;
            var revise = new MenuItem { Header = "Revise" };
            revise.Click += OnReviseAsync;
            var gatherDebugData = new MenuItem { Header = "Gather Debug Data" };
            gatherDebugData.Click += OnGatherDebugData;
            _grid.ContextMenu = new ContextMenu { Items = { revise, gatherDebugData } };
            Loaded += (sender, e) => _grid.RestoreGridControlSettings();
            Unloaded += (sender, e) => _grid.SaveGridControlSettings();
        }

        /// <summary>
        /// Shows the published updates that the chosen smart filter lets through; called on any thread.
        /// </summary>
        internal void OnSmartFilterChanged()
        {
            Dispatcher.InvokeAsync(() =>
            {
                _grid.ItemsSource = _smartFilter.PerformSmartFilterQuery(GroupTypes.WsusComposite, WsusPresenter.WsusUpdates);
                _details.Clear();
            });
        }

        /// <summary>
        /// Reads the published updates from the update server again, then filters them (a notification id of 0 always
        /// reads them; a settings change's id reads them once).
        /// </summary>
        internal void Refresh(int notificationId) => Dispatcher.InvokeAsync(() => RefreshAsync(notificationId));

        /// <summary>
        /// Shows the details of the one update selected; no update or several clear the pane.
        /// </summary>
        private async void OnSelectedUpdateChangedAsync(object sender, EventArgs e)
        {
            await _detailRequests.ToggleDetailsAsync(_grid, _details.XDetailTitle, _details.ShowItemAsync, _details.Clear).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the update editor on the selected update and schedules the publication of its revision.
        /// </summary>
        private async void OnReviseAsync(object sender, RoutedEventArgs e)
        {
            if (_grid.SelectedItem is WsusUpdate update)
            {
                await _controller.ReviseAsync(update).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Gathers the selected update's published files, its SDP and its details into the debug files folder; the
        /// progress goes to the log.
        /// </summary>
        private void OnGatherDebugData(object sender, RoutedEventArgs e)
        {
            if (_grid.SelectedItem is WsusUpdate update)
            {
                var details = _details.DetailGridItems.ToArray();
                Task.Run(() => DebugHelper.GatherPublishedData(update, details, Logging.WriteLog, WsusConnectionFactory.WsusServerName));
            }
        }

        private async Task RefreshAsync(int notificationId)
        {
            if (await WsusPresenter.RefreshPublishedUpdatesAsync(this, notificationId).ConfigureAwait(true))
            {
                OnSmartFilterChanged();
            }
        }
    }
}
