/*
 * Builds appointment view models and their layout for a list or a scheduler view. The list path
 * simply pairs every interval with each appointment returned for it. The scheduler paths walk the
 * intervals in order and lay each appointment onto a run of cells as a fractional Row and RowSpan.
 * They then assign it a column through AppointmentIndexPositionsCalculator, closing a group of
 * appointments when CanCalculateLastIndex allows and finishing the last group after the loop. The
 * cell search start carries over from one appointment to the next, so an appointment can never be
 * placed in a cell before the previous appointment's first cell.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Scheduling.VisualData;
    using DevExpress.XtraScheduler.Native;
    static class AppointmentViewModelsCalculator {
        /// <summary>
        /// Results keep interval order, then the order getAppointments yields. An appointment
        /// returned for two intervals gets two view models, each built with its own interval. Empty
        /// intervals give an empty collection.
        /// </summary>
        public static IEnumerable<AppointmentViewModel> CreateListViewModels(Func<DateTimeRange, AppointmentItem, AppointmentViewModel> createViewModel, Func<DateTimeRange, IEnumerable<AppointmentItem>> getAppointments, IEnumerable<DateTimeRange> intervals) {
            ObservableCollection<AppointmentViewModel> viewModels = new ObservableCollection<AppointmentViewModel>();
            foreach (DateTimeRange interval in intervals) {
                foreach (AppointmentItem appointment in getAppointments(interval)) {
                    viewModels.Add(createViewModel(interval, appointment));
                }
            }
            return viewModels;
        }
        /// <summary>
        /// Every view model is created with visibleInterval and visibleResource, not with the
        /// interval being scanned. Columns are uncapped because Int32.MaxValue is passed as the
        /// limit.
        /// </summary>
        public static IEnumerable<AppointmentViewModel> CreateSchedulerViewModels(Func<DateTimeRange, ResourceItem, AppointmentItem, AppointmentViewModel> createViewModel, Func<DateTimeRange, ResourceItem, IEnumerable<AppointmentItem>> getAppointments, IEnumerable<DateTimeRange> intervals, DateTimeRange visibleInterval, ResourceItem visibleResource, IList cells, SnapToCellsMode snapToCells, double appointmentMinHeight, double cellHeight, bool stretch) {
            // Maps a column index to the ranges already taken in the current group. It is cleared
            // each time a group closes.
            Dictionary<int, IList<DateTimeRange>> indexBusyIntervals = new Dictionary<int, IList<DateTimeRange>>();
            ObservableCollection<AppointmentViewModel> viewModels = new ObservableCollection<AppointmentViewModel>();
            // The latest selectable end seen so far, passed as the group end so the helper can
            // tell whether the next appointment still overlaps the open group.
            DateTime prevMaxEnd = DateTime.MinValue;
            int firstIndexGroup = 0;
            int firstCellIndex = 0;
            DateTime prevInterval = DateTime.MinValue;
            foreach (DateTimeRange interval in intervals) {
                foreach (AppointmentItem item in getAppointments(interval, visibleResource)) {
                    // An appointment that started before the previous interval ended is skipped,
                    // so an appointment returned for two intervals is laid out once. For the first
                    // interval prevInterval is MinValue, so nothing is skipped.
                    if (item.Start < prevInterval) continue;
                    AppointmentViewModel viewModel = createViewModel(visibleInterval, visibleResource, item);
                    // Layout must run first: it sets SelectableInterval and FirstCellIndex, which
                    // the next lines read.
                    CalculateLayoutProperties(viewModel, cells, snapToCells, appointmentMinHeight, cellHeight, firstCellIndex);
                    firstCellIndex = viewModel.FirstCellIndex;
                    firstIndexGroup = CalculatePositionIndexes(viewModels, viewModel, indexBusyIntervals, stretch, prevMaxEnd, Int32.MaxValue, firstIndexGroup);
                    prevMaxEnd = DateTimeHelper.Max(viewModel.SelectableInterval.End, prevMaxEnd);
                    viewModels.Add(viewModel);
                }
                prevInterval = interval.End;
            }
            // Closes the final group, which the loop never closes because a group only closes when
            // a later appointment arrives.
            AppointmentIndexPositionsCalculator.CalculateLastIndex(viewModels, firstIndexGroup, indexBusyIntervals, stretch);
            return viewModels;
        }
        /// <summary>
        /// Same as the overload above, but columns are capped at maxIndex and
        /// maxIndexPositionByCells collects the highest column seen per cell. The array must cover
        /// every cell index the layout can return.
        /// </summary>
        public static IEnumerable<AppointmentViewModel> CreateSchedulerViewModels(Func<DateTimeRange, ResourceItem, AppointmentItem, AppointmentViewModel> createViewModel, Func<DateTimeRange, ResourceItem, IEnumerable<AppointmentItem>> getAppointments, IEnumerable<DateTimeRange> intervals, DateTimeRange visibleInterval, ResourceItem visibleResource, IList cells, SnapToCellsMode snapToCells, double appointmentMinHeight, double cellHeight, bool stretch, int maxIndex, double[] maxIndexPositionByCells) {
            Dictionary<int, IList<DateTimeRange>> indexBusyIntervals = new Dictionary<int, IList<DateTimeRange>>();
            ObservableCollection<AppointmentViewModel> viewModels = new ObservableCollection<AppointmentViewModel>();
            DateTime prevMaxEnd = DateTime.MinValue;
            int firstIndexGroup = 0;
            int firstCellIndex = 0;
            DateTime prevInterval = DateTime.MinValue;
            foreach (DateTimeRange interval in intervals) {
                foreach (AppointmentItem item in getAppointments(interval, visibleResource)) {
                    if (item.Start < prevInterval) continue;
                    AppointmentViewModel viewModel = createViewModel(visibleInterval, visibleResource, item);
                    CalculateLayoutProperties(viewModel, cells, snapToCells, appointmentMinHeight, cellHeight, firstCellIndex);
                    firstCellIndex = viewModel.FirstCellIndex;
                    firstIndexGroup = CalculatePositionIndexes(viewModels, viewModel, indexBusyIntervals, stretch, prevMaxEnd, maxIndex, firstIndexGroup);
                    // The array is updated before the overflow check, so cells whose appointments
                    // are dropped still record the higher column.
                    for (int i = viewModel.FirstCellIndex; i <= viewModel.LastCellIndex; i++) {
                        maxIndexPositionByCells[i] = Math.Max(maxIndexPositionByCells[i], viewModel.Column);
                    }
                    // An overflowing appointment is not added and does not extend prevMaxEnd. With
                    // SnapToCellsMode.Always, break drops the rest of this interval's
                    // appointments; otherwise only this one is dropped.
                    if (viewModel.Column > maxIndex) {
                        if (snapToCells == SnapToCellsMode.Always) break;
                        else continue;
                    }
                    prevMaxEnd = DateTimeHelper.Max(viewModel.SelectableInterval.End, prevMaxEnd);
                    viewModels.Add(viewModel);
                }
                prevInterval = interval.End;
            }
            AppointmentIndexPositionsCalculator.CalculateLastIndex(viewModels, firstIndexGroup, indexBusyIntervals, stretch);
            return viewModels;
        }
        /// <summary>
        /// The first cell is the first one, from minFirstCellIndex on, whose end is after the
        /// appointment start. The last cell is the last following cell whose start is before the
        /// appointment end. For example, with 30-minute cells at indexes 4 (9:00) and 5 (9:30) and
        /// an appointment from 9:15 to 10:00 that is not snapped, the start offset is 0.5 and the
        /// end offset is 1, giving Row 4.5 and RowSpan 5 + 1 - 4.5 = 1.5.
        /// </summary>
        internal static void CalculateLayoutProperties(AppointmentViewModel viewModel, IList cells, SnapToCellsMode snapToCells, double appointmentMinHeight, double cellHeight, int minFirstCellIndex) {
            AppointmentItem appointment = viewModel.Appointment;
            DateTimeRange interval = appointment.Interval;
            DateTime appointmentStart = interval.Start;
            DateTime appointmentEnd = interval.End;
            DateTimeRange firstCellInterval, lastCellInterval;
            int count = cells.Count;
            int firstCellIndex = CreateFirstCellIndex(appointmentStart, cells, minFirstCellIndex, count, out firstCellInterval);
            int lastCellIndex = CreateLastCellIndex(appointmentEnd, cells, firstCellIndex, count, firstCellInterval, out lastCellInterval);
            double startOffset, endOffset;
            DateTimeRange viewInfoInterval = CalculateViewInfoInterval(interval, firstCellIndex, lastCellIndex, firstCellInterval, lastCellInterval, snapToCells, appointmentMinHeight, cellHeight, out startOffset, out endOffset);
            viewModel.InitSelectableInterval(viewInfoInterval);
            viewModel.FirstCellIndex = firstCellIndex;
            viewModel.LastCellIndex = lastCellIndex;
            double row = firstCellIndex + startOffset;
            viewModel.Row = row;
            viewModel.RowSpan = lastCellIndex + endOffset - row;
        }
        /// <summary>
        /// When the helper allows it, this finalizes columns for the view models from
        /// oldFirstIndexGroup onward, clears the busy map and starts a new group at
        /// viewModels.Count, the index the next added view model will take. It returns the start
        /// index of the open group.
        /// </summary>
        private static int CalculatePositionIndexes(IList<AppointmentViewModel> viewModels, AppointmentViewModel viewModel, Dictionary<int, IList<DateTimeRange>> busyIntervals, bool stretch, DateTime groupEnd, int maxIndex, int oldFirstIndexGroup) {
            int firstIndexGroup = oldFirstIndexGroup;
            if (AppointmentIndexPositionsCalculator.CanCalculateLastIndex(viewModels, viewModel, groupEnd)) {
                AppointmentIndexPositionsCalculator.CalculateLastIndex(viewModels, oldFirstIndexGroup, busyIntervals, stretch);
                busyIntervals.Clear();
                firstIndexGroup = viewModels.Count;
            }
            AppointmentIndexPositionsCalculator.CalculateFirstIndex(viewModel, maxIndex, busyIntervals);
            return firstIndexGroup;
        }
        /// <summary>
        /// A linear scan from firstIndex. If no cell ends after the start, the last cell is
        /// returned. If firstIndex is not below count, firstIndex is returned with an Empty
        /// interval.
        /// </summary>
        static int CreateFirstCellIndex(DateTime appointmentStart, IList cells, int firstIndex, int count, out DateTimeRange firstCellInterval) {
            int firstCellIndex = firstIndex;
            firstCellInterval = DateTimeRange.Empty;
            for (int i = firstCellIndex; i < count; i++) {
                firstCellIndex = i;
                firstCellInterval = ((CellViewModel)cells[firstCellIndex]).Interval;
                if (appointmentStart < firstCellInterval.End)
                    break;
            }
            return firstCellIndex;
        }
        /// <summary>
        /// Extends from the first cell while the next cell starts before the appointment end. An
        /// end falling exactly on a cell start excludes that cell, so a 10:00 end stops before the
        /// cell starting at 10:00.
        /// </summary>
        static int CreateLastCellIndex(DateTime appointmentEnd, IList cells, int firstIndex, int count, DateTimeRange firstCellInterval, out DateTimeRange lastCellInterval) {
            int lastCellIndex = firstIndex;
            lastCellInterval = firstCellInterval;
            for (int i = lastCellIndex + 1; i < count; i++) {
                DateTimeRange interval = ((CellViewModel)cells[i]).Interval;
                if (appointmentEnd <= interval.Start)
                    break;
                lastCellInterval = interval;
                lastCellIndex = i;
            }
            return lastCellIndex;
        }
        /// <summary>
        /// When snapping, this returns the whole cell range with offsets 0 and 1. Otherwise it uses
        /// fractional offsets of the clipped interval and enforces a minimum height measured in
        /// cells, dt = min(1, appointmentMinHeight / cellHeight). With cellHeight 40 and minimum
        /// 20, dt is 0.5. An appointment at offsets 0.8 to 0.9 in one cell has diff 0.1, so
        /// endOffset becomes 1.3. The 0.3 overflow moves startOffset to 0.5, and endOffset is
        /// clamped to 1.
        /// </summary>
        static DateTimeRange CalculateViewInfoInterval(DateTimeRange appointmentInterval, int firstCellIndex, int lastCellIndex, DateTimeRange firstCellInterval, DateTimeRange lastCellInterval, SnapToCellsMode snapToCells, double appointmentMinHeight, double cellHeight, out double startOffset, out double endOffset) {
            startOffset = 0;
            endOffset = 1;
            DateTimeRange cellsInterval = new DateTimeRange(firstCellInterval.Start, lastCellInterval.End);
            if (ShouldSnapToCells(firstCellIndex, lastCellIndex, snapToCells)) {
                return cellsInterval;
            }
            DateTimeRange intersect = appointmentInterval.Intersect(cellsInterval, true);
            startOffset = CalculateOffset(intersect.Start, firstCellInterval);
            endOffset = CalculateOffset(intersect.End, lastCellInterval);
            DateTime start = intersect.Start;
            DateTime end = intersect.End;
            if (cellHeight > 0 && appointmentMinHeight > 0) {
                double dt = Math.Min(1, appointmentMinHeight / cellHeight);
                double diff = (lastCellIndex - firstCellIndex + endOffset - startOffset);
                if (diff < dt) {
                    endOffset = endOffset + dt - diff;
                    if (endOffset > 1) {
                        startOffset = startOffset - (endOffset - 1);
                        start = CalculateDateTimeFromOffset(startOffset, firstCellInterval);
                    }
                    endOffset = Math.Min(1, endOffset);
                    end = CalculateDateTimeFromOffset(endOffset, lastCellInterval);
                }
            }
            return new DateTimeRange(start, end);
        }
        /// <summary>
        /// Converts a fraction of the cell into a time: start plus offset times the duration in
        /// ticks, truncated toward zero.
        /// </summary>
        static DateTime CalculateDateTimeFromOffset(double offset, DateTimeRange interval) {
            DateTime res = interval.Start;
            if (offset == 0)
                return res;
            long timeDiff = interval.Duration.Ticks;
            return res.AddTicks((long)(timeDiff * offset));
        }
        /// <summary>
        /// The fraction of the cell's duration elapsed at the given time; 9:15 in a 9:00 to 9:30
        /// cell gives 0.5. Earlier times clamp to 0, later ones may exceed 1, and a zero-length
        /// cell gives 0.
        /// </summary>
        static double CalculateOffset(DateTime start, DateTimeRange interval) {
            long dt = interval.Duration.Ticks;
            if (dt == 0) return 0;
            double offset = (double)(start.Ticks - interval.Start.Ticks) / dt;
            return Math.Max(0, offset);
        }
        /// <summary>
        /// Auto snaps only when the appointment touches one or two cells (index difference below
        /// 2).
        /// </summary>
        static bool ShouldSnapToCells(int firstCellIndex, int lastCellIndex, SnapToCellsMode snapToCells) {
            return (snapToCells == SnapToCellsMode.Always) || (snapToCells == SnapToCellsMode.Auto && (lastCellIndex - firstCellIndex) < 2);
        }
    }
}
