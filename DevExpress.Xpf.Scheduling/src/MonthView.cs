/*
 * Implements the scheduler's month view, a grid of whole weeks whose number is WeekCount, along
 * with its display, scrolling, style and template settings. Navigation, scrolling, zoom and
 * go-to-date each compute a new start and a shifted cell selection, then pass both to
 * VisibleIntervalsHelper.Update; a separate path is taken whenever a limit interval is set.
 * CalculateVisibleIntervals rounds a start down to the week start and also maintains ViewInterval,
 * a wider scroll range reaching a year either side, clipped to the week-rounded limit interval but
 * never shorter than WeekCount weeks. Visual data objects are chosen by group type and told to
 * scroll to the start whenever intervals are rebuilt.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.Xpf.Scheduling {
	[StyleTypedProperty(Property = "CellStyle", StyleTargetType = typeof(MonthCellControl))]
	[StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(MonthAppointmentControl))]
	public class MonthView : SchedulerViewBase {
		public static readonly DependencyProperty DateHeaderUseUpperCaseProperty;
		/// <summary>
		/// Registers every month-view property. Header settings only refresh the view control.
		/// StretchAppointments and HighlightEvenMonths queue an ActiveViewChanged apply. WeekCount
		/// and ShowWorkDaysOnly go through their own handlers because they change the visible
		/// dates. Several base appointment display defaults are overridden: status, location,
		/// arrow, recurrence and reminder images are shown, while interval and description are
		/// hidden.
		/// </summary>
		static MonthView() {
			DependencyPropertyRegistrator<MonthView>.New()
			.Register(x => x.DateHeaderUseUpperCase, out DateHeaderUseUpperCaseProperty, true, x => x.UpdateViewControl())
			.Register(x => x.DateHeaderStringFormat, out DateHeaderStringFormatProperty, (string)null, x => x.UpdateViewControl())
			.Register(x => x.DateHeaderStringFormats, out DateHeaderStringFormatsProperty, SchedulerControl.UseClassicStyle ? FormatHelper.MonthViewDateHeaderStringFormats_Classic : FormatHelper.MonthViewDateHeaderStringFormats, x => x.UpdateViewControl())
			.OverrideDefaultStyleKey()
			.OverrideMetadata(SchedulerViewBase.ShowAppointmentStatusProperty, true)
			.OverrideMetadata(SchedulerViewBase.ShowAppointmentIntervalProperty, false)
			.OverrideMetadata(SchedulerViewBase.ShowAppointmentLocationProperty, true)
			.OverrideMetadata(SchedulerViewBase.ShowAppointmentDescriptionProperty, false)
			.OverrideMetadata(SchedulerViewBase.ShowAppointmentArrowImagesProperty, true)
			.OverrideMetadata(SchedulerViewBase.ShowAppointmentRecurrenceImageProperty, true)
			.OverrideMetadata(SchedulerViewBase.ShowAppointmentReminderImageProperty, true)
			.Register(x => x.WeekCount, out WeekCountProperty, 4, (x, oldValue, newValue) => x.OnWeekCountChanged(oldValue, newValue))
			.Register(x => x.AppointmentMinHeight, out AppointmentMinHeightProperty, 20d)
			.Register(x => x.StretchAppointments, out StretchAppointmentsProperty, false, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
			.Register(x => x.IsVerticalScrollSnappingEnabled, out IsVerticalScrollSnappingEnabledProperty, true)
			.Register(x => x.IsHorizontalScrollSnappingEnabled, out IsHorizontalScrollSnappingEnabledProperty, false)
			.Register(x => x.IsDeferredVerticalScrollingEnabled, out IsDeferredVerticalScrollingEnabledProperty, true)
			.Register(x => x.IsHorizontalPerPixelScrollingEnabled, out IsHorizontalPerPixelScrollingEnabledProperty, true)
			.Register(x => x.IsVerticalPerPixelScrollingEnabled, out IsVerticalPerPixelScrollingEnabledProperty, true)
			.Register(x => x.CellStyle, out CellStyleProperty, (Style)null)
			.Register(x => x.CellContentTemplate, out CellContentTemplateProperty, (DataTemplate)null)
			.Register(x => x.CellContentTemplateSelector, out CellContentTemplateSelectorProperty, (DataTemplateSelector)null)
			.Register(x => x.AppointmentStyle, out AppointmentStyleProperty, (Style)null)
			.Register(x => x.AppointmentContentTemplate, out AppointmentContentTemplateProperty, (DataTemplate)null)
			.Register(x => x.AppointmentContentTemplateSelector, out AppointmentContentTemplateSelectorProperty, (DataTemplateSelector)null)
			.Register(x => x.ShowWorkDaysOnly, out ShowWorkDaysOnlyProperty, false, x => x.ShowWorkDaysOnlyChanged())
			.Register(x => x.HighlightEvenMonths, out HighlightEvenMonthsProperty, true, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
		;
		}
		/// <summary>
		/// Per-instance lock through which OnWeekCountChanged runs its interval update via
		/// DoLockedActionIfNotLocked.
		/// </summary>
		Locker weekCountChangedLocker = new Locker();
		public override ViewType Type { get { return ViewType.MonthView; } }
		/// <summary>
		/// Returns null when the view is detached, so callers that call First() or Interval on it,
		/// such as UpdateStartOnScroll and MakeAppointmentVisible, need an attached scheduler.
		/// </summary>
		internal override TimeIntervalCollection InnerActualVisibleIntervals {
			get {
				if (Scheduler == null)
					return null;
				return Scheduler.InnerVisibleIntervals;
			}
		}
		/// <summary>
		/// Falls back to the registered default of SchedulerControl.WorkDaysProperty when no
		/// scheduler is attached. IntersectWithVisibleIntervals reads Scheduler.WorkDays directly
		/// instead.
		/// </summary>
		internal virtual WeekDays WorkDays { 
			get {
				if (Scheduler != null)
					return Scheduler.WorkDays;
				return (WeekDays)SchedulerControl.WorkDaysProperty.DefaultMetadata.DefaultValue;
			}
		}
		public MonthView() {
		}
		[Description("Specifies whether to capitalize the header text. This is a dependency property.")]
		public bool DateHeaderUseUpperCase {
			get { return (bool)GetValue(DateHeaderUseUpperCaseProperty); }
			set { SetValue(DateHeaderUseUpperCaseProperty, value); }
		}
		[Description("Specifies the format of the string displayed in date headers. This is a dependency property.")]
		public string DateHeaderStringFormat {
			get { return (string)GetValue(DateHeaderStringFormatProperty); }
			set { SetValue(DateHeaderStringFormatProperty, value); }
		}
		[Description("Specifies the formats of the string displayed in date headers. This is a dependency property.")]
		public IEnumerable<string> DateHeaderStringFormats {
			get { return (IEnumerable<string>)GetValue(DateHeaderStringFormatsProperty); }
			set { SetValue(DateHeaderStringFormatsProperty, value); }
		}
		/// <summary>
		/// A single explicit DateHeaderStringFormat overrides the list; only when it is null is
		/// DateHeaderStringFormats used.
		/// </summary>
		internal IEnumerable<string> ActualDateHeaderStringFormats {
			get { return DateHeaderStringFormat == null ? DateHeaderStringFormats : new[] { DateHeaderStringFormat }; }
		}
		[Description("Gets or sets the number of weeks that are simultaneously displayed in the Month View. This is a dependency property.")]
		public int WeekCount {
			get { return (int)GetValue(WeekCountProperty); }
			set { SetValue(WeekCountProperty, value); }
		}
		[Description("Gets or sets the minimum height of appointments in the Month View. This is a dependency property.")]
		public double AppointmentMinHeight {
			get { return (double)GetValue(AppointmentMinHeightProperty); }
			set { SetValue(AppointmentMinHeightProperty, value); }
		}
		[Description("Gets or sets a value indicating whether appointments in the Month View should be stretched to fill the time cells. This is a dependency property.")]
		public bool StretchAppointments {
			get { return (bool)GetValue(StretchAppointmentsProperty); }
			set { SetValue(StretchAppointmentsProperty, value); }
		}
		[Description("Gets or sets a value indicating whether the Scheduler should snap to the top-edge of the closest time cell row when scrolling completes. This is a dependency property.")]
		public bool IsVerticalScrollSnappingEnabled {
			get { return (bool)GetValue(IsVerticalScrollSnappingEnabledProperty); }
			set { SetValue(IsVerticalScrollSnappingEnabledProperty, value); }
		}
		[Description("Gets or sets a value indicating whether the Scheduler should snap to the left-edge of the closest time cell column when scrolling completes. This is a dependency property.")]
		public bool IsHorizontalScrollSnappingEnabled {
			get { return (bool)GetValue(IsHorizontalScrollSnappingEnabledProperty); }
			set { SetValue(IsHorizontalScrollSnappingEnabledProperty, value); }
		}
		[Description("Gets or sets a value indicating whether the content being scrolled is stationary when a user drags the vertical scroll bar's thumb. This is a dependency property.")]
		public bool IsDeferredVerticalScrollingEnabled {
			get { return (bool)GetValue(IsDeferredVerticalScrollingEnabledProperty); }
			set { SetValue(IsDeferredVerticalScrollingEnabledProperty, value); }
		}
		[Description("Specifies whether the horizontal scrolling is per-pixel. This is a dependency property.")]
		public bool IsHorizontalPerPixelScrollingEnabled {
			get { return (bool)GetValue(IsHorizontalPerPixelScrollingEnabledProperty); }
			set { SetValue(IsHorizontalPerPixelScrollingEnabledProperty, value); }
		}
		[Description("Specifies whether the vertical scrolling is per-pixel. This is a dependency property.")]
		public bool IsVerticalPerPixelScrollingEnabled {
			get { return (bool)GetValue(IsVerticalPerPixelScrollingEnabledProperty); }
			set { SetValue(IsVerticalPerPixelScrollingEnabledProperty, value); }
		}
		[Description("Gets or sets the style of time cells in the Month View. This is a dependency property.")]
		public Style CellStyle {
			get { return (Style)GetValue(CellStyleProperty); }
			set { SetValue(CellStyleProperty, value); }
		}
		[Description("Gets or sets the data template used to display the content of time cells in the Month View. This is a dependency property.")]
		public DataTemplate CellContentTemplate {
			get { return (DataTemplate)GetValue(CellContentTemplateProperty); }
			set { SetValue(CellContentTemplateProperty, value); }
		}
		[Description("Gets or sets an object that selects a time cell content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector CellContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(CellContentTemplateSelectorProperty); }
			set { SetValue(CellContentTemplateSelectorProperty, value); }
		}
		[Description("Gets or sets the style of appointments in the Month View. This is a dependency property.")]
		public Style AppointmentStyle {
			get { return (Style)GetValue(AppointmentStyleProperty); }
			set { SetValue(AppointmentStyleProperty, value); }
		}
		[Description("Gets or sets the data template used to display the content of appointments in the Month View. This is a dependency property.")]
		public DataTemplate AppointmentContentTemplate {
			get { return (DataTemplate)GetValue(AppointmentContentTemplateProperty); }
			set { SetValue(AppointmentContentTemplateProperty, value); }
		}
		[Description("Gets or sets an object that selects an appointment content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector AppointmentContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(AppointmentContentTemplateSelectorProperty); }
			set { SetValue(AppointmentContentTemplateSelectorProperty, value); }
		}
		[Description("Gets or sets a value indicating whether the Month View should display its data for the working days only. This is a dependency property.")]
		public bool ShowWorkDaysOnly {
			get { return (bool)GetValue(ShowWorkDaysOnlyProperty); }
			set { SetValue(ShowWorkDaysOnlyProperty, value); }
		}
		[Description("Specifies whether to highlight even months. This is a dependency property.")]
		public bool HighlightEvenMonths {
			get { return (bool)GetValue(HighlightEvenMonthsProperty); }
			set { SetValue(HighlightEvenMonthsProperty, value); }
		}
		public static readonly DependencyProperty DateHeaderStringFormatProperty;
		public static readonly DependencyProperty DateHeaderStringFormatsProperty;
		public static readonly DependencyProperty AppointmentContentTemplateProperty;
		public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
		public static readonly DependencyProperty AppointmentMinHeightProperty;
		public static readonly DependencyProperty AppointmentStyleProperty;
		public static readonly DependencyProperty CellContentTemplateProperty;
		public static readonly DependencyProperty CellContentTemplateSelectorProperty;
		public static readonly DependencyProperty CellStyleProperty;
		public static readonly DependencyProperty IsDeferredVerticalScrollingEnabledProperty;
		public static readonly DependencyProperty IsVerticalScrollSnappingEnabledProperty;
		public static readonly DependencyProperty IsHorizontalScrollSnappingEnabledProperty;
		public static readonly DependencyProperty IsHorizontalPerPixelScrollingEnabledProperty;
		public static readonly DependencyProperty IsVerticalPerPixelScrollingEnabledProperty;
		public static readonly DependencyProperty StretchAppointmentsProperty;
		public static readonly DependencyProperty WeekCountProperty;
		public static readonly DependencyProperty ShowWorkDaysOnlyProperty;
		public static readonly DependencyProperty HighlightEvenMonthsProperty;
		/// <summary>
		/// Typed reference to the same object that RecreateVisualData assigns to VisualData; it
		/// stays null until a scheduler is attached, so every use checks for null.
		/// </summary>
		DevExpress.Xpf.Scheduling.VisualData.MonthViewVisualDataBase MonthViewVisualData { get; set; }
		/// <summary>
		/// Total scrollable date range, usually much wider than the visible weeks; it is rebuilt by
		/// UpdateViewInterval and ExtentBoundary and clipped by ApplyLimitIntervalToViewInterval.
		/// </summary>
		internal DateTimeRange ViewInterval { get; set; }
		/// <summary>
		/// Without a limit interval, the selection is shifted by the distance from the current
		/// visible start to the week-rounded scrolled start. With one, the offset becomes whole
		/// weeks by integer division, which truncates toward zero, so 17 days gives 2 weeks and -10
		/// days gives -1.
		/// </summary>
		internal void UpdateStartOnScroll(DateTime start) {
			DateTime visibleStart = InnerActualVisibleIntervals.First().Start;
			if(!HasLimitInterval) { 
				VisibleIntervalsHelper.Update(this, start, Scheduler.CreateShiftedSelectedInterval(CalculateVisibleIntervals(start).Start - visibleStart));
				return;
			}
			ShiftStartAndCellSelectionWithLimitInterval((start - visibleStart).Days / 7);
		}
		/// <summary>
		/// The selection becomes the single day containing the target date, coerced into the limit
		/// interval first when one is set. Visible intervals are then rebuilt from Scheduler.Start.
		/// </summary>
		internal override void GoToDate(DateTime date) {
			if(!HasLimitInterval) {
				VisibleIntervalsHelper.Update(this, date, CreateMonthTodayRange(date));
				UpdateVisibleIntervals(Scheduler.Start);
				return;
			}
			DateTime limitedDate = LimitIntervalHelper.CoerceStart(this, date);
			VisibleIntervalsHelper.Update(this, limitedDate, CreateMonthTodayRange(limitedDate));
			UpdateVisibleIntervals(Scheduler.Start);
		}
		/// <summary>
		/// Drops the time of day: 10:30 on a given day gives midnight of that day to the following
		/// midnight.
		/// </summary>
		internal DateTimeRange CreateMonthTodayRange(DateTime start) {
			return new DateTimeRange(start.Date, start.Date + TimeSpan.FromDays(1));
		}		
		protected override bool IsRightCellContextMenuPlacementMode { get { return WeekCount < 2; } }
		/// <summary>
		/// Rebuilds ViewInterval around the week containing start, reaching a year either side,
		/// then clips it to the week-rounded limit interval. VisibleIntervalsChanged is applied
		/// inside a single action batch while selection intersection is locked.
		/// </summary>
		internal void ExtentBoundary(DateTime start) {
			Scheduler.ActionQueue.Batch(() => {
				using(LockSelectionIntersectionWithVisibleInterval()) {
					DateTime newStart = DaysHelper.CreateWeekStart(start.Date, Scheduler.FirstDayOfWeek);
					DateTime newEnd = newStart.AddDays(7 * WeekCount);
					ViewInterval = CalculateTotalViewInterval(newStart, newEnd);
					ApplyLimitIntervalToViewInterval(CreateWeekRoundedLimitInterval(newEnd));
					Scheduler.ApplyChangesCore(SchedulerChangeActions.VisibleIntervalsChanged);
				}
			});
		}
		/// <summary>
		/// Shifts by one full page of whole weeks: a 28-day visible interval with WeekCount 4 moves
		/// four weeks. NavigateBackward does the same in reverse.
		/// </summary>
		public override void NavigateForward() {
			ShiftStartAndCellSelection(Scheduler.InnerVisibleIntervals.Interval.InnerDuration.Days / 7);
		}
		public override void NavigateBackward() {
			ShiftStartAndCellSelection(-Scheduler.InnerVisibleIntervals.Interval.InnerDuration.Days / 7);
		}
		/// <summary>
		/// Shifts by a single week, unlike NavigateForward and NavigateBackward, which move a page.
		/// </summary>
		internal override void NavigateNextInterval() {
			ShiftStartAndCellSelection(1);
		}
		internal override void NavigatePrevInterval() {
			ShiftStartAndCellSelection(-1);
		}
		/// <summary>
		/// Uses the day scale to floor the start and ceil the end, so a selection from 10:00 one
		/// day to 09:00 the next becomes midnight of the first day through midnight after the
		/// second.
		/// </summary>
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			DateTime start = interval.Start.Date;
			ITimeScale baseTimeScale = GetBaseTimeScale();
			start = baseTimeScale.Floor(start);
			DateTime end = baseTimeScale.Ceil(interval.End);
			return new DateTimeRange(start, end);
		}
		/// <summary>
		/// Zooming in removes a week, down to a minimum of one. Zooming out adds weeks with no
		/// upper bound. Each change reaches OnWeekCountChanged through the WeekCount property
		/// callback.
		/// </summary>
		public override void ZoomIn() {
			if(!CanZoomIn())
				return;
			WeekCount--;
		}
		internal override bool CanZoomIn() { return WeekCount > 1; }
		public override void ZoomOut() {
			WeekCount++;
		}
		internal override bool CanZoomOut() { return true; }
		/// <summary>
		/// Moves the resource page just far enough that the index falls inside
		/// [FirstVisibleResourceIndex, FirstVisibleResourceIndex + ResourcesPerPage). With 3 per
		/// page, first index 0 and target 5, the first index becomes 3.
		/// </summary>
		public override void EnsureResourceVisible(ResourceItem resource) {
			int index = VisibleResources.IndexOf(resource);
			if(FirstVisibleResourceIndex > index)
				FirstVisibleResourceIndex = index;
			else if(FirstVisibleResourceIndex + ResourcesPerPage <= index)
				FirstVisibleResourceIndex = index - ResourcesPerPage + 1;
		}
		/// <summary>
		/// Clears appointment selection before moving the cell selection. Date grouping uses the
		/// by-date manager, and every other group type, None included, uses the by-resource
		/// manager. Extending the selection holds the intersection lock while the manager moves it.
		/// </summary>
		internal override void MoveSelection(SelectionAction direction, bool continueSelection) {
			Scheduler.ActionQueue.Batch(() => {
				Scheduler.AppointmentSelectionController.ClearSelection();
				MonthViewCellSelectionManager selectionManager = null;
				if(Scheduler.ActualGroupType != SchedulerGroupType.Date)
					selectionManager = new MonthViewGroupByResourceSelectionManager(Scheduler, this);
				else
					selectionManager = new MonthViewGroupByDateCellSelectionManager(Scheduler, this);
				if(continueSelection) {
					using(LockSelectionIntersectionWithVisibleInterval()) {
						selectionManager.MoveSelection(direction, continueSelection);
					}
				}
				else {
					selectionManager.MoveSelection(direction, continueSelection);
				}
			});
		}
		/// <summary>
		/// The overlap test excludes bounds, so an appointment that only touches the visible
		/// interval's edge still causes navigation. The new start is the week start of the
		/// appointment's start.
		/// </summary>
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			if(!InnerActualVisibleIntervals.Interval.IntersectsWithExcludingBoundsEx(appointment.ToTimeInterval())) {
				DateTime weekStart = appointment.Start.CreateWeekStart(Scheduler.FirstDayOfWeek);
				Scheduler.Start = weekStart;
			}
		}
		internal override void RecreateVisualData() {
			if(Scheduler != null) {
				VisualData = MonthViewVisualData = CreateVisualData();
			}
		}
		/// <summary>
		/// None and Date grouping get their own visual data, and every other group type falls back
		/// to the by-resource variant.
		/// </summary>
		DevExpress.Xpf.Scheduling.VisualData.MonthViewVisualDataBase CreateVisualData() {
			switch(Scheduler.ActualGroupType) {
				case SchedulerGroupType.None: return new MonthViewGroupByNoneVisualData(this);
				case SchedulerGroupType.Date: return new MonthViewGroupByDateVisualData(this);
				default: return new MonthViewGroupByResourceVisualData(this);
			}
		}
		internal override ITimeScale GetBaseTimeScale() {
			return new TimeScaleDay();
		}
		/// <summary>
		/// The default selection is the day containing the start of the visible range.
		/// </summary>
		internal override DateTimeRange CreateDefaultSelectedInterval() {
			DateTime start = GetVisibleRange().Start;
			ITimeScale baseTimeScale = GetBaseTimeScale();
			return baseTimeScale.GetTimeRange(start);
		}
		/// <summary>
		/// Rounds start down to the scheduler's first day of week and adds WeekCount weeks. With
		/// Monday first and WeekCount 4, a Thursday start gives the previous Monday through the
		/// Monday 28 days later. Every call also updates ViewInterval, including calls made only to
		/// read the rounded Start.
		/// </summary>
		internal override TimeIntervalCollection CalculateVisibleIntervals(DateTime start) {
			WeekIntervalCollection result = (WeekIntervalCollection)CreateInnerVisibleIntervals();
			DateTime newStart = result.RoundToStart(new TimeInterval(start, TimeSpan.Zero));
			DateTime newEnd = newStart.AddSafe(TimeSpan.FromDays(7 * WeekCount));
			result.Add(new TimeInterval(newStart, newEnd));
			UpdateViewInterval(newStart, newEnd);
			if(!ViewInterval.IsEmpty && HasLimitInterval) {
				ApplyLimitIntervalToViewInterval(CreateWeekRoundedLimitInterval(newEnd));
			}
			return result;
		}
		/// <summary>
		/// After the base update, the visual data is flagged to scroll back to the start of the
		/// visible weeks.
		/// </summary>
		internal override void UpdateVisibleIntervals(TimeIntervalCollection visibleIntervals) {
			base.UpdateVisibleIntervals(visibleIntervals);
			if(MonthViewVisualData != null)
				MonthViewVisualData.ShouldScrollToStart = true;
		}
		/// <summary>
		/// When ShowWorkDaysOnly is set, the visible range is first trimmed so it starts on the
		/// first work day and ends after the last one. The original range is kept if trimming would
		/// leave nothing. The selection is intersected with that range.
		/// </summary>
		internal override DateTimeRange IntersectWithVisibleIntervals(DateTimeRange selection) {
			DateTimeRange visibleRange = GetVisibleRange();
			WeekDays workDays = Scheduler.WorkDays;
			if(ShowWorkDaysOnly && !visibleRange.IsEmpty) {
				ITimeScale timeScale = GetBaseTimeScale();
				DateTime start = visibleRange.Start;
				if(!start.DayOfWeek.IsWorkDay(workDays))
					start = timeScale.GetNextTimeRange(start, x => x.Start.DayOfWeek.IsWorkDay(workDays)).Start;
				DateTime end = timeScale.GetPrevTimeRange(visibleRange.End, x => x.Start.DayOfWeek.IsWorkDay(workDays)).End;
				if(start < end)
					visibleRange = new DateTimeRange(start, end);
			}
			DateTimeRange intersection = visibleRange.Intersect(selection, true);
			// Moves the start forward to a work day and the end back so the last covered day is a
			// work day. Because the end is exclusive, it is tested one tick earlier. If no work
			// day remains, the result is the one-day range starting at the adjusted start.
			if(ShowWorkDaysOnly && !intersection.IsEmpty) {
				ITimeScale timeScale = GetBaseTimeScale();
				DateTime start = intersection.Start;
				if(!start.DayOfWeek.IsWorkDay(workDays))
					start = timeScale.GetNextTimeRange(start, x => x.Start.DayOfWeek.IsWorkDay(workDays)).Start;
				DateTime end = intersection.End;
				if(!end.AddTicks(-1).DayOfWeek.IsWorkDay(workDays))
					end = timeScale.GetPrevTimeRange(end, x => x.Start.DayOfWeek.IsWorkDay(workDays)).End;
				return new DateTimeRange(start, start < end ? end : timeScale.GetNextTimeRange(start).Start);
			}
			return intersection;
		}
		/// <summary>
		/// The week collection uses the scheduler's first day of week, so RoundToStart in
		/// CalculateVisibleIntervals aligns to the same weeks as DaysHelper and CreateWeekStart
		/// elsewhere.
		/// </summary>
		protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new WeekIntervalCollection() { FirstDayOfWeek = Scheduler.FirstDayOfWeek };
		}
		/// <summary>
		/// Does nothing for this view; the navigation methods recompute intervals themselves
		/// through VisibleIntervalsHelper.Update and UpdateVisibleIntervals.
		/// </summary>
		protected override void OnStartChangedCore(DateTime newValue) {
		}
		/// <summary>
		/// The range is rebuilt only when it is empty or the new weeks fall outside it, so
		/// scrolling within the year-wide range keeps it and its scroll position stable.
		/// </summary>
		void UpdateViewInterval(DateTime viewStart, DateTime viewEnd) {
			DayOfWeek firstDayOfWeek = Scheduler.FirstDayOfWeek;
			if(ViewInterval.IsEmpty || viewStart < ViewInterval.Start || viewEnd > ViewInterval.End) {
				ViewInterval = CalculateTotalViewInterval(viewStart, viewEnd);
				if(MonthViewVisualData != null)
					MonthViewVisualData.ShouldScrollToStart = true;
			}
			if(!ViewInterval.IsEmpty) {
				// Realigns a range whose start is no longer on the first day of week. With Monday
				// (1) first and a Wednesday (3) start, both ends shift back 2 days; a Saturday
				// first day with a Sunday start gives +6.
				if(ViewInterval.Start.DayOfWeek != firstDayOfWeek) {
					int days = (int)firstDayOfWeek - (int)ViewInterval.Start.DayOfWeek;
					ViewInterval = new DateTimeRange(ViewInterval.Start.AddDays(days), ViewInterval.End.AddDays(days));
				}
			}
		}
		/// <summary>
		/// Rounds the limit interval out to whole weeks and, if the view reaches past it, extends
		/// the end to the view end so the last visible weeks stay inside the range.
		/// </summary>
		DateTimeRange CreateWeekRoundedLimitInterval(DateTime viewEnd) {
			DateTimeRange roundedLimitInterval = DaysHelper.CreateWeekRange(Scheduler.LimitInterval, Scheduler.FirstDayOfWeek);
			if(viewEnd > roundedLimitInterval.End) {
				return new DateTimeRange(roundedLimitInterval.Start, viewEnd);
			}
			return roundedLimitInterval;
		}
		/// <summary>
		/// Clips the view range to the limit. If fewer than WeekCount whole weeks remain, the end
		/// is extended to make up the difference: with WeekCount 4 and a 14-day intersection, 2
		/// weeks, or 14 days, are added.
		/// </summary>
		void ApplyLimitIntervalToViewInterval(DateTimeRange weekRoundedLimitInterval) {
			ViewInterval = ViewInterval.Intersect(weekRoundedLimitInterval, true);
			int viewWeeks = ViewInterval.Duration.Days / 7;
			if(viewWeeks < WeekCount) {
				int daysOffset = (WeekCount - viewWeeks) * 7;
				ViewInterval = new DateTimeRange(ViewInterval.Start, ViewInterval.End.AddDays(daysOffset));
			}
		}
		/// <summary>
		/// Changes before the scheduler is initialized are ignored. Otherwise visible intervals are
		/// recomputed from the current Start so the new week count takes effect, and
		/// VisibleIntervalsChanged is queued.
		/// </summary>
		void OnWeekCountChanged(int oldValue, int newValue) {
			weekCountChangedLocker.DoLockedActionIfNotLocked(() => {
				if(Scheduler == null || !Scheduler.IsInitialized)
					return;
				UpdateVisibleIntervals(Scheduler.Start);
				QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
			});
		}
		/// <summary>
		/// Intervals are recomputed first, so the view change that follows sees the work-day
		/// trimming.
		/// </summary>
		void ShowWorkDaysOnlyChanged() {
			Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		/// <summary>
		/// The new start is Scheduler.Start plus seven days per week shifted. The selection moves
		/// by the distance between the rounded new visible start and the current one, keeping its
		/// position relative to the view; shifting one week from a Monday start moves it 7 days.
		/// </summary>
		void ShiftStartAndCellSelection(int shiftedWeeks) {
			if(!HasLimitInterval) {
				DateTime start = Scheduler.Start.AddDays(shiftedWeeks * 7);
				VisibleIntervalsHelper.Update(this, start, Scheduler.CreateShiftedSelectedInterval(CalculateVisibleIntervals(start).Start - InnerActualVisibleIntervals[0].Start));
				return;
			}
			ShiftStartAndCellSelectionWithLimitInterval(shiftedWeeks);
		}
		/// <summary>
		/// The helper returns null when the limit interval allows no shift, and then nothing
		/// changes.
		/// </summary>
		void ShiftStartAndCellSelectionWithLimitInterval(int shiftedWeeks) {
			DateTime? start = LimitIntervalHelper.CreateWeekStartOnShift(Scheduler.LimitInterval, Scheduler.FirstDayOfWeek, InnerActualVisibleIntervals.Start, Scheduler.Start, WeekCount, shiftedWeeks);
			if(start != null) {
				DateTime newStart = (DateTime)start;
				VisibleIntervalsHelper.Update(this, newStart, LimitIntervalHelper.CreateShiftedSelectedInterval(this, newStart));
			}
		}
		/// <summary>
		/// Widens the visible weeks by a year on each side and snaps both ends to week starts,
		/// which gives the scrollable range that UpdateViewInterval keeps until navigation leaves
		/// it.
		/// </summary>
		DateTimeRange CalculateTotalViewInterval(DateTime viewStart, DateTime viewEnd) {
			DateTime newStart = viewStart.AddYearsSafe(-1);
			DateTime newEnd = viewEnd.AddYearsSafe(1);
			newStart = newStart.CreateWeekStart(Scheduler.FirstDayOfWeek);
			newEnd = newEnd.CreateWeekStart(Scheduler.FirstDayOfWeek);
			return new DateTimeRange(newStart, newEnd);
		}
	}
}
