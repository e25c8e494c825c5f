/*
 * Three scheduler views built on DayViewBase: a day view that shows an arbitrary set of dates, a
 * week view, and a work-week view. DayView keeps Days, DayCount and Scheduler.Start in step with
 * each other. It uses two lockers so that writing one of them from inside another's change handler
 * does not run that handler's own rebuilding logic again. Button navigation computes the new days,
 * checks them against the scheduler's limit interval, and pushes them with a shifted cell
 * selection through VisibleIntervalsHelper.Update; keyboard navigation only reassigns Days. The
 * week views move Scheduler.Start by whole weeks and, when SyncSettingsWithDayView is set, bind
 * their settings to the day view after attaching.
 */
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DevExpress.XtraScheduler.Native;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Scheduling {
	public class DayView : DayViewBase {
		public static readonly System.Windows.DependencyProperty DayCountProperty;

        public static readonly System.Windows.DependencyProperty DaysProperty;

        /// <summary>
        /// Held while the view itself writes Days, so that OnDaysCollectionChangedCore and the
        /// inner block of OnDayCountChanged, which run only when it is not held, skip their resync.
        /// </summary>
        readonly Locker daysChangedLocker = new Locker();
        /// <summary>
        /// Held while DayCount is written from the Days handler and while OnDayCountChanged does
        /// its work.
        /// </summary>
        readonly Locker dayCountChangedLocker = new Locker();

        [Description("Gets or sets the number of days that are simultaneously displayed within the Day View. This is a dependency property.")]
		public int DayCount {
			get { return (int)GetValue(DayCountProperty); }
			set { SetValue(DayCountProperty, value); }
        }

        [Description("Gets or sets the days displayed in the DayView.")]
        public IEnumerable<DateTime> Days {
            get { return (IEnumerable<DateTime>)GetValue(DaysProperty); }
            set { SetValue(DaysProperty, value); }
        }

        static DayView() {
            var dependencyPropertyRegistrator = DependencyPropertyRegistrator<DayView>.New()
				.OverrideDefaultStyleKey();
			// DayCount defaults to 1, and changes are routed to OnDayCountChanged.
			dependencyPropertyRegistrator.Register(x => x.DayCount, out DayCountProperty, 1,
				(x, oldValue, newValue) => x.OnDayCountChanged(oldValue, newValue));
            // The registered default is null, but the constructor replaces it with an empty
            // observable collection.
            dependencyPropertyRegistrator.Register(x => x.Days, out DaysProperty, (IEnumerable<DateTime>)null,
                (x, oldValue, newValue) => x.OnDaysChanged(oldValue, newValue));
        }

        public DayView() {
            // Assigning here runs OnDaysChanged, which subscribes to collection changes; with no
            // Scheduler yet, the resync returns early.
            Days = new ObservableCollection<DateTime>();
        }
        #region Properties
        public override ViewType Type { get { return ViewType.DayView; } }
        #endregion Properties

        #region Methods
        public override void NavigateForward() {
            // ButtonNavigation reads newDays[0], so the helper's result is indexed directly.
            ButtonNavigation(DaysHelper.CreateNextDays(Days));
        }
        public override void NavigateBackward() {
            ButtonNavigation(DaysHelper.CreatePrevDays(Days));
        }

        internal override TimeIntervalCollection CalculateVisibleIntervals(DateTime start) {
            // GetActualDays falls back to the single date of start when Days is empty.
            return VisibleIntervalsHelper.CreateDaysIntervals(GetActualDays(start));
        }

        internal override void NavigateNextInterval() {
            // When only work time is shown, the shift skips to the next day in Scheduler.WorkDays.
            // A null result from either helper is ignored by KeyboardNavigation.
            IEnumerable<DateTime> newDays = ShowWorkTimeOnly ?
                DaysHelper.TryShiftToNextWorkDay(GetActualDays(Scheduler.Start), Scheduler.WorkDays) :
                DaysHelper.TryShiftToNextDay(GetActualDays(Scheduler.Start));
            KeyboardNavigation(newDays);
        }
        internal override void NavigatePrevInterval() {
            IEnumerable<DateTime> newDays = ShowWorkTimeOnly ?
                DaysHelper.TryShiftToPrevWorkDay(GetActualDays(Scheduler.Start), Scheduler.WorkDays) :
                DaysHelper.TryShiftToPrevDay(GetActualDays(Scheduler.Start));
            KeyboardNavigation(newDays);
        }

        protected override void OnIsActiveChangedCore() {
            // Rebuilds Days as DayCount consecutive days from Scheduler.Start under the lock, so
            // the Days handler does not coerce them or write Scheduler.Start back.
            daysChangedLocker.DoLockedAction(() => {
                Days = DaysHelper.CreateContinuousDays(Scheduler.Start, DayCount);
            });
            base.OnIsActiveChangedCore();
        }

        protected override void OnStartChangedCore(DateTime start) {
            daysChangedLocker.DoLockedAction(() => {
                // Without a limit interval, the current day pattern is shifted so that it starts
                // on start.Date. With a limit interval, the precomputed limitIntervalCoercedDays
                // are adopted as they are.
                IEnumerable<DateTime> newDays = !HasLimitInterval ? DaysHelper.CreateShiftedDays(Days, start.Date) : limitIntervalCoercedDays;
                Days = newDays;
            });
        }

        /// <summary>
        /// Handles three cases: no limit interval, new days that fit the limit, and new days that
        /// must be coerced into it.
        /// </summary>
        private void ButtonNavigation(IList<DateTime> newDays) {
            if (!HasLimitInterval) {
                // The selection moves by the distance from the current first visible start to the
                // new first day. For example, a first visible start of Mon 00:00 and newDays[0] of
                // Wed, with ShowWorkTimeOnly off, shifts the selection by two days.
                DateTime actualStart = newDays[0];
                if (ShowWorkTimeOnly)
                    actualStart += ActualWorkTime.Start;
                VisibleIntervalsHelper.Update(this, newDays, Scheduler.CreateShiftedSelectedInterval(actualStart - Scheduler.VisibleIntervals[0].Start));
                UpdateVisibleIntervals(Scheduler.Start);
            }
            else if (LimitIntervalHelper.CheckValidDays(Scheduler.LimitInterval, newDays)) {
                var actualStart = newDays[0];
                if (ShowWorkTimeOnly)
                    actualStart += ActualWorkTime.Start;

                VisibleIntervalsHelper.Update(this, newDays,
                LimitIntervalHelper.CreateShiftedSelectedInterval(this, actualStart));
                UpdateVisibleIntervals(Scheduler.Start);
            }
            else {
                // A null result means no valid shift exists, and the view stays as it is.
                IEnumerable<DateTime> newCoercedDays = LimitIntervalHelper.CoerceDaysOnShift(Scheduler.LimitInterval, Days, newDays);
                if (newCoercedDays != null) {
                    var actualStart = newCoercedDays.First();
                    if (ShowWorkTimeOnly)
                        actualStart += ActualWorkTime.Start;
                    VisibleIntervalsHelper.Update(this, newCoercedDays,
                        LimitIntervalHelper.CreateShiftedSelectedInterval(this, actualStart));
                    UpdateVisibleIntervals(Scheduler.Start);
                }
            }
        }
        private void KeyboardNavigation(IEnumerable<DateTime> newDays) {
            if (newDays == null)
                return;
            // Under a custom limit interval, shifted days outside it are dropped silently rather
            // than coerced.
            if (Scheduler.IsCustomLimitInterval) {
                if (CheckValidLimitedDays(newDays))
                    Days = newDays;

            }
            else {
                if (newDays != null) Days = newDays;
            }
        }
        private bool CheckValidLimitedDays(IEnumerable<DateTime> days) {
            DateTimeRange limitInterval = Scheduler.LimitInterval;
            // Days must start on or after the limit start, and the last day must fall before the
            // limit's final tick. For example, with an end of Jan 10 00:00, a day of Jan 9 00:00
            // passes and Jan 10 fails.
            if (days.First() < limitInterval.Start)
                return false;
            return days.Last() < limitInterval.End.AddTicks(-1);
        }

        private IEnumerable<DateTime> GetActualDays(DateTime start) {
            // Strips times, removes duplicates and sorts. For example, {Mar 3 14:00, Mar 1, Mar 3}
            // becomes {Mar 1, Mar 3}.
            if (Days == null || Days.Count() == 0) return new[] { start.Date };
            return Days.Select(x => x.Date).Distinct().OrderBy(x => x);
        }
        private void OnDayCountChanged(int oldValue, int newValue) {
            // Before the view is attached to a scheduler, the new count is only stored.
            if (Scheduler == null) return;
            dayCountChangedLocker.DoLockedAction(() => {
                // Skipped when the Days handler is the one setting DayCount, so Days is not
                // rebuilt from the count; the interval update below still runs.
                daysChangedLocker.DoLockedActionIfNotLocked(() => {
                    var newDays = DaysHelper.CreateContinuousDays(Scheduler.Start, DayCount);
                    Days = newDays;
                    int realSize = newDays.Count;
                    // The helper may produce a different number of days than requested, so
                    // DayCount is corrected. The nested change finds daysChangedLocker held and
                    // skips rebuilding Days.
                    if (newValue != realSize)
                        DayCount = realSize;
                });
                Update(UpdateActions.UpdateIntervals);
                QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
            });
        }

        private void OnDaysChanged(object oldValue, object newValue) {
            // Moves the CollectionChanged subscription from the old collection to the new one, so
            // in-place edits of Days also resync the view.
            var oldColl = oldValue as INotifyCollectionChanged;
            var newColl = newValue as INotifyCollectionChanged;
            if (oldColl != null) oldColl.CollectionChanged -= OnDaysCollectionChanged;
            if (newColl != null) newColl.CollectionChanged += OnDaysCollectionChanged;
            OnDaysCollectionChangedCore();
        }
        private void OnDaysCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            OnDaysCollectionChangedCore();
        }
        private void OnDaysCollectionChangedCore() {
            if (Scheduler == null) return;
            // Assigning Days inside this block re-enters OnDaysChanged, which resubscribes but
            // finds the lock held and does not recurse.
            daysChangedLocker.DoLockedActionIfNotLocked(() => {
                // With a limit interval, the days are coerced into it; without one, an empty or
                // null Days becomes a single day at Scheduler.Start.
                if (HasLimitInterval)
                    Days = LimitIntervalHelper.CoerceDays(Scheduler.LimitInterval, Scheduler.Start, Days);
                else if (Days == null || Days.Count() < 1)
                    Days = new ObservableCollection<DateTime>(new DateTime[] { Scheduler.Start });

                // The earliest day becomes the scheduler start, under the scheduler's start
                // locker.
                Scheduler.StartChangedLocker.DoLockedAction(() => {
                    Scheduler.Start = Days.Min();
                });
                dayCountChangedLocker.DoLockedAction(() => {
                    // Counts entries as stored; the handler this triggers skips its rebuild
                    // because daysChangedLocker is held.
                    DayCount = Days.Count();
                });
                Update(UpdateActions.UpdateIntervals);
                QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
            });
        }

        /// <summary>
        /// Days that OnStartChangedCore adopts when a limit interval is active.
        /// </summary>
        internal IEnumerable<DateTime> limitIntervalCoercedDays;
        #endregion Methods
    }
    /// <summary>
    /// Shows the week that contains a date, aligned to Scheduler.FirstDayOfWeek. Keyboard and
    /// button navigation both move by one week.
    /// </summary>
    public class WeekView : DayViewBase
	{
		public static readonly DependencyProperty SyncSettingsWithDayViewProperty;
		[Description("Specifies whether to copy the relevant view settings from the DayView. This is a dependency property.")]
		public bool SyncSettingsWithDayView
		{
			get { return (bool)GetValue(SyncSettingsWithDayViewProperty); }
			set { SetValue(SyncSettingsWithDayViewProperty, value); }
		}

		static WeekView()
		{
			// SyncSettingsWithDayView defaults to true.
			DependencyPropertyRegistrator<WeekView>.New().OverrideDefaultStyleKey()
				.Register(d => d.SyncSettingsWithDayView, out SyncSettingsWithDayViewProperty, true);
		}

		#region Properties
		public override ViewType Type { get { return ViewType.WeekView; } }
		#endregion Properties

		#region Methods
        protected override void OnAttached() {
			base.OnAttached();
			// Binding is posted to the dispatcher, so it runs after attaching has finished rather
			// than inside it.
			if(SyncSettingsWithDayView)
				Dispatcher.BeginInvoke(new Action(() => DayViewSettingsSyncHelper.BindToDayViwSettings(this)));
		}
		public override void NavigateForward()
		{
			ShiftStartAndCellSelection(1);
		}
		public override void NavigateBackward()
		{
			ShiftStartAndCellSelection(-1);
		}

		internal override void NavigateNextInterval()
		{
			NavigateForward();
		}
		internal override void NavigatePrevInterval()
		{
			NavigateBackward();
		}

		internal void UpdateStart(DateTime start, DateTimeRange selectedRange) {
			// The start and the cell selection change in one action-queue batch. While that
			// happens, the selection is not intersected with the visible interval; visible
			// intervals are recomputed afterwards.
			Scheduler.ActionQueue.Batch(() => {
				using(LockSelectionIntersectionWithVisibleInterval()) {
					Scheduler.UpdateStart(start);
				    Scheduler.UpdateCellSelection(selectedRange);
				}
			});
			UpdateVisibleIntervals(Scheduler.Start);
		}
		private void ShiftStartAndCellSelection(int shiftedWeeks)
		{
			if (!HasLimitInterval)
			{
				// Example: Start Wed Jan 10 with shiftedWeeks 1 gives Jan 17.
				// CalculateVisibleIntervals snaps that date to its week start, and the selection
				// moves by the gap between the new and current first visible starts, plus the work
				// start when only work time is shown.
				var newDate = Scheduler.Start.AddDays(shiftedWeeks * 7);
				DateTime curStart = InnerActualVisibleIntervals[0].Start;
				TimeSpan selectionShiftOffset = CalculateVisibleIntervals(newDate).Start - curStart;
				if (ShowWorkTimeOnly)
					selectionShiftOffset += ActualWorkTime.Start;
				VisibleIntervalsHelper.Update(this, newDate, Scheduler.CreateShiftedSelectedInterval(selectionShiftOffset));
				return;
			}
			// The limit-aware helper returns null when no week can be reached, and navigation then
			// does nothing.
			DateTime? newStart = LimitIntervalHelper.CreateWeekStartOnShift(Scheduler.LimitInterval, Scheduler.FirstDayOfWeek, InnerActualVisibleIntervals.Start, Scheduler.Start, 1, shiftedWeeks);
			if (newStart.HasValue)
			{
				var start = newStart.Value;
				VisibleIntervalsHelper.Update(this, start, LimitIntervalHelper.CreateShiftedSelectedInterval(this, start));
			}
		}

		internal override TimeIntervalCollection CalculateVisibleIntervals(DateTime date)
		{
			return VisibleIntervalsHelper.CreateWeekIntervals(date, Scheduler.FirstDayOfWeek);
		}

		/// <summary>
		/// No Days bookkeeping is kept here, because the visible week follows from
		/// CalculateVisibleIntervals.
		/// </summary>
		protected override void OnStartChangedCore(DateTime newValue)
		{
			
		}
		#endregion Methods
	}

	/// <summary>
	/// Same navigation as WeekView, but the visible intervals cover only the scheduler's work days
	/// in the week.
	/// </summary>
	public class WorkWeekView : DayViewBase
	{
		public static readonly DependencyProperty SyncSettingsWithDayViewProperty;
		[Description("Specifies whether to copy the relevant view settings from the DayView. This is a dependency property.")]
		public bool SyncSettingsWithDayView
		{
			get { return (bool)GetValue(SyncSettingsWithDayViewProperty); }
			set { SetValue(SyncSettingsWithDayViewProperty, value); }
        }

        static WorkWeekView()
		{
			DependencyPropertyRegistrator<WorkWeekView>.New().OverrideDefaultStyleKey()
				.Register(d => d.SyncSettingsWithDayView, out SyncSettingsWithDayViewProperty, true);
		}

		#region Properties
		public override ViewType Type { get { return ViewType.WorkWeekView; } }
		#endregion Properties

        #region Methods
        protected override void OnAttached() {
			base.OnAttached();
			// Deferred through the dispatcher so the binding happens after attaching completes.
			if(SyncSettingsWithDayView)
				Dispatcher.BeginInvoke(new Action(() => DayViewSettingsSyncHelper.BindToDayViwSettings(this)));
		}
		public override void NavigateForward()
		{
			ShiftStartAndCellSelection(1);
		}
		public override void NavigateBackward()
		{
			ShiftStartAndCellSelection(-1);
		}

		internal override void NavigateNextInterval()
		{
			NavigateForward();
		}
		internal override void NavigatePrevInterval()
		{
			NavigateBackward();
		}

		internal override TimeIntervalCollection CalculateVisibleIntervals(DateTime date)
		{
			// Without a scheduler the default FirstDayOfWeek and WorkDays values of the scheduler
			// control are used.
			return VisibleIntervalsHelper.CreateWorkWeekIntervals(date, Scheduler == null ? (DayOfWeek)SchedulerControl.FirstDayOfWeekProperty.DefaultMetadata.DefaultValue : Scheduler.FirstDayOfWeek, Scheduler == null ? (WeekDays)SchedulerControl.WorkDaysProperty.DefaultMetadata.DefaultValue : Scheduler.WorkDays);
		}

		protected override void OnStartChangedCore(DateTime newValue)
		{
			
		}
		private void ShiftStartAndCellSelection(int shiftedWeeks)
		{
			if (!HasLimitInterval)
			{
				var newDate = Scheduler.Start.AddDays(shiftedWeeks * 7);
				DateTime curStart = InnerActualVisibleIntervals[0].Start;
				// The new date is snapped to its work-week start before the offset is taken, so
				// the selection follows the shown columns rather than the raw seven-day shift.
				TimeSpan selectionShiftOffset = CalculateVisibleIntervals(newDate).Start - curStart;
				if (ShowWorkTimeOnly)
					selectionShiftOffset += ActualWorkTime.Start;

				VisibleIntervalsHelper.Update(this, newDate, Scheduler.CreateShiftedSelectedInterval(selectionShiftOffset));
				return;
			}
			// Unlike the week view, the limit-aware shift also receives WorkDays; a null result
			// leaves the view unchanged.
			DateTime? newStart = LimitIntervalHelper.CreateWorkWeekStartOnShift(Scheduler.LimitInterval, Scheduler.WorkDays, Scheduler.FirstDayOfWeek,
				InnerActualVisibleIntervals.Start, Scheduler.Start, 1, shiftedWeeks);
			if (newStart.HasValue)
				VisibleIntervalsHelper.Update(this, newStart.Value, LimitIntervalHelper.CreateShiftedSelectedInterval(this, newStart.Value));
        }
		#endregion Methods
	}
}
