using System;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Messaging;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.EnterpriseManagement.UI.WpfViews;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Views
{
    /// <summary>
    /// The controller of the published updates' view (<see cref="WsusView"/>'s TypeOfViewController). The console makes
    /// it with the view's page and its connection to the site server (and the licence's expiry is told once a session).
    /// When the console shows the page, the controller fills it with the update list (<see cref="WsusViewControl"/>); a
    /// change of settings drops the kept settings and refreshes the list.
    /// </summary>
    public sealed class WsusViewController : IListener<SettingsChangedMessage>
    {
        private static WsusViewController _current;
        private readonly Overview _overview;
        private Action _reapplyFilter;
        private Action<int> _refresh;

        public WsusViewController(Overview overview, ConnectionManagerBase connectionManager)
        {
            Argument.NotNull(overview, nameof(overview));
            Argument.NotNull(connectionManager, nameof(connectionManager));

            _overview = overview;
            SccmConnection = new SccmConnectionFactory().GetSccmConnection();
            SccmConnection.SetSiteAndServer(connectionManager);
            LicenseExtensions.CheckForExpiringLicense();
            _overview.Loaded += OnOverviewLoaded;
            StateEventAggregator.InitDefault();
            StateEventAggregator.Subscribe(this);
            _current = this;
        }

        /// <summary>The console's site server.</summary>
        public ISccmConnection SccmConnection { get; }

        /// <summary>
        /// Runs the view's smart filter again over the published updates, as when their statuses changed.
        /// </summary>
        internal static void ReapplyFilter() => _current?._reapplyFilter?.Invoke();

        /// <summary>
        /// Opens the update editor on a published update and schedules the publication of its revision (the one-time
        /// publication dialog); the list is filtered again once it is scheduled.
        /// </summary>
        internal async Task ReviseAsync(WsusUpdate update)
        {
            if (await WsusPresenter.EditAndPublishUpdateAsync(update, SccmConnection, CancellationToken.None).ConfigureAwait(true))
            {
                _reapplyFilter?.Invoke();
            }
        }

        public void Receive(SettingsChangedMessage receivedEvent)
        {
            Argument.NotNull(receivedEvent, nameof(receivedEvent));

            SettingsCache.Clear();
            _refresh?.Invoke(receivedEvent.NotificationId);
        }

        public void StopListening() => StateEventAggregator.Unsubscribe(this);

        public void Dispose() => StopListening();

        private void OnOverviewLoaded(object sender, EventArgs e)
        {
            var control = new WsusViewControl(this);
            _overview.Content = control;
            _reapplyFilter = control.OnSmartFilterChanged;
            _refresh = control.Refresh;
            control.Refresh(0);
        }
    }
}
