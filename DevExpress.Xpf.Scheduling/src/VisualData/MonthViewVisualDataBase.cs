/*
 * Builds and keeps the month view's visual model: one day group and one resource header per
 * visible resource, date headers for a single week of weekday columns, and week-row cell
 * containers inside each group. CreateCellContainers drives a rebuild. It derives the weekday
 * columns, builds the groups and headers, then the week rows, then scrolls to the row of the first
 * visible interval and refreshes selection and the resource offset. The vertical scroll offset is
 * a row index into the first group's containers. ScrollToRow and the offset-change handler share
 * one locker, so a scroll set by code does not feed back into UpdateStartOnScroll.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Internal;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class MonthViewVisualDataBase : ViewVisualData {
		/// <summary>
		/// The last whole row index seen. Fractional offsets inside the same row, such as 2.3 after
		/// 2, cause no work.
		/// </summary>
		int topRowIndex;
		readonly SchedulerLocker scrollToRowLocker = new SchedulerLocker();
		public MonthViewVisualDataBase(MonthView view)
			: base(view) {
			DateHeaders = new ObservableCollection<DateHeaderViewModel>();
			ResourceHeaders = new ObservableCollection<ResourceHeaderViewModel>();
			DayGroups = new ObservableCollection<DayGroupViewModel>();
			ShouldScrollToStart = true;
			ScrollTipInfo = new ScrollTipInfo();
			// A default until CreateCellContainers stores the real column count, for example 5
			// when ShowWorkDaysOnly keeps Monday to Friday.
			WeekDayCount = 7;
			OnReportExtendBoundaryCommand = new DelegateCommand(OnReportExtendBoundary);
		}
		public DelegateCommand OnReportExtendBoundaryCommand { get; private set; }
		public IEnumerable<DateHeaderViewModel> DateHeaders { get; private set; }
		public IEnumerable<ResourceHeaderViewModel> ResourceHeaders { get; private set; }
		public IEnumerable<DayGroupViewModel> DayGroups { get; private set; }
		public int WeekDayCount { get; private set; }
		public ScrollTipInfo ScrollTipInfo { get; private set; }
		/// <summary>
		/// Each of these three typed accessors is null unless this instance is that subclass.
		/// </summary>
		public MonthViewGroupByResourceVisualData GroupByResource { get { return this as MonthViewGroupByResourceVisualData; } }
		public MonthViewGroupByDateVisualData GroupByDate { get { return this as MonthViewGroupByDateVisualData; } }
		public MonthViewGroupByNoneVisualData GroupByNone { get { return this as MonthViewGroupByNoneVisualData; } }
		internal bool ShouldScrollToStart { get; set; }
		/// <summary>
		/// Flattens the week-row containers of every group.
		/// </summary>
		internal override IEnumerable<ICellContainerViewModel> AllCellContainers { get { return DayGroups.SelectMany(x => x.CellContainers); } }
		/// <summary>
		/// Rounds the offset to a row index and reads that row and the row ending the visible span
		/// from the first group. The span holds as many rows as InnerActualVisibleIntervals. For
		/// example, offset 2.6 with 4 visible intervals reads rows 3 to 6, and the tip runs from
		/// row 3's start to row 6's end.
		/// </summary>
		internal void UpdateScrollIntervals(double offset) {
			var dayGroup = DayGroups.FirstOrDefault();
			if(dayGroup == null)
				return;
			int firstIntervalIndex = (int)Math.Round(offset);
			var firstContainerViewModel = dayGroup.CellContainers[firstIntervalIndex];
			var lastContainerViewModel = dayGroup.CellContainers[firstIntervalIndex + View.InnerActualVisibleIntervals.Count - 1];
			ScrollTipInfo.IntervalStart = firstContainerViewModel.Interval.Start;
			ScrollTipInfo.IntervalEnd = lastContainerViewModel.Interval.End;
			ScrollTipInfo.Interval = new DateTimeRange(ScrollTipInfo.IntervalStart, ScrollTipInfo.IntervalEnd);
		}
		internal override void UpdateMoreButtons() {
			AllCellContainers.OfType<IMoreButtonsControlViewModel>().ToList().ForEach(x => x.InvalidateMoreButtons());
		}
		internal override void SetFirstVisibleResourceIndex() {
			// Date grouping snaps to a whole resource, so 1.4 becomes 1. Other groupings keep the
			// fractional index.
			HorizontalScrollOffset = View.GroupType == SchedulerGroupType.Date ? Math.Round(View.FirstVisibleResourceIndex) : View.FirstVisibleResourceIndex;
		}
		/// <summary>
		/// A month container that does not overlap the selection has its selection cleared and
		/// skips the base logic. Touching only at a bound does not count as overlap. Every other
		/// container goes to the base logic.
		/// </summary>
		internal override void UpdateContainerSelection(ICellContainerViewModel container) {
			MonthCellContainerViewModel monthContainer = container as MonthCellContainerViewModel;
			if (monthContainer != null) {
				TimeInterval selectedInterval = View.SelectedInterval;
				TimeInterval currentInterval = DateTimeRangeHelper.ToTimeInterval(monthContainer.Interval);
				if (!currentInterval.IntersectsWithExcludingBounds(selectedInterval)) {
					monthContainer.CellSelection = null;
					return;
				}
			}
			base.UpdateContainerSelection(container);
		}
		internal override void CreateCellContainers() {
			IList<TimeInterval> visibleIntervals = View.InnerActualVisibleIntervals;
			// Without visible intervals or resources the existing model is left untouched.
			if (visibleIntervals == null || visibleIntervals.Count == 0)
				return;
			IList<ResourceItem> resources = View.VisibleResources;
			if (resources == null)
				return;
			UpdateResourcesCount();
			// Spans from the first visible interval's start to the last one's end.
			TimeInterval visibleInterval = new TimeInterval(visibleIntervals.First().Start, visibleIntervals.Last().End);
			MonthView monthView = (MonthView)View;
			DateTimeRange visibleRange = monthView.ViewInterval;
			DevExpress.XtraScheduler.WeekDays workDays = monthView.WorkDays;
			bool showWorkDaysOnly = monthView.ShowWorkDaysOnly;
			DateTime range = visibleRange.Start;
			DateTime visibleEnd = visibleRange.End;
			// The columns come from one 7-day window, so headers show one week whatever the length
			// of the range.
			IList<DateTimeRange> weekDayIntervals = CreateWeekDayIntervals(
				range, visibleIntervals, visibleInterval, workDays, showWorkDaysOnly
			);
			// Each group covers the whole ViewInterval for its resource. The groups and resource
			// headers are built into the existing collections.
			var resourceIntervalsTotal = new List<DateTimeRangeResource>();
			foreach (var resource in resources) {
				resourceIntervalsTotal.Add(new DateTimeRangeResource(visibleRange, resource));
			}
			ContainerByIntervalResourceBuilder.BuildIncrementally(
				resourceIntervalsTotal,
				DayGroups.AsListOrDefault(),
				x => new DayGroupViewModel(x.Interval, x.Resource, new MonthViewDecorationInfo(this)),
				ResourceHeaders.AsListOrDefault(),
				ir => new ResourceHeaderViewModel(DateTimeRange.Empty, ir.Resource)
			);
			// Each group gets its own date headers, one per weekday column.
			foreach (DayGroupViewModel group in DayGroups) {
				var resourceIntervals = weekDayIntervals
					.Select(x => new DateTimeRangeResource(x, group.Resource)).ToList();
				ContainerByIntervalResourceBuilder.BuildIncrementally(resourceIntervals,
					group.DateHeaders.AsListOrDefault(),
					x => new DateHeaderViewModel(View.Scheduler, x.Interval, x.Resource,
						GetDateHeaderDisplayTexts(x.Interval.Start))
					);
			}
			// A group-less header row built with the empty resource.
			var intervals = weekDayIntervals
				.Select(x => new DateTimeRangeResource(x, ResourceItemEmpty.Resource)).ToList();
			ContainerByIntervalResourceBuilder.BuildIncrementally(intervals,
				DateHeaders.AsListOrDefault(),
				x => new DateHeaderViewModel(View.Scheduler, x.Interval, x.Resource,
					GetDateHeaderDisplayTexts(x.Interval.Start))
			);
			// Week rows are built after the groups exist, because the calculation iterates
			// DayGroups.
			CalculateDayGroups(monthView, visibleRange.Start, visibleRange.End,
				visibleInterval, workDays, showWorkDaysOnly);
			ScrollToRow(visibleInterval.Start);
			ShouldScrollToStart = false;
			// Stored before selection and time regions read it as the number of columns per row.
			WeekDayCount = weekDayIntervals.Count;
			UpdateCellSelection();
			SetFirstVisibleResourceIndex();
		}
		protected override void InvalidateDecorations(bool forceUpdate) {
			foreach(DayGroupViewModel group in DayGroups)
				group.DecorationInfo.Invalidate(group.CellContainers, group.Resource, group.Interval, forceUpdate);
		}
		protected override void InvalidateSelectionDecoration() {
			foreach(DayGroupViewModel group in DayGroups)
				group.DecorationInfo.InvalidateSelection();
		}
		/// <summary>
		/// Applies every date header format to the date, upper-cases the results when asked, and
		/// returns a fixed list.
		/// </summary>
		IEnumerable<string> GetDateHeaderDisplayTexts(DateTime date) {
			MonthView monthView = (MonthView)View;
			IEnumerable<string> text = monthView.ActualDateHeaderStringFormats.SafeStringFormat(date);
			if(monthView.DateHeaderUseUpperCase)
				text = text.Select(x => x.ToUpper());
			return text.ToList();
		}
		internal override IEnumerable<IntervalResourceViewModel> CellContainerViewModels { get { return DayGroups; } }
		protected override void OnVerticalScrollOffsetChanged() {
			// Only the integer part selects a row.
			int newOffset = (int)VerticalScrollOffset;
			if(newOffset != topRowIndex) {
				topRowIndex = newOffset;
				scrollToRowLocker.DoLockedActionIfNotLocked(() => {
					DayGroupViewModel dayGroup = DayGroups.FirstOrDefault();
					if (dayGroup != null) {
						IList<ICellContainerViewModel> containers = dayGroup.CellContainers;
						// Offsets outside the first group's rows are ignored.
						if (newOffset >= 0 && newOffset < containers.Count)
							((MonthView)View).UpdateStartOnScroll(containers[newOffset].Interval.Start);
					}
				});
			}
		}
		protected override void OnHorizontalScrollOffsetChanged() {
			UpdateFirstVisibleResourceIndex();
			InvalidateDecorations(false);
		}
		protected internal override IEnumerable<TimeRegionViewModelBase> CreateTimeRegions(ResourceItem resource, DateTimeRange range,
			IList<CellInfo> cellInfo) {
			var result = new List<TimeRegionViewModelBase>();
			SchedulerControl control = View.Scheduler;
			if (control == null) return result;
			// Columns here cover the whole VisibleInterval rather than one week, so every day a
			// region can touch has a column.
			DateTimeRange visibleRange = View.VisibleInterval;
			var intervals = control.GetTimeRegions(visibleRange, resource.Id)
				.Where(x => control.CheckValidTimeRegionVisibleResources(x));
			if (!intervals.Any()) return result;
			MonthView view = (MonthView)View;
			DevExpress.XtraScheduler.WeekDays workDays = view.WorkDays;
			bool showWorkDaysOnly = view.ShowWorkDaysOnly;
			var weekDayIntervals = CreateWeekDayIntervals(visibleRange.Start, visibleRange.End,
				workDays, showWorkDaysOnly);
			foreach (var item in intervals) {
				var positions = new List<CellPositionInfo>();
				positions.AddRange(CalculateTimeRegionPositions(item, weekDayIntervals));
				result.Add(CreateTimeRegion(positions, item, resource));
			}
			return result;
		}
		/// <summary>
		/// When now falls inside the visible span, the week starts at the start of the visible
		/// interval that holds now. Otherwise it starts at totalStart. In both cases the window is
		/// 7 days long.
		/// </summary>
		IList<DateTimeRange> CreateWeekDayIntervals(DateTime totalStart,
			IList<TimeInterval> visibleIntervals, TimeInterval visibleInterval, DevExpress.XtraScheduler.WeekDays workDays, bool showWorkDaysOnly) {
			DateTime start = visibleInterval.Contains(DateTime.Now) ? 
				visibleIntervals.First(vi => vi.Contains(DateTime.Now)).Start : totalStart;
			return CreateWeekDayIntervals(start, start.AddDays(7), workDays, showWorkDaysOnly);
		}
		/// <summary>
		/// Emits one-day ranges from start until end and skips non-work days when showWorkDaysOnly
		/// is set. For example, Monday to the next Monday with Monday to Friday as work days gives
		/// 5 ranges.
		/// </summary>
		IList<DateTimeRange> CreateWeekDayIntervals(DateTime start, DateTime end, DevExpress.XtraScheduler.WeekDays workDays, bool showWorkDaysOnly) {
			var result = new DXObservableCollection<DateTimeRange>();
			TimeSpan duration =  TimeSpan.FromDays(1);
			while(start < end) {
				if(!showWorkDaysOnly || DaysHelper.IsWorkDay(start.DayOfWeek, workDays))
					result.Add(new DateTimeRange(start, duration));
				start += duration;
			}
			return result;
		}
		void CalculateDayGroups(MonthView monthView, DateTime totalStart, DateTime totalEnd,
			TimeInterval visibleInterval, DevExpress.XtraScheduler.WeekDays workDays, bool showWorkDaysOnly) {
			// Each group gets 7-day rows from totalStart until totalEnd. A new row is marked dirty
			// when it lies inside the visible interval. A reused row outside it is emptied, and an
			// empty row back inside it is marked dirty again.
			foreach (DayGroupViewModel group in DayGroups) {
				var resourceIntervals = new List<DateTimeRangeResource>();
				TimeSpan duration =  TimeSpan.FromDays(7);
				DateTime start = totalStart;
				while (start < totalEnd) {
					resourceIntervals.Add(new DateTimeRangeResource(new DateTimeRange(start,
						DateTimeHelper.Min(DateTime.MaxValue - start, duration)), group.Resource));
					start += duration;
				}
				ContainerByIntervalResourceBuilder.BuildIncrementally(resourceIntervals,
					group.CellContainers, x => {
					   DateTimeRange interval = x.Interval;
					   var intervals = CreateWeekDayIntervals(interval.Start, interval.End,
						   workDays, showWorkDaysOnly);
					   var viewModel = new MonthCellContainerViewModel(monthView, intervals,
						   CreateVisibleInterval(interval, intervals), x.Resource);
					   if (visibleInterval.Contains(DateTimeRangeHelper.ToTimeInterval(viewModel.Interval)))
						   viewModel.SetDirtyState();
					   return viewModel;
					}, container => {
					   if (!visibleInterval.Contains(DateTimeRangeHelper.ToTimeInterval(container.Interval)))
						   container.SetEmptyState();
					   else if (container.State == ContainerState.Empty)
						   container.SetDirtyState();
					});
			}
		}
		/// <summary>
		/// Narrows a row to the span from its first to its last kept day. It falls back to the full
		/// week when every day was filtered out.
		/// </summary>
		DateTimeRange CreateVisibleInterval(DateTimeRange visibleInterval, IList<DateTimeRange> discreteIntervals) {
			if (discreteIntervals != null && discreteIntervals.Count > 0)
				return new DateTimeRange(discreteIntervals[0].Start, discreteIntervals.Last().End);
			return visibleInterval;
		}
		void OnReportExtendBoundary() {
			// Fires at the top, or when the offset passes the row count minus WeekDayCount. With
			// 20 rows and 7 columns, offsets above 13 trigger it.
			if(VerticalScrollOffset.AreClose(0) || VerticalScrollOffset > GetCellContainersPerGroupCount() - WeekDayCount) {
				TimeInterval lastVisibleInterval = View.InnerActualVisibleIntervals.First();
				((MonthView)View).ExtentBoundary(lastVisibleInterval.Start);
			}
		}
		int GetCellContainersPerGroupCount() {
			DayGroupViewModel dayGroup = DayGroups.FirstOrDefault();
			// Returns 0 when there are no groups.
			return dayGroup != null ? dayGroup.CellContainers.Count : 0;
		}
		void ScrollToRow(DateTime date) {
			scrollToRowLocker.DoLockedActionIfNotLocked(() => {
				var monthView = (MonthView)View;
				// Moves the date forward to a work day, because rows whose days are all filtered
				// out start at the first kept day.
				if (monthView.ShowWorkDaysOnly) {
					DevExpress.XtraScheduler.WeekDays workDays = monthView.WorkDays;
					while (!DaysHelper.IsWorkDay(date.DayOfWeek, workDays)) {
						date = date.AddDays(1);
					}
				}
				DayGroupViewModel dayGroup = DayGroups.FirstOrDefault();
				if (dayGroup != null) {
					IList<ICellContainerViewModel> containers = dayGroup.CellContainers;
					for (int i = 0; i < containers.Count; i++) {
						// Needs an exact start match. If no row matches, the offset stays
						// unchanged.
						if (containers[i].Interval.Start == date) {
							VerticalScrollOffset = i;
							return;
						}
					}
				}
			});
		}
		void UpdateFirstVisibleResourceIndex() {
			View.SetFirstVisibleResourceIndex(HorizontalScrollOffset);
		}
		/// <summary>
		/// WeekDayCount must already be current, since it is passed as the number of columns per
		/// row.
		/// </summary>
		IEnumerable<CellPositionInfo> CalculateTimeRegionPositions(TimeRegionItem item, IList<DateTimeRange> intervals) {
			return TimeRegionMonthViewPositionCalculator.CalculatePositions(item, intervals, WeekDayCount);
		}
	}
	/// <summary>
	/// These three subclasses add nothing. Only their type differs, and the GroupBy accessors test
	/// it.
	/// </summary>
	public class MonthViewGroupByResourceVisualData : MonthViewVisualDataBase {
		public MonthViewGroupByResourceVisualData(MonthView view)
			: base(view) {
		}
	}
	public class MonthViewGroupByDateVisualData : MonthViewVisualDataBase {
		public MonthViewGroupByDateVisualData(MonthView view)
			: base(view) {
		}
	}
	public class MonthViewGroupByNoneVisualData : MonthViewVisualDataBase {
		public MonthViewGroupByNoneVisualData(MonthView view)
			: base(view) {
		}
	}
}
