/*
 * Produces the timeline's date headers and maps a bounded horizontal scrollbar onto a timeline
 * that can keep moving. The scroll extent is six times the visible interval count, and the offset
 * is recentred whenever that extent changes. Each offset change made outside the lock shifts the
 * time scale by the same number of intervals. When the thumb hits either end and navigation is
 * still possible that way, the offset is pulled back by a quarter of its range under the lock, so
 * scrolling can continue without an extra shift. Thumb-drag commands hold off this extending until
 * the drag ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using System.Windows;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
namespace DevExpress.Xpf.Scheduling.VisualData {
    public class TimelineViewVisualData : TimelineViewVisualDataBase {
		/// <summary>
		/// Starts empty and is replaced as a whole by PrepareHeaders on every rebuild.
		/// </summary>
		IEnumerable<TimelineDateHeaderViewModel> dateHeaders;
		public IEnumerable<TimelineDateHeaderViewModel> DateHeaders {
			get { return dateHeaders; }
			private set {
				SetProperty<IEnumerable<TimelineDateHeaderViewModel>>(ref dateHeaders, value, () => DateHeaders);
			}
		}
		/// <summary>
		/// The last whole offset seen; the new offset minus this value is the number of intervals
		/// to shift.
		/// </summary>
		int horzScrollOffsetCore;
		/// <summary>
		/// While this lock is held, offset changes update horzScrollOffsetCore but do not move the
		/// timeline, so recentring and extending do not navigate.
		/// </summary>
		Locker ScrollValueCoreChangedLocker = new Locker();
		bool lockScrollExtending;
		public TimelineViewVisualData(TimelineView view)
			: base(view) {
			this.dateHeaders = new ObservableCollection<TimelineDateHeaderViewModel>();
			OnStartScrollThumbTrackCommand = new DelegateCommand(OnStartScrollThumbTrack);
			OnEndScrollThumbTrackCommand = new DelegateCommand(OnEndScrollThumbTrack);
			OnReportExtendBoundaryCommand = new DelegateCommand(OnReportExtendBoundary);
		}
		public DelegateCommand OnStartScrollThumbTrackCommand { get; private set; }
		public DelegateCommand OnEndScrollThumbTrackCommand { get; private set; }
		public DelegateCommand OnReportExtendBoundaryCommand { get; private set; }
		/// <summary>
		/// Builds a new collection each time, with one header per interval info of every scale,
		/// each carrying its grid row and column placement. If the scale controller is not a
		/// TimeScaleController, the headers become empty.
		/// </summary>
		void PrepareHeaders() {
			var tsc = timelineView.ScaleController as TimeScaleController;
			var infos = tsc?.ScaleInfos;
			var res = new ObservableCollection<TimelineDateHeaderViewModel>();
			if (infos != null)
				infos.ForEach(x => {
					x.IntervalInfos.ForEach(info => res.Add(new TimelineDateHeaderViewModel(View.Scheduler, info.Interval, ResourceItemEmpty.Resource, info.DisplayTexts) 
					{ Row = info.Row, RowSpan = info.RowSpan, Column = info.Column, ColumnSpan = info.ColumnSpan, ColumnsCount = info.ColumnsCount }));
				});
			DateHeaders = res;
		}
		internal override void CreateCellContainers() {
			UpdateResourcesCount();
			PrepareHeaders();
			CreateCellContainersCore();
			// Runs after the containers are built and before selection, the resource index and the
			// current time are updated.
			UpdateHorizontalScrollInfo();
			UpdateCellSelection();
			SetFirstVisibleResourceIndex();
			UpdateCurrentTime();
		}
		void UpdateHorizontalScrollInfo() {
			int intervalsCount = timelineView.ScaleController.IntervalCount;
			// For example, 10 intervals give an extent of 60, a viewport of 10, a ScrollValueMax
			// of 50 and a recentred offset of 25. An unchanged count keeps the user's offset.
			double extent = intervalsCount * 6;
			if (HorizontalScrollExtent != extent)
				ScrollValueCoreChangedLocker.DoLockedAction(() => {
					HorizontalScrollViewport = intervalsCount;
					HorizontalScrollExtent = extent;
					HorizontalScrollOffset = ScrollValueMax / 2d;
				});
		}
		void ExtendScroll() {
			if (lockScrollExtending)
				return;
			// ScrollValueMax is always a whole number here (5 × count). At 50 the offset moves to
			// 37.5, and horzScrollOffsetCore truncates that to 37; at 0 the offset moves to 12.5,
			// which becomes 12.
			if (horzScrollOffsetCore == ScrollValueMax && CanNavigateRight())
				ScrollValueCoreChangedLocker.DoLockedAction(()=> HorizontalScrollOffset = HorizontalScrollOffset - (ScrollValueMax / 4));
			else if(horzScrollOffsetCore == 0 && CanNavigateLeft())
				ScrollValueCoreChangedLocker.DoLockedAction(() => HorizontalScrollOffset = HorizontalScrollOffset + (ScrollValueMax / 4));
		}
		bool CanNavigateLeft() {
			// One tick before the first visible start falls on the previous day when that start is
			// midnight. Navigation requires that day to be a work day and to lie after the limit's
			// start.
			DateTime start = View.Scheduler.VisibleIntervals.First().Start.AddTicks(-1);
			if (!Check(View.Scheduler.WorkDays, start.DayOfWeek))
				return false;
			return GetLimit().Start < start;
		}
		bool CanNavigateRight() {
			DateTime end = View.Scheduler.VisibleIntervals.Last().End.AddTicks(1);
			if (!Check(View.Scheduler.WorkDays, end.DayOfWeek))
				return false;
			return GetLimit().End > end;
		}
		/// <summary>
		/// Maps DayOfWeek to the matching WeekDays flag; the default branch is reached only by
		/// values outside the defined DayOfWeek members.
		/// </summary>
		bool Check(WeekDays weekDays, DayOfWeek dayOfWeek) {
			switch (dayOfWeek) {
				case DayOfWeek.Sunday:
					return weekDays.HasFlag(WeekDays.Sunday);
				case DayOfWeek.Monday:
					return weekDays.HasFlag(WeekDays.Monday);
				case DayOfWeek.Tuesday:
					return weekDays.HasFlag(WeekDays.Tuesday);
				case DayOfWeek.Wednesday:
					return weekDays.HasFlag(WeekDays.Wednesday);
				case DayOfWeek.Thursday:
					return weekDays.HasFlag(WeekDays.Thursday);
				case DayOfWeek.Friday:
					return weekDays.HasFlag(WeekDays.Friday);
				case DayOfWeek.Saturday:
					return weekDays.HasFlag(WeekDays.Saturday);
				default:
					throw new NotImplementedException();
			}
		}
		DateTimeRange GetLimit() {
			// Without a limit interval, the full DateTime range applies, so only the work-day test
			// can block navigation.
			if (!View.HasLimitInterval)
				return new DateTimeRange(DateTime.MinValue, DateTime.MaxValue);
			return View.Scheduler.LimitInterval;
		}
		protected override void OnHorizontalScrollOffsetChanged() {
			int oldHorzScrollOffsetCore = horzScrollOffsetCore;
			if (HorizontalScrollOffset != horzScrollOffsetCore) {
				// The offset is truncated; for example, moving from 25 to 27.8 stores 27 and
				// shifts by 2 intervals.
				horzScrollOffsetCore = (int)HorizontalScrollOffset;
				if (!ScrollValueCoreChangedLocker.IsLocked)
					UpdateStartAndCellSelectionOnScroll(horzScrollOffsetCore - oldHorzScrollOffsetCore);
			}
		}
		/// <summary>
		/// Does nothing without a scheduler. With no limit, the scale controller moves by
		/// changeIntervals and moves the selection with it. With a limit, the start is coerced and
		/// the selection is rebuilt from it. Both paths end by updating the visible intervals.
		/// </summary>
		internal void UpdateStartAndCellSelectionOnScroll(int changeIntervals) {
			if (View.Scheduler == null)
				return;
			DateTime visibleStart = DateTime.MinValue;
			DateTimeRange selectedInterval = View.Scheduler.SelectedInterval;
			if (!View.HasLimitInterval) {
				(View.TimelineView.ScaleController as TimeScaleController).Move(changeIntervals);
				visibleStart = (View.TimelineView.ScaleController as TimeScaleController).Start;
				selectedInterval = (View.TimelineView.ScaleController as TimeScaleController).MoveSelection(changeIntervals, selectedInterval);
			} else {
				visibleStart = LimitIntervalHelper.CoerceTimelineStartOnShift((TimelineView)View, (((TimelineView)View).ScaleController as TimeScaleController).Start, changeIntervals);
				selectedInterval = LimitIntervalHelper.CreateShiftedSelectedInterval(View, visibleStart);
			}
			VisibleIntervalsHelper.Update(View, visibleStart, selectedInterval);
		}
		/// <summary>
		/// The largest offset the thumb can reach: extent minus viewport.
		/// </summary>
		internal double ScrollValueMax { get { return HorizontalScrollExtent - HorizontalScrollViewport; } }
		void OnStartScrollThumbTrack() {
			lockScrollExtending = true;
		}
		void OnEndScrollThumbTrack() {
			lockScrollExtending = false;
			// Checks whether the drag left the thumb at an end, which the extending skipped while
			// dragging.
			ExtendScroll();
		}
		void OnReportExtendBoundary() {
			ExtendScroll();
		}
		internal override TimelineCellContainerViewModelBase CreateCellContainerViewModel(DateTimeRangeResource resource, IEnumerable<ITimeScaleIntervalInfo> mainIntervalInfos) {
			// One container per interval and resource pair, given the interval of every main scale
			// info and the current cell width.
			return new TimelineCellContainerViewModel(timelineView, new DXObservableCollection<DateTimeRange>(mainIntervalInfos.Select(i => i.Interval)),
				resource.Interval, resource.Resource, CellWidth);
		}
    }
}
