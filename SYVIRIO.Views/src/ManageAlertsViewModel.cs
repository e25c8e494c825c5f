/*
 * Backs an alerts management view: it builds an AlertsController from the given connection,
 * exposes that controller's alert list and three async commands, and writes list edits back as
 * ListChanged fires. Loading runs the migration dialogs first and populates only when the database
 * is not flagged invalid. Dismissing repopulates through the same guarded populate call, and
 * refreshing calls it directly. The shared _databaseInvalid flag is rewritten by each guarded
 * call, so a command's later steps read the latest result. Awaits resume on the captured context,
 * so property notifications and the subscriptions dialog run on the context that started the
 * command.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using DevExpress.Mvvm;
using MELRERO.Engines.Catalog;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms;
using SYVIRIO.UserControls;

namespace SYVIRIO.Views
{
    public sealed class ManageAlertsViewModel : INotifyPropertyValueChanged
    {
        private readonly AlertsController _alertsController;
        private readonly CancellationToken _cancellationToken;
        private bool _databaseVersionMismatch;
        private bool _enableView;
        /// <summary>
        /// Starts as invalid, so nothing counts as loaded until a validity check or populate call
        /// clears it.
        /// </summary>
        private bool _databaseInvalid = true;

        internal ManageAlertsViewModel([NotNull] ISccmConnection sccmConnection, [NotNull] Action bindRefreshCommand,
            CancellationToken cancellationToken)
        {
            _alertsController = new AlertsController(sccmConnection);
            _cancellationToken = cancellationToken;
            DismissClickCommandAsync =
                new AsyncCommand<AlertId>(DismissExecuteAsync, DismissCanExecute);
            ManageSubscriptionsClickCommandAsync =
                new AsyncCommand<AlertId>(ManageSubscriptionsExecuteAsync);
            LoadAlertsCommandAsync = new AsyncCommand(LoadAlertsExecuteAsync);
            BindRefreshButton = bindRefreshCommand;

            // Subscribing here means edits and removals in the bound list are persisted by
            // AlertsListChangedAsync without an explicit save command.
            Alerts.ListChanged += AlertsListChangedAsync;
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.UserInterface,
                "manageAlerts.Open"));
        }

        public BindingList<Alert> Alerts => _alertsController.Alerts;

        public AsyncCommand<AlertId> DismissClickCommandAsync { get; }

        public bool EnableView
        {
            get => _enableView;
            set => ChangePropertyWithNotification(ref _enableView, value);
        }

        public AsyncCommand LoadAlertsCommandAsync { get; }

        public AsyncCommand<AlertId> ManageSubscriptionsClickCommandAsync { get; }

        [NotNull]
        internal Action BindRefreshButton { get; }

        /// <summary>
        /// async void because an event handler cannot return a task; each save is wrapped in
        /// ExceptionHandler.TryExecuteAsync. Added, reset and moved changes are ignored.
        /// </summary>
        private async void AlertsListChangedAsync(object sender, [NotNull] ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged:
                {
                    // A change to one specific Alert property saves only that alert, while a
                    // change to the other named property on an AlertSubscription saves the whole
                    // list.
                    if (e.PropertyDescriptor?.Name == bgp.bhn(67927) && sender is Alert alert)
                    {
                        await ExceptionHandler.TryExecuteAsync(() => AlertsController.SaveAsync(alert, _cancellationToken))
                            .ConfigureAwait(true);
                    }
                    else if (e.PropertyDescriptor?.Name == ci.bgf(67940) && sender is AlertSubscription)
                    {
                        await ExceptionHandler.TryExecuteAsync(SaveAllAlertsAsync).ConfigureAwait(true);
                    }
                    break;
                }
                case ListChangedType.ItemDeleted:
                {
                    // A removed item is no longer there to save on its own, so the full list is
                    // written.
                    await ExceptionHandler.TryExecuteAsync(SaveAllAlertsAsync).ConfigureAwait(true);
                    break;
                }
            }
        }

        private async Task CheckDatabaseValidityAsync()
        {
            bool reloadAlerts;
            try
            {
                (_databaseInvalid, _databaseVersionMismatch, reloadAlerts) =
                    await DataMigrationPresenter.PresentMigrationDialogsAsync(_cancellationToken)
                        .ConfigureAwait(true);
            }
            catch (OperationCanceledException ex)
            {
                Logging.WriteLog(ex);
                _databaseInvalid = true;
                reloadAlerts = true;
            }

            // The view is enabled only when no reload was requested; for example, a cancelled
            // check gives reloadAlerts true and so EnableView false.
            EnableView = !reloadAlerts;
        }

        /// <summary>
        /// Returns null when the guarded lookup fails or finds nothing, and records its
        /// database-invalid result in the shared flag.
        /// </summary>
        private async Task<Alert> TryGetAlertByIdAsync(AlertId alertId)
        {
            var (databaseInvalid, alert) =
                await ExceptionHandler.TryExecuteAsync(() => _alertsController.GetAlertByIdAsync(alertId, _cancellationToken))
                    .ConfigureAwait(true);

            _databaseInvalid = databaseInvalid;

            return alert;
        }

        /// <summary>
        /// Returns true when population succeeded, meaning the guarded call did not report an
        /// invalid database.
        /// </summary>
        private async Task<bool> TryPopulateAsync()
        {
            var databaseInvalid =
                await ExceptionHandler.TryExecuteAsync(PopulateAlertsAsync)
                    .ConfigureAwait(true);
            _databaseInvalid = databaseInvalid;

            return !databaseInvalid;
        }

        public Task RefreshExecuteAsync() => TryPopulateAsync();

        /// <summary>
        /// An undefined or None id leaves the command enabled; for a real id, dismissing is allowed
        /// only if that alert is in the list and still active, so an inactive alert gives false.
        /// </summary>
        public bool DismissCanExecute(AlertId id)
        {
            if (!Enum.IsDefined(typeof(AlertId), id) || id == AlertId.None)
            {
                return true;
            }

            var alert = Alerts.FirstOrDefault(a => a.Id == id);
            return alert != null && alert.IsActive;
        }

        public async Task DismissExecuteAsync(AlertId id)
        {
            var databaseInvalid =
                await ExceptionHandler.TryExecuteAsync(() => _alertsController.CancelAlertAsync(id, _cancellationToken))
                    .ConfigureAwait(true);
            _databaseInvalid = databaseInvalid;
            // Repopulates only after a successful cancel, so the list reflects the dismissed
            // alert's new state.
            if (!databaseInvalid)
            {
                await TryPopulateAsync().ConfigureAwait(true);
            }
        }

        public async Task LoadAlertsExecuteAsync()
        {
            // Must run before populating because it sets _databaseInvalid, which gates the load.
            await CheckDatabaseValidityAsync().ConfigureAwait(true);

            if (!_databaseInvalid)
            {
                await TryPopulateAsync().ConfigureAwait(true);
            }
        }

        public async Task ManageSubscriptionsExecuteAsync(AlertId alertId)
        {
            // Undefined or None ids open nothing.
            if (!Enum.IsDefined(typeof(AlertId), alertId) || alertId == AlertId.None)
            {
                return;
            }

            var alert = await TryGetAlertByIdAsync(alertId).ConfigureAwait(true);
            if (alert == null)
            {
                return;
            }
            // The modal window is disposed once ShowDialog returns.
            using (var subscriptions = new AlertSubscriptionsWindow(alert))
            {
                subscriptions.ShowDialog();
            }
        }

        private Task PopulateAlertsAsync() => _alertsController.PopulateAsync(_cancellationToken);

        private Task SaveAllAlertsAsync() => _alertsController.SaveAllAsync(_cancellationToken);
    }
}
