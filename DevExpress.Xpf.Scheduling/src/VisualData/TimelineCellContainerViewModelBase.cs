/*
 * Builds and maintains the timeline cells, the appointment view models laid over them and the
 * per-cell more buttons for one resource and interval. CreateCells makes one cell per main
 * time-scale interval and marks work time and selection. CreateAppointments then lays out
 * appointments against the appointments viewport recorded at that moment and fills
 * maxIndexPositionByCells, which UpdateMoreButtons reads per cell. New intervals, a new cell width
 * or a larger viewport invalidate appointments, while a smaller viewport only refreshes the
 * buttons.
 */
namespace DevExpress.Xpf.Scheduling.VisualData
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;
    using DevExpress.Xpf.Scheduling.Internal;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class TimelineCellContainerViewModelBase : CellContainerViewModel<TimelineCellViewModel>, IMoreButtonsControlViewModel
    {
        private double cellWidth;

        /// <summary>
        /// Viewport value used for the last appointment layout; compared with the current one to
        /// decide whether a rebuild is needed.
        /// </summary>
        private double actualAppointmentsViewport;
        /// <summary>
        /// One entry per interval, reset to -1 before each layout and handed to the calculator; it
        /// stays null until appointments have been built once.
        /// </summary>
        private double[] maxIndexPositionByCells;

        private int containerIndex;

        public TimelineCellContainerViewModelBase(TimelineView view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource, double cellWidth)
            : base(view, intervals, interval, resource)
        {
            this.cellWidth = cellWidth;
            SetDirtyState();
        }

        /// <summary>
        /// Replaces the interval list and marks both cells and appointments stale so they are
        /// rebuilt from it.
        /// </summary>
        internal void UpdateIntervals(IList<DateTimeRange> intervals)
        {
            this.intervals = intervals;

            InvalidateCells();
            InvalidateAppointments();
        }

        public double CellWidth
        {
            get { return cellWidth; }
            set { SetProperty(ref cellWidth, value, () => CellWidth, OnCellWidthChanged); }
        }

        public int ContainerIndex
        {
            get { return containerIndex; }
            internal set { SetProperty(ref containerIndex, value, () => ContainerIndex); }
        }

        /// <summary>
        /// Uses the same layout path as CreateAppointments but with drag-resize view models and
        /// appointments from the given cache instead of the view's cache. The cache's items are
        /// keyed by resource Id.
        /// </summary>
        internal override IEnumerable<AppointmentViewModel> CreateDragResizeAppointments(AppointmentsCache cache)
        {
            return CreateAppointmentsCore(
                (i, r, apt) => AppointmentViewModelCalculator.CreateDragResizeViewModel(View.Scheduler, i, r, apt),
                (i, r) => cache.GetAppointments(i, r.Id)
            );
        }

        protected override void CreateAppointments()
        {
            // Nothing is built until cells exist and the timeline has a base time scale.
            if (Cells == null || ((TimelineView)View).GetBaseTimeScale() == null)
                return;

            // Records the viewport before layout so OnAppointmentsViewportChanged can tell whether
            // the viewport has since grown.
            actualAppointmentsViewport = AppointmentsViewport;
            Appointments = CreateAppointmentsCore(
                (i, r, apt) => AppointmentViewModelCalculator.CreateViewModel(View.Scheduler, i, r, apt),
                (i, r) => View.GetCachedAppointments(i, r)
            );
            
            // Buttons are refreshed from the newly filled per-cell array before the layout context
            // is marked actual.
            UpdateMoreButtons();
            ChangeLayoutContextStateToActual();

            (View?.VisualData as TimelineViewVisualDataBase)?.DecorationInfo?.InvalidateContainer(this);
        }
        protected override void CreateCells()
        {
            TimelineView timelineView = (TimelineView)View;
            // The materialised list is used only to stop early when there are no intervals; the
            // loop enumerates the scale controller again.
            var intervalInfos = timelineView.ScaleController.GetMainScaleIntervalInfos().ToList();
            if (intervalInfos.Count == 0)
                return;

            var cells = new DXObservableCollection<TimelineCellViewModel>();
            foreach (TimeScaleIntervalInfoBase info in timelineView.ScaleController.GetMainScaleIntervalInfos())
            {
                var timeInterval = info.Interval.ToTimeInterval();
                DateTimeRange range = new DateTimeRange(timeInterval.Start, timeInterval.End);
                List<TimeSpanRange> workTimes = TryGetWorkTimes(range, Resource);
                bool isWorkTime = DaysHelper.IsWorkTime(workTimes, timeInterval);

                TimelineCellViewModel viewModel = new TimelineCellViewModel(range, Resource, isWorkTime);

                // A rebuilt cell takes its selection from the current cell selection, so selection
                // survives cell rebuilds.
                if (HasSelection)
                    viewModel.IsSelected = CellSelection.Contains(timeInterval);

                cells.Add(viewModel);
            }
            Cells = cells;
        }
        /// <summary>
        /// Uses the SchedulerControl WorkTime default when there is no scheduler, the view's cached
        /// custom ranges for this resource when custom work time is on, and otherwise the view's
        /// work time for the interval start and the scheduler's work days.
        /// </summary>
        internal List<TimeSpanRange> TryGetWorkTimes(DateTimeRange interval, ResourceItem resource)
        {
            if (View.Scheduler == null)
                return new List<TimeSpanRange>() { (TimeSpanRange)SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue };
            if (View.Scheduler.IsCustomWorkTime)
                return ((TimelineView)View).customWorkTimesCache.FindRanges(interval, resource);
            return new List<TimeSpanRange>() { View.GetActualWorkTime(interval.Start, View.Scheduler.WorkDays) };
        }

        protected override void OnAppointmentsViewportChanged()
        {
            base.OnAppointmentsViewportChanged();

            // Only growth triggers a rebuild; when the viewport shrinks, the existing layout is
            // kept and only the more buttons change.
            if (actualAppointmentsViewport < AppointmentsViewport)
                InvalidateAppointments();
            UpdateMoreButtons();
        }

        private IEnumerable<AppointmentViewModel> CreateAppointmentsCore(Func<DateTimeRange, ResourceItem, AppointmentItem, AppointmentViewModel> createViewModel, Func<DateTimeRange, ResourceItem, IEnumerable<AppointmentItem>> getAppointments)
        {
            // A zero viewport yields an empty collection without touching maxIndexPositionByCells,
            // so more buttons keep their previous state.
            if (actualAppointmentsViewport == 0)
                return new ObservableCollection<AppointmentViewModel>();

            var maxIndexPosition = ConvertAppointmentsViewport(actualAppointmentsViewport);

            var timelineView = (TimelineView)View;
            maxIndexPositionByCells = Enumerable.Repeat(-1d, Intervals.Count()).ToArray();

            return AppointmentViewModelsCalculator.CreateSchedulerViewModels(
                (i, r, apt) => createViewModel(i, r, apt),
                (i, r) => getAppointments(i, r),
                Intervals, Interval, Resource, Cells, timelineView.SnapToCellsMode,
                timelineView.AppointmentMinWidth, CellWidth, timelineView.StretchAppointments,
                maxIndexPosition, maxIndexPositionByCells
                );
        }

        private void OnCellWidthChanged()
        {
            InvalidateAppointments();
        }

        /// <summary>
        /// Hidden containers skip the update; CreateAppointments refreshes the buttons on the next
        /// rebuild.
        /// </summary>
        void InvalidateMoreButtons()
        {
            if (IsVisible)
                UpdateMoreButtons();
        }
        void UpdateMoreButtons()
        {
            // Returns early until a layout has filled the per-cell array.
            if (maxIndexPositionByCells == null)
                return;

            MoreButtonVisibility moreButtonVisibility = View.MoreButtonsVisibility;
            int cellsCount = Cells.Count;
            // Never clears every cell's button and command.
            if (moreButtonVisibility == MoreButtonVisibility.Never)
            {
                for (int i = 0; i < cellsCount; i++)
                {
                    Cells[i].ShowDownMoreButton = false;
                    Cells[i].GoDownCommand = null;
                }
                return;
            }
            var scheduler = View.Scheduler;
            for (int i = 0; i < cellsCount; i++)
            {
                TimelineCellViewModel cell = Cells[i];
                var cellIndex = maxIndexPositionByCells[i];
                // A cell needs a more button when the calculator recorded an index for it (not -1)
                // that reaches the current converted viewport. The value is captured once, so the
                // command's answer does not change until the next update.
                var condition = cellIndex >= 0 && cellIndex >= ConvertAppointmentsViewport(AppointmentsViewport);
                // Always shows every button, but the command can execute only when the cell
                // actually has hidden appointments.
                if (moreButtonVisibility == MoreButtonVisibility.Always)
                {
                    cell.ShowDownMoreButton = true;
                    Func<bool> getCondition = () => condition;
                    Func<bool> getFalse = () => false;
                    cell.GoDownCommand = new Mvvm.DelegateCommand(() => { scheduler.OnMoreButtonClick(cell.Interval, cell.Resource); }, condition ? getCondition : getFalse, false);
                    continue;
                }
                // In other modes the button and its command exist only for cells that meet the
                // condition; other cells get a null command.
                cell.ShowDownMoreButton = condition;
                cell.GoDownCommand = condition ? new Mvvm.DelegateCommand(() => { scheduler.OnMoreButtonClick(cell.Interval, cell.Resource); }, false) : null;
            }
        }

        void IMoreButtonsControlViewModel.InvalidateMoreButtons()
        {
            InvalidateMoreButtons();
        }
    }
}
