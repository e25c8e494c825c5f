/*
 * Supplies the data a timeline view displays: resource headers and cell containers, one of each
 * per visible resource, each spanning from the first to the last main-scale interval. Both
 * collections go to ContainerByIntervalResourceBuilder.BuildIncrementally, with creation and
 * update hooks that subclasses supply. The class also holds horizontal scroll values and the
 * current-time marker position, measured in interval units. It keeps the vertical scroll offset in
 * step with the view's first visible resource index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Internal;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class TimelineViewVisualDataBase : ViewVisualData {
		IEnumerable<ResourceHeaderViewModel> resourceHeaders;
		IEnumerable<TimelineCellContainerViewModelBase> cellContainers;
		double currentTimePosition;
		double horzScrollExtent;
		double horzScrollViewport;
		protected TimelineViewVisualDataBase(TimelineView view) : base(view) {
			resourceHeaders = new ObservableCollection<ResourceHeaderViewModel>();
			cellContainers = new ObservableCollection<TimelineCellContainerViewModelBase>();
			DecorationInfo = new TimelineViewDecorationInfo(this);
		}
		public ViewDecorationInfo DecorationInfo { get; protected set; }
		public IEnumerable<ResourceHeaderViewModel> ResourceHeaders {
			get { return resourceHeaders; }
			private set { SetProperty(ref resourceHeaders, value, "ResourceHeaders"); }
		}
		public IEnumerable<TimelineCellContainerViewModelBase> CellContainers {
			get { return cellContainers; }
			private set { SetProperty(ref cellContainers, value, "CellContainers"); }
		}
		public double HorizontalScrollExtent {
			get { return horzScrollExtent; }
			protected set { SetProperty(ref horzScrollExtent, value, "HorizontalScrollExtent"); }
		}
		public double HorizontalScrollViewport {
			get { return horzScrollViewport; }
			protected set { SetProperty(ref horzScrollViewport, value, "HorizontalScrollViewport"); }
		}
		public double CurrentTimePosition {
			get { return currentTimePosition; }
			protected set { SetProperty(ref currentTimePosition, value, "CurrentTimePosition"); }
		}
		internal override IEnumerable<IntervalResourceViewModel> CellContainerViewModels { get { return CellContainers; } }
		internal override IEnumerable<ICellContainerViewModel> AllCellContainers { get { return CellContainers; } }
		internal TimelineView timelineView { get { return (TimelineView)View; } }
		internal override void UpdateMoreButtons() {
			// Only containers that implement IMoreButtonsControlViewModel are asked to invalidate
			// their more buttons; all other containers are skipped.
			var enumerable = AllCellContainers.OfType<IMoreButtonsControlViewModel>().ToList();
			enumerable.ForEach(x => x.InvalidateMoreButtons());
		}
		internal override void SetFirstVisibleResourceIndex() {
			// The vertical scroll offset here counts resources, so it is taken directly from the
			// view's first visible resource index.
			VerticalScrollOffset = View.FirstVisibleResourceIndex;
		}
		protected override void InvalidateDecorations(bool forceUpdate) {
			// Decorations are recomputed over every cell container, passing null and an empty
			// range, and forceUpdate is forwarded unchanged.
			DecorationInfo.Invalidate(CellContainers.ToList<ICellContainerViewModel>(), null, DateTimeRange.Empty, forceUpdate);
		}
		protected override void InvalidateSelectionDecoration() {
			DecorationInfo.InvalidateSelection();
		}
		protected override void OnCellWidthChanged() {
			base.OnCellWidthChanged();
			// Pushes the new width into every existing container rather than rebuilding the
			// containers.
			CellContainers.ToList().ForEach(container => container.CellWidth = CellWidth);
		}
		protected override void OnVerticalScrollOffsetChanged() {
			// The offset is copied back to the view first, so the decorations that follow are
			// computed against the updated first visible resource.
			UpdateFirstVisibleResourceIndex();
			InvalidateDecorations(false);
		}
		protected internal override IEnumerable<TimeRegionViewModelBase> CreateTimeRegions(ResourceItem resource, DateTimeRange range, IList<CellInfo> cellInfo) {
			var result = new List<TimeRegionViewModelBase>();
			var scheduler = View.Scheduler;
			// Without a scheduler, no regions are queried and an empty list is returned.
			if(scheduler != null) {
				var regions = scheduler.GetTimeRegions(range, resource.Id);
				// Regions that fail the scheduler's visible-resource check are dropped before any
				// positions are calculated.
				var visibleRegions = regions.Where(x => scheduler.CheckValidTimeRegionVisibleResources(x));
				foreach(var timeRegionItem in visibleRegions) {
					var positionInfos = TimeRegionTimelineViewPositionCalculator.CalculatePositions(timeRegionItem, resource, timelineView, cellInfo);
					result.Add(CreateTimeRegion(positionInfos, timeRegionItem, resource));
				}
			}
			return result;
		}
		internal override void UpdateCurrentTime() {
			if(View.Scheduler == null)
				return;
			var now = View.Scheduler.GetClientTime();
			// With no intervals on the scale there is nothing to measure against, so the position
			// is set to -1.
			if(timelineView.ScaleController.IntervalCount <= 0) {
				CurrentTimePosition = -1;
				return;
			}
			var intervalInfos = timelineView.ScaleController.GetMainScaleIntervalInfos()
				.Cast<TimeScaleIntervalInfoBase>()
				.ToList();
			var currentIntervalInfo = intervalInfos
				.FirstOrDefault(x => (now >= x.Start) && (now < x.End));
			// The position is the index of the interval that contains now, plus the fraction of
			// that interval already elapsed. For example, with hourly intervals starting at 8:00
			// and now at 10:15, the interval at index 2 gives 2 + 15/60 = 2.25. If now falls
			// outside every interval, the position is -1.
			CurrentTimePosition = currentIntervalInfo == null 
				? -1 
				: (now - currentIntervalInfo.Start).Ticks / (double)(currentIntervalInfo.End - currentIntervalInfo.Start).Ticks + intervalInfos.IndexOf(currentIntervalInfo);
		}
		protected virtual void CreateCellContainersCore() {
			var resources = View.VisibleResources;
			var mainIntervalInfos = timelineView.ScaleController.GetMainScaleIntervalInfos();
			// Nothing is built when there are no visible resources or no main-scale intervals, so
			// the existing collections stay as they were.
			if(resources == null || !mainIntervalInfos.Any()) return;
			var dateTimeRangeResources = new List<DateTimeRangeResource>();
			// All resources share one range, from the first interval's start to the last
			// interval's end. For example, intervals 8–9, 9–10 and 10–11 give 8–11.
			var start = mainIntervalInfos.First().Interval.Start;
			var end = mainIntervalInfos.Last().Interval.End;
			var range = new TimeInterval(start, end);
			foreach(var res in resources) {
				dateTimeRangeResources.Add(new DateTimeRangeResource(new DateTimeRange(start, end), res));
			}
			// Cell containers get a creation delegate that also receives the interval infos, plus
			// an update delegate. Headers get only a creation delegate.
			ContainerByIntervalResourceBuilder.BuildIncrementally(dateTimeRangeResources, CellContainers.AsListOrDefault(), x => CreateCellContainerViewModel(x, mainIntervalInfos), x => UpdateCellContainer(x), false);
			ContainerByIntervalResourceBuilder.BuildIncrementally(dateTimeRangeResources, ResourceHeaders.AsListOrDefault(), x => new ResourceHeaderViewModel(x.Interval, x.Resource));
		}
		/// <summary>
		/// The default does nothing. Subclasses can override it to refresh a container that the
		/// builder hands back.
		/// </summary>
		internal virtual void UpdateCellContainer(TimelineCellContainerViewModelBase container) { }
		void UpdateFirstVisibleResourceIndex() {
			View.SetFirstVisibleResourceIndex(VerticalScrollOffset);
		}
		/// <summary>
		/// Each subclass chooses the concrete container built for one resource and its range, using
		/// the main-scale intervals.
		/// </summary>
		internal abstract TimelineCellContainerViewModelBase CreateCellContainerViewModel(DateTimeRangeResource resource, IEnumerable<ITimeScaleIntervalInfo> mainIntervalInfos);
	}
}
