/*
 * Implements a scheduler view that lists appointments for a set of individual days. The days come
 * from the Days collection or from DayCount consecutive days starting at the scheduler's Start.
 * Change handlers for Days, DayCount, Start and the limit interval keep these three values in step
 * and then rebuild the visible day intervals. Two lockers and the limitIntervalDays field stop
 * these handlers from re-entering each other. The rebuilt intervals feed an appointment cache and
 * the visual data that render the list.
 */
namespace DevExpress.Xpf.Scheduling {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Scheduling.Common;
    using DevExpress.Xpf.Scheduling.Input;
    using DevExpress.Xpf.Scheduling.Internal;
    using DevExpress.Xpf.Scheduling.Visual;
    using DevExpress.Xpf.Scheduling.VisualData;
    using DevExpress.XtraScheduler;
    using DevExpress.Utils;
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;

    [StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(AgendaAppointmentControl))]
    public class AgendaView : ListViewBase {
        public static readonly DependencyProperty ShowAppointmentStatusProperty;
        public static readonly DependencyProperty ShowAppointmentIntervalProperty;
        public static readonly DependencyProperty ShowAppointmentLocationProperty;
        public static readonly DependencyProperty ShowAppointmentDescriptionProperty;
        public static readonly DependencyProperty ShowAppointmentArrowImagesProperty;
        public static readonly DependencyProperty ShowAppointmentRecurrenceImageProperty;
        public static readonly DependencyProperty ShowAppointmentReminderImageProperty;
        public static readonly DependencyProperty AppointmentIntervalStringFormatProperty;
        public static readonly DependencyProperty AppointmentFullIntervalStringFormatProperty;
        public static readonly DependencyProperty AppointmentLeftArrowTextStringFormatProperty;
        public static readonly DependencyProperty AppointmentRightArrowTextStringFormatProperty;
        public static readonly DependencyProperty AppointmentAllDayTextProperty;
        public static readonly DependencyProperty ShowAppointmentLabelProperty;
        public static readonly DependencyProperty ShowAppointmentResourceProperty;
        public static readonly DependencyProperty DayCountProperty;
        public static readonly DependencyProperty DaysProperty;
        public static readonly DependencyProperty AppointmentStyleProperty;
        public static readonly DependencyProperty AppointmentContentTemplateProperty;
        public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
        public static readonly DependencyProperty GridControlStyleProperty;
        public static readonly DependencyProperty TableViewStyleProperty;

        static AgendaView() {
            // Every display flag defaults to true. Each format string is validated by a change
            // callback and passed through a coerce callback, so an odd value can be replaced
            // before it is stored. The all-day text is read from the localizer once, when the type
            // is first used. DayCount defaults to 1. DayCount and Days are the only properties
            // with change handlers that affect layout: each handler rewrites the other so both
            // describe the same days.
            DependencyPropertyRegistrator<AgendaView>.New()
                .OverrideDefaultStyleKey()
                .Register(x => x.ShowAppointmentStatus, out ShowAppointmentStatusProperty, true)
                .Register(x => x.ShowAppointmentInterval, out ShowAppointmentIntervalProperty, true)
                .Register(x => x.ShowAppointmentLocation, out ShowAppointmentLocationProperty, true)
                .Register(x => x.ShowAppointmentDescription, out ShowAppointmentDescriptionProperty, true)
                .Register(x => x.ShowAppointmentArrowImages, out ShowAppointmentArrowImagesProperty, true)
                .Register(x => x.ShowAppointmentRecurrenceImage, out ShowAppointmentRecurrenceImageProperty, true)
                .Register(x => x.ShowAppointmentReminderImage, out ShowAppointmentReminderImageProperty, true)
                .Register(x => x.AppointmentIntervalStringFormat, out AppointmentIntervalStringFormatProperty, FormatHelper.AppointmentIntervalStringFormat3, (x, oldValue, newValue) => FormatHelper.ValidateAppointmentIntervalStringFormat3(newValue), (x, v) => FormatHelper.CoerceAppointmentIntervalStringFormat3(v))
                .Register(x => x.AppointmentFullIntervalStringFormat, out AppointmentFullIntervalStringFormatProperty, FormatHelper.AppointmentIntervalStringFormat2, (x, oldValue, newValue) => FormatHelper.ValidateAppointmentIntervalStringFormat2(newValue), (x, v) => FormatHelper.CoerceAppointmentIntervalStringFormat2(v))
                .Register(x => x.AppointmentLeftArrowTextStringFormat, out AppointmentLeftArrowTextStringFormatProperty, FormatHelper.AppointmentLeftArrowTextStringFormat, (x, oldValue, newValue) => FormatHelper.ValidateAppointmentLeftArrowTextStringFormat(newValue), (x, v) => FormatHelper.CoerceAppointmentLeftArrowTextStringFormat(v))
                .Register(x => x.AppointmentRightArrowTextStringFormat, out AppointmentRightArrowTextStringFormatProperty, FormatHelper.AppointmentRightArrowTextStringFormat, (x, oldValue, newValue) => FormatHelper.ValidateAppointmentRightArrowTextStringFormat(newValue), (x, v) => FormatHelper.CoerceAppointmentRightArrowTextStringFormat(v))
                .Register(x => x.AppointmentAllDayText, out AppointmentAllDayTextProperty, SchedulerLocalizer.GetString(SchedulerStringId.Appointment_AllDay))
                .Register(x => x.ShowAppointmentLabel, out ShowAppointmentLabelProperty, true)
                .Register(x => x.ShowAppointmentResource, out ShowAppointmentResourceProperty, true)
                .Register(x => x.DayCount, out DayCountProperty, 1, (x, oldValue, newValue) => x.OnDayCountChanged(oldValue, newValue))
                .Register(x => x.Days, out DaysProperty, (IEnumerable<DateTime>)null, (x, oldValue, newValue) => x.OnDaysChanged(oldValue, newValue))
                .Register(x => x.AppointmentStyle, out AppointmentStyleProperty, (Style)null)
                .Register(x => x.AppointmentContentTemplate, out AppointmentContentTemplateProperty, (DataTemplate)null)
                .Register(x => x.AppointmentContentTemplateSelector, out AppointmentContentTemplateSelectorProperty, (DataTemplateSelector)null)
                .Register(x => x.GridControlStyle, out GridControlStyleProperty, (Style)null)
                .Register(x => x.TableViewStyle, out TableViewStyleProperty, (Style)null);
        }

        [Description("Gets or sets whether to display the status indicator within appointments. This is a dependency property.")]
        public bool ShowAppointmentStatus {
            get { return (bool)GetValue(ShowAppointmentStatusProperty); }
            set { SetValue(ShowAppointmentStatusProperty, value); }
        }
        [Description("Gets or sets whether to display an appointment's start and end date and time. This is a dependency property.")]
        public bool ShowAppointmentInterval {
            get { return (bool)GetValue(ShowAppointmentIntervalProperty); }
            set { SetValue(ShowAppointmentIntervalProperty, value); }
        }
        [Description("Gets or sets whether to display the appointment's location. This is a dependency property.")]
        public bool ShowAppointmentLocation {
            get { return (bool)GetValue(ShowAppointmentLocationProperty); }
            set { SetValue(ShowAppointmentLocationProperty, value); }
        }
        [Description("Gets or sets whether to display descriptions within appointments. This is a dependency property.")]
        public bool ShowAppointmentDescription {
            get { return (bool)GetValue(ShowAppointmentDescriptionProperty); }
            set { SetValue(ShowAppointmentDescriptionProperty, value); }
        }
        [Description("Gets or sets whether to display arrows that indicate appointments that last more than one day. This is a dependency property.")]
        public bool ShowAppointmentArrowImages {
            get { return (bool)GetValue(ShowAppointmentArrowImagesProperty); }
            set { SetValue(ShowAppointmentArrowImagesProperty, value); }
        }
        [Description("Gets or sets whether to display icons that indicate recurring appointments. This is a dependency property.")]
        public bool ShowAppointmentRecurrenceImage {
            get { return (bool)GetValue(ShowAppointmentRecurrenceImageProperty); }
            set { SetValue(ShowAppointmentRecurrenceImageProperty, value); }
        }
        [Description("Gets or sets whether to display icons that indicate appointments that have reminders. This is a dependency property.")]
        public bool ShowAppointmentReminderImage {
            get { return (bool)GetValue(ShowAppointmentReminderImageProperty); }
            set { SetValue(ShowAppointmentReminderImageProperty, value); }
        }
        [Description("Gets or sets the format of the string displayed in appointments that indicates the interval of an appointment. This is a dependency property.")]
        public string AppointmentIntervalStringFormat {
            get { return (string)GetValue(AppointmentIntervalStringFormatProperty); }
            set { SetValue(AppointmentIntervalStringFormatProperty, value); }
        }
        [Description("Gets or sets the format of the string displayed in appointments that indicates the full interval of an appointment. This is a dependency property.")]
        public string AppointmentFullIntervalStringFormat {
            get { return (string)GetValue(AppointmentFullIntervalStringFormatProperty); }
            set { SetValue(AppointmentFullIntervalStringFormatProperty, value); }
        }
        [Description("Gets or sets the format of the string displayed in appointments that do not fit in the view area. This is a dependency property.")]
        public string AppointmentLeftArrowTextStringFormat {
            get { return (string)GetValue(AppointmentLeftArrowTextStringFormatProperty); }
            set { SetValue(AppointmentLeftArrowTextStringFormatProperty, value); }
        }
        [Description("Gets or sets the format of the string displayed in appointments that do not fit in the view area. This is a dependency property.")]
        public string AppointmentRightArrowTextStringFormat {
            get { return (string)GetValue(AppointmentRightArrowTextStringFormatProperty); }
            set { SetValue(AppointmentRightArrowTextStringFormatProperty, value); }
        }
		[Description("Specifies the text that indicates all-day appointments. This is a dependency property.")]
        public string AppointmentAllDayText {
            get { return (string)GetValue(AppointmentAllDayTextProperty); }
            set { SetValue(AppointmentAllDayTextProperty, value); }
        }
        [Description("Gets or sets whether to display labels within appointments. This is a dependency property.")]
        public bool ShowAppointmentLabel {
            get { return (bool)GetValue(ShowAppointmentLabelProperty); }
            set { SetValue(ShowAppointmentLabelProperty, value); }
        }
        [Description("Gets or sets whether to display the resource name within appointments. This is a dependency property.")]
        public bool ShowAppointmentResource {
            get { return (bool)GetValue(ShowAppointmentResourceProperty); }
            set { SetValue(ShowAppointmentResourceProperty, value); }
        }
        [Description("Gets or sets the number of consecutive days displayed in the Agenda View. This is a dependency property.")]
        public int DayCount {
            get { return (int)GetValue(DayCountProperty); }
            set { SetValue(DayCountProperty, value); }
        }
        [Description("Specifies the collection of System.DateTime values representing the days displayed in the Agenda View.")]
        public IEnumerable<DateTime> Days {
            get { return (IEnumerable<DateTime>)GetValue(DaysProperty); }
            set { SetValue(DaysProperty, value); }
        }
        [Description("Gets or sets the style of appointments in the Agenda View. This is a dependency property.")]
        public Style AppointmentStyle {
            get { return (Style)GetValue(AppointmentStyleProperty); }
            set { SetValue(AppointmentStyleProperty, value); }
        }
        [Description("Gets or sets the data template used to display the content of appointments in the Agenda View. This is a dependency property.")]
        public DataTemplate AppointmentContentTemplate {
            get { return (DataTemplate)GetValue(AppointmentContentTemplateProperty); }
            set { SetValue(AppointmentContentTemplateProperty, value); }
        }
        [Description("Gets or sets an object that selects an appointment content template based on custom logic. This is a dependency property.")]
        public DataTemplateSelector AppointmentContentTemplateSelector {
            get { return (DataTemplateSelector)GetValue(AppointmentContentTemplateSelectorProperty); }
            set { SetValue(AppointmentContentTemplateSelectorProperty, value); }
        }
        [Description("Gets or sets the style applied to a GridControl object used by the view. This is a dependency property.")]
        public Style GridControlStyle {
            get { return (Style)GetValue(GridControlStyleProperty); }
            set { SetValue(GridControlStyleProperty, value); }
        }
        [Description("Gets or sets the style applied to a TableView object used by the view. This is a dependency property.")]
        public Style TableViewStyle {
            get { return (Style)GetValue(TableViewStyleProperty); }
            set { SetValue(TableViewStyleProperty, value); }
        }

        /// <summary>
        /// Held while this class writes Days itself, so OnDaysCollectionChangedCore skips its own
        /// resync and does not loop back into Start and DayCount.
        /// </summary>
        readonly Locker daysChangedLocker;
        /// <summary>
        /// Held while DayCount is written or its change is handled, so the count copied from Days
        /// is not turned back into a rebuilt Days collection.
        /// </summary>
        readonly Locker dayCountChangedLocker;
        readonly SchedulerHitInfoBuilder hitInfoBuilder;
        /// <summary>
        /// This view's own list of one-day intervals, reshaped in place by UpdateVisibleIntervals;
        /// its overall span is used for visibility tests and by HasLimitInterval.
        /// </summary>
        readonly TimeIntervalCollection innerVisibleIntervals;
        /// <summary>
        /// Fetches appointments through GetCachedAppointments for the intervals given in
        /// UpdateLayoutAppointments, and serves filtered lookups in GetLayoutAppointments.
        /// </summary>
        readonly AppointmentsCache layoutAppointmentsCache;
        /// <summary>
        /// Reused buffer for the current visible intervals as ranges; it is cleared and refilled
        /// before each cache update.
        /// </summary>
        readonly List<DateTimeRange> layoutAppointmentsIntervals;
        /// <summary>
        /// Days found while coercing against the scheduler's limit interval. While non-null it
        /// marks a coercion still in progress: OnLimitIntervalChanged returns early and
        /// OnStartChanged uses it instead of coercing again.
        /// </summary>
        internal IEnumerable<DateTime> limitIntervalDays;

        public AgendaView() {
            this.innerVisibleIntervals = new TimeIntervalCollection();
            this.daysChangedLocker = new Locker();
            this.dayCountChangedLocker = new Locker();
            this.layoutAppointmentsCache = new AppointmentsCache(x => GetCachedAppointments(x));
            this.layoutAppointmentsIntervals = new List<DateTimeRange>();
            this.hitInfoBuilder = new SchedulerHitInfoBuilder();
        }

        public override ViewType Type { get { return ViewType.AgendaView; } }
        /// <summary>
        /// False when the scheduler has no custom limit, and also while the inner intervals are
        /// still empty (zero duration), for example before the first update.
        /// </summary>
        internal bool HasLimitInterval { get { return Scheduler.IsCustomLimitInterval && innerVisibleIntervals.Duration != TimeSpan.Zero; } }
        internal TimeIntervalCollection InnerActualVisibleIntervals { get { return innerVisibleIntervals; } }
        internal override HitInfoBuilderBase HitInfoBuilder { get { return hitInfoBuilder; } }
        internal override DateTimeRange VisibleInterval {
            get { return innerVisibleIntervals.Interval.ToDateTimeRange(); }
        }
        internal override void MakeAppointmentVisible(AppointmentItem appointment) {
            // Runs through the scheduler's action queue. Start moves to the appointment's date
            // only when the appointment lies wholly outside the current overall span, touching its
            // bounds included; the visual data then scrolls to the appointment either way.
            Scheduler.ActionQueue.Immediate(() => {
                if (!InnerActualVisibleIntervals.Interval.IntersectsWithExcludingBoundsEx(appointment.ToTimeInterval()))
                    Scheduler.Start = appointment.Start.Date;

                ((ListViewVisualDataBase)VisualData).MakeAppointmentVisible(appointment);
            });
        }
        public override void NavigateForward() {
            // The helpers build the next or previous day set from the current Days. Navigate then
            // checks that set against the limit interval, if one is set.
            Navigate(DaysHelper.CreateNextDays(Days));
        }
        public override void NavigateBackward() {
            Navigate(DaysHelper.CreatePrevDays(Days));
        }
        protected virtual List<AppointmentItem> GetCachedAppointments(DateTimeRange clientInterval) {
            // The second argument is passed as true for every cache fill made by this view.
            return Scheduler.GetAppointments(clientInterval, true);
        }
        internal override void UpdateLayoutAppointments(SchedulerChangeActions actions) {
            // Clearing the cache only drops fetched appointments; the intervals below are
            // refreshed only when the same actions also ask for recreated visual data or updated
            // layout appointments.
            if (actions.Contains(SchedulerChangeActions.ClearLayoutAppointments))
                layoutAppointmentsCache.Clear();
            if (actions.Contains(SchedulerChangeActions.RecreateVisualData) || actions.Contains(SchedulerChangeActions.UpdateLayoutAppointments)) {
                layoutAppointmentsIntervals.Clear();
                // The list is refilled from the current inner intervals, then handed to the cache,
                // and finally the visual data are told to redraw appointments, in that order.
                if (InnerActualVisibleIntervals != null)
                    layoutAppointmentsIntervals.AddRange(InnerActualVisibleIntervals.Select(x => x.ToDateTimeRange()));

                layoutAppointmentsCache.UpdateIntervals(layoutAppointmentsIntervals);
                ((AgendaViewVisualData)VisualData).InvalidateAppointments();
            }
        }
        /// <summary>
        /// Without a limit the new date only moves Start before the intervals are recomputed. With
        /// a limit, the return value of CoerceStart is ignored and Days is taken from
        /// limitIntervalDays. The field is cleared only after the intervals are rebuilt, so
        /// handlers that run during these assignments still see a coercion in progress.
        /// </summary>
        internal virtual void GoToDate(DateTime date) {
            if (!HasLimitInterval) {
                Scheduler.UpdateStart(date);
                UpdateVisibleIntervals();
            } else {
                LimitIntervalHelper.CoerceStart(this, date);
                Days = limitIntervalDays;
                UpdateVisibleIntervals();
                limitIntervalDays = null;
            }
        }
        internal void OnLimitIntervalChanged() {
            // Skips when there is no limit, or when a coercion is already pending through
            // limitIntervalDays.
            if (!HasLimitInterval || limitIntervalDays != null)
                return;
            DateTime start = Scheduler.Start;
            DateTime newStart = LimitIntervalHelper.CoerceStart(this, start);
            // Selected appointments are checked against the new limit before Start or Days move.
            Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByInterval(Scheduler.LimitInterval.ToTimeInterval());
            // When the coerced start differs, only Start is updated here and the pending days are
            // discarded. Otherwise the coerced days are written under the days lock, so no Start
            // resync happens, and the intervals are rebuilt directly.
            if (newStart != start) {
                Scheduler.UpdateStart(newStart);
                limitIntervalDays = null;    
            } else {
                daysChangedLocker.DoLockedAction(() => Days = limitIntervalDays);
                limitIntervalDays = null;
                Update(UpdateActions.UpdateIntervals);
                QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
            }
        }
        internal void OnStartChanged() {
            DateTime start = Scheduler.Start;
            // Three cases. With a limit and no pending coercion, Start is coerced first (which may
            // re-enter this handler) and the coerced days are applied and cleared. With a pending
            // coercion, its days are applied but the field is left for its owner to clear. Without
            // a limit, the existing Days are shifted so they begin at the new Start's date.
            if (HasLimitInterval) {
                if (limitIntervalDays == null) {
                    DateTime newStart = LimitIntervalHelper.CoerceStart(this, start);
                    if (start != newStart)
                        Scheduler.Start = newStart;
                    daysChangedLocker.DoLockedAction(() => Days = limitIntervalDays);
                    limitIntervalDays = null;
                } else {
                    daysChangedLocker.DoLockedAction(() => Days = limitIntervalDays);
                }
            } else {
                // Written under the days lock so that setting Days does not write Start back and
                // call this handler again.
                daysChangedLocker.DoLockedAction(() => Days = DaysHelper.CreateShiftedDays(Days, start.Date));
            }
            Update(UpdateActions.UpdateIntervals);
            QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
        }
        internal void UpdateVisibleIntervals() {
            // Does nothing until the view is attached to a scheduler and is the active view.
            if (Scheduler == null || !IsActive)
                return;
            // Builds one interval per day returned by GetActualDays. The scheduler's existing
            // collection is updated through the helper rather than replaced, and this view's
            // collection is reshaped to match. Selected appointments are then checked against the
            // scheduler's collection.
            TimeIntervalCollection actualVisibleIntervals = VisibleIntervalsHelper.CreateDaysIntervals(GetActualDays(Scheduler.Start));
            TimeIntervalCollection oldIntervals = Scheduler.InnerVisibleIntervals;
            VisibleIntervalsHelper.Update(actualVisibleIntervals, oldIntervals);
            innerVisibleIntervals.TransformTo(actualVisibleIntervals);
            Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByIntervals(oldIntervals);
        }
        internal override void Update(UpdateActions actions) {
            // Only the UpdateIntervals action is handled. It is ignored until the scheduler
            // exists, the view is active and the scheduler's interval collection is present.
            if (Scheduler != null && IsActive && Scheduler.InnerVisibleIntervals != null && actions.Contains(UpdateActions.UpdateIntervals))
                UpdateVisibleIntervals();
        }
        internal override void RecreateVisualData() {
            VisualData = new AgendaViewVisualData(this);
        }
        protected override void OnIsActiveChangedCore() {
            daysChangedLocker.DoLockedAction(() => {
                // When the view's active state changes, Days is rebuilt as DayCount consecutive
                // days from Start, under the days lock so Start and DayCount are not rewritten
                // from it. This happens before the base handler runs.
                Days = DaysHelper.CreateContinuousDays(Scheduler.Start, DayCount);
            });
            base.OnIsActiveChangedCore();
        }
        protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
            return new DayIntervalCollection();
        }
        protected override IDisposable CreateVisibleIntervalsBinding(ObservableCollection<DateTimeRange> targetVisibleIntervals) {
            // One-way binding from this view's intervals to the target collection, with each
            // interval converted to a DateTimeRange.
            return CollectionBindingHelper.BindOneWay(targetVisibleIntervals, x => x.ToDateTimeRange(), innerVisibleIntervals, false, true);
        }
        internal override IEnumerable<AppointmentItem> GetLayoutAppointments(DateTimeRange interval) {
            // Cached appointments for the range are further limited to those whose resources the
            // scheduler reports as visible.
            return layoutAppointmentsCache.GetAppointments(interval).Where(a => Scheduler.CheckValidAppointmentVisibleResources(a));
        }
        internal override IEnumerable<DateTimeRange> GetIntervals() {
            // One whole-day range per distinct day, for example days D and D+2 give [D, D+1) and
            // [D+2, D+3), with the gap left out.
            return GetActualDays(Scheduler.Start).Select(d => new DateTimeRange(d, d.AddDays(1)));
        }
        void Navigate(IList<DateTime> newDays) {
            // Without a limit, or when every new day passes the limit check, the new days are
            // applied as they are. Otherwise the helper tries to fit the shift inside the limit; a
            // null result leaves Days and the intervals unchanged, so navigation stops at the
            // limit.
            if (!HasLimitInterval || LimitIntervalHelper.CheckValidDays(Scheduler.LimitInterval, newDays)) {
                Days = newDays;
                UpdateVisibleIntervals();
                return;
            }
            if (HasLimitInterval) {
                IEnumerable<DateTime> newDaysValue = LimitIntervalHelper.CoerceDaysOnShift(Scheduler.LimitInterval, Days, newDays);
                if (newDaysValue != null) {
                    Days = newDaysValue;
                    UpdateVisibleIntervals();
                }
            }
        }
        void OnDayCountChanged(int oldValue, int newValue) {
            // The count lock is held for the whole handler, so writing DayCount back below
            // re-enters this method but does not rebuild Days again. The inner days step also runs
            // only when Days is not already being set from elsewhere, for example from
            // OnDaysCollectionChangedCore.
            dayCountChangedLocker.DoLockedAction(() => {
                daysChangedLocker.DoLockedActionIfNotLocked(() => {
                    // For example, DayCount 3 with Start on day D gives D, D+1, D+2. If the helper
                    // returns a different number of days, DayCount is corrected to that number.
                    ObservableCollection<DateTime> actualDays = DaysHelper.CreateContinuousDays(Scheduler.Start, DayCount);
                    Days = actualDays;
                    int count = actualDays.Count;
                    if (newValue != count)
                        DayCount = count;
                });
                Update(UpdateActions.UpdateIntervals);
                QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);   
            });
        }
        void OnDaysChanged(object oldValue, object newValue) {
            // Moves the change subscription from the old collection to the new one, so edits to a
            // collection that is no longer assigned stop triggering a resync.
            INotifyCollectionChanged oldCollection = oldValue as INotifyCollectionChanged;
            INotifyCollectionChanged newCollection = newValue as INotifyCollectionChanged;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= OnDaysCollectionChanged;
            if (newCollection != null)
                newCollection.CollectionChanged += OnDaysCollectionChanged;
            OnDaysCollectionChangedCore();
        }
        void OnDaysCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            OnDaysCollectionChangedCore();
        }
        void OnDaysCollectionChangedCore() {
            // Days can be set before the view is attached to a scheduler; the resync then waits
            // for a later change.
            if (Scheduler == null)
                return;
            // With a limit, Days is coerced into it. Without a limit, a null or empty Days falls
            // back to a single day at Start. Each of these assignments re-enters OnDaysChanged,
            // but the days lock keeps the resync from running twice.
            daysChangedLocker.DoLockedActionIfNotLocked(() => {
                if (HasLimitInterval)
                    Days = LimitIntervalHelper.CoerceDays(Scheduler.LimitInterval, Scheduler.Start, Days);
                else if (Days == null || Days.Count() < 1)
                    Days = new ObservableCollection<DateTime> { Scheduler.Start };

                // Start becomes the earliest entry and DayCount the raw entry count, each under
                // its own lock. For example, Days D+3, D+1 sets Start to D+1 and DayCount to 2.
                // Duplicate entries are counted here, although GetActualDays drops them.
                Scheduler.StartChangedLocker.DoLockedAction(() => Scheduler.Start = Days.Min());
                dayCountChangedLocker.DoLockedAction(() => DayCount = Days.Count());
                Update(UpdateActions.UpdateIntervals);
                QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
            });
        }

        IEnumerable<DateTime> GetActualDays(DateTime start) {
            // A null or empty Days yields just the date of the start argument. Otherwise entries
            // are reduced to their dates, duplicates removed and the result sorted: D+2 at 14:00,
            // D and D+2 give D, D+2.
            if (Days == null || Days.Count() == 0)
                return start.Date.Yield();
            return Days.Select(x => x.Date).Distinct().OrderBy(x => x);
        }
    }
}
