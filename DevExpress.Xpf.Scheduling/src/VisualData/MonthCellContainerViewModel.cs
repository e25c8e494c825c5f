/*
 * Builds the one-day cells of a month view container, lays out appointments in them and decides
 * which cells show a more button. CreateCells makes one cell per day of Interval, skipping
 * non-work days when ShowWorkDaysOnly is set, and restores the selection. CreateAppointments and
 * CreateDragResizeAppointments share CreateAppointmentsCore, which resets maxIndexPositionByCells
 * and passes it to the calculator. UpdateMoreButtons reads that array back per cell against the
 * current viewport. The viewport of the last layout is kept, so growth triggers a new layout while
 * any change refreshes the buttons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using System.Collections;
namespace DevExpress.Xpf.Scheduling.VisualData {
    public class MonthCellContainerViewModel : CellContainerViewModel<MonthCellViewModel>, IMoreButtonsControlViewModel {
        /// <summary>
        /// Viewport used by the last appointment layout; while it is zero, layouts produce an empty
        /// collection.
        /// </summary>
        double actualAppointmentsViewport;
        /// <summary>
        /// One entry per interval, reset to -1 before each layout; while it is null,
        /// UpdateMoreButtons does nothing.
        /// </summary>
        double[] maxIndexPositionByCells;
        public MonthCellContainerViewModel(MonthView view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource)
            : base(view, intervals, interval, resource) {
            SetEmptyState();
        }
        /// <summary>
        /// Reuses the viewport of the last CreateAppointments and reads appointments from the given
        /// cache by resource Id; it also resets maxIndexPositionByCells.
        /// </summary>
        internal override IEnumerable<AppointmentViewModel> CreateDragResizeAppointments(AppointmentsCache cache) {
            return CreateAppointmentsCore((i, r, apt) => AppointmentViewModelCalculator.CreateDragResizeViewModel(View.Scheduler, i, r, apt),
                (i, r) => cache.GetAppointments(i, r.Id));
        }
        protected override void CreateCells() {
            var cells = new DXObservableCollection<MonthCellViewModel>();
            TimeSpan oneDay = TimeSpan.FromDays(1);
            var view = (MonthView)View;
            var end = Interval.End;
            var workdays = view.WorkDays;
            var showWorkDaysOnly = view.ShowWorkDaysOnly;
            // Steps one day at a time over the half-open interval, so the end date itself gets no
            // cell.
            for (var date = Interval.Start; date < end; date += oneDay) {
                if(showWorkDaysOnly && !DaysHelper.IsWorkDay(date.DayOfWeek, workdays)) continue;
                var range = new DateTimeRange(date, oneDay);
                var cell = new MonthCellViewModel(View.Scheduler, range, Resource);
                // Selection is checked only when a selection exists, by converting the day range
                // to a TimeInterval.
                if(HasSelection)
                    cell.IsSelected = CellSelection.Contains(DateTimeRangeHelper.ToTimeInterval(range));
                cells.Add(cell);
            } 
            Cells = cells;
            InvalidateMoreButtons();
        }
        protected override void CreateAppointments() {
            // Captured before layout so OnAppointmentsViewportChanged can compare a later viewport
            // against it.
            actualAppointmentsViewport = AppointmentsViewport;
            Appointments = CreateAppointmentsCore((i, r, apt) => AppointmentViewModelCalculator.CreateViewModel(View.Scheduler, i, r, apt),
                (i, r) => View.GetCachedAppointments(i, r));
            UpdateMoreButtons();
            ChangeLayoutContextStateToActual();
        }
        protected override void OnAppointmentsViewportChanged() {
            base.OnAppointmentsViewportChanged();
            // Only growth past the last layout viewport rebuilds appointments, and only once cells
            // exist; any change refreshes the buttons.
            if (actualAppointmentsViewport < AppointmentsViewport && Cells != null)
                InvalidateAppointments();
            UpdateMoreButtons();
        }
        IEnumerable<AppointmentViewModel> CreateAppointmentsCore(Func<DateTimeRange, ResourceItem, AppointmentItem, AppointmentViewModel> createViewModel,
            Func<DateTimeRange, ResourceItem, IEnumerable<AppointmentItem>> getAppointments)
        {
            // A zero viewport returns an empty collection and leaves maxIndexPositionByCells as it
            // was.
            if(actualAppointmentsViewport == 0)
                return new ObservableCollection<AppointmentViewModel>();
            int appointmentsViewport = ConvertAppointmentsViewport(actualAppointmentsViewport);
            // UpdateMoreButtons reads this array with the cell index.
            maxIndexPositionByCells = Enumerable.Repeat(-1.0, Intervals.Count()).ToArray();
            return AppointmentViewModelsCalculator
                .CreateSchedulerViewModels(
                    (i, r, apt) => createViewModel(i, r, apt),
                    (i, r) => getAppointments(i, r),
                    Intervals, Interval, Resource, Cells, SnapToCellsMode.Always, 0.0d, 0.0d, ((MonthView)View).StretchAppointments, appointmentsViewport, maxIndexPositionByCells);
        }
        void InvalidateMoreButtons() {
            if(IsVisible)
                UpdateMoreButtons();
        }
        void UpdateMoreButtons() {
            if(maxIndexPositionByCells == null)
                return;
            var visibility = View.MoreButtonsVisibility;
            var iCount = Cells.Count;
            // Never clears every button and command.
            if(visibility == MoreButtonVisibility.Never) {
                for(int i = 0; i < iCount; i++) {
                    Cells[i].ShowDownMoreButton = false;
                    Cells[i].GoDownCommand = null;
                }
                return;
            }
            var scheduler = View.Scheduler;
            int allowedAppointmentsViewport = ConvertAppointmentsViewport(AppointmentsViewport);
            for(int i = 0; i < iCount; i++) {
                var cell = Cells[i];
                var maxCellPosition = maxIndexPositionByCells[i];
                // Example with an allowed viewport of 3: a position of 3 or more shows the button,
                // 2 hides it, and -1 (nothing recorded) hides it.
                var isMoreButtonVisible = !(maxCellPosition < 0) && maxCellPosition >= allowedAppointmentsViewport;
                // Always keeps the button shown, and the command can execute only when the cell
                // overflows.
                if(visibility == MoreButtonVisibility.Always) {
                    cell.ShowDownMoreButton = true;
                    Func<bool> canExecute = () => true;
                    Func<bool> nothingToExecute = () => false;
                    cell.GoDownCommand = new DelegateCommand(
                        () => scheduler.OnMoreButtonClick(cell.Interval, cell.Resource),
                        isMoreButtonVisible ? canExecute : nothingToExecute,
                        false);
                    continue;
                }
                // Otherwise both the button and its command exist only for overflowing cells.
                cell.ShowDownMoreButton = isMoreButtonVisible;
                cell.GoDownCommand = isMoreButtonVisible
                    ? new DelegateCommand(() => scheduler.OnMoreButtonClick(cell.Interval, cell.Resource), false)
                    : null;
            }
        }
        /// <summary>
        /// Routes the interface call through the visibility check.
        /// </summary>
        void IMoreButtonsControlViewModel.InvalidateMoreButtons() {
            InvalidateMoreButtons();
        }
    }
}
