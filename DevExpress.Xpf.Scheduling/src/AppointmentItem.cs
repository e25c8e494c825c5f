/*
 * AppointmentItem models one scheduler appointment: its recurrence type, text fields, label and
 * status ids, all-day flag and reminders. When it is bound to a source object, Bind builds a data
 * binder that links only the mapped properties, and UpdateSource writes a named property back
 * through it. Reminders live in a collection that rejects duplicates. The collection's change
 * handler keeps Reminder equal to the first element, initializes the reminders against the
 * scheduler and pushes "Reminders" to the source. Start and End coercion snaps to whole days while
 * AllDay is set but remembers the raw values, so turning AllDay off restores them. Static helpers
 * copy, clone and compare appointments.
 */
namespace DevExpress.Xpf.Scheduling {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using DevExpress.Mvvm.Native;
    using DevExpress.Xpf.Scheduling.Internal;
    using DevExpress.XtraScheduler;
    using DevExpress.XtraScheduler.Native;
    using DevExpress.XtraScheduler.Xml;
    public class AppointmentItem : SchedulerItemBase {
        /// <summary>
        /// An insert is dropped when Contains already finds the item, so the same reminder cannot
        /// be listed twice and trigger a second Init or subscription.
        /// </summary>
        private class RemindersCollection : DXObservableCollection<ReminderItem> {
            public RemindersCollection() : base(1) {
            }
            protected override void InsertItem(int index, ReminderItem item) {
                if(Contains(item))
                    return;
                base.InsertItem(index, item);
            }
        }
        /// <summary>
        /// The binder is non-null only between Bind and UnBind; while it is null, UpdateSource does
        /// nothing.
        /// </summary>
        IDataBinder<AppointmentItem> binder;
        #region Properties
        protected override DateTimeSavingMode DateTimeSavingMode { get { return Scheduler.AppointmentItems.DateTimeSavingMode; } }
        protected override bool ResourceSharing { get { return Scheduler.AppointmentItems.ResourceSharing; } }
        internal AppointmentMappings Mappings { get { return (AppointmentMappings)base.Mappings; } }
        #endregion
        #region Bind
        /// <summary>
        /// Bind needs the time zone engine to be set first, or it throws InvalidOperationException.
        /// Each property is bound only when its mapping is non-null, so unmapped members keep their
        /// local values. Target updates stay suppressed while the bindings are wired and are
        /// restored once at the end.
        /// </summary>
        protected override void Bind() {
            if(timeZoneEngine == null)
                throw new InvalidOperationException();
            binder = DataBinder.New<AppointmentItem>(this, SourceObject);
            binder.SuppressTargetUpdates();
            if(Mappings.Type != null)
                MappingsHelper.BindAppointmentType(this, binder);
            if(Mappings.AllDay != null)
                MappingsHelper.BindBoolean(this, binder, "AllDay", x => x.Mappings.AllDay, x => x.AllDay, (x, v) => x.AllDay = v);
            if(Mappings.Subject != null)
                MappingsHelper.BindString(this, binder, "Subject", x => x.Mappings.Subject, x => x.Subject, (x, v) => x.Subject = v);
            if(Mappings.Location != null)
                MappingsHelper.BindString(this, binder, "Location", x => x.Mappings.Location, x => x.Location, (x, v) => x.Location = v);
            if(Mappings.Description != null)
                MappingsHelper.BindString(this, binder, "Description", x => x.Mappings.Description, x => x.Description, (x, v) => x.Description = v);
            if(Mappings.LabelId != null)
                MappingsHelper.BindObject(this, binder, "LabelId", x => x.Mappings.LabelId, x => x.LabelId, (x, v) => x.LabelId = v);
            if(Mappings.StatusId != null)
                MappingsHelper.BindObject(this, binder, "StatusId", x => x.Mappings.StatusId, x => x.StatusId, (x, v) => x.StatusId = v);
            if(Mappings.Reminder != null)
                MappingsHelper.BindAppointmentReminders(this, binder);

            // This runs before RestoreTargetUpdates, so any bindings it adds are also set up while
            // target updates are suppressed.
            this.BindCore(binder);
            binder.RestoreTargetUpdates();
        }
        protected override void UnBind() {
            if(binder != null) {
                binder.Dispose();
                binder = null;
            }
        }
        #endregion
        protected override void UpdateSource(string boundProperty) {
            if(binder != null)
                binder.UpdateSource(boundProperty);
        }
        #region ctor
        public AppointmentItem() : this(AppointmentType.Normal) {
        }
        /// <summary>
        /// The collection is created and subscribed before any reminder can be added, so every
        /// reminder passes through OnRemindersCollectionChanged. labelId and statusId start as a
        /// boxed 0 rather than null.
        /// </summary>
        public AppointmentItem(AppointmentType type) {
            Type = type;
            reminders = new RemindersCollection();
            reminders.CollectionChanged += OnRemindersCollectionChanged;
            reminders.BeforeClear += OnRemindersBeforeClear;
            labelId = 0;
            statusId = 0;
        }
        #endregion
        #region Properties
        /// <summary>
        /// The scheduler is passed to the reminders that already exist only after base
        /// initialization; UnInit releases them in the same order.
        /// </summary>
        internal override void Init(SchedulerControl scheduler) {
            base.Init(scheduler);
            Reminders.ForEach(x => x.Init(scheduler, this));
        }
        internal override void UnInit() {
            base.UnInit();
            Reminders.ForEach(x => x.UnInit());
        }
        protected override bool IsItemBase {
            get { return IsBase; }
        }
        internal override bool IsPattern { get { return Type == AppointmentType.Pattern; } }
        internal override bool IsNormal { get { return Type == AppointmentType.Normal; } }
        internal override bool IsDeletedOccurrence { get { return Type == AppointmentType.DeletedOccurrence; } }
        internal override bool IsChangedOccurrence { get { return Type == AppointmentType.ChangedOccurrence; } }
        internal override bool IsRegularOccurrence { get { return Type == AppointmentType.Occurrence; } }
        AppointmentType type;
        public AppointmentType Type {
            get { return type; }
            set { this.SetProperty(ref type, value, () => Type, OnTypeChanged); }
        }
        bool allDay;
        public bool AllDay {
            get { return allDay; }
            // A change to AllDay re-runs Start and End coercion through OnAllDayChanged, so both
            // times snap to or unsnap from day boundaries.
            set { this.SetProperty(ref allDay, value, () => AllDay, OnAllDayChanged); }
        }
        string subject;
        public string Subject {
            get { return subject; }
            set { this.SetProperty(ref subject, value, () => Subject); }
        }
        string location;
        public string Location {
            get { return location; }
            set { this.SetProperty(ref location, value, () => Location); }
        }
        string description;
        public string Description {
            get { return description; }
            set { this.SetProperty(ref description, value, () => Description); }
        }
        object labelId;
        public object LabelId {
            get { return labelId; }
            set { this.SetProperty(ref labelId, value, () => LabelId); }
        }
        object statusId;
        public object StatusId {
            get { return statusId; }
            set { this.SetProperty(ref statusId, value, () => StatusId); }
        }
        ReminderItem reminder;
        public ReminderItem Reminder {
            get { return reminder; }
            // Assigning Reminder mirrors it into Reminders, unless the assignment comes from the
            // collection handler itself.
            set { this.SetProperty(ref reminder, value, () => Reminder, OnReminderChanged); }
        }
        DXObservableCollection<ReminderItem> reminders;
        public DXObservableCollection<ReminderItem> Reminders { get { return reminders; } }
        public bool HasReminder {
            get { return Reminder != null; }
        }
        /// <summary>
        /// SameDay is true when Start and End share a date. Across two dates it is true only when
        /// the appointment ends exactly at the midnight after Start and lasts less than a day.
        /// Example: 10:00 to the next day's 00:00 lasts 14 hours and gives true; 10:00 to the next
        /// day's 01:00 gives false.
        /// </summary>
        public bool SameDay {
            get {
                if(Start.Date != End.Date)
                    return Duration < DateTimeHelper.DaySpan && End == Start.Date + DateTimeHelper.DaySpan;
                return true;
            }
        }
        /// <summary>
        /// Exactly 24 hours already counts as longer than a day.
        /// </summary>
        public bool LongerThanADay {
            get { return Duration >= DateTimeHelper.DaySpan; }
        }
        /// <summary>
        /// Every type except Normal counts as recurring, including Pattern and both exception
        /// types.
        /// </summary>
        public bool IsRecurring { get { return Type != AppointmentType.Normal; } }
        public bool IsException { get { return Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence; } }
        public bool IsBase { get { return Type == AppointmentType.Pattern || Type == AppointmentType.Normal; } }
        public bool IsOccurrence { get { return Type == AppointmentType.Occurrence || IsException; } }
        #endregion
        #region events
        public event EventHandler RemindersChanged;
        #endregion
        /// <summary>
        /// Reminders are compared position by position on TimeBeforeStart and AlertTime only, so
        /// the same reminders in a different order count as unequal. The argument is turned into a
        /// list once so that it can be indexed.
        /// </summary>
        internal bool RemindersEqual(IEnumerable<ReminderItem> reminders) {
            List<ReminderItem> reminderItems = reminders.ToList();
            if(reminderItems.Count != Reminders.Count)
                return false;
            for(int i = 0; i < Reminders.Count; i++) {
                ReminderItem x = Reminders[i];
                ReminderItem y = reminderItems[i];
                if(x.TimeBeforeStart != y.TimeBeforeStart || x.AlertTime != y.AlertTime)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// The new reminder reaches Reminders through OnReminderChanged, and the same instance is
        /// returned.
        /// </summary>
        public ReminderItem CreateNewReminder() {
            return Reminder = new ReminderItem();
        }
        /// <summary>
        /// Only a changed or deleted exception reverts to a regular occurrence; other types stay as
        /// they are.
        /// </summary>
        public void RestoreOccurrence() {
            if(Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence)
                Type = AppointmentType.Occurrence;
        }
        /// <summary>
        /// A null pattern clears the recurrence info. Otherwise the item points at the pattern's
        /// RecurrenceInfoId with the given index.
        /// </summary>
        public void SetPatternReference(AppointmentItem pattern, int recurrenceIndex) {
            if(pattern == null)
                SetRecurrenceInfoCore(null, true, true);
            else
                SetRecurrenceInfoCore(new PatternReference(pattern.RecurrenceInfoId, recurrenceIndex), true, true);
        }
        public void SetRecurrenceInfo(IRecurrenceInfo recurrenceInfo) {
            SetRecurrenceInfoCore(recurrenceInfo, true, true);
        }
        /// <summary>
        /// When the reminder timings already match, the method returns early, so the collection is
        /// not rebuilt and no change events fire.
        /// </summary>
        internal void SetReminders(IList<ReminderItem> value) {
            if(RemindersEqual(value))
                return;
            this.SetCollectionProperty(reminders, value);
        }
        /// <summary>
        /// Clones bound to this item are added after any reminders already present.
        /// </summary>
        internal void CopyReminders(AppointmentItem source) {
            if(source.reminders != null)
                reminders.AddRange(source.reminders.Select(r => r.Clone(this)));
            else
                reminders.Clear();
        }
        /// <summary>
        /// Only a reminder whose AlertTime is still DateTime.MinValue gets an alert time computed
        /// from the scheduler's client time; alert times already set are kept.
        /// </summary>
        void UpdateReminder(ReminderItem reminder, RemindersController controller) {
            if(reminder.AlertTime == DateTime.MinValue)
                controller.UpdateAlertTime(this, reminder, Scheduler.GetClientTime());
        }
        /// <summary>
        /// Without a scheduler, no alert times are computed.
        /// </summary>
        void UpdateReminders() {
            if(Scheduler != null) {
                RemindersController controller = Scheduler.AppointmentItems.RemindersController;
                foreach(ReminderItem i in Reminders) {
                    UpdateReminder(i, controller);
                }
            }
        }
        /// <summary>
        /// This reassigns the last raw value, so the coercion override runs again under the current
        /// AllDay state.
        /// </summary>
        void CoerceStart() {
            Start = originalStart;
        }
        void CoerceEnd() {
            End = originalEnd;
        }
        #region Coerce
        /// <summary>
        /// The raw value is stored before snapping, so it can be restored later. With AllDay set,
        /// 09:30 becomes 00:00 of the same day.
        /// </summary>
        protected override DateTime CoerceStart(DateTime value) {
            originalStart = value;
            if(!AllDay)
                return value;
            return value.Date;
        }
        /// <summary>
        /// The raw End is stored, and the result is clamped so it is never before Start. With
        /// AllDay set, it rounds up to the next midnight unless it is already at midnight, then
        /// adds a day if it equals Start. Example: Start day 1 00:00 with End day 1 15:00 gives day
        /// 2 00:00; End day 1 00:00 equals Start and also gives day 2 00:00.
        /// </summary>
        protected override DateTime CoerceEnd(DateTime value) {
            originalEnd = value;
            DateTime result = Start > value ? Start : value;
            if(AllDay) {
                if(result.Date < result)
                    result = result.Date.AddDays(1);
                else
                    result = result.Date;
                if(Start == result)
                    result = result.AddDays(1);
            }
            return result;
        }
        /// <summary>
        /// Start is coerced before End because CoerceEnd clamps against the current Start. The lock
        /// and unlock calls bracket both assignments, and UpdateInterval runs once afterwards.
        /// </summary>
        void OnAllDayChanged() {
            LockStartEndInterval();
            CoerceStart();
            CoerceEnd();
            UnlockStartEndInterval();
            UpdateInterval();
        }
        /// <summary>
        /// This flag stops OnReminderChanged from writing back into the collection while the
        /// collection handler is updating Reminder.
        /// </summary>
        bool lockOnReminderChanged;
        void OnReminderChanged() {
            if(lockOnReminderChanged)
                return;
            SyncCollectionOnSingleItemChanged(Reminder, Reminders);
        }
        /// <summary>
        /// These fields hold the last values passed to the coercers, before any all-day snapping.
        /// </summary>
        DateTime originalStart;
        DateTime originalEnd;
        #endregion

        /// <summary>
        /// Removed reminders are unsubscribed and released, and added ones are subscribed and
        /// initialized. Reminder is then set to the first element under the lock, which avoids
        /// re-entry. After that come the source update, the RemindersChanged event, the HasReminder
        /// notification and alert times for any new unset reminders.
        /// </summary>
        void OnRemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(e.OldItems != null)
                foreach(ReminderItem i in e.OldItems) {
                    UnsubscribeReminder(i);
                    i.UnInit();
                }
            if(e.NewItems != null)
                foreach(ReminderItem i in e.NewItems) {
                    SubscribeReminder(i);
                    i.Init(Scheduler, this);
                }
            lockOnReminderChanged = true;
            Reminder = Reminders.FirstOrDefault();
            lockOnReminderChanged = false;
            UpdateSource("Reminders");
            if(RemindersChanged != null)
                RemindersChanged(this, e);
            UpdateHasReminder();
            UpdateReminders();
        }
        /// <summary>
        /// A Reset notification from Clear carries no OldItems, so the reminders are released here
        /// while they are still in the collection.
        /// </summary>
        void OnRemindersBeforeClear(object sender, EventArgs e) {
            foreach(ReminderItem i in Reminders) {
                UnsubscribeReminder(i);
                i.UnInit();
            }
        }
        
        void SubscribeReminder(ReminderItem item) {
            item.PropertyChanged += OnReminderPropertyChanged;
        }
        void UnsubscribeReminder(ReminderItem item) {
            item.PropertyChanged -= OnReminderPropertyChanged;
        }
        /// <summary>
        /// A property change on any reminder, not only the first one, raises the Reminder
        /// notification. It also fills in that reminder's alert time if it is unset and pushes
        /// "Reminders" to the source.
        /// </summary>
        void OnReminderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            RaisePropertyChanged("Reminder", Reminder);
            if(Scheduler != null) {
                RemindersController controller = Scheduler.AppointmentItems.RemindersController;
                UpdateReminder((ReminderItem)sender, controller);
            }
            UpdateSource("Reminders");
        }
        void UpdateHasReminder() {
            RaisePropertyChanged("HasReminder", null);
        }
        /// <summary>
        /// Returns flag when value is true, otherwise default(T).
        /// </summary>
        static T GetFlag<T>(bool value, T flag) {
            if(!value)
                return default(T);
            return flag;
        }
        /// <summary>
        /// Subject, Location, Description, the label and status ids and the resources are always
        /// copied; type, time, recurrence and reminders are copied only when their flags are set.
        /// AllDay is assigned before Start and End so that the target coerces them under the
        /// source's all-day state.
        /// </summary>
        internal static void CopyProperties(AppointmentItem source, AppointmentItem target, bool copyType, bool copyTime, bool copyRecurrenceInfo, bool copyReminders) {
            if(copyType)
                target.Type = source.Type;
            target.Subject = source.Subject;
            target.Location = source.Location;
            target.Description = source.Description;
            target.LabelId = source.LabelId;
            target.StatusId = source.StatusId;
            target.SetResourceIds(source.ResourceIds);
            if(copyTime) {
                target.AllDay = source.AllDay;
                target.Start = source.Start;
                target.End = source.End;
                target.TimeZoneId = source.TimeZoneId;
            }
            CopyRecurrenceInfo(source, target, copyRecurrenceInfo);
            if(copyReminders)
                CopyReminders(source, target);

            // While the source's custom-field tracker is active, only the changed field names are
            // copied; otherwise every property is copied.
            foreach(string name in source.CustomFields.Tracker.IsActive ? source.CustomFields.Tracker.Changes : source.CustomFields.Properties)
                target.CustomFields[name] = source.CustomFields[name];
        }

