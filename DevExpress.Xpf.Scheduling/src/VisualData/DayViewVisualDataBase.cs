/*
 * Builds the view-model layer for a day-style scheduler view. It counts time cells from the view's
 * visible time and time scale, places the current-time marker, decides when time indicators and
 * the time marker show, and keeps the vertical scroll offset and the view's TopRowTime in step.
 * CreateCellContainers runs the setup in a fixed order, and subclasses supply the cell containers,
 * the day count and the resource scrolling. Vertical scroll offset and ViewportHeight are both
 * measured in cells, while the horizontal offset counts day groups. The view's time rulers are
 * mirrored into view models through a one-way binding made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class DayViewVisualDataBase : ViewVisualData {
		ObservableCollection<TimeRulerViewModel> timeRulers;
		int dayCount;
		double cellsCount;
		double currentTimePosition;
		Visibility timeMarkerVisibility;
		double viewportHeight;
		IEnumerable<DayGroupViewModel> dayGroups;
		IDisposable timeRulersBinder;
		public DelegateCommand<DevExpress.Xpf.Scheduling.Visual.ReportExtendBoundaryEventArgs> OnReportExtendBoundaryCommand { get; private set; }
		/// <summary>
		/// Each cast yields null unless this instance is that subclass, and InvalidateDecorations
		/// and OnHorizontalScrollOffsetChanged branch on whether GroupByDate is null.
		/// </summary>
		public DayViewGroupByResourceVisualData GroupByResource { get { return this as DayViewGroupByResourceVisualData; } }
		public DayViewGroupByDateVisualData GroupByDate { get { return this as DayViewGroupByDateVisualData; } }
		public ObservableCollection<TimeRulerViewModel> TimeRulers {
			get { return timeRulers; }
			private set { SetProperty(ref timeRulers, value, () => TimeRulers); }
		}
		public int DayCount {
			get { return dayCount; }
			private set { SetProperty(ref dayCount, value, () => DayCount); }
		}
		public double CellsCount {
			get { return cellsCount; }
			private set { SetProperty(ref cellsCount, value, () => CellsCount); }
		}
		public double CurrentTimePosition {
			get { return currentTimePosition; }
			private set { SetProperty(ref currentTimePosition, value, () => CurrentTimePosition); }
		}
		public Visibility TimeMarkerVisibility {
			get { return timeMarkerVisibility; }
			private set { SetProperty(ref timeMarkerVisibility, value, () => TimeMarkerVisibility); }
		}
		public IEnumerable<DayGroupViewModel> DayGroups {
			get { return dayGroups; }
			private set { SetProperty(ref dayGroups, value, () => DayGroups); }
		}
		public double ViewportHeight {
			get { return viewportHeight; }
			set {
				// A new height re-runs UpdateMoreButtons on every day cell container, so each
				// container can recompute its more buttons for the space now visible.
				SetProperty(ref viewportHeight, value, () => ViewportHeight, () => {
					UpdateMoreButtons();
				});
			}
		}
		/// <summary>
		/// Regular day cell containers come first, followed by the all-day containers.
		/// </summary>
		internal sealed override IEnumerable<ICellContainerViewModel> AllCellContainers { get { return GetCellContainers().Cast<ICellContainerViewModel>().Concat(GetAllDayCellContainers()); } }
		internal abstract IEnumerable<DayCellContainerViewModel> GetCellContainers();
		internal abstract IEnumerable<AllDayCellContainerViewModel> GetAllDayCellContainers();
		protected abstract void CreateCellContainersCore();
		/// <summary>
		/// The order matters: DayCount, resources and CellsCount must be set before
		/// CreateCellContainersCore builds the containers, and CurrentTimePosition depends on
		/// CellsCount. Indicator, marker and selection updates then act on the newly built
		/// containers, and the first visible resource index is set last.
		/// </summary>
		internal sealed override void CreateCellContainers() {
			DayCount = GetDayCount();
			UpdateResourcesCount();
			UpdateCellsCount();
			CreateCellContainersCore();
			UpdateCurrentTimePosition();
			UpdateTimeIndicators();
			RecalcTimeMarkerVisibility();
			UpdateCellSelection();
			SetFirstVisibleResourceIndex();
		}
		protected abstract int GetDayCount();
		protected abstract void UpdateFirstVisibleResourceIndex();
		protected DayViewVisualDataBase(DayViewBase view)
			: base(view) {
			dayGroups = new ObservableCollection<DayGroupViewModel>();
			// The collection must exist before BindTimeRulers, because the binding fills
			// TimeRulers.
			this.timeRulers = new ObservableCollection<TimeRulerViewModel>();
			BindTimeRulers();
			OnReportExtendBoundaryCommand = new DelegateCommand<DevExpress.Xpf.Scheduling.Visual.ReportExtendBoundaryEventArgs>(OnReportExtendBoundary);
		}
		/// <summary>
		/// Only day groups inside the visible resource window get a full Invalidate. The others are
		/// just marked dirty, and only when forceUpdate is set.
		/// </summary>
		protected override void InvalidateDecorations(bool forceUpdate) {
			if(View == null) return;
			int resourceIndex = 0;
			int dayGroupsCount = DayGroups.Count();
			// An offset larger than the number of day groups is not used as an index. The view's
			// FirstVisibleResourceIndex is used in its place.
			double currentViewScrollOffset = HorizontalScrollOffset > dayGroupsCount ? View.FirstVisibleResourceIndex : HorizontalScrollOffset;
			int firstVisibleResourceIndex = GroupByDate == null ? (int)Math.Floor(currentViewScrollOffset) : 0;
			// When grouping by date, or when ResourcesPerPage is 0, every group counts as visible.
			// For example, an offset of 2.5 with 3 resources per page gives first = 2 and last =
			// ceil(5.5) = 6.
			int lastVisibleResourceIndex = View.ResourcesPerPage == 0 || GroupByDate != null ? dayGroupsCount : (int)Math.Ceiling(currentViewScrollOffset + View.ResourcesPerPage);
			if(lastVisibleResourceIndex > dayGroupsCount) {
				// With 5 groups and last = 6, first moves back by 6 - 5 + 1 = 2, so the window
				// still covers the final groups.
				firstVisibleResourceIndex -= lastVisibleResourceIndex - dayGroupsCount + 1;
			}
			foreach(DayGroupViewModel dayGroup in DayGroups) {
				ViewDecorationInfo dayGroupDecorationInfo = dayGroup.DecorationInfo;
				if(resourceIndex >= firstVisibleResourceIndex && resourceIndex <= lastVisibleResourceIndex)
					dayGroupDecorationInfo.Invalidate(dayGroup.CellContainers, dayGroup.Resource, dayGroup.Interval, forceUpdate);
				else if(forceUpdate)
					dayGroupDecorationInfo.MarkAsDirty();
				resourceIndex++;
			}
		}
		protected override void InvalidateSelectionDecoration() {
			foreach(DayGroupViewModel viewModel in DayGroups) {
				viewModel.DecorationInfo.InvalidateSelection();
			}
		}
		internal override void UpdateMoreButtons() {
			foreach(DayCellContainerViewModel container in GetCellContainers()) {
				container.UpdateMoreButtons();
			}
		}
		/// <summary>
		/// Counts time-scale steps from the visible start until the end is reached, so a partial
		/// final step still counts as a cell. With 8:00–17:00 and a 30 minute scale this gives 18
		/// cells; with a 40 minute scale, 540/40 = 13.5 rounds up to 14. If the interval is null,
		/// the count is 0.
		/// </summary>
		void UpdateCellsCount() {
			int cellCount = 0;
			DayViewBase view = (DayViewBase)View;
			TimeInterval actualIntervalOfTime = view.ActualVisibleTime.ToTimeOfDayInterval().ToTimeInterval();
			if(actualIntervalOfTime != null) {
				TimeSpan scaleSize = view.TimeScale;
				DateTime counter = actualIntervalOfTime.Start;
				while(counter < actualIntervalOfTime.End) {
					cellCount++;
					counter += scaleSize;
				}
			}
			CellsCount = cellCount;
		}
		void UpdateCurrentTimePosition() {
			TimeZoneInfo timeZone = View.TimeZone;
			if(timeZone == null)
				return;
			DateTime dateTime = View.Scheduler.GetClientTime();
			CurrentTimePosition = CalculateDateTimePosition(dateTime);
		}
		/// <summary>
		/// Returns a fractional position in cell units. With 8:00–17:00 and 18 cells, 12:30 maps to
		/// 4.5h / 9h × 18 = 9. Times outside the visible range, an empty range, or zero cells all
		/// give 0.
		/// </summary>
		double CalculateDateTimePosition(DateTime dateTime) {
			if(CellsCount == 0)
				return 0;
			long dateTimeTicks = CalcTimeOfDay(dateTime).Ticks;
			TimeSpanRange visibleTime = ((DayViewBase)View).ActualVisibleTime;
			long visibleTimeStartTicks = visibleTime.Start.Ticks;
			long visibleTimeEndTicks = visibleTime.End.Ticks;
			if(visibleTimeStartTicks == visibleTimeEndTicks || dateTimeTicks > visibleTimeEndTicks || dateTimeTicks < visibleTimeStartTicks) return 0;
			return ((dateTimeTicks - visibleTimeStartTicks) * CellsCount) / (visibleTimeEndTicks - visibleTimeStartTicks); ;
		}
		/// <summary>
		/// Times earlier than the visible start are pushed forward one day, so visible times that
		/// run past midnight still match. With visible time 20:00 to 1.02:00, a clock time of 01:00
		/// becomes 25:00, which falls inside the range.
		/// </summary>
		TimeSpan CalcTimeOfDay(DateTime date) {
			TimeSpan timeOfDay = date.TimeOfDay;
			if(timeOfDay < ((DayViewBase)View).ActualVisibleTime.Start)
				timeOfDay = timeOfDay + new TimeSpan(1, 0, 0, 0);
			return timeOfDay;
		}
		void BindTimeRulers() {
			// The previous binding is disposed first, so only one binding feeds TimeRulers at a
			// time.
			if(timeRulersBinder != null)
				timeRulersBinder.Dispose();
			timeRulersBinder = ((DayViewBase)View).TimeRulers.BindOneWay(TimeRulers, x => InitializeTimeRulerViewModel(x));
		}
		TimeRulerViewModel InitializeTimeRulerViewModel(TimeRuler ruler) {
			return new TimeRulerViewModel(ruler, (DayViewBase)View);
		}
		/// <summary>
		/// Never and Always set every container. TodayView shows the indicator on all containers
		/// when any container's interval exactly equals today's date plus the visible start and
		/// end. CurrentDate shows it only on that matching container.
		/// </summary>
		internal void UpdateTimeIndicators() {
			DayViewBase dayView = (DayViewBase)View;
			TimeIndicatorVisibility timeIndicatorVisibility = dayView.TimeIndicatorVisibility;
			if(timeIndicatorVisibility == TimeIndicatorVisibility.Never) {
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = false);
				return;
			}
			if(timeIndicatorVisibility == TimeIndicatorVisibility.Always) {
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = true);
				return;
			}
			DateTimeRange todayInterval = CreateTodayInterval(dayView);
			if(timeIndicatorVisibility == TimeIndicatorVisibility.TodayView) {
				bool show = GetCellContainers().Any(x => todayInterval.Equals(x.Interval));
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = show);
				return;
			}
			if(timeIndicatorVisibility == TimeIndicatorVisibility.CurrentDate) {
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = todayInterval.Equals(x.Interval));
				return;
			}
		}
		DateTimeRange CreateTodayInterval(DayViewBase view) {
			// Without a scheduler there is no client time, so a default range is returned.
			if(View.Scheduler == null)
				return new DateTimeRange();
			TimeSpanRange visibleTime = view.ActualVisibleTime;
			return new DateTimeRange(View.Scheduler.GetClientTime().Date + visibleTime.Start, View.Scheduler.GetClientTime().Date + visibleTime.End);
		}
		internal override void UpdateCurrentTime() {
			UpdateCurrentTimePosition();
		}
		internal override void UpdateContainerSelection(ICellContainerViewModel container) {
			// Only day cell containers are checked here. Their selection is cleared while any
			// appointment is selected, or while the all-day area is shown and both ends of the
			// selection fall on midnight. All other cases defer to the base method.
			DayCellContainerViewModel dayCellContainer = container as DayCellContainerViewModel;
			if(dayCellContainer != null) {
				TimeInterval selectedInterval = View.SelectedInterval;
				bool hideCellSelection = (View.Scheduler != null && View.Scheduler.AppointmentSelectionController.SelectedAppointments.Count != 0)
					|| (((DayViewBase)View).ShowAllDayArea && selectedInterval.Start == selectedInterval.Start.Date && selectedInterval.End == selectedInterval.End.Date);
				if(hideCellSelection) {
					dayCellContainer.CellSelection = null;
					return;
				}
			}
			base.UpdateContainerSelection(container);
		}
		internal void RecalcTimeMarkerVisibility() {
			DayViewBase dayView = (DayViewBase)View;
			// TodayView is visible only when the view's visible intervals contain today's
			// visible-time range. Any value not listed leaves the property unchanged.
			switch(dayView.TimeMarkerVisibility) {
				case DevExpress.Xpf.Scheduling.TimeMarkerVisibility.Always:
					TimeMarkerVisibility = Visibility.Visible;
					break;
				case DevExpress.Xpf.Scheduling.TimeMarkerVisibility.Never:
					TimeMarkerVisibility = Visibility.Collapsed;
					break;
				case DevExpress.Xpf.Scheduling.TimeMarkerVisibility.TodayView:
					TimeMarkerVisibility = View.InnerActualVisibleIntervals.Contains(CreateTodayInterval(dayView).ToTimeInterval()) ? Visibility.Visible : Visibility.Collapsed;
					break;
			}
		}
		/// <summary>
		/// Vertical boundary reports are ignored. Left and right move the whole view one step
		/// backward or forward.
		/// </summary>
		void OnReportExtendBoundary(DevExpress.Xpf.Scheduling.Visual.ReportExtendBoundaryEventArgs ea) {
			if(ea.Direction == Direction.Up || ea.Direction == Direction.Down)
				return;
			if(ea.Direction == Direction.Left) {
				View.NavigateBackward();
				return;
			}
			if(ea.Direction == Direction.Right)
				View.NavigateForward();
		}
		/// <summary>
		/// Uses the first container that overlaps the range, snaps the range to the time scale,
		/// turns it into cell indices, and then scrolls as little as needed.
		/// </summary>
		internal void EnsureIntervalVisible(DateTimeRange range) {
			TimeInterval interval = range.ToTimeInterval();
			DayCellContainerViewModel cellContainer = GetCellContainers().FirstOrDefault(c => interval.IntersectsWithExcludingBoundsEx(c.Interval.ToTimeInterval()));
			if(cellContainer == null)
				return;
			cellContainer.Invalidate();
			TimeInterval actualInterval = AppointmentTimeScaleHelper.SnapToScale(interval, new TimeScaleFixedInterval(((DayViewBase)View).TimeScale));
			int firstCellIndex = cellContainer.BinarySearchStartDate(actualInterval.Start);
			int lastCellIndex = cellContainer.BinarySearchEndDate(actualInterval.End);
			// If the start is above the viewport, it becomes the top row. Otherwise, if the end is
			// at or below the first row past the viewport, it becomes the bottom row. For example,
			// with a viewport of 10, an offset of 4 and last index 15: floor(14) = 14, and since
			// 15 ≥ 14 the offset becomes 15 − 10 + 1 = 6.
			if(firstCellIndex < VerticalScrollOffset) {
				VerticalScrollOffset = firstCellIndex;
				return;
			}
			if(lastCellIndex >= Math.Floor(VerticalScrollOffset + ViewportHeight)) {
				VerticalScrollOffset = lastCellIndex - ViewportHeight + 1;
			}
		}
		/// <summary>
		/// Clamps TopRowTime to the range from the visible start to CalcMaxTopRowTime and converts
		/// it to a fractional cell offset. With a start of 8:00, a 9h span, 18 cells and a top of
		/// 10:15, the offset is 2.25 / 9 × 18 = 4.5. The clamped time is written back to the view.
		/// </summary>
		internal void SetTopRowTime() {
			DayCellContainerViewModel container = GetCellContainers().FirstOrDefault();
			if(container == null)
				return;
			if(container.Cells == null)
				container.EnsureCells();
			DayViewBase view = (DayViewBase)View;
			TimeSpan topRowTime = view.TopRowTime;
			TimeSpan maxTopRowTime = CalcMaxTopRowTime();
			var timeSpanRange = view.ActualVisibleTime;
			TimeSpan timeOfDayDateStart = timeSpanRange.Start;
			if(topRowTime < timeOfDayDateStart)
				topRowTime = timeOfDayDateStart;
			else if(maxTopRowTime < topRowTime)
				topRowTime = maxTopRowTime;
			if(container.Cells.Count < 1) return;
			VerticalScrollOffset = (double)(topRowTime - timeOfDayDateStart).Ticks / timeSpanRange.Duration.Ticks * container.Cells.Count;
			view.TopRowTime = topRowTime;
		}
		/// <summary>
		/// Adds the viewport height to the offset, caps the result at the last cell, and adds the
		/// fractional part of that cell's duration. With an offset of 4.5, a viewport of 10 and
		/// cell 14 starting at 15:00 with 30 minutes per cell, the result is 15:15 relative to
		/// BaseDate.
		/// </summary>
		internal TimeSpan CalcBottomRowTime() {
			DayCellContainerViewModel container = GetCellContainers().FirstOrDefault();
			if(container == null)
				return TimeSpan.Zero;
			DXObservableCollection<DayCellViewModel> cells = container.Cells;
			if(cells == null) {
				container.EnsureCells();
				cells = container.Cells;
			}
			double position = VerticalScrollOffset + ViewportHeight;
			int index = Math.Min((int)position, cells.Count - 1);
			DateTimeRange interval = cells[index].Interval;
			return interval.Start - container.BaseDate + TimeSpan.FromTicks((long)((interval.Duration.Ticks * (position - index))));
		}
		/// <summary>
		/// Finds the latest top time at which the viewport ends exactly at the end of the last
		/// cell. With 18 cells of 30 minutes from 8:00 and a viewport of 10.5, the top cell is 17 −
		/// 10 = 7 (11:30), plus 30 × (1 − 0.5) = 15 minutes, giving 11:45. A NaN viewport, or one
		/// taller than the content, falls back to the end of the last cell.
		/// </summary>
		TimeSpan CalcMaxTopRowTime() {
			DayCellContainerViewModel container = GetCellContainers().FirstOrDefault();
			if(container == null)
				return TimeSpan.Zero;
			DXObservableCollection<DayCellViewModel> cells = container.Cells;
			if(cells == null) {
				container.EnsureCells();
				cells = container.Cells;
			}
			DateTime baseDate = container.BaseDate;
			int cellCount = cells.Count;
			if(cellCount == 0)
				return TimeSpan.Zero;
			int lastCellIndex = cellCount - 1;
			if(double.IsNaN(ViewportHeight))
				return CreateMaxTopRowTimeFromCell(baseDate, cells[lastCellIndex]);
			int visibleCellCount = (int)Math.Floor(ViewportHeight);
			int topCellIndex = lastCellIndex - visibleCellCount;
			if(topCellIndex < 0 || topCellIndex > lastCellIndex)
				return CreateMaxTopRowTimeFromCell(baseDate, cells[lastCellIndex]);
			DateTimeRange topCellInterval = cells[topCellIndex].Interval;
			TimeSpan partialCellOffset = TimeSpan.FromTicks((long)(topCellInterval.Duration.Ticks * (1 - (ViewportHeight - visibleCellCount))));
			return topCellInterval.Start - baseDate + partialCellOffset;
		}
		/// <summary>
		/// Gives the cell's end time as an offset from the container start.
		/// </summary>
		TimeSpan CreateMaxTopRowTimeFromCell(DateTime containerStart, DayCellViewModel cell) {
			DateTimeRange interval = cell.Interval;
			return interval.Start - containerStart + interval.Duration;
		}
		protected override void OnVerticalScrollOffsetChanged() {
			UpdateTopRowTime();
		}
		/// <summary>
		/// When grouping by date, every group is visible, so decorations are force-updated on each
		/// horizontal scroll.
		/// </summary>
		protected override void OnHorizontalScrollOffsetChanged() {
			UpdateFirstVisibleResourceIndex();
			InvalidateDecorations(GroupByDate != null);
		}
		/// <summary>
		/// Works as the inverse of SetTopRowTime: the integer part of the offset picks the cell and
		/// the fraction adds part of its duration. An offset of 4.5 with 30 minute cells from 8:00
		/// gives 10:15. Offsets outside the cell range leave TopRowTime unchanged.
		/// </summary>
		void UpdateTopRowTime() {
			DayCellContainerViewModel container = GetCellContainers().FirstOrDefault();
			if(container == null || container.Cells == null)
				return;
			int itemScrollOffset = (int)VerticalScrollOffset;
			if(itemScrollOffset >= 0 && itemScrollOffset < container.Cells.Count) {
				DateTimeRange cellInterval = container.Cells[itemScrollOffset].Interval;
				TimeSpan value = cellInterval.Start - container.BaseDate;
				((DayViewBase)View).TopRowTime = value + TimeSpan.FromTicks((long)(cellInterval.Duration.Ticks * (VerticalScrollOffset - itemScrollOffset)));
			}
		}
		protected IList<DateTimeRange> CreateIntervals(DateTimeRange interval) {
			var result = new DXObservableCollection<DateTimeRange>();
			result.Add(interval);
			return result;
		}
		/// <summary>
		/// Starts at midnight of startTime and spans daysCount whole days.
		/// </summary>
		protected DateTimeRange CreateAllDayDateTimeRange(DateTime startTime, int daysCount) {
			return new DateTimeRange(startTime.Date, TimeSpan.FromDays(daysCount));
		}
		internal override IEnumerable<IntervalResourceViewModel> CellContainerViewModels { get { return GetCellContainers(); } }
		protected abstract List<CellPositionInfo> CalculateTimeRegionPositions(TimeRegionItem item, IList<CellInfo> cellInfo);
		/// <summary>
		/// With no scheduler, an empty list is returned. Zero-length regions are skipped, and so
		/// are regions for which the subclass returns null positions.
		/// </summary>
		protected internal override IEnumerable<TimeRegionViewModelBase> CreateTimeRegions(ResourceItem resource, DateTimeRange range, IList<CellInfo> cellInfo) {
			List<TimeRegionViewModelBase> timeRegions = new List<TimeRegionViewModelBase>();
			SchedulerControl scheduler = View.Scheduler;
			if(scheduler == null)
				return timeRegions;
			var items = scheduler.GetTimeRegions(range, resource.Id).Where(x => scheduler.CheckValidTimeRegionVisibleResources(x));
			foreach (TimeRegionItem item in items) {
				if(item.Start == item.End)
					continue;
				List<CellPositionInfo> cellCoords = CalculateTimeRegionPositions(item, cellInfo);
				if(cellCoords != null) timeRegions.Add(CreateTimeRegion(cellCoords, item, resource));
			}
			return timeRegions;
		}
	}
}
