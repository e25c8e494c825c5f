/*
 * Builds the day view's cells when grouping is by date. CreateCellContainersCore first makes one
 * day group and one date header per visible interval, paired with an empty resource. It then walks
 * the resulting DayGroups and fills each one with a cell container, an all-day container and a
 * resource header for every visible resource. GetCellContainers and GetAllDayCellContainers
 * flatten these nested lists. The horizontal scroll offset and the view's first visible resource
 * index are copied into each other in both directions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using System.Windows;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Themes;
namespace DevExpress.Xpf.Scheduling.VisualData {
    public class DayViewGroupByDateVisualData : DayViewVisualDataBase {
		/// <summary>
		/// Starts as an empty observable collection, so the first build has a list to fill; it is
		/// replaced only through the notifying private setter.
		/// </summary>
		IEnumerable<DateHeaderViewModel> dateHeaders;
		public DayViewGroupByDateVisualData(DayViewBase view)
			: base(view) {
			this.dateHeaders = new ObservableCollection<DateHeaderViewModel>();
		}
		public IEnumerable<DateHeaderViewModel> DateHeaders {
			get { return dateHeaders; }
			private set {
				SetProperty<IEnumerable<DateHeaderViewModel>>(ref dateHeaders, value, () => DateHeaders);
			}
		}
		internal override void SetFirstVisibleResourceIndex() {
			// Math.Round gives a whole offset; it uses banker's rounding, so an index of 2.6 gives
			// 3 and 2.5 gives 2.
			HorizontalScrollOffset = Math.Round(View.FirstVisibleResourceIndex);
		}
		internal override IEnumerable<DayCellContainerViewModel> GetCellContainers() {
			// Order is day-major: all resources' containers for the first day, then the second
			// day, and so on; OfType drops containers of any other type.
			return DayGroups.SelectMany(x => x.CellContainers.OfType<DayCellContainerViewModel>());
		}
		internal override IEnumerable<AllDayCellContainerViewModel> GetAllDayCellContainers() {
			return DayGroups.SelectMany(x => x.AllDayCellContainers.OfType<AllDayCellContainerViewModel>());
		}
		protected override void CreateCellContainersCore() {
			// Every interval is paired with the empty resource, so this level yields exactly one
			// group and one header per day, whatever resources are visible.
			var dayGroupResourceContainer = new List<DateTimeRangeResource>();
			foreach(var interval in View.InnerActualVisibleIntervals)
				dayGroupResourceContainer.Add(new DateTimeRangeResource(interval.ToDateTimeRange(), ResourceItemEmpty.Resource));
			// Passes the current DayGroups and DateHeaders lists, together with factories that
			// create a group or a header for an interval and resource pair.
			ContainerByIntervalResourceBuilder.BuildIncrementally(dayGroupResourceContainer, DayGroups.AsListOrDefault(),
				x => new DayGroupViewModel(x.Interval, x.Resource, new DayViewDecorationInfo(this)),
				DateHeaders.AsListOrDefault(),
				x => new DateHeaderViewModel(View.Scheduler, x.Interval, x.Resource, GetDateHeaderDisplayTexts(x.Interval.Start)));
			// Runs after the outer build, so DayGroups already matches the visible days; for
			// example, 3 days and 2 visible resources give 6 cell containers.
			foreach(var dayGroup in DayGroups) {
				var groupResourceContainer = new List<DateTimeRangeResource>();
				foreach(var resource in View.VisibleResources)
					groupResourceContainer.Add(new DateTimeRangeResource(dayGroup.Interval, resource));
				DayViewBase dayView = (DayViewBase)View;
				ContainerByIntervalResourceBuilder.BuildIncrementally(groupResourceContainer,
					dayGroup.CellContainers, x => CreateDayCellContainerViewModel(x.Interval, x.Resource, dayView.ActualVisibleTime.Start),
					dayGroup.AllDayCellContainers, x => CreateAllDayCellContainerViewModel(dayView, x.Interval.Start, x.Resource),
					dayGroup.ResourceHeaders,
					x => new ResourceHeaderViewModel(x.Interval, x.Resource));
			}
		}
		IEnumerable<string> GetDateHeaderDisplayTexts(DateTime date) {
			var dayView = (DayViewBase)View;
			// Yields one or more texts for the date from the view's header formats; the header
			// picks among them.
			var texts = FormatHelper.SafeStringFormat(dayView.ActualDateHeaderStringFormats, date);
			if (dayView.DateHeaderUseUpperCase)
				texts = texts.Select(x => x.ToUpper());
			// ToList fixes the result, so the deferred ToUpper projection is not run again each
			// time the header enumerates the texts.
			return texts.ToList();
		}
		DayCellContainerViewModel CreateDayCellContainerViewModel(DateTimeRange interval, ResourceItem resource, TimeSpan visibleStartTime) {
			return new DayCellContainerViewModel(this, CreateIntervals(interval), interval, resource, interval.Start - visibleStartTime);
		}
		AllDayCellContainerGroupByDateViewModel CreateAllDayCellContainerViewModel(DayViewBase dayView, DateTime startTime, ResourceItem resource) {
			DateTimeRange interval = CreateAllDayDateTimeRange(startTime, 1);
			return new AllDayCellContainerGroupByDateViewModel(dayView, CreateIntervals(interval), interval, resource);
		}
		protected override int GetDayCount() {
			// Equals the number of visible intervals, because date grouping makes one day group
			// per interval.
			return View.InnerActualVisibleIntervals.Count;
		}
		protected override void UpdateFirstVisibleResourceIndex() {
			// Reverse of SetFirstVisibleResourceIndex: the current scroll offset is pushed back to
			// the view.
			View.SetFirstVisibleResourceIndex(HorizontalScrollOffset);
		}
		protected override List<CellPositionInfo> CalculateTimeRegionPositions(TimeRegionItem item, IList<CellInfo> cellInfo) {
			// Positions are computed per date and follow the view's snap-to-cells mode.
			List<CellPositionInfo> result = TimeRegionDayViewPositionCalculator.CalculatePositionsByDate(item, cellInfo,
						((DayViewBase)View).TimeRegionSnapToCellsMode);
			return result;
		}
	}
}
