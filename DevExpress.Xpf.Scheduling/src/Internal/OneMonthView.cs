/*
 * Provides a month-grid scheduler view and an adapter that lets a standard WPF value converter
 * serve as a scheduler mapping converter. The view builds its visible range from whole weeks that
 * cover MonthCount months, starting with the month of the start date. It moves by MonthCount
 * months, limits selections to the visible range and, when asked, to work days, and picks its
 * visual data and cell-selection manager from the scheduler's grouping type. Its state is the
 * scheduler's Start, InnerVisibleIntervals and LimitInterval. Property changes either refresh the
 * view control or queue apply actions through QueueOrRunApplyChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using SrConverter = System.Windows.Data.IValueConverter;
namespace DevExpress.Xpf.Scheduling.Internal {
	#region OneMonthView
	/// <summary>
	/// Tells style tooling which control types CellStyle and AppointmentStyle are meant to target.
	/// </summary>
	[StyleTypedProperty(Property = "CellStyle", StyleTargetType = typeof(MonthCellControl)), StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(MonthAppointmentControl))]
	public class OneMonthView : SchedulerViewBase {
		public static readonly DependencyProperty DateHeaderUseUpperCaseProperty;
		public static readonly DependencyProperty DateHeaderStringFormatProperty;
		public static readonly DependencyProperty DateHeaderStringFormatsProperty;
		public static readonly DependencyProperty AppointmentContentTemplateProperty;
		public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
		public static readonly DependencyProperty AppointmentMinHeightProperty;
		public static readonly DependencyProperty AppointmentStyleProperty;
		public static readonly DependencyProperty CellContentTemplateProperty;
		public static readonly DependencyProperty CellContentTemplateSelectorProperty;
		public static readonly DependencyProperty CellStyleProperty;
		public static readonly DependencyProperty MonthCountProperty;
		public static readonly DependencyProperty ShowWorkDaysOnlyProperty;
		public static readonly DependencyProperty HighlightEvenMonthsProperty;
		public static readonly DependencyProperty WeeksAutoHeightProperty;
		public static readonly DependencyProperty WeekMinHeightProperty;
		public static readonly DependencyProperty WeekMaxHeightProperty;
		/// <summary>
		/// Registers every dependency property of the view. Header changes only refresh the view
		/// control, while layout changes queue ActiveViewChanged. The default for
		/// DateHeaderStringFormats is chosen once, when the type initializes, from
		/// SchedulerControl.UseClassicStyle. The overrides turn on status, location, arrow,
		/// recurrence and reminder display and turn off interval and description.
		/// </summary>
		static OneMonthView() {
			DependencyPropertyRegistrator<OneMonthView>.New()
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
				.Register(x => x.MonthCount, out MonthCountProperty, 1, (x, oldValue, newValue) => x.OnMonthCountChanged(oldValue, newValue))
				.Register(x => x.AppointmentMinHeight, out AppointmentMinHeightProperty, 20.0d)
				.Register(x => x.CellStyle, out CellStyleProperty, (Style)null)
				.Register(x => x.CellContentTemplate, out CellContentTemplateProperty, (DataTemplate)null)
				.Register(x => x.CellContentTemplateSelector, out CellContentTemplateSelectorProperty, (DataTemplateSelector)null)
				.Register(x => x.AppointmentStyle, out AppointmentStyleProperty, (Style)null)
				.Register(x => x.AppointmentContentTemplate, out AppointmentContentTemplateProperty, (DataTemplate)null)
				.Register(x => x.AppointmentContentTemplateSelector, out AppointmentContentTemplateSelectorProperty, (DataTemplateSelector)null)
				.Register(x => x.ShowWorkDaysOnly, out ShowWorkDaysOnlyProperty, false, x => x.OnShowWorkDaysOnlyChanged())
				.Register(x => x.HighlightEvenMonths, out HighlightEvenMonthsProperty, true, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.WeeksAutoHeight, out WeeksAutoHeightProperty, true, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.WeekMinHeight, out WeekMinHeightProperty, 50.0d, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.WeekMaxHeight, out WeekMaxHeightProperty, 100.0d, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged));
		}
		/// <summary>
		/// Guards OnMonthCountChanged: its body runs only when the locker is not already held, so a
		/// MonthCount change raised while that body is running is not handled again.
		/// </summary>
		Locker monthCountChangedLocker = new Locker();
		#region Properties
		#region DateHeaderUseUpperCase
		[Description("Specifies whether to capitalize the header text. This is a dependency property.")]
		public bool DateHeaderUseUpperCase {
			get { return (bool)GetValue(DateHeaderUseUpperCaseProperty); }
			set { SetValue(DateHeaderUseUpperCaseProperty, value); }
		}
		#endregion
		#region DateHeaderStringFormat
		[Description("Specifies the format of the string displayed in date headers. This is a dependency property.")]
		public string DateHeaderStringFormat {
			get { return (string)GetValue(DateHeaderStringFormatProperty); }
			set { SetValue(DateHeaderStringFormatProperty, value); }
		}
		#endregion
		#region DateHeaderStringFormats
		[Description("Specifies the formats of the string displayed in date headers. This is a dependency property.")]
		public IEnumerable<string> DateHeaderStringFormats {
			get { return (IEnumerable<string>)GetValue(DateHeaderStringFormatsProperty); }
			set { SetValue(DateHeaderStringFormatsProperty, value); }
		}
		#endregion
		/// <summary>
		/// Number of months the view spans. It sets both the range built by
		/// CalculateVisibleIntervals and the step used by every navigation method.
		/// </summary>
		[Description("")]
		public int MonthCount {
			get { return (int)GetValue(MonthCountProperty); }
			set { SetValue(MonthCountProperty, value); }
		}
		#region AppointmentMinHeight
		[Description("Gets or sets the minimum height of appointments in the Month View. This is a dependency property.")]
		public double AppointmentMinHeight {
			get { return (double)GetValue(AppointmentMinHeightProperty); }
			set { SetValue(AppointmentMinHeightProperty, value); }
		}
		#endregion
		#region CellStyle
		[Description("Gets or sets the style of time cells in the Month View. This is a dependency property.")]
		public Style CellStyle {
			get { return (Style)GetValue(CellStyleProperty); }
			set { SetValue(CellStyleProperty, value); }
		}
		#endregion
		#region CellContentTemplate
		[Description("Gets or sets the data template used to display the content of time cells in the Month View. This is a dependency property.")]
		public DataTemplate CellContentTemplate {
			get { return (DataTemplate)GetValue(CellContentTemplateProperty); }
			set { SetValue(CellContentTemplateProperty, value); }
		}
		#endregion
		#region CellContentTemplateSelector
		[Description("Gets or sets an object that selects a time cell content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector CellContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(CellContentTemplateSelectorProperty); }
			set { SetValue(CellContentTemplateSelectorProperty, value); }
		}
		#endregion
		#region AppointmentStyle
		[Description("Gets or sets the style of appointments in the Month View. This is a dependency property.")]
		public Style AppointmentStyle {
			get { return (Style)GetValue(AppointmentStyleProperty); }
			set { SetValue(AppointmentStyleProperty, value); }
		}
		#endregion
		#region AppointmentContentTemplate
		[Description("Gets or sets the data template used to display the content of appointments in the Month View. This is a dependency property.")]
		public DataTemplate AppointmentContentTemplate {
			get { return (DataTemplate)GetValue(AppointmentContentTemplateProperty); }
			set { SetValue(AppointmentContentTemplateProperty, value); }
		}
		#endregion
		#region AppointmentContentTemplateSelector
		[Description("Gets or sets an object that selects an appointment content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector AppointmentContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(AppointmentContentTemplateSelectorProperty); }
			set { SetValue(AppointmentContentTemplateSelectorProperty, value); }
		}
		#endregion
		#region ShowWorkDaysOnly
		[Description("Gets or sets a value indicating whether the Month View should display its data for the working days only. This is a dependency property.")]
		public bool ShowWorkDaysOnly {
			get { return (bool)GetValue(ShowWorkDaysOnlyProperty); }
			set { SetValue(ShowWorkDaysOnlyProperty, value); }
		}
		#endregion
		#region HighlightEvenMonths
		[Description("Specifies whether to highlight even months. This is a dependency property.")]
		public bool HighlightEvenMonths {
			get { return (bool)GetValue(HighlightEvenMonthsProperty); }
			set { SetValue(HighlightEvenMonthsProperty, value); }
		}
		#endregion
		public bool WeeksAutoHeight {
			get { return (bool)GetValue(WeeksAutoHeightProperty); }
			set { SetValue(WeeksAutoHeightProperty, value); }
		}
		public double WeekMinHeight {
			get { return (double)GetValue(WeekMinHeightProperty); }
			set { SetValue(WeekMinHeightProperty, value); }
		}
		public double WeekMaxHeight {
			get { return (double)GetValue(WeekMaxHeightProperty); }
			set { SetValue(WeekMaxHeightProperty, value); }
		}
		public override ViewType Type { get { return ViewType.MonthView; } }
		/// <summary>
		/// Integer division of the whole visible span by seven, so a 35-day span gives 5. Returns 0
		/// when the view has no scheduler.
		/// </summary>
		public int WeekCount {
			get { return Scheduler == null ? 0 : Scheduler.InnerVisibleIntervals.Interval.Duration.Days / 7; }
		}
		/// <summary>
		/// Length in days of the first visible interval, for example 7 for a full week. Returns 0
		/// when the view has no scheduler.
		/// </summary>
		public int WeekDaysCount {
			get { return Scheduler == null ? 0 : Scheduler.InnerVisibleIntervals.First().Duration.Days; }
		}
		/// <summary>
		/// Returns the scheduler's own interval collection, which CalculateVisibleIntervals fills.
		/// Returns null when the view is detached.
		/// </summary>
		internal override DevExpress.XtraScheduler.TimeIntervalCollection InnerActualVisibleIntervals {
			get {
				if (Scheduler == null)
					return null;
				return Scheduler.InnerVisibleIntervals;
			}
		}
		/// <summary>
		/// When detached, falls back to the default value registered for
		/// SchedulerControl.WorkDaysProperty.
		/// </summary>
		internal virtual WeekDays WorkDays {
			get {
				if (Scheduler != null)
					return Scheduler.WorkDays;
				else
					return (WeekDays)SchedulerControl.WorkDaysProperty.DefaultMetadata.DefaultValue;
			}
		}
		#region ActualDateHeaderStringFormats
		/// <summary>
		/// A single explicit format wins over the list: setting DateHeaderStringFormat to any
		/// non-null string yields a one-element array holding only that string.
		/// </summary>
		internal IEnumerable<string> ActualDateHeaderStringFormats {
			get {
				if (DateHeaderStringFormat == null)
					return DateHeaderStringFormats;
				return new string[1] { DateHeaderStringFormat };
			}
		}
		#endregion
		#region IsRightCellContextMenuPlacementMode
		protected override bool IsRightCellContextMenuPlacementMode { get { return false; } }
		#endregion
		#endregion
		#region GoToDate
		/// <summary>
		/// Both branches set the selection to the single day of the target date and then rebuild
		/// the visible intervals from the scheduler's Start as it stands after the update. With a
		/// limit interval, the date is first coerced into the limit so that neither the start nor
		/// the selection falls outside it.
		/// </summary>
		internal override void GoToDate(DateTime date) {
			if (!HasLimitInterval) {
				VisibleIntervalsHelper.Update(this, date, CreateMonthTodayRange(date));
				UpdateVisibleIntervals(Scheduler.Start);
			}
			else {
				DateTime updatedDate = LimitIntervalHelper.CoerceStart(this, date);
				VisibleIntervalsHelper.Update(this, updatedDate, CreateMonthTodayRange(updatedDate));
				UpdateVisibleIntervals(Scheduler.Start);
			}
		}
		/// <summary>
		/// Covers the whole calendar day, from midnight to the next midnight. A time of 14:30
		/// therefore yields a 24-hour range starting at that day's midnight.
		/// </summary>
		internal DateTimeRange CreateMonthTodayRange(DateTime start) {
			return new DateTimeRange(start.Date, start.Date + TimeSpan.FromDays(1));
		}
		#endregion
		#region NavigateForward
		/// <summary>
		/// Forward and backward moves, like NavigateNextInterval and NavigatePrevInterval below,
		/// all shift by MonthCount months through ShiftStartAndCellSelection.
		/// </summary>
		public override void NavigateForward() {
			ShiftStartAndCellSelection(MonthCount);
		}
		#endregion
		#region NavigateBackward
		public override void NavigateBackward() {
			ShiftStartAndCellSelection(-MonthCount);
		}
		#endregion
		#region NavigateNextInterval
		internal override void NavigateNextInterval() {
			ShiftStartAndCellSelection(MonthCount);
		}
		#endregion
		#region NavigatePrevInterval
		internal override void NavigatePrevInterval() {
			ShiftStartAndCellSelection(-MonthCount);
		}
		#endregion
		#region RoundSelectedInterval
		/// <summary>
		/// Widens the interval to whole days using the day scale. For example, a selection from
		/// 10:00 on one day to 09:00 the next becomes midnight of the first day to midnight after
		/// the second day.
		/// </summary>
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			DateTime startDate = interval.Start.Date;
			ITimeScale baseScale = GetBaseTimeScale();
			startDate = baseScale.Floor(startDate);
			DateTime endDate = baseScale.Ceil(interval.End);
			return new DateTimeRange(startDate, endDate);
		}
		#endregion
		#region ZoomIn/ZoomOut
		/// <summary>
		/// Zooming is not supported in this view: both zoom methods do nothing and both Can checks
		/// return false.
		/// </summary>
		public override void ZoomIn() {
		}
		internal override bool CanZoomIn() {
			return false;
		}
		public override void ZoomOut() {
		}
		internal override bool CanZoomOut() {
			return false;
		}
		#endregion
		#region EnsureResourceVisible
		/// <summary>
		/// Scrolls the resource page as little as possible. A resource before the first visible one
		/// becomes the first. A resource past the page becomes the last on the page: with
		/// FirstVisibleResourceIndex 2, ResourcesPerPage 3 and index 6, the first index becomes 4,
		/// showing 4, 5 and 6.
		/// </summary>
		public override void EnsureResourceVisible(ResourceItem resource) {
			int index = VisibleResources.IndexOf(resource);
			if (FirstVisibleResourceIndex > index) {
				FirstVisibleResourceIndex = index;
				return;
			}
			if (FirstVisibleResourceIndex + ResourcesPerPage <= index)
				FirstVisibleResourceIndex = index - ResourcesPerPage + 1;
		}
		#endregion
		#region MoveSelection
		/// <summary>
		/// Runs as one batch so that clearing the appointment selection and moving the cell
		/// selection are applied together. When extending a selection, the move runs inside the
		/// lock from LockSelectionIntersectionWithVisibleInterval, which is disposed when the move
		/// ends. A plain move runs without that lock.
		/// </summary>
		internal override void MoveSelection(SelectionAction direction, bool continueSelection) {
			Scheduler.ActionQueue.Batch(() => {
				Scheduler.AppointmentSelectionController.ClearSelection();
				if (continueSelection) {
					using (LockSelectionIntersectionWithVisibleInterval()) {
						OneMonthViewCellSelectionManager cellSelectionManager = CreateCellSelectionManager();
						cellSelectionManager.MoveSelection(direction, continueSelection);
					}
				}
				else {
					OneMonthViewCellSelectionManager cellSelectionManager = CreateCellSelectionManager();
					cellSelectionManager.MoveSelection(direction, continueSelection);
				}
			});
		}
		#endregion
		#region MakeAppointmentVisible
		/// <summary>
		/// Changes the start only when the appointment does not intersect the visible span, with
		/// bounds excluded. The new start is the beginning of the week containing the appointment
		/// start, following the scheduler's FirstDayOfWeek.
		/// </summary>
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			if (!InnerActualVisibleIntervals.Interval.IntersectsWithExcludingBoundsEx(appointment.ToTimeInterval())) {
				DateTime weekStart = DaysHelper.CreateWeekStart(appointment.Start, Scheduler.FirstDayOfWeek);
				Scheduler.Start = weekStart;
			}
		}
		#endregion
		/// <summary>
		/// Visual data is rebuilt only while a scheduler is attached, because both visual-data
		/// types are built against it.
		/// </summary>
		internal override void RecreateVisualData() {
			if (Scheduler != null)
				VisualData = CreateVisualData();
		}
		/// <summary>
		/// Date grouping gets its own visual data, and every other group type, including none, uses
		/// the resource variant.
		/// </summary>
		OneMonthViewVisualDataBase CreateVisualData() {
			if (Scheduler.ActualGroupType == SchedulerGroupType.Date) {
				return new OneMonthViewGroupByDateVisualData(this);
			}
			else {
				return new OneMonthViewGroupByResourceVisualData(this);
			}
		}
		/// <summary>
		/// The view works in whole days. Rounding, the default selection and the work-day searches
		/// below all use this scale.
		/// </summary>
		internal override ITimeScale GetBaseTimeScale() {
			return new TimeScaleDay();
		}
		/// <summary>
		/// The default selection is the single day that contains the start of the visible range.
		/// </summary>
		internal override DateTimeRange CreateDefaultSelectedInterval() {
			DateTime start = GetVisibleRange().Start;
			ITimeScale baseScale = GetBaseTimeScale();
			return baseScale.GetTimeRange(start);
		}
		#region CalculateVisibleIntervals
		/// <summary>
		/// Builds one interval from the first of the start date's month to the first of the month
		/// MonthCount months later, each widened to week bounds by the week collection. For
		/// example, with MonthCount 1, a month whose first day is a Wednesday and weeks starting on
		/// Sunday, the range begins on the preceding Sunday, and the end is widened in the same
		/// way.
		/// </summary>
		internal override DevExpress.XtraScheduler.TimeIntervalCollection CalculateVisibleIntervals(DateTime start) {
#pragma warning disable 618
			WeekIntervalCollection innerVisibleIntervals = (WeekIntervalCollection)CreateInnerVisibleIntervals();
			DateTime monthFirstDate = new DateTime(start.Year, start.Month, 1);
			DateTime roundedStart = innerVisibleIntervals.RoundToStart(new TimeInterval(monthFirstDate, TimeSpan.Zero));
			DateTime roundedEnd = innerVisibleIntervals.RoundToEnd(new TimeInterval(monthFirstDate.AddMonthsSafe(MonthCount), TimeSpan.Zero));
			innerVisibleIntervals.Add(new TimeInterval(roundedStart, roundedEnd));
			return innerVisibleIntervals;
#pragma warning restore 618
		}
		#endregion
		#region IntersectWithVisibleIntervals
		/// <summary>
		/// When ShowWorkDaysOnly is set, the visible range is first shrunk to run from its first
		/// work day to the end of its last work day. The shrunk range is kept only if it is still
		/// non-empty, and only then is the selection intersected with it.
		/// </summary>
		internal override DateTimeRange IntersectWithVisibleIntervals(DateTimeRange selection) {
			DevExpress.Mvvm.DateTimeRange visibleRange = GetVisibleRange();
			WeekDays workDays = Scheduler.WorkDays;
			if (ShowWorkDaysOnly && !visibleRange.IsEmpty) {
				ITimeScale timeScale = GetBaseTimeScale();
				DateTime visibleRangeStart = visibleRange.Start;
				if (!DaysHelper.IsWorkDay(visibleRangeStart.DayOfWeek, workDays))
					visibleRangeStart = TimeScaleExtensions.GetNextTimeRange(timeScale, visibleRangeStart, (range) => DaysHelper.IsWorkDay(range.Start.DayOfWeek, workDays)).Start;

				// The end is exclusive, so the search steps back from it to the last day that is a
				// work day and takes that day's end as the new range end.
				DateTime visibleRangeEnd = TimeScaleExtensions.GetPrevTimeRange(timeScale, visibleRange.End, (range) => DaysHelper.IsWorkDay(range.Start.DayOfWeek, workDays)).End;

				if (visibleRangeStart < visibleRangeEnd)
					visibleRange = new DateTimeRange(visibleRangeStart, visibleRangeEnd);
			}

			DateTimeRange intersection = visibleRange.Intersect(selection, true);

			// The intersection is trimmed in the same way so that it starts and ends on work days.
			if (ShowWorkDaysOnly && !intersection.IsEmpty) {
				ITimeScale timeScale = GetBaseTimeScale();
				DateTime intersectionStart = intersection.Start;
				if (!DaysHelper.IsWorkDay(intersectionStart.DayOfWeek, workDays))
					intersectionStart = TimeScaleExtensions.GetNextTimeRange(timeScale, intersectionStart, (range) => DaysHelper.IsWorkDay(range.Start.DayOfWeek, workDays)).Start;

				DateTime intersectionEnd = intersection.End;
				// Subtracting one tick tests the last day the range actually covers, because an
				// end at midnight belongs to the day before.
				if (!DaysHelper.IsWorkDay(intersectionEnd.AddTicks(-1).DayOfWeek, workDays))
					intersectionEnd = TimeScaleExtensions.GetPrevTimeRange(timeScale, intersectionEnd, (range) => DaysHelper.IsWorkDay(range.Start.DayOfWeek, workDays)).End;
				
				// If trimming crosses over, the result becomes one day long starting at the
				// trimmed start. For example, a Saturday-to-Sunday selection with Monday-to-Friday
				// work days moves its start to Monday and its end back to Friday, so it becomes
				// Monday alone.
				return new DateTimeRange(intersectionStart, intersectionStart < intersectionEnd ? intersectionEnd : TimeScaleExtensions.GetNextTimeRange(timeScale, intersectionStart).Start);
			}
			return intersection;
		}
		#endregion
		/// <summary>
		/// Needs an attached scheduler, which supplies the first day of the week used to round to
		/// week bounds.
		/// </summary>
		protected override DevExpress.XtraScheduler.TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new WeekIntervalCollection() { FirstDayOfWeek = Scheduler.FirstDayOfWeek };
		}
		/// <summary>
		/// Deliberately empty, so start changes trigger no extra work here.
		/// </summary>
		protected override void OnStartChangedCore(DateTime newValue) {
		}
		#region ShiftStartAndCellSelection
		/// <summary>
		/// Without a limit interval, the selection is moved by the same amount the visible range
		/// start moves. This keeps the selection at the same offset inside the new range. With a
		/// limit interval, the helper may return no start, and then nothing changes.
		/// </summary>
		void ShiftStartAndCellSelection(int shiftedMonths) {
			if (!HasLimitInterval) {
				DateTime newStart = Scheduler.Start.AddMonthsSafe(shiftedMonths);
				VisibleIntervalsHelper.Update(this, newStart,
					Scheduler.CreateShiftedSelectedInterval(CalculateVisibleIntervals(newStart).Start - InnerActualVisibleIntervals[0].Start));
			}
			else {
				DateTime? newStart = LimitIntervalHelper.CreateMonthStartOnShift(Scheduler.LimitInterval,
					Scheduler.FirstDayOfWeek, InnerActualVisibleIntervals.Start, InnerActualVisibleIntervals.End, Scheduler.Start, shiftedMonths);
				if (newStart.HasValue) {
					DateTime newStartValue = newStart.Value;
					VisibleIntervalsHelper.Update(this, newStartValue,
						LimitIntervalHelper.CreateShiftedSelectedInterval(this, newStartValue));
				}
			}
		}
		#endregion
		OneMonthViewCellSelectionManager CreateCellSelectionManager() {
			// Date grouping uses its own manager; every other grouping uses the resource manager.
			if (Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return new OneMonthViewGroupByDateCellSelectionManager(Scheduler, this);
			return new OneMonthViewGroupByResourceSelectionManager(Scheduler, this);
		}
		/// <summary>
		/// Changes made before the scheduler has initialized are ignored. Otherwise the visible
		/// intervals are rebuilt from the current Start before VisibleIntervalsChanged is queued,
		/// so the queued action sees the new range.
		/// </summary>
		void OnMonthCountChanged(int oldValue, int newValue) {
			monthCountChangedLocker.DoLockedActionIfNotLocked(() => {
				if (Scheduler == null || !Scheduler.IsInitialized)
					return;
				UpdateVisibleIntervals(Scheduler.Start);
				QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
			});
		}
		/// <summary>
		/// The intervals are updated before ActiveViewChanged is queued, so the view is applied
		/// with the work-day range already in place.
		/// </summary>
		private void OnShowWorkDaysOnlyChanged() {
			Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
	}
	#endregion
	#region SchedulerMappingConverterWrapper
	/// <summary>
	/// Adapts a WPF value converter to the scheduler's mapping converter interface. It keeps the
	/// wrapped converter and the scheduler used to build converter parameters.
	/// </summary>
	public class SchedulerMappingConverterWrapper : ISchedulerMappingConverter, SrConverter {
		SrConverter converter;
		SchedulerControl scheduler;
		/// <summary>
		/// Returns null instead of a wrapper when the mapping has no converter, so the
		/// constructor's null guard is never reached from this path.
		/// </summary>
		public static SchedulerMappingConverterWrapper Create(Mapping m, SchedulerControl scheduler) {
			if (m.Converter == null)
				return null;
			return new SchedulerMappingConverterWrapper(m.Converter, scheduler);
		}
		/// <summary>
		/// Only the converter is required; the scheduler is stored as given and passed on to every
		/// parameter the wrapper creates.
		/// </summary>
		public SchedulerMappingConverterWrapper(SrConverter converter, SchedulerControl scheduler) {
			Guard.ArgumentNotNull(converter, "converter");
			this.converter = converter;
			this.scheduler = scheduler;
		}
		#region ISchedulerMappingConverter Members
		/// <summary>
		/// All four conversion methods ignore any culture passed by the caller and use the
		/// invariant culture. Each one also wraps the caller's parameter together with the
		/// scheduler before calling the wrapped converter.
		/// </summary>
		public object Convert(object obj, Type targetType, object parameter) {
			return converter.Convert(obj, targetType, CreateParameter(parameter), CultureInfo.InvariantCulture);
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return converter.Convert(value, targetType, CreateParameter(parameter), CultureInfo.InvariantCulture);
		}
		public object ConvertBack(object obj, Type targetType, object parameter) {
			return converter.ConvertBack(obj, targetType, CreateParameter(parameter), CultureInfo.InvariantCulture);
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return converter.ConvertBack(value, targetType, CreateParameter(parameter), CultureInfo.InvariantCulture);
		}
		#endregion
		/// <summary>
		/// Combines the stored scheduler and the caller's parameter into the object handed to the
		/// wrapped converter.
		/// </summary>
		SchedulerMappingConverterParameter CreateParameter(object parameter) {
			return SchedulerMappingConverterParameter.Create(scheduler, parameter);
		}
	}
	#endregion
}
