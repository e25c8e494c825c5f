/*
 * Keeps the in-memory list of alerts and their events, fills it from the database, and raises
 * alerts that email their subscribers. The two BindingLists are shared state: PopulateAsync
 * replaces them from LoadAsync, and if the database has no alerts it seeds the four defaults
 * through Create instead. GetAlertByIdAsync searches the list and loads it only while it is empty,
 * so the first lookup triggers the database read. The trigger methods record an event. Only for an
 * enabled alert that is not already active do they then build its text, mark it active, send mail
 * and save every alert through SaveAllAsync.
 */
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using SYVIRIO.Controllers.Emails;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Wmi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Mail;
using SYVIRIO.Controllers.AutomationScheduler;

namespace SYVIRIO.Controllers.Alerts
{
    public sealed class AlertsController
    {
        /// <summary>
        /// A BindingList raises ListChanged on each add and clear, so anything bound to Alerts sees
        /// PopulateAsync and Create refill it.
        /// </summary>
        private readonly BindingList<Alert> _alerts = new BindingList<Alert>();
        /// <summary>
        /// Flat list of every event of every loaded alert, rebuilt only by PopulateAsync. Create
        /// leaves it as it was, and nothing in this class adds the events that the trigger methods
        /// record later.
        /// </summary>
        private readonly BindingList<AlertEvent> _events = new BindingList<AlertEvent>();
        /// <summary>
        /// Used only in NotifySubscribers, to open SccmCommands so EmailHandler can find the mail
        /// client and sender.
        /// </summary>
        private readonly ISccmConnection _sccmConnection;

        public AlertsController(ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            _sccmConnection = sccmConnection;
        }

        /// <summary>
        /// The folder in which an older version kept the alerts as files.
        /// </summary>
        public static string AlertsConfigFolder => System.IO.Path.Combine(PropertiesController.ApplicationDataPath, "Alerts");

        public BindingList<Alert> Alerts { get { return _alerts; } }
        public BindingList<AlertEvent> Events { get { return _events; } }

        /// <summary>
        /// Cancels the specified alert entry asynchronously.
        /// </summary>
        /// <param name="id">Unique identifier of an alert entry.</param>
        /// <param name="cancellationToken">A token that can be used to cancel this task.</param>
        public async Task CancelAlertAsync(AlertId id, CancellationToken cancellationToken)
        {
            // An empty list makes the lookup load from the database first; an unknown id does
            // nothing. Only an enabled, active alert is switched off, and the change stays in
            // memory because nothing is saved here.
            Alert alert = await GetAlertByIdAsync(id, cancellationToken).ConfigureAwait(true);
            if (alert != null && alert.IsEnabled && alert.IsActive)
            {
                alert.IsActive = false;
            }
        }

        /// <summary>
        /// Replaces the whole list with the four AlertFactory defaults, built only from id and
        /// severity. Nothing is written to the database.
        /// </summary>
        public void Create()
        {
            _alerts.Clear();
            _alerts.Add(AlertFactory.CreateCatalogUpdateFailureAlert());
            _alerts.Add(AlertFactory.CreateUpdatesPublishedAlert());
            _alerts.Add(AlertFactory.CreatePublicationFailureAlert());
            _alerts.Add(AlertFactory.CreatePublicationFailureNoAutoDownloadAlert());
        }

        /// <summary>
        /// A non-empty list is searched as it stands, with no reload, so rows changed in the
        /// database after the first load are not seen. An empty list triggers PopulateAsync, which
        /// loads or seeds defaults, and then the search runs. Returns null when no alert has the
        /// id.
        /// </summary>
        public async Task<Alert> GetAlertByIdAsync(AlertId id, CancellationToken cancellationToken)
        {
            if (_alerts != null && _alerts.Count > 0)
            {
                return _alerts.FirstOrDefault(a => a.Id == id);
            }

            await PopulateAsync(cancellationToken).ConfigureAwait(true);
            return _alerts.FirstOrDefault(a => a.Id == id);
        }

        public async Task PopulateAsync(CancellationToken cancellationToken)
        {
            // Only a non-empty load replaces both lists: each alert is added in LoadAsync's order,
            // and its events follow into Events. An empty result falls back to Create. If the
            // database holds only some alert ids, the missing ones stay absent and
            // GetAlertByIdAsync returns null for them. Load failures propagate to the caller.
            Alert[] alerts = await LoadAsync(cancellationToken).ConfigureAwait(true);
            if (alerts.Length > 0)
            {
                _alerts.Clear();
                _events.Clear();
                foreach (Alert item in alerts)
                {
                    _alerts.Add(item);
                    foreach (AlertEvent subItem in item.Events)
                    {
                        _events.Add(subItem);
                    }
                }
            }
            else
            {
                Create();
            }
        }

