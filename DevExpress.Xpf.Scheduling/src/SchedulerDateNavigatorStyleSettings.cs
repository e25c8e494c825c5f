/*
 * Keeps a date navigator's selection and a SchedulerControl's visible intervals in step, in both
 * directions. When Scheduler is assigned, the scheduler's visible-interval, appointment-date and
 * active-view events are subscribed; visible-interval changes flow into SetSelectedDates, which
 * pushes dates into the navigation and value-editing services cached by RegisterDefaultServices.
 * SyncSchedulerWithNavigator carries navigator selections back to the scheduler, and both paths
 * share one SchedulerLocker whose lock state gates re-entry. Bold special dates are rebuilt from
 * appointments in the navigator's visible range and can be replaced by CustomizeSpecialDates
 * handlers. When the user scrolls, the scheduler's intervals may be shifted so the selection stays
 * in view.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Data.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	public class SchedulerDateNavigatorStyleSettings : DateNavigatorOutlookStyleSettings {
		public static readonly DependencyProperty SchedulerProperty;
		public static readonly DependencyProperty MaxSelectedConsecutiveWeeksProperty;
		public static readonly DependencyProperty MaxSelectedNonConsecutiveDatesProperty;
		public static readonly DependencyProperty AllowChangeSchedulerViewProperty;
		public static readonly DependencyProperty AllowUpdateSelectionOnMonthChangedProperty;
		public SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			set { base.SetValue(SchedulerProperty, value); }
		}
		public int MaxSelectedConsecutiveWeeks {
			get { return (int)GetValue(MaxSelectedConsecutiveWeeksProperty); }
			set { SetValue(MaxSelectedConsecutiveWeeksProperty, value); }
		}
		public int MaxSelectedNonConsecutiveDates {
			get { return (int)GetValue(MaxSelectedNonConsecutiveDatesProperty); }
			set { SetValue(MaxSelectedNonConsecutiveDatesProperty, value); }
		}
		public bool AllowChangeSchedulerView {
			get { return (bool)GetValue(AllowChangeSchedulerViewProperty); }
			set { base.SetValue(AllowChangeSchedulerViewProperty, value); }
		}
		public bool AllowUpdateSelectionOnMonthChanged {
			get { return (bool)GetValue(AllowUpdateSelectionOnMonthChangedProperty); }
			set { base.SetValue(AllowUpdateSelectionOnMonthChangedProperty, value); }
		}
		/// <summary>
		/// Defaults are 6 consecutive weeks, 14 non-consecutive dates, and both Allow flags true; a
		/// change to either limit re-submits the current selection to the navigation service.
		/// </summary>
		static SchedulerDateNavigatorStyleSettings() {
			DependencyPropertyRegistrator<SchedulerDateNavigatorStyleSettings>.New()
				.Register<SchedulerControl>(x => x.Scheduler, out SchedulerProperty, default(SchedulerControl),
					(x, oldValue, newValue) => x.OnSchedulerChanged(oldValue, newValue))
				.Register<int>(x => x.MaxSelectedConsecutiveWeeks, out MaxSelectedConsecutiveWeeksProperty, 6,
					(x, oldValue, newValue) => x.OnMaxSelectedConsecutiveWeeksChanged(oldValue, newValue))
				.Register<int>(x => x.MaxSelectedNonConsecutiveDates, out MaxSelectedNonConsecutiveDatesProperty, 14,
					(x, oldValue, newValue) => x.OnMaxSelectedNonConsecutiveDatesChanged(oldValue, newValue))
				.Register<bool>(x => x.AllowChangeSchedulerView, out AllowChangeSchedulerViewProperty, true)
				.Register<bool>(x => x.AllowUpdateSelectionOnMonthChanged, out AllowUpdateSelectionOnMonthChangedProperty, true);
		}
		/// <summary>
		/// Last navigator range that was acted on; NavigatorVisibleDateRangeChanged ignores
		/// notifications with the same start and duration.
		/// </summary>
		DevExpress.Mvvm.DateTimeRange lastActualVisibleInterval = DevExpress.Mvvm.DateTimeRange.Empty;
		bool boldAppointmentDates = true;
		/// <summary>
		/// Replaced in SetSelectedDates by the collection that was just pushed to the services.
		/// </summary>
		IList<DateTime> lastSelectedDates = new ObservableCollection<DateTime>();
		/// <summary>
		/// These three services are null until RegisterDefaultServices caches them.
		/// </summary>
		IValueEditingService valueEditingService;
		INavigationService navigationService;
		IOptionsProviderService optionsProvider;
		SchedulerLocker notificationLocker;
		internal DateNavigator DateNavigator { get { return Navigator; } }
		internal IList<DateTime> LastSelectedDates {
			get { return lastSelectedDates; }
			set { this.lastSelectedDates = value; }
		}
		internal bool ShiftPressed {
			get { return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift); }
		}
		internal bool CtrlPressed {
			get { return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl); }
		}
		/// <summary>
		/// Created on first use, so every caller shares one locker instance.
		/// </summary>
		SchedulerLocker NotificationLocker { get { return notificationLocker ?? (notificationLocker = new SchedulerLocker()); } }
		public event EventHandler<CustomizeSpecialDatesEventArgs> CustomizeSpecialDates;
		internal bool BoldAppointmentDates {
			get { return boldAppointmentDates; }
			// An unchanged value returns early; a real change rebuilds the special dates at once.
			set {
				if(boldAppointmentDates == value)
					return;
				this.boldAppointmentDates = value;
				UpdateSpecialDates();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SyncSchedulerWithNavigator(IList<DateTime> selectedDates) {
			// Nothing happens until a scheduler is attached and dates are supplied.
			if(Scheduler == null || selectedDates == null) return;
			// Clears the page-scroll flag, so AllowUpdateSelectionOnMonthChanged is consulted
			// again only after the next OnScrollPage.
			shouldCheckAllowUpdateSelectionOnMonthChanged = false;
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				// With AllowChangeSchedulerView the helper may also switch the scheduler's view;
				// otherwise only the intervals are updated.
				if(AllowChangeSchedulerView)
					DateNavigatorOperationsHelper.ChangeViewAndUpdateIntervals(Scheduler, selectedDates);
				else
					DateNavigatorOperationsHelper.UpdateIntervals(Scheduler, selectedDates);
				// Reads back the intervals the scheduler actually ended up with and reselects
				// them, so the navigator shows what the scheduler displays, minus weekends in a
				// work-days-only month view.
				SetSelectedDates(CreateSelectionDays(DaysHelper.CreateDays(Scheduler.InnerVisibleIntervals)));
			});
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NavigatorVisibleDateRangeChanged(bool isScrolling) {
			DevExpress.Mvvm.DateTimeRange visibleInterval = CalculateVisibleInterval();
			// Repeated notifications for the same range are ignored.
			if(visibleInterval.Start == lastActualVisibleInterval.Start && visibleInterval.Duration == lastActualVisibleInterval.Duration)
				return;
			// With a custom limit, a range lying wholly outside the limit is ignored and
			// lastActualVisibleInterval keeps its old value.
			if(Scheduler != null && Scheduler.IsCustomLimitInterval) {
				DevExpress.Mvvm.DateTimeRange limitInterval = Scheduler.LimitInterval;
				limitInterval = limitInterval.Intersect(visibleInterval, true);
				if(limitInterval.IsEmpty)
					return;
			}
			lastActualVisibleInterval = visibleInterval;
			// Only user scrolling moves the scheduler to keep the selection visible, and not while
			// a selection push holds the locker; special dates are refreshed in either case.
			if(isScrolling && !NotificationLocker.IsLocked) {
				EnsureSelectionVisible();
			}
			UpdateSpecialDates();
		}
		/// <summary>
		/// Returns whether the navigator may scroll to the page containing baseDate. It is always
		/// allowed outside month view, without a custom limit, or when baseDate is already on the
		/// current page; otherwise the target page must overlap the limit. For a page of months 1
		/// to 3 and a baseDate in month 5, the target page runs from month 3 to the end of month 5.
		/// </summary>
		internal bool ValidateScroll(DateTime baseDate, DateTime oldStart,DateTime oldEnd) {
			if(Navigator.CalendarView != DateNavigatorCalendarView.Month ||
				Scheduler == null || !Scheduler.IsCustomLimitInterval || (baseDate >= oldStart && baseDate <= oldEnd))
				return true;
			int monthDuration = GetMonthDuration(oldStart, oldEnd);
			// A non-positive count means oldEnd falls in an earlier month than oldStart.
			if(monthDuration <= 0)
				return false;
			DateTime scrollableStart = CreateScrollableStart(baseDate, oldStart, oldEnd);
			DateTime scrollableEnd = scrollableStart.AddMonths(monthDuration).AddDays(-1);
			return IsIntersectedWithLimitInterval(scrollableStart, scrollableEnd);
		}
		internal void OnScrollPage() {
			shouldCheckAllowUpdateSelectionOnMonthChanged = true;
		}
		/// <summary>
		/// Scrolling forward moves the start by the months between the month after oldEnd and
		/// baseDate, so baseDate lands in the page's last month; scrolling back starts the page on
		/// the first of baseDate's month.
		/// </summary>
		DateTime CreateScrollableStart(DateTime baseDate, DateTime oldStart, DateTime oldEnd) {
			if(baseDate > oldEnd)
				return oldStart.AddMonths(GetMonthDuration(oldEnd.AddMonths(1), baseDate));
			return new DateTime(baseDate.Year, baseDate.Month, 1);
		}
		/// <summary>
		/// Inclusive month count: a start in month 11 and an end in month 2 of the next year gives
		/// 2 - 11 + 12 + 1 = 4.
		/// </summary>
		int GetMonthDuration(DateTime start, DateTime end) {
			return end.Month - start.Month + (end.Year - start.Year) * 12 + 1;
		}
		bool IsIntersectedWithLimitInterval(DateTime start, DateTime end) {
			DevExpress.Mvvm.DateTimeRange limitInterval = Scheduler.LimitInterval;
			limitInterval = limitInterval.Intersect(new DevExpress.Mvvm.DateTimeRange(start, end), true);
			return !limitInterval.IsEmpty;
		}
		protected internal T GetService<T>() {
			return (T)GetService(typeof(T));
		}
		protected internal object GetService(Type serviceType) {
			// Returns null when no service container exists.
			if(ServiceContainer == null) return null;
			return ServiceContainer.GetService(serviceType);
		}
		/// <summary>
		/// Scheduler-aware services are registered over the base defaults, then cached; every later
		/// sync uses these cached instances.
		/// </summary>
		protected override void RegisterDefaultServices() {
			base.RegisterDefaultServices();
			RegisterService(typeof(INavigationService), new SchedulerMultipleSelectionNavigationStrategy(Navigator));
			RegisterService(typeof(IValueValidatingService), new SchedulerValueValidatingService(this));
			RegisterService(typeof(INavigationCallbackService), new SchedulerNavigationCallbackService(this));
			valueEditingService = GetService<IValueEditingService>();
			RegisterService(typeof(IOptionsProviderService), new SchedulerOptionsProviderService(this));
			optionsProvider = GetService<IOptionsProviderService>();
			navigationService = GetService<INavigationService>();
		}
		/// <summary>
		/// Detaches the old scheduler's handlers and stops the options provider, then attaches the
		/// new one, mirrors its current intervals into the navigator and re-evaluates IsEnabled.
		/// </summary>
		void OnSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
			if(oldValue != null) {
				oldValue.VisibleIntervalsChanged -= VisibleIntervalsChanged;
				oldValue.AppointmentDatesChanged -= AppointmentDatesChanged;
				oldValue.ActiveViewChanged -= OnActiveViewChanged;
				optionsProvider.Stop();
			}
			if(newValue != null) {
				newValue.VisibleIntervalsChanged += VisibleIntervalsChanged;
				newValue.AppointmentDatesChanged += AppointmentDatesChanged;
				newValue.ActiveViewChanged += OnActiveViewChanged;
				optionsProvider.Start();
				if(newValue.InnerVisibleIntervals != null) {
					SetSelectedDates(CreateSelectionDays(DaysHelper.CreateDays(newValue.InnerVisibleIntervals)));
				}
				UpdateIsEnabled();
			}
		}
		/// <summary>
		/// Only a month view with ShowWorkDaysOnly filters days; every other case returns the same
		/// list.
		/// </summary>
		IList<DateTime> CreateSelectionDays(IList<DateTime> days) {
			if(Scheduler.ActiveView is MonthView) {
				MonthView monthView = (MonthView)Scheduler.ActiveView;
				if(monthView.ShowWorkDaysOnly) {
					return DaysHelper.RemoveMonthWeekendDays(days, monthView.WorkDays);
				}
			}
			return days;
		}
		void OnActiveViewChanged(object sender, ValueChangedEventArgs<ViewBase> e) {
			UpdateIsEnabled();
		}
		void UpdateIsEnabled() {
			// The navigator is disabled for list view or when no view type is set, unless
			// IsEnabled was set on it directly; SetCurrentValue changes the value without
			// replacing a binding.
			if(Navigator != null && Scheduler != null && !DayViewSettingsSyncHelper.IsPropertySet(Navigator, UIElement.IsEnabledProperty)) {
				Navigator.SetCurrentValue(UIElement.IsEnabledProperty, Scheduler.ActiveViewType != null && Scheduler.ActiveViewType != ViewType.ListView);
			}
		}
		void AppointmentDatesChanged(object sender, EventArgs e) {
			UpdateSpecialDates();
		}
		void OnMaxSelectedConsecutiveWeeksChanged(int oldValue, int newValue) {
			if(oldValue != newValue)
				RefreshNavigator();
		}
		void OnMaxSelectedNonConsecutiveDatesChanged(int oldValue, int newValue) {
			if(oldValue != newValue)
				RefreshNavigator();
		}
		/// <summary>
		/// A no-op until both services have been registered.
		/// </summary>
		void RefreshNavigator() {
			if(navigationService != null && valueEditingService != null) {
				navigationService.Select(valueEditingService.SelectedDates, true);
			}
		}
		void VisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e) {
			SetSelectedDates(CreateSelectionDays(e.VisibleDates.ToList()));
		}
		void SetSelectedDates(IEnumerable<DateTime> dates) {
			// List view keeps no date selection, so nothing is pushed.
			if(Scheduler == null || Scheduler.ActiveViewType == ViewType.ListView)
				return;
			NotificationLocker.DoLockedAction(() => {
				// An ObservableCollection is reused as is; any other sequence is copied first.
				ObservableCollection<DateTime> collection = dates as ObservableCollection<DateTime>;
				if(collection == null)
					collection = new ObservableCollection<DateTime>(dates);
				navigationService.Select(collection, true);
				valueEditingService.SetSelectedDates(collection, true);
				// Focus moves only for a non-empty selection, because GetFocusedDate reads the
				// first element.
				if(collection.Count > 0)
					navigationService.Move(GetFocusedDate(collection, DateNavigator.FocusedDate));
				LastSelectedDates = collection;
			});
		}
		DateTime GetFocusedDate(IList<DateTime> selectedDates, DateTime oldFocusedDate) {
			// Focus stays on the old date if it is still selected; otherwise it moves to the first
			// selected date.
			if(!selectedDates.Contains(oldFocusedDate))
				return selectedDates[0];
			return oldFocusedDate;
		}
		void UpdateSpecialDates() {
			Navigator.SpecialDates = RaiseCustomizeSpecialDates(CreateSpecialDates());
		}
		IList<DateTime> RaiseCustomizeSpecialDates(IList<DateTime> specialDates) {
			if(CustomizeSpecialDates == null) return specialDates;
			var args = new CustomizeSpecialDatesEventArgs(specialDates);
			CustomizeSpecialDates(this, args);
			// A handler that sets SpecialDates to null leaves the computed list in effect.
			return args.SpecialDates ?? specialDates;
		}
		ObservableCollection<DateTime> CreateSpecialDates() {
			ObservableCollection<DateTime> specialDates = new ObservableCollection<DateTime>();
			// Turning off bolding yields an empty list, which clears every highlight.
			if(!BoldAppointmentDates)
				return specialDates;
			DateCollection days = GetAppointmentDates(CalculateVisibleInterval());
			int count = days.Count;
			for(int i = 0; i < count; i++)
				specialDates.Add(days[i]);
			return specialDates;
		}
		/// <summary>
		/// Each appointment is widened to whole days: the start is truncated to midnight, and an
		/// end not exactly at midnight is rounded up to the next one. previousEnd never decreases,
		/// so a day is added only once. For example, one appointment from 10:00 on day 3 to 09:00
		/// on day 5 adds days 3 to 5, and a second from day 4 to 09:00 on day 6 starts at max(day
		/// 6, day 4) and adds only day 6.
		/// </summary>
		DateCollection GetAppointmentDates(DevExpress.Mvvm.DateTimeRange interval) {
			DateCollection result = new DateCollection();
			if(Scheduler == null)
				return result;
			IEnumerable<AppointmentItem> sortedAppointments = Scheduler.GetAppointments(new DevExpress.Mvvm.DateTimeRange(interval.Start, interval.End), true);
			DateTime previousEnd = interval.Start;
			foreach(AppointmentItem appointment in sortedAppointments) {
				TimeIntervalWrapper timeInterval = new TimeIntervalWrapper(new DevExpress.XtraScheduler.TimeInterval(appointment.Start.Date, appointment.End.TimeOfDay == TimeSpan.Zero ? appointment.End : appointment.End.Date.AddDays(1)));
				// An appointment ending before the days already covered adds nothing.
				if(previousEnd > timeInterval.End)
					continue;
				DateTime start = DateTimeHelper.Max(previousEnd, timeInterval.Start);
				DateTime end = DateTimeHelper.Min(interval.End, timeInterval.End);
				for(DateTime curDate = start; curDate < end; curDate = curDate.AddDays(1))
					result.Add(curDate);
				previousEnd = timeInterval.End;
				// Later appointments cannot add days once the interval's end is reached.
				if(previousEnd >= interval.End)
					break;
			}
			return result;
		}
		DevExpress.Mvvm.DateTimeRange CalculateVisibleInterval() {
			// An Empty range is returned until a navigator exists.
			if(Navigator == null)
				return DevExpress.Mvvm.DateTimeRange.Empty;
			DateTime start = DateTime.MinValue;
			DateTime end = DateTime.MinValue;
			Navigator.CalculateVisibleDateRange(false, ref start, ref end);
			return new DevExpress.Mvvm.DateTimeRange(start, end);
		}
		void EnsureSelectionVisible() {
			if(IsSelectionInvisible())
				ShiftSelectionToVisibleArea();
		}
		/// <summary>
		/// Set by OnScrollPage and cleared by SyncSchedulerWithNavigator.
		/// </summary>
		bool shouldCheckAllowUpdateSelectionOnMonthChanged;
		bool IsSelectionInvisible() {
			// The selection is left in place after a page scroll when month-change updates are
			// off, or while Ctrl is held.
			if((!AllowUpdateSelectionOnMonthChanged && shouldCheckAllowUpdateSelectionOnMonthChanged) || CtrlPressed)
				return false;
			var firstLastDateTimeRange = new DevExpress.Mvvm.DateTimeRange(GetFirstSelectedDate(), GetLastSelectedDate());
			var visibleIntervalDateTimeRange = new DevExpress.Mvvm.DateTimeRange(valueEditingService.StartDate, valueEditingService.EndDate);
			// Nothing to do when the editing range already holds the span from the first to the
			// last selected date.
			if(visibleIntervalDateTimeRange.Contains(firstLastDateTimeRange))
				return false;
			var visibleInterval = CalculateVisibleInterval();
			bool selectionContainsDateNavigatorVisibleInterval = visibleInterval.Contains(firstLastDateTimeRange);
			bool visibleIntervalIntersectsSelection = visibleIntervalDateTimeRange.IntersectsWith(firstLastDateTimeRange, true);
			// Leaves the selection alone only when it overlaps the editing range, lies inside the
			// navigator's visible range, and the scheduler's custom limit does not intersect the
			// editing range.
			return !visibleIntervalIntersectsSelection || !selectionContainsDateNavigatorVisibleInterval || Scheduler == null ||
				!Scheduler.IsCustomLimitInterval || IsIntersectedWithLimitInterval(visibleIntervalDateTimeRange.Start, visibleIntervalDateTimeRange.End);
		}
		DateTime GetFirstSelectedDate() {
			IList<DateTime> selectedDates = valueEditingService.SelectedDates;
			// With no selection, the editing range's start stands in, so the span equals that
			// range.
			if(selectedDates == null || selectedDates.Count == 0)
				return valueEditingService.StartDate;
			return selectedDates[0];
		}
		DateTime GetLastSelectedDate() {
			IList<DateTime> selectedDates = valueEditingService.SelectedDates;
			if(selectedDates == null || selectedDates.Count == 0)
				return valueEditingService.EndDate;
			return selectedDates[selectedDates.Count - 1];
		}
		/// <summary>
		/// The raw gap to the visible range is reduced by the day-of-month difference, so the
		/// selection keeps its day number. A selection starting on day 5 of the next month, with
		/// the range ending on day 31, gives -5 - 26 = -31 days. If that shift lands on disabled
		/// dates, -28 days (whole weeks toward zero) is tried, then -35 days (one week further).
		/// </summary>
		void ShiftSelectionToVisibleArea() {
			var visibleStart = valueEditingService.StartDate;
			var visibleEnd = valueEditingService.EndDate;
			var selectionStart = GetFirstSelectedDate();
			var selectionEnd = GetLastSelectedDate();
			bool selectionLaterVisibleArea = visibleStart > selectionEnd;
			bool selectionEarlierVisibleArea = visibleEnd < selectionStart;
			var daysShift = 0;
			var shiftInterval = TimeSpan.Zero;
			// With the selection overlapping the range, neither branch applies and the shift stays
			// zero.
			if(selectionEarlierVisibleArea && !selectionLaterVisibleArea) {
				shiftInterval = visibleEnd - selectionStart;
				daysShift = visibleEnd.Day - selectionStart.Day;
			}else if(!selectionEarlierVisibleArea && selectionLaterVisibleArea) {
				shiftInterval = visibleStart - selectionEnd;
				daysShift = visibleStart.Day - selectionEnd.Day;
			}
			shiftInterval -= TimeSpan.FromDays(daysShift);
			if(TryShiftInterval(shiftInterval))
				return;
			if(TryShiftInterval(TimeSpan.FromDays(shiftInterval.Days - shiftInterval.Days % 7)))
				return;
			TryShiftInterval(TimeSpan.FromDays(shiftInterval.Days + ((shiftInterval.Days > 0 ? 7 : -7) - shiftInterval.Days % 7)));
		}
		/// <summary>
		/// The scheduler's intervals move only when every day of the shifted selection is enabled.
		/// </summary>
		bool TryShiftInterval(TimeSpan shift) {
			if(IsDatesEnabled(shift)) {
				DateNavigatorOperationsHelper.ShiftIntervals(Scheduler, shift);
				return true;
			}
			return false;
		}
		bool IsDatesEnabled(TimeSpan shift) {
			var start = valueEditingService.SelectedDates.Min() + shift;
			var end = valueEditingService.SelectedDates.Max() + shift;
			var dateCalulation = Navigator.GetService<IDateCalculationService>();
			// Checks each day from the earliest to the latest selected date after the shift,
			// inclusive.
			for(var current = start; current <= end; current = current.AddDays(1)) {
				if(dateCalulation.IsDisabled(current))
					return false;
			}
			return true;
		}
	}
}
