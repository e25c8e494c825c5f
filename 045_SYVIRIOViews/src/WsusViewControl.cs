using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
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

        internal WsusViewControl(WsusViewController controller)
        {
            Controller = controller;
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
            Content = outer;
            Loaded += (sender, e) => _grid.RestoreGridControlSettings();
            Unloaded += (sender, e) => _grid.SaveGridControlSettings();
        }

        internal WsusViewController Controller { get; }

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

        private async Task RefreshAsync(int notificationId)
        {
            if (await WsusPresenter.RefreshPublishedUpdatesAsync(this, notificationId).ConfigureAwait(true))
            {
                OnSmartFilterChanged();
            }
        }
    }
}