        /// <summary>
        /// Saves all alert entries to the database asynchronously.
        /// </summary>
        /// <param name="cancellationToken">A token that can be used to cancel this task.</param>
        public async Task SaveAllAsync(CancellationToken cancellationToken)
        {
            // Nothing is written when the list is empty. Otherwise every alert, changed or not,
            // goes to the database in one SaveAlertsAsync call.
            if (_alerts == null || _alerts.Count <= 0) return;

            // Only the state fields are copied. Subscriptions, Events, Title and Description are
            // not written through this repository.
            AlertsAccessor[] accessors = _alerts
                .Select((Alert alert) => new AlertsAccessor
                                         {
                                             Id = alert.Id,
                                             IsActive = alert.IsActive,
                                             IsEnabled = alert.IsEnabled,
                                             TriggeredAt = alert.TriggeredAt,
                                             TriggeredByMachine = alert.TriggeredByMachine,
                                             TriggeredByUser = alert.TriggeredByUser,
                                             Severity = alert.Severity,
                                         })
                .ToArray();

            // A new repository is created for each save and is disposed after the awaited write
            // completes.
            using (var alertsRepository = new SharedAlertsRepository())
            {
                await alertsRepository.SaveAlertsAsync(accessors, cancellationToken).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Saves the specified alert entry into the database asynchronously.
        /// </summary>
        /// <param name="alert">An alert entry.</param>
        /// <param name="cancellationToken">A token that can be used to cancel this task.</param>
        public static async Task SaveAsync(Alert alert, CancellationToken cancellationToken)
        {
            Argument.NotNull(alert, nameof(alert));

            // Same field mapping as SaveAllAsync, but for a single alert through SaveAlertAsync.
            // Because the method is static, it neither reads nor changes the controller's list.
            var accessor = new AlertsAccessor
                           {
                               Id = alert.Id,
                               IsActive = alert.IsActive,
                               IsEnabled = alert.IsEnabled,
                               TriggeredAt = alert.TriggeredAt,
                               TriggeredByMachine = alert.TriggeredByMachine,
                               TriggeredByUser = alert.TriggeredByUser,
                               Severity = alert.Severity
                           };

            using (var alertsRepository = new SharedAlertsRepository())
            {
                await alertsRepository.SaveAlertAsync(accessor, cancellationToken).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Triggers a new event for the specified alert asynchronously.
        /// </summary>
        /// <param name="id">Unique identifier of an alert.</param>
        /// <param name="cancellationToken">A token that can be used to cancel this task.</param>
        public Task TriggerAlertAsync(AlertId id, CancellationToken cancellationToken = default)
        {
            // Passes null details. The full overload stores an empty string with the event but
            // hands null itself to BuildAlertText.
            return TriggerAlertAsync(id, null, cancellationToken);
        }


        /// <summary>
        /// Triggers a new event for the specified alert asynchronously.
        /// </summary>
        /// <param name="id">Unique identifier of an alert.</param>
        /// <param name="details">Details associated with a specific event of an alert to be populated within the alert text.</param>
        /// <param name="cancellationToken">A token that can be used to cancel this task.</param>
        public async Task TriggerAlertAsync(AlertId id, string details, CancellationToken cancellationToken)
        {
            // Rejects None and any undeclared number such as (AlertId)9 with only a log entry.
            // Alias names share the values 1 to 4, so they pass.
            if (id == AlertId.None || !Enum.IsDefined(typeof(AlertId), id))
            {
                Logging.WriteLog(Resources.NoSuchAlertExists_1, id);
                return;
            }

            // Make sure to use the same exact timestamp
            var triggered = DateTime.UtcNow;
            // Both AddEventAsync calls below get this same id and start time; only the third
            // argument differs, null at first and the send time later.
            Guid eventId = Guid.NewGuid();
            // Declared outside the try so it can be used after the catch.
            Alert alert;

            try
            {
                // After this await the method may continue on a pool thread, so the IsActive
                // change and the mail sending below are not tied to the caller's context.
                alert = await GetAlertByIdAsync(id, cancellationToken).ConfigureAwait(false);
                if (alert == null)
                {
                    Logging.WriteLog(Resources.NoSuchAlertExists_1, id);
                    return;
                }
                // The event is recorded for every known alert, including disabled or already
                // active ones, because the enabled and active checks come only after this.
                await alert.AddEventAsync(eventId, triggered, null, details ?? string.Empty, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception error) when (error is DatabaseFrameworkException || error is DataException || error is VersionException || error is OperationCanceledException)
            {
                // Database, data, version and cancellation failures during the lookup or the
                // recording end the method after the alert's name and the exception chain are
                // logged. Any other exception type reaches the caller.
                Logging.WriteLog(Resources.ErrorTriggerAlert);
                Logging.WriteLog(id.GetNameResourceString());
                Logging.WriteExceptionAndInnerExceptions(error);
                return;
            }

            // A disabled or already active alert stops here. Repeated triggers therefore add
            // events, but mail goes out only once until CancelAlertAsync clears IsActive.
            if (!alert.IsEnabled || alert.IsActive) return;

            //Create the alert text
            alert.BuildAlertText(details);

            // The flag is set before mailing and saving. If NotifySubscribers throws, the flag
            // stays true in memory without being saved, and later triggers stop at the check
            // above.
            alert.IsActive = true;
            // Mail is sent synchronously, before anything is saved.
            NotifySubscribers(alert);

            try
            {
                // Repeats the event id and start time and adds the current UTC time as the third
                // argument. It then saves all alerts, which stores the new IsActive state.
                await alert.AddEventAsync(eventId, triggered, DateTime.UtcNow, details ?? string.Empty, cancellationToken).ConfigureAwait(false);
                await SaveAllAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception error) when (error is DatabaseFrameworkException || error is DataException || error is OperationCanceledException)
            {
                // Unlike the first catch, this one does not catch VersionException and does not
                // log the alert name. After a failure the alert stays active in memory.
                Logging.WriteLog(Resources.ErrorTriggerAlert);
                Logging.WriteExceptionAndInnerExceptions(error);
            }
        }

        /// <summary>
        /// Triggers a new event for a Publication alert.
        /// </summary>
        /// <param name="id">Unique identifier of an alert.</param>
        /// <param name="alertDescription">Description of the event, also used to build the alert text.</param>
        /// <param name="taskName">Name of the task that raised the event.</param>
        /// <param name="taskType">Type of the task that raised the event.</param>
        /// <param name="cveIds">CVE identifiers associated with the event.</param>
        /// <param name="cancellationToken">A token that can be used to cancel this task.</param>
        public async Task TriggerPublicationAlertAsync(AlertId id, string alertDescription, string taskName, TaskType taskType, string cveIds, CancellationToken cancellationToken)
        {
            // Follows the same checks and order as TriggerAlertAsync, but the description serves
            // both as the event text and as the alert text.
            if (id == AlertId.None || !Enum.IsDefined(typeof(AlertId), id))
            {
                Logging.WriteLog(Resources.NoSuchAlertExists_1, id);
                return;
            }

            // Make sure to use the same exact timestamp
            var triggered = DateTime.UtcNow;
            Guid eventId = Guid.NewGuid();
            Alert alert;

            try
            {
                alert = await GetAlertByIdAsync(id, cancellationToken).ConfigureAwait(false);
                if (alert == null)
                {
                    Logging.WriteLog(Resources.NoSuchAlertExists_1, id);
                    return;
                }
                // The task name, task type and CVE ids travel with the event. The description is
                // passed as given, with no null-to-empty change.
                await alert.AddPublicationEventAsync(eventId, triggered, null, alertDescription, taskName, taskType, cveIds, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception error) when (error is DatabaseFrameworkException || error is DataException || error is VersionException || error is OperationCanceledException)
            {
                Logging.WriteLog(Resources.ErrorTriggerAlert);
                Logging.WriteLog(id.GetNameResourceString());
                Logging.WriteExceptionAndInnerExceptions(error);
                return;
            }

            // Same gate as TriggerAlertAsync: only an enabled alert that is not active goes on to
            // mail and save.
            if (!alert.IsEnabled || alert.IsActive) return;

            //Create the alert text
            alert.BuildAlertText(alertDescription);

            alert.IsActive = true;
            NotifySubscribers(alert);

            try
            {
                // Same id and start time as the first call, now with the send time, followed by a
                // save of all alerts.
                await alert.AddPublicationEventAsync(eventId, triggered, DateTime.UtcNow, alertDescription, taskName, taskType, cveIds, cancellationToken).ConfigureAwait(false);
                await SaveAllAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception error) when (error is DatabaseFrameworkException || error is DataException || error is OperationCanceledException)
            {
                Logging.WriteLog(Resources.ErrorTriggerAlert);
                Logging.WriteExceptionAndInnerExceptions(error);
            }
        }

        /// <summary>
        /// Opens the three repositories together and reads every alert, subscription and event row
        /// with three awaits, then joins them in memory by alert id. Each alert gets only the rows
        /// whose Id equals its own, so a row whose id matches no alert is dropped. With N alerts,
        /// both row lists are scanned N times.
        /// </summary>
        private static async Task<Alert[]> LoadAsync(CancellationToken cancellationToken)
        {
            using (var alertsRepository = new SharedAlertsRepository())
            using (var eventsRepository = new AlertEventsRepository())
            using (var subscriptionsRepository = new AlertSubscriptionsRepository())
            {
                IReadOnlyList<AlertsAccessor> alertAccessors = await alertsRepository.LoadAlertsAsync(cancellationToken).ConfigureAwait(false);
                IReadOnlyList<AlertSubscriptionAccessor> subscriptionsAccessors = await subscriptionsRepository.LoadAlertSubscriptionsAsync(cancellationToken).ConfigureAwait(false);
                IReadOnlyList<AlertEventAccessor> eventsAccessors = await eventsRepository.LoadAlertEventsAsync(cancellationToken).ConfigureAwait(false);

                // Each event takes its severity from its parent alert row. Title and Description
                // come from resource strings for the id, not from the database. Two rows with the
                // same id become two alerts, and lookups by id find the first. The result is
                // sorted in ascending id order.
                return alertAccessors.Select((AlertsAccessor accessor) => new Alert
                                                                          {
                                                                              Id = accessor.Id,

                                                                              Subscriptions = subscriptionsAccessors.
                                                                                                                     Where((AlertSubscriptionAccessor item) => item.Id == accessor.Id).
                                                                                                                     ToList(),

                                                                              Events = eventsAccessors.
                                                                                       Where((AlertEventAccessor item) => item.Id == accessor.Id).
                                                                                       Select((AlertEventAccessor item) => new AlertEvent(item, accessor.Severity)).
                                                                                       ToArray(),

                                                                              IsActive = accessor.IsActive,
                                                                              IsEnabled = accessor.IsEnabled,
                                                                              TriggeredAt = accessor.TriggeredAt,
                                                                              TriggeredByMachine = accessor.TriggeredByMachine,
                                                                              TriggeredByUser = accessor.TriggeredByUser,
                                                                              Severity = accessor.Severity,
                                                                              Title = accessor.Id.GetNameResourceString(),
                                                                              Description = accessor.Id.GetDescriptionResourceString(),
                                                                          }).
                                     OrderBy((Alert a) => a.Id).
                                     ToArray();
            }
        }

        /// <summary>
        /// Only logs when the alert has no subscribers. Otherwise it builds one email for all
        /// recipients, logs a singular or plural message by the recipient count, and sends the
        /// email through the SMTP client and sender address that EmailHandler reads through a fresh
        /// SccmCommands.
        /// </summary>
        private void NotifySubscribers(Alert alert)
        {
            Argument.NotNull(alert, nameof(alert));

            if (alert.Subscribers.Count == 0)
            {
                Logging.WriteLog(Resources.NoSubscriptionsToNotify_1, alert.Title);
                return;
            }

            Logging.WriteLog(Resources.ProcessingSubscriptions_1, alert.Title);
            // One message covers every recipient; To.Count is used only for logging.
            EmailMessage emailMessage = alert.BuildNotificationEmail();

            if (emailMessage.To.Count == 1)
            {
                Logging.WriteLog(Resources.SendingSingleNotificationForAlert_1, alert.Title);
            }
            else
            {
                Logging.WriteLog(Resources.SendingNotificationsForAlert_2, alert.Title, emailMessage.To.Count);
            }

            // SccmCommands is disposed after sending, whichever way the block exits.
            using (SccmCommands commands = new SccmCommands(_sccmConnection))
            {
                (SmtpClient Client, string Sender) results = EmailHandler.GetEmailClient(commands);
                SmtpClient client = results.Client;
                string sender = results.Sender;


                // If either the client or the sender is missing, the mail is dropped with a log
                // entry. A client that did come back is disposed here, because the using below is
                // never reached.
                if (client == null || sender == null)
                {
                    Logging.WriteLog(Resources.CouldNotGetEmailSenderOrClient);
                    client?.Dispose();
                    return;
                }  
                // The client is disposed once the send returns or throws.
                using (client)
                {
                    EmailHandler.SendEmail(client, emailMessage, sender);
                }
            }
        }
    }
}
