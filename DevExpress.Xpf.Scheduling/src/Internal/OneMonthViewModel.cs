/*
 * Builds the visual data of a month-style scheduler view. CreateCellContainers is the rebuild
 * entry point. It first lays out one row of day columns for the date headers. It then builds one
 * week group per visible resource, with its own headers, and one week row per seven days of the
 * visible interval. Each row holds a cell container of one-day intervals and a decoration object.
 * After the rebuild it sets scroll offsets and cell selection. Time regions are mapped onto the
 * same day columns, using WeekDayCount as the column count. The two subclasses add no members and
 * serve only as types that GroupByResource and GroupByDate cast to.
 */
using System;
using System.Collections.Generic;

using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System.Linq;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling;

using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraScheduler.Internal;

namespace DevExpress.Xpf.Scheduling.Internal {
	public abstract class OneMonthViewVisualDataBase : ViewVisualData {
		/// <summary>
		/// Passed to DoLockedActionIfNotLocked in ScrollToRow, so a scroll pass runs only while
		/// this locker is not already held.
		/// </summary>
		readonly SchedulerLocker scrollToRowLocker = new SchedulerLocker();
		public OneMonthViewVisualDataBase(OneMonthView view)
			: base(view) {
			DateHeaders = new ObservableCollection<DateHeaderViewModel>();
			ResourceHeaders = new ObservableCollection<ResourceHeaderViewModel>();
			WeeksGroups = new ObservableCollection<WeeksGroupViewModel>();
			VerticalScrollOffset = 0;
			// Seven day columns until CreateCellContainers counts the real ones, for example 5
			// when only Monday to Friday are shown.
			WeekDayCount = 7;
		}
		public IEnumerable<DateHeaderViewModel> DateHeaders { get; private set; }
		public IEnumerable<ResourceHeaderViewModel> ResourceHeaders { get; private set; }
		public IEnumerable<WeeksGroupViewModel> WeeksGroups { get; private set; }
		public int WeekDayCount { get; private set; }
		/// <summary>
		/// Each of these casts yields null unless the instance is that grouping subclass.
		/// </summary>
		public OneMonthViewGroupByResourceVisualData GroupByResource { get { return this as OneMonthViewGroupByResourceVisualData; } }
		public OneMonthViewGroupByDateVisualData GroupByDate { get { return this as OneMonthViewGroupByDateVisualData; } }
		/// <summary>
		/// One cell container per week row, flattened across all week groups.
		/// </summary>
		internal override IEnumerable<ICellContainerViewModel> AllCellContainers { get { return AllWeekDays.Select(x => x.CellContainer); } }
		internal override IEnumerable<IntervalResourceViewModel> CellContainerViewModels { get { return WeeksGroups; } }
		protected internal new OneMonthView View { get { return (OneMonthView)base.View; } }
		IEnumerable<WeekDaysViewModel> AllWeekDays { get { return WeeksGroups.SelectMany(x => x.WeekDays); } }
		internal override void UpdateMoreButtons() {
			AllCellContainers
				.OfType<IMoreButtonsControlViewModel>()
				.ToList()
				.ForEach(x => x.InvalidateMoreButtons());
		}
		internal override void SetFirstVisibleResourceIndex() {
			HorizontalScrollOffset = View.FirstVisibleResourceIndex;
		}
		/// <summary>
		/// A month container whose interval only touches or misses the selected interval gets its
		/// selection cleared and skips the base logic. For example, a week ending exactly where the
		/// selection starts counts as not intersecting. Every other container falls through to the
		/// base update.
		/// </summary>
		internal override void UpdateContainerSelection(ICellContainerViewModel container) {
			OneMonthCellContainerViewModel oneMonthContainer = container as OneMonthCellContainerViewModel;
			if(oneMonthContainer != null) {
				TimeInterval selectedInterval = View.SelectedInterval;
				TimeInterval containerInterval = oneMonthContainer.Interval.ToTimeInterval();
				if(!containerInterval.IntersectsWithExcludingBounds(selectedInterval)) {
					oneMonthContainer.CellSelection = null;
					return;
				}
			}
			base.UpdateContainerSelection(container);
		}
		internal override void CreateCellContainers() {
			IList<TimeInterval> actualIntervals = View.InnerActualVisibleIntervals;
			// With no actual intervals or no resource list, the existing containers are left
			// exactly as they were.
			if(actualIntervals == null || actualIntervals.Count == 0) return;
			IList<ResourceItem> visibleResources = View.VisibleResources;
			if(visibleResources == null) return;
			UpdateResourcesCount();
			DateTimeRange visibleInterval = View.VisibleInterval;
			DateTime intervalStart = visibleInterval.Start;
			WeekDays workDays = View.WorkDays;
			bool showWorkDaysOnly = View.ShowWorkDaysOnly;
			// The header week starts at the actual visible interval containing the current time
			// when the visible range includes it, otherwise at the visible start.
			DateTime weekDayIntervalStart = visibleInterval.Contains(DateTime.Now)
				? actualIntervals.First(vi => vi.Contains(DateTime.Now)).Start
				: intervalStart;
			// Seven one-day ranges from that start, filtered to work days when requested.
			// WeekDayCount therefore becomes the number of columns actually shown.
			IList<DateTimeRange> weekDayIntervals = CreateWeekDayIntervals(weekDayIntervalStart, weekDayIntervalStart.AddDays(7), workDays, showWorkDaysOnly);
			CalculateDateHeaders(weekDayIntervals);
			WeekDayCount = weekDayIntervals.Count;
			// One week group per visible resource spans the whole visible interval. A matching
			// resource header is built for it with an empty date range, and existing view models
			// are reused incrementally.
			ContainerByIntervalResourceBuilder.BuildIncrementally(
				GetResourceHeaderIntervals(visibleInterval, visibleResources),
				WeeksGroups.AsListOrDefault(),
				x => new WeeksGroupViewModel(x.Interval, x.Resource),
				ResourceHeaders.AsListOrDefault(),
				ir => new ResourceHeaderViewModel(DateTimeRange.Empty, ir.Resource));
			foreach(WeeksGroupViewModel weeksGroup in WeeksGroups) {
				ResourceItem groupResource = weeksGroup.Resource;
				// Every group repeats the same day columns, tagged with the group's resource.
				List<DateTimeRangeResource> combinedWeekDayIntervals = weekDayIntervals.Select(x => new DateTimeRangeResource(x, groupResource)).ToList();
				ContainerByIntervalResourceBuilder.BuildIncrementally(
					combinedWeekDayIntervals,
					weeksGroup.DateHeaders.AsListOrDefault(),
					x => new DateHeaderViewModel(View.Scheduler, x.Interval, x.Resource, GetDateHeaderDisplayTexts(x.Interval.Start)));
				IList<WeekDaysViewModel> weekDaysContainer = weeksGroup.WeekDays;
				// Week rows are rebuilt from scratch on each pass, while the header collections
				// are updated incrementally.
				weekDaysContainer.Clear();
				// Rows start at the visible interval start, not at the header week start chosen
				// above.
				CalculateWeeksGroup(weekDaysContainer, CreateWeekIntervals(intervalStart, visibleInterval.End, groupResource), workDays, showWorkDaysOnly);
			}
			ScrollToRow(intervalStart);
			// Selection is recomputed after the rows are replaced, since the new containers carry
			// none yet.
			UpdateCellSelection();
			SetFirstVisibleResourceIndex();
			VerticalScrollOffset = 0;
		}
		List<DateTimeRangeResource> GetResourceHeaderIntervals(DateTimeRange visibleInterval, IEnumerable<ResourceItem> visibleResources) {
			List<DateTimeRangeResource> result = new List<DateTimeRangeResource>();
			foreach(ResourceItem resource in visibleResources) {
				result.Add(new DateTimeRangeResource(visibleInterval, resource));
			}
			return result;
		} 
		/// <summary>
		/// Top-level date headers use the empty resource, so they are not tied to any group.
		/// </summary>
		void CalculateDateHeaders(IList<DateTimeRange> weekDayIntervals) {
			ContainerByIntervalResourceBuilder.BuildIncrementally(
				weekDayIntervals.Select(x => new DateTimeRangeResource(x, ResourceItemEmpty.Resource)).ToList(),
				DateHeaders.AsListOrDefault(),
				x => new DateHeaderViewModel(View.Scheduler, x.Interval, x.Resource, GetDateHeaderDisplayTexts(x.Interval.Start)));
		}
		protected override void InvalidateDecorations(bool forceUpdate) {
			// Each row's decoration is invalidated with only its own container, its resource and
			// its interval.
			AllWeekDays.ForEach(x => x.DecorationInfo.Invalidate(x.CellContainer.Yield().ToList(), x.CellContainer.Resource, x.CellContainer.Interval, forceUpdate));
		}
		protected override void InvalidateSelectionDecoration() {
			AllWeekDays.ForEach(x => x.DecorationInfo.InvalidateSelection());
		}
		/// <summary>
		/// Without upper case the texts are materialised into a list. The upper-case branch returns
		/// a lazy projection.
		/// </summary>
		IEnumerable<string> GetDateHeaderDisplayTexts(DateTime date) {
			if(!View.DateHeaderUseUpperCase)
				return FormatHelper.SafeStringFormat(View.ActualDateHeaderStringFormats, date).ToList();
			return FormatHelper.SafeStringFormat(View.ActualDateHeaderStringFormats, date).Select(x => x.ToUpper());
		}
		protected internal override IEnumerable<TimeRegionViewModelBase> CreateTimeRegions(ResourceItem resource, DateTimeRange range, IList<CellInfo> cellInfo) {
			List<TimeRegionViewModelBase> result = new List<TimeRegionViewModelBase>();
			SchedulerControl scheduler = View.Scheduler;
			if(scheduler == null)
				return result;
			// cellInfo must hold at least one cell, because First and Last throw on an empty list.
			DateTimeRange visibleRange = new DateTimeRange(cellInfo.First().Interval.Start, cellInfo.Last().Interval.End);
			IEnumerable<TimeRegionItem> timeRegions = scheduler.GetTimeRegions(visibleRange, resource.Id).Where(x => scheduler.CheckValidTimeRegionVisibleResources(x));
			if(!timeRegions.Any())
				return result;
			// Day columns are rebuilt over the cells' own range, so region positions line up with
			// the row's work-day filtering.
			IList<DateTimeRange> weekDayIntervals = CreateWeekDayIntervals(visibleRange.Start, visibleRange.End, View.WorkDays, View.ShowWorkDaysOnly);
			foreach(TimeRegionItem region in timeRegions) {
				List<CellPositionInfo> positions = new List<CellPositionInfo>();
				// Positions are computed against WeekDayCount columns, which is the count taken
				// from the header week.
				positions.AddRange(TimeRegionMonthViewPositionCalculator.CalculatePositions(region, weekDayIntervals, WeekDayCount));
				result.Add(CreateTimeRegion(positions, region, resource));
			}
			return result;
		}
		/// <summary>
		/// Steps one day at a time from start up to, but excluding, end. For Monday to next Monday
		/// with Monday to Friday work days and the work-day flag set, this yields 5 ranges; without
		/// the flag it yields 7.
		/// </summary>
		IList<DateTimeRange> CreateWeekDayIntervals(DateTime start, DateTime end, WeekDays workDays, bool showWorkDaysOnly) {
			DXObservableCollection<DateTimeRange> result = new DXObservableCollection<DateTimeRange>();
			TimeSpan interval = TimeSpan.FromDays(1);
			for(DateTime current = start; current < end; current += interval) {
				if(showWorkDaysOnly && !DaysHelper.IsWorkDay(current.DayOfWeek, workDays))
					continue;
				result.Add(new DateTimeRange(current, interval));
			}
			return result;
		}
		List<DateTimeRangeResource> CreateWeekIntervals(DateTime start, DateTime end, ResourceItem resource) {
			List<DateTimeRangeResource> result = new List<DateTimeRangeResource>();
			TimeSpan interval = TimeSpan.FromDays(7);
			for(DateTime current = start; current < end; current += interval) {
				// Each week is 7 days, unless fewer than 7 days remain before DateTime.MaxValue;
				// then the range stops at MaxValue. The last week may run past end; for example, a
				// 10-day span gives two full 7-day weeks.
				result.Add(new DateTimeRangeResource(new DateTimeRange(current, DateTimeHelper.Min(DateTime.MaxValue - current, interval)), resource));
			}
			return result;
		}
		void CalculateWeeksGroup(IList<WeekDaysViewModel> weekDaysContainer, List<DateTimeRangeResource> weekIntervals, WeekDays workDays, bool showWorkDaysOnly) {
			foreach(var weekInterval in weekIntervals) {
				DateTimeRange weekRange = weekInterval.Interval;
				ResourceItem resource = weekInterval.Resource;
				IList<DateTimeRange> weekDayIntervals = CreateWeekDayIntervals(weekRange.Start, weekRange.End, workDays, showWorkDaysOnly);
				WeekDaysViewModel weekDays = new WeekDaysViewModel(weekRange, resource);
				// The container's visible interval is trimmed to the first and last shown day
				// rather than the full week.
				weekDays.CellContainer = new OneMonthCellContainerViewModel(View, weekDayIntervals, CreateVisibleInterval(weekRange, weekDayIntervals), resource);
				weekDays.DecorationInfo = new OneMonthViewDecorationInfo(this);
				// Rows start at the view's minimum week height.
				weekDays.Height = View.WeekMinHeight;
				weekDays.AutoHeight = View.WeeksAutoHeight;
				weekDaysContainer.Add(weekDays);
			}
		}
		/// <summary>
		/// When no day in the week survives the work-day filter, the whole week range is used
		/// instead.
		/// </summary>
		DateTimeRange CreateVisibleInterval(DateTimeRange visibleInterval, IList<DateTimeRange> discreteIntervals) {
			if(discreteIntervals == null || discreteIntervals.Count == 0)
				return visibleInterval;
			else
				return new DateTimeRange(discreteIntervals[0].Start, discreteIntervals.Last().End);
		}
		void ScrollToRow(DateTime date) {
			scrollToRowLocker.DoLockedActionIfNotLocked(
				() => {
					// With work days only, the target date moves forward to the next work day. For
					// example, a Saturday with Monday to Friday work days becomes Monday.
					if(View.ShowWorkDaysOnly) {
						WeekDays workDays = View.WorkDays;
						while(!DaysHelper.IsWorkDay(date.DayOfWeek, workDays))
							date = date.AddDays(1);
					}
					// Only the first group is searched. Every group's rows are built from the same
					// start and end, so row indexes match across groups.
					WeeksGroupViewModel group = WeeksGroups.FirstOrDefault(); 
					if(group != null) {
						List<ICellContainerViewModel> containers = group.WeekDays.Select(x => x.CellContainer).ToList();
						for(int i = 0; i < containers.Count; i++) {
							// The offset is the index of the row whose container starts on the
							// date. If no row matches, the offset is left unchanged.
							if(containers[i].Interval.Start == date) {
								VerticalScrollOffset = i;
								return;
							}
						}
					}
				});
		}
	}
	/// <summary>
	/// Adds nothing to the base class; the type itself is what GroupByResource detects.
	/// </summary>
	public class OneMonthViewGroupByResourceVisualData : OneMonthViewVisualDataBase {
		public OneMonthViewGroupByResourceVisualData(OneMonthView view)
			: base(view) {
		}
	}
	/// <summary>
	/// Adds nothing to the base class; the type itself is what GroupByDate detects.
	/// </summary>
	public class OneMonthViewGroupByDateVisualData : OneMonthViewVisualDataBase {
		public OneMonthViewGroupByDateVisualData(OneMonthView view)
			: base(view) {
		}
	}
}