        /// <summary>
        /// Exceptions keep the target's recurrence info untouched. Any other type gets a fresh
        /// RecurrenceInfo filled by Assign, so source and target do not hold the same instance.
        /// </summary>
        static void CopyRecurrenceInfo(AppointmentItem source, AppointmentItem target, bool copyRecurrenceInfo) {
            if(!copyRecurrenceInfo)
                return;
            if(source.Type == AppointmentType.ChangedOccurrence || source.Type == AppointmentType.DeletedOccurrence)
                return;
            if(source.RecurrenceInfo == null)
                target.SetRecurrenceInfo(null);
            else {
                RecurrenceInfo info = new RecurrenceInfo();
                info.Assign(source.RecurrenceInfo);
                target.SetRecurrenceInfo(info);
            }
        }
        /// <summary>
        /// Target reminders are reused by index and only their AlertTime and TimeBeforeStart are
        /// overwritten. Extra source reminders are cloned onto the target, and surplus target
        /// reminders are removed. Example: with 1 source and 3 target reminders, index 0 is
        /// overwritten and RemoveRange(1, 2) drops the rest; when the target has fewer, the count
        /// passed is 0.
        /// </summary>
        static void CopyReminders(AppointmentItem source, AppointmentItem target) {
            for(int i = 0; i < source.Reminders.Count; i++) {
                if(i < target.Reminders.Count) {
                    target.Reminders[i].AlertTime = source.Reminders[i].AlertTime;
                    target.Reminders[i].TimeBeforeStart = source.Reminders[i].TimeBeforeStart;
                }
                else
                    target.Reminders.Add(source.Reminders[i].Clone(target));
            }
            target.Reminders.RemoveRange(
                source.Reminders.Count,
                target.Reminders.Count - source.Reminders.Count
            );
        }
        /// <summary>
        /// With the default arguments, the new item receives everything CopyProperties can copy.
        /// </summary>
        internal AppointmentItem Clone(bool copyType = true, bool copyTime = true, bool copyRecurrenceInfo = true, bool copyReminders = true) {
            AppointmentItem target = new AppointmentItem();
            CopyProperties(this, target, copyType, copyTime, copyRecurrenceInfo, copyReminders);
            return target;
        }
        /// <summary>
        /// The scalar fields are compared first; LabelId and StatusId use object.Equals, so boxed
        /// values compare by value. After that come recurrence (which can be skipped), then
        /// reminder timings, then the custom fields in sequence order.
        /// </summary>
        internal static bool AppointmentsEqual(AppointmentItem x, AppointmentItem y, bool checkRecurrence = true) {
            bool eq = x.Type == y.Type &&
                 x.Subject == y.Subject &&
                x.Location == y.Location &&
                x.Description == y.Description &&
                Equals(x.LabelId, y.LabelId) &&
                Equals(x.StatusId, y.StatusId) &&
                 x.ResourcesEqual(y.ResourceIds) &&
                   x.AllDay == y.AllDay &&
                   x.Start == y.Start &&
                   x.End == y.End &&
                   x.TimeZoneId == y.TimeZoneId;
            if(eq) {
                if(!checkRecurrence || x.RecurrenceInfoEqual(y.RecurrenceInfo))
                    if(x.RemindersEqual(y.Reminders))
                        return x.CustomFields.SequenceEqual(y.CustomFields);
            }
            return false;
        }
        #region IDisposable Members
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDisposed {
            // This is true whenever Scheduler is null, including for an item that was never
            // initialized.
            get { return Scheduler == null; }
        }
        #endregion
        #region Obsolete
        [Obsolete("", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IRecurrenceChain RecurrenceChain {
            get { return null; }
        }
        [Obsolete("Use the following API instead: appointmentItem.SetPatternReference(AppointmentItem pattern, int recurrenceIndex)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetExceptionRecurrenceIndex(int index) {
            // The current RecurrenceInfoId is kept and only the recurrence index changes.
            base.SetPatternReference(RecurrenceInfoId, index);
        }
        [Obsolete("Use the following API instead: appointmentItem.SetPatternReference(AppointmentItem pattern, int recurrenceIndex)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetExceptionRecurrencePattern(AppointmentItem pattern) {
            // The current RecurrenceIndex is reused with the new pattern.
            SetPatternReference(pattern, RecurrenceIndex);
        }
        [Obsolete("Use the following API instead: scheduler.GetExceptions(AppointmentItem pattern).Count() > 0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasExceptions {
            get {
                if(Scheduler == null)
                    return false;
                IEnumerable<AppointmentItem> exceptions = Scheduler.GetExceptions(this);
                return (exceptions != null) ? (exceptions.Count() > 0) : false;
            }
        }
        [Obsolete("Use the following API instead: scheduler.GetPattern(AppointmentItem occurrenceOrException)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AppointmentItem RecurrencePattern {
            get {
                if(Scheduler != null)
                    return Scheduler.GetPattern(this);
                else
                    return null;
            }
        }
        [Obsolete("Use the following API instead: scheduler.GetOccurrenceOrException(pattern, recurrenceIndex: 0).Type = AppointmentType.ChangedOccurrence;")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AppointmentItem CreateException(AppointmentType type, int recurrenceIndex) {
            // With no scheduler, a detached copy is built, taking time and text but not type,
            // recurrence or reminders, and it references this item as its pattern. Otherwise the
            // scheduler's occurrence at the index is fetched and retyped in place.
            if(Scheduler == null) {
                AppointmentItem instance = new AppointmentItem();
                CopyProperties(this, instance, false, true, false, false);
                instance.Type = type;
                instance.SetPatternReference(this, recurrenceIndex);
                return instance;
            } else {
                AppointmentItem instance = Scheduler.GetOccurrenceOrException(this, recurrenceIndex);
                instance.Type = type;
                return instance;
            }
        }
        [Obsolete("Use the following API instead: scheduler.GetExceptions(AppointmentItem pattern)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<AppointmentItem> GetExceptions() {
            if(Scheduler != null)
                return Scheduler.GetExceptions(this);
            else
                return null;
        }
        [Obsolete("Use the following API instead: scheduler.GetOccurrenceOrException(AppointmentItem pattern, int recurrenceIndex)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AppointmentItem GetOccurrence(int recurrenceIndex) {
            return Scheduler != null ? Scheduler.GetOccurrenceOrException(this, recurrenceIndex) : null;
        }
        [Obsolete("Use the following API instead: scheduler.GetOccurrenceOrException(AppointmentItem pattern, int recurrenceIndex)")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AppointmentItem FindException(int recurrenceIndex) {
            return Scheduler != null ? Scheduler.GetOccurrenceOrException(this, recurrenceIndex) : null;
        }
        [Obsolete("Use the following API instead: var exceptions = scheduler.GetExceptions(appointment).ToList().ForEach(x => scheduler.AppointmentItems.Remove(x))")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DeleteExceptions() {
            if(Scheduler == null)
                return;
            // The exceptions are copied to a list first, so removing them does not change the
            // sequence being iterated.
            Scheduler.GetExceptions(this).ToList().ForEach(x => Scheduler.AppointmentItems.Remove(x));
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Assign(AppointmentItem src) {
            // Everything except type, recurrence info and reminders is copied.
            CopyProperties(src, this, false, true, false, false);
        }
        #endregion
    }
}
