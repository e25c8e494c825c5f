/*
 * Drives a reminders window over the scheduler's live TriggeredReminders collection. It keeps the
 * title and selection in step with that collection, offers dismiss, snooze and open commands, and
 * closes the window through ICurrentWindowService once no reminders are left. Two DispatcherTimers
 * keep time-dependent data current: one refreshes each reminder's time before its appointment
 * starts, the other rebuilds the snooze list when a "before start" choice expires. Assigning
 * SelectedReminders reaches OnSelectedRemindersChanged through PropertyChanged, which updates
 * Description and the snooze list. The lockSelectedRemindersCoerce flag suspends selection repair
 * while this class dismisses or snoozes reminders itself, and Closing detaches every handler and
 * stops both timers.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Threading;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;
    using DevExpress.Utils;
    using DevExpress.Xpf.Scheduling.Common;
    using DevExpress.Xpf.Scheduling.Internal;
    using DevExpress.XtraScheduler;
    using DevExpress.XtraScheduler.Native;
    public class RemindersWindowViewModel : ViewModelBase {
        /// <summary>
        /// Upper bound for timer spans, computed once in the static constructor. It is the starting
        /// value of the minimum searches below and caps the spans they accept.
        /// </summary>
        static readonly TimeSpan maxTimerSpan;
        readonly SchedulerControl scheduler;
        readonly DispatcherTimer snoozeListUpdateTimer;
        readonly DispatcherTimer timeBeforeAppointmentStartUpdateTimer;
        /// <summary>
        /// Adds the millisecond part of DateTime.MaxValue to the tick count of its date, so the
        /// result stays below the full MaxValue tick count.
        /// </summary>
        static RemindersWindowViewModel() {
            DateTime maxValueDate = DateTime.MaxValue.Date;
            long ticks = maxValueDate.Ticks;
            DateTime maxValue = DateTime.MaxValue;
            maxTimerSpan = TimeSpan.FromTicks(ticks + TimeSpan.FromMilliseconds(maxValue.Millisecond).Ticks);
        }
        /// <summary>
        /// Runs with lockSelectedRemindersCoerce set so that selection assignments made here are
        /// not rewritten by CoerceSelectedReminder. The snooze list is first built against
        /// DateTime.MaxValue, as if nothing were selected. Handlers are attached before the initial
        /// selection so that selecting the first reminder already runs OnSelectedRemindersChanged.
        /// When no valid timer span exists, as with an empty collection, the selection starts as an
        /// empty list.
        /// </summary>
        public RemindersWindowViewModel(SchedulerControl scheduler) {
            lockSelectedRemindersCoerce = true;
            Guard.ArgumentNotNull(scheduler, "scheduler");
            this.scheduler = scheduler;
            snoozeListUpdateTimer = new DispatcherTimer();
            timeBeforeAppointmentStartUpdateTimer = new DispatcherTimer();
            // Uses the scheduler's own collection, so changes the scheduler makes to it arrive
            // here as CollectionChanged events.
            TriggeredReminders = this.scheduler.TriggeredReminders;
            SnoozeList = CreateSnoozeList(DateTime.MaxValue);
            DismissAllCommand = new DelegateCommand(DismissAll);
            OpenItemCommand = new DelegateCommand(OpenItem);
            DismissCommand = new DelegateCommand(Dismiss);
            SnoozeCommand = new DelegateCommand(Snooze);
            WindowClosingCommand = new DelegateCommand<CancelEventArgs>(Closing);
            UpdateTitle();
            PropertyChanged += OnPropertyChanged;
            TriggeredReminders.CollectionChanged += OnTriggeredRemindersCollectionChanged;
            TimeSpan? triggeredRemindersInterval = TryCreateSpanToUpdateForTimeBeforeAppointmentStart();
            if(CheckValidDispatcherTimeSpan(triggeredRemindersInterval))
                OnTriggeredRemindersSetup(triggeredRemindersInterval.Value);
            else
                SelectedReminders = new List<object>();
            lockSelectedRemindersCoerce = false;
        }
        public ObservableCollection<TriggeredReminder> TriggeredReminders {
            get { return GetProperty(() => TriggeredReminders); }
            private set { SetProperty(() => TriggeredReminders, value); }
        }
        public string Title {
            get { return GetProperty(() => Title); }
            private set { SetProperty(() => Title, value); }
        }
        public string Description {
            get { return GetProperty(() => Description); }
            set { SetProperty(() => Description, value); }
        }
        public List<object> SelectedReminders {
            get { return GetProperty(() => SelectedReminders); }
            // Null assignments are ignored, so the rest of the class reads Count without a null
            // check. Changing the current list in place raises no notification; a new list must be
            // assigned.
            set { if(value != null) SetProperty(() => SelectedReminders, value); }
        }
        public TimeSpan SnoozeValue {
            get { return GetProperty(() => SnoozeValue); }
            set { SetProperty(() => SnoozeValue, value); }
        }
        public List<SnoozeItem> SnoozeList {
            get { return GetProperty(() => SnoozeList); }
            set { SetProperty(() => SnoozeList, value); }
        }
        public bool CanOpenAppointmentWindow {
            // Computed on each read from the current selection, and the setter discards any value.
            // OnSelectedRemindersChanged raises its change notification.
            get { return CanEdit(SelectedReminders.OfType<TriggeredReminder>()); }
            set { }
        }
        public bool CanEditAllAppointments {
            get { return CanEdit(TriggeredReminders); }
            set { }
        }
        /// <summary>
        /// Returns false for an empty sequence; otherwise it returns true only if the helper allows
        /// editing the appointment of every reminder.
        /// </summary>
        bool CanEdit(IEnumerable<TriggeredReminder> reminders) {
            if(!reminders.Any()) return false;
            return reminders.All(x => AppointmentItemOperationHelper.CanEditAppointment(scheduler, x.Appointment));
        }
        public DelegateCommand DismissAllCommand {
            get { return GetProperty(() => DismissAllCommand); }
            set { SetProperty(() => DismissAllCommand, value); }
        }
        public DelegateCommand OpenItemCommand {
            get { return GetProperty(() => OpenItemCommand); }
            set { SetProperty(() => OpenItemCommand, value); }
        }
        public DelegateCommand DismissCommand {
            get { return GetProperty(() => DismissCommand); }
            set { SetProperty(() => DismissCommand, value); }
        }
        public DelegateCommand SnoozeCommand {
            get { return GetProperty(() => SnoozeCommand); }
            set { SetProperty(() => SnoozeCommand, value); }
        }
        public DelegateCommand<CancelEventArgs> WindowClosingCommand {
            get { return GetProperty(() => WindowClosingCommand); }
            set { SetProperty(() => WindowClosingCommand, value); }
        }
        public ICurrentWindowService CurrentWindowService { get { return this.GetService<ICurrentWindowService>(); } }
        AppointmentItem GetSelectedAppointment()
        {
            // Yields null when the first selected item is not a TriggeredReminder. The selection
            // must not be empty.
            return GetSelectedReminder(0).Return(x => x.Appointment, () => null);
        }
        TriggeredReminder GetSelectedReminder(int index)
        {
            return SelectedReminders[index] as TriggeredReminder;
        }
        /// <summary>
        /// Builds the snooze choices in two groups. The first group holds the "before start"
        /// offsets for which minAppointmentTime plus the offset still lies after the client time.
        /// The second group holds every span from ReminderTimeSpanWithoutZeroValues. Example: with
        /// minAppointmentTime 30 minutes ahead, an offset of -15 minutes points 15 minutes ahead
        /// and is kept, while -1 hour points to the past and is skipped.
        /// </summary>
        List<SnoozeItem> CreateSnoozeList(DateTime minAppointmentTime) {
            List<SnoozeItem> snoozeValues = new List<SnoozeItem>();
            DateTime now = scheduler.GetClientTime();
            int j = ReminderTimeSpans.BeforeStartTimeSpanValues.Length;
            for (int i = 0; i < j; i++) {
                TimeSpan span = ReminderTimeSpans.BeforeStartTimeSpanValues[i];
                if(minAppointmentTime + span > now)
                    snoozeValues.Add(new SnoozeItem(string.Format(SchedulerLocalizer.GetString(SchedulerStringId.Format_TimeBeforeStart), HumanReadableTimeSpanHelperWpf.ToString(span)), span));
            }
            int count = snoozeValues.Count;
            TimeSpan[] values = ReminderTimeSpans.ReminderTimeSpanWithoutZeroValues;
            j = values.Length;
            for (int i = 0; i < j; i++) {
                snoozeValues.Add(new SnoozeItem(HumanReadableTimeSpanHelperWpf.ToString(values[i]), values[i]));
            }
            // The default becomes the first span of the second group, found at index count. If
            // that group is empty, SnoozeValue keeps its previous value.
            if(count < snoozeValues.Count) SnoozeValue = snoozeValues[count].TimeSpan;
            return snoozeValues;
        }
        void UpdateSnoozeList()
        {
            // Finds the earliest appointment start among the selected reminders, then rebuilds the
            // list and reschedules its refresh for that time. With nothing selected, minDate stays
            // DateTime.MaxValue and no refresh is scheduled.
            int count = SelectedReminders.Count;
            DateTime minDate = DateTime.MaxValue;
            for (int i = 0; i < count; i++)
            {
                TriggeredReminder reminder = GetSelectedReminder(i);
                if (reminder != null)
                    minDate = DateTimeHelper.Min(reminder.Appointment.Start, minDate);
            }
            SnoozeList = CreateSnoozeList(minDate);
            UpdateSnoozeListTimer(minDate);
        }
        void UpdateSnoozeListTimer(DateTime minDateTime)
        {
            // The handler is detached before it is attached again, so repeated calls do not stack
            // Tick subscriptions.
            snoozeListUpdateTimer.Stop();
            snoozeListUpdateTimer.Tick -= OnSnoozeListUpdateTimerTick;
            TimeSpan? span = TryCreateSpanToUpdateSnoozeList(minDateTime);
            if (CheckValidDispatcherTimeSpan(span))
            {
                snoozeListUpdateTimer.Interval = span.Value;
                snoozeListUpdateTimer.Tick += OnSnoozeListUpdateTimerTick;
                snoozeListUpdateTimer.Start();
            }
        }
        /// <summary>
        /// Computes when the first "before start" choice stops qualifying: the most negative
        /// non-positive span in SnoozeList plus the time left until minDateTime. Example:
        /// minDateTime 30 minutes ahead and a -15 minute choice give 15 minutes, after which the
        /// rebuilt list drops that choice. Returns null when nothing is selected, when no span is
        /// non-positive, or when the result is negative or above maxTimerSpan.
        /// </summary>
        TimeSpan? TryCreateSpanToUpdateSnoozeList(DateTime minDateTime)
        {
            if (minDateTime == DateTime.MaxValue) return null;
            int count = SnoozeList.Count;
            TimeSpan minNegativeTimerSpan = maxTimerSpan;
            for (int i = 0; i < count; i++)
            {
                TimeSpan span = SnoozeList[i].TimeSpan;
                if (span <= TimeSpan.Zero)
                    minNegativeTimerSpan = DateTimeHelper.Min(span, minNegativeTimerSpan);
            }
            if (minNegativeTimerSpan > TimeSpan.Zero) return null;
            TimeSpan timerSpan = minNegativeTimerSpan + (minDateTime - scheduler.GetClientTime());
            if (timerSpan < TimeSpan.Zero || timerSpan > maxTimerSpan) return null;
            return timerSpan;
        }
        void UpdateTitle() {
            int count = TriggeredReminders.Count;
            // Uses the singular caption only for exactly one reminder; both formats receive the
            // count.
            Title = string.Format(SchedulerLocalizer.GetString(count == 1 ? SchedulerStringId.Caption_ReminderWindowSingleCaption : SchedulerStringId.Caption_ReminderWindowMultipleCaption), count);
        }
        void DismissAll() {
            // Copies the reminders into an array first, so the sequence handed over does not read
            // TriggeredReminders if the scheduler changes that collection. Selection repair stays
            // off throughout. If the collection empties, the CollectionChanged handler closes the
            // window.
            lockSelectedRemindersCoerce = true;
            TriggeredReminder[] reminders = new TriggeredReminder[TriggeredReminders.Count];
            TriggeredReminders.CopyTo(reminders, 0);
            scheduler.DismissReminders(reminders.Select(x => x.Reminder));
            lockSelectedRemindersCoerce = false;
        }
        void Dismiss() {
            if(SelectedReminders.Count <= 0) return;
            // Records the position of the first selected reminder and keeps selection repair off
            // while the scheduler works. It then repairs the selection once, using that position.
            // Example: with A, B, C and B selected at index 1, if B is removed the list becomes A,
            // C and C, now at index 1, is selected.
            lockSelectedRemindersCoerce = true;
            int index = TriggeredReminders.IndexOf(SelectedReminders[0] as TriggeredReminder);
            scheduler.DismissReminders(SelectedReminders.OfType<TriggeredReminder>().Reverse().Select(x => x.Reminder));
            lockSelectedRemindersCoerce = false;
            CoerceSelectedReminder(index);
        }
        void Snooze() {
            if(SelectedReminders.Count <= 0) return;
            // Same sequence as Dismiss, except the scheduler snoozes the selected reminders by the
            // current SnoozeValue.
            lockSelectedRemindersCoerce = true;
            int index = TriggeredReminders.IndexOf(SelectedReminders[0] as TriggeredReminder);
            scheduler.SnoozeReminders(SelectedReminders.OfType<TriggeredReminder>().Reverse().Select(x => x.Reminder), SnoozeValue);
            lockSelectedRemindersCoerce = false;
            CoerceSelectedReminder(index);
        }
        void OpenItem() {
            // Opens one appointment window for each selected item, and each item is cast directly
            // to TriggeredReminder.
            foreach (var item in SelectedReminders) {
                scheduler.WindowsBehavior.ShowAppointmentWindow(((TriggeredReminder)item).Appointment, false);
            }
        }
        void Closing(CancelEventArgs cancelEventArgs) {
            // Releases every subscription and stops both timers. The event args are left
            // untouched, so the close is not cancelled here.
            snoozeListUpdateTimer.Stop();
            snoozeListUpdateTimer.Tick -= OnSnoozeListUpdateTimerTick;
            timeBeforeAppointmentStartUpdateTimer.Stop();
            timeBeforeAppointmentStartUpdateTimer.Tick -= OnTimeBeforeAppointmentStartUpdateTimerTick;
            PropertyChanged -= OnPropertyChanged;
            TriggeredReminders.CollectionChanged -= OnTriggeredRemindersCollectionChanged;
        }
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(e.PropertyName == "SelectedReminders")
                OnSelectedRemindersChanged();
        }
        void OnSelectedRemindersChanged() {
            // With one selected reminder, Description shows that appointment's start, converted
            // from operation time into the appointment's time zone. With several, it shows their
            // count; with none, Description keeps its last text. In every case
            // CanOpenAppointmentWindow is then re-raised and the snooze list is rebuilt.
            int count = SelectedReminders.Count;
            if(count == 1) {
                var item = GetSelectedAppointment();
                Description = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.Caption_StartTime), scheduler.TimeZoneEngine.FromOperationTime(item.Start, item.TimeZoneId).ToString());
            } else if(count > 1) {
                Description = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.Caption_NAppointmentsAreSelected), count);
            }
            RaisePropertyChanged(() => CanOpenAppointmentWindow);
            UpdateSnoozeList();
        }
        void OnSnoozeListUpdateTimerTick(object sender, EventArgs e) {
            UpdateSnoozeList();
        }
        bool CheckValidDispatcherTimeSpan(TimeSpan? span) {
            // Accepts only non-null spans from zero up to just under int.MaxValue milliseconds,
            // which is the range a DispatcherTimer interval can hold.
            if(!span.HasValue)
                return false;
            double milliseconds = span.Value.TotalMilliseconds;
            return milliseconds >= 0 && milliseconds < int.MaxValue;
        }
        void OnTriggeredRemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // The title is refreshed on every change. On Add, a NewItems count equal to the whole
            // collection means the collection was empty before, so the timers are wired and the
            // first reminder is selected; otherwise only the start-time timer is rescheduled.
            // Remove and Reset either close the window when the collection is empty, or reschedule
            // and repair the selection near the removed position. Other actions only update the
            // title.
            UpdateTitle();
            switch(e.Action) {
                case NotifyCollectionChangedAction.Add:
                    if(TriggeredReminders.Count == e.NewItems.Count)
                       OnTriggeredRemindersAdd();
                    else
                       OnTriggeredRemindersUpdate();
                    CoerceSelectedReminder(e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    if(TriggeredReminders.Count == 0)
                        OnTriggeredRemindersClear();
                    else {
                        OnTriggeredRemindersUpdate();
                        // For Reset the old starting index is -1, which CoerceSelectedReminder
                        // clamps to 0.
                        CoerceSelectedReminder(e.OldStartingIndex);
                    }
                break;
            }
        }
        /// <summary>
        /// Set while this class changes the collection itself or builds its initial state, so that
        /// collection events do not reselect partway through that work.
        /// </summary>
        bool lockSelectedRemindersCoerce;
        /// <summary>
        /// Repairs the selection after the collection changes. The index is clamped into range:
        /// with 3 reminders, 5 becomes 2 and -1 becomes 0. An empty selection gets the reminder at
        /// that index. Otherwise reminders no longer in the collection are dropped, and if none
        /// remain the reminder at the index is selected. A selection whose items all remain is left
        /// as it is, so no notification is raised.
        /// </summary>
        void CoerceSelectedReminder(int index) {
            if(TriggeredReminders.Count == 0 || lockSelectedRemindersCoerce) return;
            index = Math.Min(Math.Max(index, 0), TriggeredReminders.Count - 1);
            if(SelectedReminders.Count == 0) {
                SelectedReminders = new List<object>() { TriggeredReminders[index] };
                return;
            }
            List<object> remaining = SelectedReminders.Where<object>(x => TriggeredReminders.Contains(x)).ToList();
            if(remaining.Count != SelectedReminders.Count) {
                if(remaining.Count > 0) {
                    SelectedReminders = remaining;
                    return;
                }
                SelectedReminders = new List<object>() { TriggeredReminders[index] };
            }
        }
        /// <summary>
        /// Stops both timers and detaches their handlers, so OnTriggeredRemindersSetup can attach
        /// them again later without doubling them.
        /// </summary>
        void OnTriggeredRemindersStop() {
            timeBeforeAppointmentStartUpdateTimer.Stop();
            snoozeListUpdateTimer.Stop();
            snoozeListUpdateTimer.Tick -= OnSnoozeListUpdateTimerTick;
            timeBeforeAppointmentStartUpdateTimer.Tick -= OnTimeBeforeAppointmentStartUpdateTimerTick;
        }
        /// <summary>
        /// Attaches both Tick handlers and starts the start-time timer. Selecting the first
        /// reminder then runs OnSelectedRemindersChanged, which schedules the snooze-list timer.
        /// Requires a non-empty collection.
        /// </summary>
        void OnTriggeredRemindersSetup(TimeSpan interval) {
            snoozeListUpdateTimer.Tick += OnSnoozeListUpdateTimerTick;
            timeBeforeAppointmentStartUpdateTimer.Tick += OnTimeBeforeAppointmentStartUpdateTimerTick;
            StartTimeBeforeAppointmentStartUpdateTimer(interval);
            SelectedReminders = new List<object>() { TriggeredReminders[0] };
        }
        void StartTimeBeforeAppointmentStartUpdateTimer(TimeSpan interval) {
            timeBeforeAppointmentStartUpdateTimer.Interval = interval;
            timeBeforeAppointmentStartUpdateTimer.Start();
        }
        void OnTriggeredRemindersAdd() {
            // Runs when reminders arrive in an empty collection. Without a usable interval, the
            // window closes instead of starting timers.
            TimeSpan? span = TryCreateSpanToUpdateForTimeBeforeAppointmentStart();
            if(CheckValidDispatcherTimeSpan(span))
                OnTriggeredRemindersSetup(span.Value);
            else
                CloseCurrentWindowService();
        }
        void OnTriggeredRemindersClear() {
            OnTriggeredRemindersStop();
            CloseCurrentWindowService();
        }
        void OnTriggeredRemindersUpdate() {
            // Restarts only the start-time timer with a fresh interval and leaves handler
            // subscriptions unchanged.
            timeBeforeAppointmentStartUpdateTimer.Stop();
            TimeSpan? span = TryCreateSpanToUpdateForTimeBeforeAppointmentStart();
            if(CheckValidDispatcherTimeSpan(span))
                StartTimeBeforeAppointmentStartUpdateTimer(span.Value);
            else
                CloseCurrentWindowService();
        }
        void CloseCurrentWindowService() {
            // Does nothing when no window service is attached to the view model.
            if(CurrentWindowService != null)
                CurrentWindowService.Close();
        }
        void OnTimeBeforeAppointmentStartUpdateTimerTick(object sender, EventArgs e) {
            // Each tick recomputes the interval, which also refreshes every reminder, and then
            // rearms the timer. If no valid interval results, the timer stays stopped with its
            // handler detached.
            timeBeforeAppointmentStartUpdateTimer.Stop();
            timeBeforeAppointmentStartUpdateTimer.Tick -= OnTimeBeforeAppointmentStartUpdateTimerTick;
            TimeSpan? span = TryCreateSpanToUpdateForTimeBeforeAppointmentStart();
            if(CheckValidDispatcherTimeSpan(span)) {
                timeBeforeAppointmentStartUpdateTimer.Tick += OnTimeBeforeAppointmentStartUpdateTimerTick;
                StartTimeBeforeAppointmentStartUpdateTimer(span.Value);
            }
        }
        /// <summary>
        /// Returns null for an empty collection. Otherwise it returns the smallest
        /// TimeBeforeAppointmentStartUnit over all reminders; because the search starts from
        /// maxTimerSpan, the result never exceeds it. All reminders are measured against one client
        /// time read.
        /// </summary>
        TimeSpan? TryCreateSpanToUpdateForTimeBeforeAppointmentStart() {
            int count = TriggeredReminders.Count;
            if(count <= 0)
                return null;
            DateTime currentTime = scheduler.GetClientTime();
            TimeSpan timerSpan = maxTimerSpan;
            for(int i = 0; i < count; i++) {
                TimeSpan timeBeforeAppointmentStart = GetTimeBeforeAppointmentStart(currentTime, TriggeredReminders[i]);
                if(timerSpan > timeBeforeAppointmentStart)
                    timerSpan = timeBeforeAppointmentStart;
            }
            if(timerSpan <= maxTimerSpan) return timerSpan;
            return null;
        }
        TimeSpan GetTimeBeforeAppointmentStart(DateTime currentTime, TriggeredReminder reminder) {
            // Updates the reminder for currentTime before reading the unit, so the value read
            // reflects that time.
            reminder.UpdateTimeBeforeAppointmentStart(currentTime);
            return reminder.TimeBeforeAppointmentStartUnit;
        }
    }
    /// <summary>
    /// Immutable pairing of a snooze choice's display text with its span.
    /// </summary>
    public class SnoozeItem {
        readonly string displayText;
        readonly TimeSpan timeSpan;
        public SnoozeItem(string displayText, TimeSpan timeSpan) {
            this.displayText = displayText;
            this.timeSpan = timeSpan;
        }
        public string DisplayText { get { return displayText; } }
        public TimeSpan TimeSpan { get { return timeSpan; } }
    }
}
