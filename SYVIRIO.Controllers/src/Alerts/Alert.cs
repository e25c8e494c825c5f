namespace SYVIRIO.Controllers.Alerts
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using Controllers.Emails;
    using Controllers.Properties;
    using Controllers.AutomationScheduler;
    using Controllers.DatabaseSchema.Accessors;
    using Controllers.DatabaseSchema.Repositories;

    using SYVIRIO.Branding;
    using MELRERO.Core;

    /// <summary>
    /// Models one alert for the console, either built from a database row or from the parameterless
    /// constructor. Setters that go through ChangePropertyWithNotification raise change
    /// notifications. Events and Subscriptions are set directly and raise none.
    /// </summary>
    public sealed class Alert : INotifyPropertyValueChanged
    {
        #region Private fields

        // The database ID of this alert.
        private AlertId _alertId;

        // The description of this alert.
        private string _description;

        // The events that have triggered this alert.
        private IList<AlertEvent> _events;

        // This alert is either active (triggered) or inactive (untriggered).
        private bool _isActive;

        // This alert is enabled to process triggering events.
        private bool _isEnabled;

        // The severity of this alert.
        private AlertSeverity _severity;

        // The list of subscribers to this alert.
        private BindingList<string> _subscribers;

        // The subscriptions that determine who will receive notifications of this alert.
        private IList<AlertSubscriptionAccessor> _subscriptions;

        // The detailed text description of this alert.
        private string _text;

        // The title of this alert.
        private string _title;

        // The date and time this alert was triggered.
        private DateTime _triggeredAt;

        // The machine that triggered this alert.
        private string _triggeredByMachine;

        // The user who triggered this alert.
        private string _triggeredByUser;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs an <see cref="Alert"/> object
        /// based on the underlying database object <c>alert</c>.
        /// </summary>
        /// <param name="alert">A object describing the underlying alert.</param>
        public Alert(AlertsAccessor alert)
        {
            Argument.NotNull(alert, nameof(alert));

            // Only the persisted state is copied from the row. Events and subscriptions start out
            // empty, and Text stays null until BuildAlertText runs.
            _severity = alert.Severity;
            _alertId = alert.Id;
            _events = new List<AlertEvent>();
            _isActive = alert.IsActive;
            _isEnabled = alert.IsEnabled;
            _subscriptions = new List<AlertSubscriptionAccessor>();
            _subscribers = new BindingList<string>();
            _triggeredAt = alert.TriggeredAt;
            _triggeredByUser = alert.TriggeredByUser;
            _triggeredByMachine = alert.TriggeredByMachine;
            // Title and description come from resources keyed by the alert id, not from the
            // database row. A changed id must have matching resource strings.
            _title = _alertId.GetNameResourceString();
            _description = _alertId.GetDescriptionResourceString();
        }

        /// <summary>
        /// This constructor sets no fields, so the lists are null, Title and Text are null, and Id
        /// and Severity hold their enum defaults. Subscribers can still build its list from
        /// Subscriptions. Events and Subscriptions stay null until they are assigned.
        /// </summary>
        public Alert()
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets and sets the description of this <see cref="Alert"/>.
        /// </summary>
        public string Description
        {
            get { return _description; }

            set { ChangePropertyWithNotification(ref _description, value, nameof(Description)); }
        }

        /// <summary>
        /// Gets the events that have triggered this <see cref="Alert"/>.
        /// </summary>
        internal IList<AlertEvent> Events
        {
            get { return _events; }

            set { _events = value; }
        }

        /// <summary>
        /// Gets or sets the identifier of this <see cref="Alert"/>.
        /// </summary>
        public AlertId Id
        {
            get { return _alertId; }

            set { ChangePropertyWithNotification(ref _alertId, value, nameof(Id)); }
        }

        /// <summary>
        /// Gets and sets the active (triggered) flag of this <see cref="Alert"/>.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }

            set { ChangePropertyWithNotification(ref _isActive, value, nameof(IsActive)); }
        }

        /// <summary>
        /// Gets and sets the enabled flag of this <see cref="Alert"/>.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }

            set { ChangePropertyWithNotification(ref _isEnabled, value, nameof(IsEnabled)); }
        }

        /// <summary>
        /// Gets and sets the severity of this <see cref="Alert"/>.
        /// </summary>
        public AlertSeverity Severity
        {
            get { return _severity; }

            set { ChangePropertyWithNotification(ref _severity, value, nameof(Severity)); }
        }

        /// <summary>
        /// The collection of well-known severity levels.
        /// </summary>
        public static IReadOnlyList<AlertSeverity> SeverityValues
        {
            // A new array is built on every read from all declared AlertSeverity members, so the
            // order follows the enum declaration.
            get { return (from s in Enum.GetValues(typeof(AlertSeverity)).Cast<AlertSeverity>() select s).ToArray(); }
        }

        /// <summary>
        /// Gets and sets the subscribers of this <see cref="Alert"/>.
        /// </summary>
        public BindingList<string> Subscribers
        {
            get
            {
                // The list is built once, from Subscriptions as they are at that moment, and then
                // cached. Later changes to Subscriptions never reach this list. The row
                // constructor pre-creates it empty, so for those alerts this fallback never runs.
                // If the list is null and Subscriptions is also null, the read throws.
                return _subscribers ??
                    (_subscribers = new BindingList<string>((from subscription in Subscriptions
                                                             select subscription.InstanceName).ToList()));
            }
        }

        /// <summary>
        /// Gets the subscriptions that determine who this <see cref="Alert"/> notifies.
        /// </summary>
        internal IList<AlertSubscriptionAccessor> Subscriptions
        {
            get { return _subscriptions; }

            set { _subscriptions = value; }
        }

        /// <summary>
        /// Gets and sets the detailed text of this <see cref="Alert"/>.
        /// </summary>
        public string Text
        {
            get { return _text; }

            set { ChangePropertyWithNotification(ref _text, value, nameof(Text)); }
        }

        /// <summary>
        /// Gets and sets the title of this <see cref="Alert"/>.
        /// </summary>
        public string Title
        {
            get { return _title; }

            set { ChangePropertyWithNotification(ref _title, value, nameof(Title)); }
        }

        /// <summary>
        /// Gets and sets the triggered time of this <see cref="Alert"/>.
        /// </summary>
        public DateTime TriggeredAt
        {
            get { return _triggeredAt; }

            set { ChangePropertyWithNotification(ref _triggeredAt, value, nameof(TriggeredAt)); }
        }

        /// <summary>
        /// Gets and sets the triggering machine of this <see cref="Alert"/>.
        /// </summary>
        public string TriggeredByMachine
        {
            get { return _triggeredByMachine; }

            set { ChangePropertyWithNotification(ref _triggeredByMachine, value, nameof(TriggeredByMachine)); }
        }

        /// <summary>
        /// Gets and sets the triggering user of this <see cref="Alert"/>.
        /// </summary>
        public string TriggeredByUser
        {
            get { return _triggeredByUser; }

            set { ChangePropertyWithNotification(ref _triggeredByUser, value, nameof(TriggeredByUser)); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Subscribe a given email address to this <see cref="Alert"/>.
        /// </summary>
        /// <param name="subscriber">The email address to be subscribed.</param>
        /// <param name="cancellationToken">An optional cancellation token for aborting the operation.</param>
        /// <returns>An awaitable <see cref="Task"/> that performs the operation.</returns>
        public async Task AddSubscriptionAsync(string subscriber, CancellationToken cancellationToken)
        {
            Argument.NotNull(subscriber, nameof(subscriber));

            // Each call opens its own repository and disposes it when the save finishes, even when
            // the save fails or is cancelled.
            using (var repository = new AlertSubscriptionsRepository())
            {
                // Builds the subscription from this alert's id and the address, with null as the
                // second constructor argument. It only writes to the database and does not touch
                // the cached Subscribers or Subscriptions lists.
                var subscription = new AlertSubscriptionAccessor(_alertId, null, subscriber);

                await repository.SaveAlertSubscriptionAsync(subscription, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Unsubscribes a given list of email addresses from this <see cref="Alert"/>.
        /// </summary>
        /// <param name="subscribers">The list of email addresses to remove from subscription.</param>
        /// <param name="cancellationToken">An optional cancellation token for aborting the operation.</param>
        /// <returns>An awaitable <see cref="Task"/> that performs the operation.</returns>
        public async Task DeleteSubscriptionAsync(IList<string> subscribers, CancellationToken cancellationToken)
        {
            Argument.NotNull(subscribers, nameof(subscribers));

            using (var repository = new AlertSubscriptionsRepository())
            {
                // Deletes every listed address for this alert's id in one repository call. As with
                // adding, the in-memory subscriber lists are left as they are.
                await repository.DeleteSubscriptionByIdAsync(subscribers, _alertId, cancellationToken).ConfigureAwait(false);
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Records a plain event. The task name and CVE list are stored as empty strings and the
        /// task type as None, which is how these rows differ from publication events.
        /// </summary>
        internal async Task AddEventAsync(Guid eventId, DateTime triggered, DateTime? notified,
                string alertDescription, CancellationToken cancellationToken)
        {
            using (var repository = new AlertEventsRepository())
            {
                var details = new AlertEventDetails(alertDescription, String.Empty, TaskType.None, String.Empty);
                var anEvent = new AlertEventAccessor(eventId, Id, triggered, notified, details);

                await repository.SaveAlertEventAsync(anEvent, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Records an event tied to an automation task. The task name, task type and CVE list are
        /// kept in the serialized details.
        /// </summary>
        internal async Task AddPublicationEventAsync(Guid eventId, DateTime triggered, DateTime? notified,
                string alertDescription, string taskName, TaskType taskType, string cveIds, CancellationToken cancellationToken)
        {
            using (var repository = new AlertEventsRepository())
            {
                var details = new AlertEventDetails(alertDescription, taskName, taskType, cveIds);
                var anEvent = new AlertEventAccessor(eventId, Id, triggered, notified, details);

                await repository.SaveAlertEventAsync(anEvent, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Order matters here. The basic info line is formatted from TriggeredByMachine before
        /// CreateTriggeredMetadataText sets it to the local machine. So the first line shows the
        /// previous trigger's machine, or null on a fresh alert, while the metadata shows the new
        /// one.
        /// </summary>
        internal void BuildAlertText(string details)
        {
            var text = new StringBuilder();

            var basicAlertInfo = GetBasicAlertInfoResourceString();

            text.AppendLine(basicAlertInfo);

            // A null details value is skipped. An empty string still adds a blank line.
            if (details != null)
            {
                text.AppendLine(details);
            }

            // This also stamps TriggeredAt, TriggeredByMachine and TriggeredByUser, so every call
            // re-triggers the alert's metadata.
            Text = text.AppendLine(CreateTriggeredMetadataText()).ToString();
        }

        /// <summary>
        /// The body lists the name, severity and the Text from BuildAlertText, then unsubscribe
        /// steps indented with tabs. It reads the _subscribers field directly, not the Subscribers
        /// property, so the lazy load never runs here.
        /// </summary>
        internal EmailMessage BuildNotificationEmail()
        {
            var product = Branded.FullProductDisplayName;
            var alert = Resources.Alert;
            var title = _title;

            var builder = new StringBuilder();

            builder.Append($"{Resources.Name}");
            builder.AppendLine();
            builder.AppendLine(title);
            builder.AppendLine();
            builder.Append($"{Resources.Severity}");
            builder.AppendLine();
            // The severity is written as the raw enum name and is not localized. AlertEvent maps
            // severities to resource strings instead.
            builder.AppendLine(_severity.ToString());
            builder.AppendLine();
            builder.AppendLine(Resources.Description);
            builder.AppendLine(_text);
            builder.AppendLine(Resources.Notice);
            builder.AppendLine(Resources.YouAreReceivingTheseAlertNotifications);
            builder.AppendLine();
            builder.AppendLine(Resources.ToUnsubscribe);
            builder.AppendFormat(CultureInfo.InvariantCulture, "\t");
            builder.AppendLine(Resources.OpenConfigurationManagerConsole);
            builder.AppendFormat(CultureInfo.InvariantCulture, "\t");
            // The format takes the short product name as argument 0 and a newline as argument 1.
            // The AppendLine that follows adds a second line break.
            builder.AppendFormat(CultureInfo.CurrentCulture, Resources.NavigateToMonitoringNode_1, Branded.ShortProductName, Environment.NewLine);
            builder.AppendLine();
            builder.AppendFormat(CultureInfo.InvariantCulture, "\t");
            builder.AppendLine(Resources.OpenManageAlertsView);
            builder.AppendFormat(CultureInfo.InvariantCulture, "\t");
            builder.AppendLine(Resources.ClickManageSubscriptions);

            return new EmailMessage
            {
                To = (from s in _subscribers select new System.Net.Mail.MailAddress(s)).ToArray(),
                Subject = String.Format(CultureInfo.CurrentCulture, "{0} {1}: {2}", product, alert, title),
                Body = builder.ToString()
            };
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This has side effects. It overwrites the trigger time with the current UTC time and the
        /// user and machine with the current ones, and each setter raises a notification.
        /// </summary>
        private string CreateTriggeredMetadataText()
        {
            var retVal = new StringBuilder();

            TriggeredAt = DateTime.UtcNow;
            TriggeredByMachine = PropertiesController.FullyQualifiedMachineName;
            TriggeredByUser = PropertiesController.FullCurrentUserName;

            retVal.AppendLine();
            retVal.AppendLine(Resources.Details);
            // The time shown is UTC and is formatted with the current culture.
            retVal.AppendFormat(CultureInfo.CurrentCulture, Resources.AlertTriggeredAtText_1, TriggeredAt, Environment.NewLine);
            retVal.AppendLine();
            retVal.AppendFormat(CultureInfo.CurrentCulture, Resources.AlertTriggeredByUserOnMachine_2, TriggeredByUser,
                    TriggeredByMachine, Environment.NewLine);

            return retVal.ToString();
        }

        /// <summary>
        /// The three failure and published texts take the machine as argument 0 and a newline as
        /// argument 1. The catalog failure text takes no arguments. Any other id gives an empty
        /// string, which leaves a blank first line in the alert text.
        /// </summary>
        private string GetBasicAlertInfoResourceString()
        {
            switch (Id)
            {
                case AlertId.CatalogUpdateFailure:
                {
                    return String.Format(CultureInfo.CurrentCulture, Resources.CatalogUpdateFailureText);
                }

                case AlertId.UpdatesPublished:
                {
                    return String.Format(CultureInfo.CurrentCulture, Resources.UpdatesPublishedText_1,
                        TriggeredByMachine, Environment.NewLine);
                }

                case AlertId.PublicationFailure:
                {
                    return String.Format(CultureInfo.CurrentCulture, Resources.PublicationFailureText_1,
                        TriggeredByMachine, Environment.NewLine);
                }

                case AlertId.PublicationFailureNoAutoDownload:
                {
                    return String.Format(CultureInfo.CurrentCulture, Resources.PublicationFailureNoAutoDownloadText_1,
                        TriggeredByMachine, Environment.NewLine);
                }

                default:
                {
                    return String.Empty;
                }
            }
        }

        #endregion
    }
}
