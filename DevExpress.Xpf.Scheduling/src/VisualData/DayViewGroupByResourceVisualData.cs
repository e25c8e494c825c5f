/*
 * Builds day-view models grouped by resource: one day group per visible resource, spanning all
 * visible intervals. Each group holds a single all-day container plus cell containers and date
 * headers built from the intervals. Horizontal scrolling is counted in day columns, and
 * DaysInOneResource converts between the first visible resource index and that offset. Because
 * CreateCellContainersCore sets DaysInOneResource, the scrolling members rely on it having run
 * with at least one interval.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;


namespace DevExpress.Xpf.Scheduling.VisualData {
    public class DayViewGroupByResourceVisualData : DayViewVisualDataBase {
        IEnumerable<ResourceHeaderViewModel> resourceHeaders;
        int daysInOneResource;
        public DayViewGroupByResourceVisualData(DayViewBase view)
            : base(view) {
            resourceHeaders = new ObservableCollection<ResourceHeaderViewModel>();
        }
        public IEnumerable<ResourceHeaderViewModel> ResourceHeaders {
            get { return resourceHeaders; }
            private set { SetProperty(ref resourceHeaders, value, () => ResourceHeaders); }
        }
        public int DaysInOneResource {
            get { return daysInOneResource; }
            private set { SetProperty(ref daysInOneResource, value, () => DaysInOneResource); }
        }
        internal override void SetFirstVisibleResourceIndex() {
            // Example: with 3 days per resource, resource index 2 scrolls to offset 6.
            HorizontalScrollOffset = View.FirstVisibleResourceIndex * DaysInOneResource;
        }
        internal override IEnumerable<DayCellContainerViewModel> GetCellContainers() {
            return DayGroups.SelectMany(x => x.CellContainers.OfType<DayCellContainerViewModel>());
        }
        internal override IEnumerable<AllDayCellContainerViewModel> GetAllDayCellContainers() {
            return DayGroups.SelectMany(x => x.AllDayCellContainers.OfType<AllDayCellContainerViewModel>());
        }
        /// <summary>
        /// If intervals or resources are missing, it returns early and the existing groups stay
        /// untouched.
        /// </summary>
        protected override void CreateCellContainersCore() {
            var intervals = View.InnerActualVisibleIntervals;
            if (intervals == null)
                return;
            var resources = View.VisibleResources;
            if (resources == null)
                return;
            DaysInOneResource = intervals.Count;
            DayViewBase dayView = (DayViewBase)View;
            List<DateTimeRangeResource> data = new List<DateTimeRangeResource>();
            // Each resource gets one range from the first interval's start to the last interval's
            // end. These ranges drive both the day groups and the resource headers.
            foreach (ResourceItem resource in resources)
                data.Add(new DateTimeRangeResource(new DateTimeRange(intervals.First().Start, intervals.Last().End), resource));
            ContainerByIntervalResourceBuilder.BuildIncrementally(data, DayGroups.AsListOrDefault(),
                x => new DayGroupViewModel(x.Interval, x.Resource, new DayViewDecorationInfo(this)), ResourceHeaders.AsListOrDefault(),
                x => new ResourceHeaderViewModel(x.Interval, x.Resource));

            // The all-day area of each group is rebuilt from scratch. The distinct start dates
            // become one-day ranges, and the overall range runs from the first date to the day
            // after the last one.
            foreach (DayGroupViewModel dayGroupViewModel in DayGroups) {
                List<DateTime> uniqueDates = intervals.Select(x => x.Start.Date).Distinct().ToList();
                List<DateTimeRange> uniqueDateRanges = uniqueDates.Select(x => new DateTimeRange(x, TimeSpan.FromDays(1))).ToList();

                DateTimeRange range = new DateTimeRange(uniqueDates.First(), uniqueDates.Last().AddSafe(TimeSpan.FromDays(1)));
                DateTimeRangeResource descriptionResource = new DateTimeRangeResource(range, dayGroupViewModel.Resource);
                dayGroupViewModel.AllDayCellContainers.Clear();
                dayGroupViewModel.AllDayCellContainers.Add(new AllDayCellContainerGroupByResourceViewModel(dayView, uniqueDateRanges, descriptionResource.Interval, descriptionResource.Resource));


                List<DateTimeRangeResource> dateHeaderData = new List<DateTimeRangeResource>();
                foreach (TimeInterval interval in intervals)
                    dateHeaderData.Add(new DateTimeRangeResource(interval.ToDateTimeRange(), dayGroupViewModel.Resource));
                // Cell containers and date headers come from the visible intervals, tagged with
                // this group's resource. Each container's offset is its interval start minus
                // ActualVisibleTime.Start.
                ContainerByIntervalResourceBuilder.BuildIncrementally(dateHeaderData, dayGroupViewModel.CellContainers,
                    x => new DayCellContainerViewModel(this, CreateIntervals(x.Interval), x.Interval, x.Resource, x.Interval.Start - dayView.ActualVisibleTime.Start),
                    dayGroupViewModel.DateHeaders, x => new DateHeaderViewModel(View.Scheduler, x.Interval, x.Resource, GetDateHeaderDisplayTexts(x.Interval.Start)));
            }
        }
        /// <summary>
        /// Upper-cases each formatted text when DateHeaderUseUpperCase is set. ToList materializes
        /// the texts so the formatting is not repeated on every enumeration.
        /// </summary>
        IEnumerable<string> GetDateHeaderDisplayTexts(DateTime date) {
            DayViewBase dayView = (DayViewBase)View;
            var texts = FormatHelper.SafeStringFormat(dayView.ActualDateHeaderStringFormats, date);
            if (dayView.DateHeaderUseUpperCase)
                texts = texts.Select(x => x.ToUpper());
            return texts.ToList();
        }
        protected override int GetDayCount() {
            return View.InnerActualVisibleIntervals.Count;
        }
        protected override void UpdateFirstVisibleResourceIndex() {
            // Integer division maps the offset to the resource containing that column. Example:
            // offset 7 with 3 days per resource gives index 2.
            View.SetFirstVisibleResourceIndex(HorizontalScrollOffset / DaysInOneResource);
        }
        protected override List<CellPositionInfo> CalculateTimeRegionPositions(TimeRegionItem item, IList<CellInfo> cellInfo) {
            return TimeRegionDayViewPositionCalculator.CalculatePositionsByResource(item, cellInfo, ((DayViewBase)View).TimeRegionSnapToCellsMode);
        }
    }
}
