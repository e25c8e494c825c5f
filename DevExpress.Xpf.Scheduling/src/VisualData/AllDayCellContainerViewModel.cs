/*
 * Builds the row of all-day cells for one resource and lays out the appointments that belong in
 * that row, which are the all-day ones and those longer than a day. The two concrete subclasses
 * differ only in how they make cells: the grouped-by-date one makes one cell per day of its own
 * Interval, and the grouped-by-resource one makes one cell per visible interval of the view. Both
 * appointment paths, normal and drag/resize, go through CreateAppointmentsCore with the same
 * filter. Selection is matched against whole days.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.Native;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.Internal;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.Xpf.Scheduling.Internal;
	public class AllDayCellContainerGroupByDateViewModel : AllDayCellContainerViewModel {
		public AllDayCellContainerGroupByDateViewModel(DayViewBase view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource)
			: base(view, intervals, interval, resource) {
		}
		/// <summary>
		/// Steps one day at a time from Interval.Start while the date is before End. For example,
		/// Mon 00:00 to Wed 00:00 gives Mon and Tue. If End is not on a day boundary, the last cell
		/// runs past it: Mon 00:00 to Tue 12:00 still gives two full-day cells.
		/// </summary>
		protected override void CreateCells() {
			DXObservableCollection<AllDayCellViewModel> cells = new DXObservableCollection<AllDayCellViewModel>();
			TimeSpan duration = TimeSpan.FromDays(1);
			DateTime end = Interval.End;
			for (DateTime date = Interval.Start; date < end; date += duration)
				cells.Add(CreateCellViewModel(date, duration));
			Cells = cells;
		}
	}
	public class AllDayCellContainerGroupByResourceViewModel : AllDayCellContainerViewModel {
		public AllDayCellContainerGroupByResourceViewModel(DayViewBase view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource)
			: base(view, intervals, interval, resource) {
		}
		/// <summary>
		/// Ignores the container's own Interval. It makes one day cell for each of the view's
		/// visible intervals, starting at that interval's date, so an interval that starts at 09:00
		/// still gets a cell beginning at midnight.
		/// </summary>
		protected override void CreateCells() {
			DXObservableCollection<AllDayCellViewModel> cells = new DXObservableCollection<AllDayCellViewModel>();
			TimeSpan duration = TimeSpan.FromDays(1);
			foreach (TimeInterval interval in View.InnerActualVisibleIntervals)
				cells.Add(CreateCellViewModel(interval.Start.Date, duration));
			Cells = cells;
		}
	}
	public abstract class AllDayCellContainerViewModel : CellContainerViewModel<AllDayCellViewModel> {
		protected AllDayCellContainerViewModel(DayViewBase view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource)
			: base(view, intervals, interval, resource) {
			SetDirtyState();
		}
		/// <summary>
		/// Gets appointments from the supplied cache, keyed by the resource Id, instead of from the
		/// view, and applies the same all-day filter as the normal layout.
		/// </summary>
		internal override IEnumerable<AppointmentViewModel> CreateDragResizeAppointments(AppointmentsCache cache) {
			return CreateAppointmentsCore((i, r, apt) =>
				AppointmentViewModelCalculator.CreateDragResizeViewModel(View.Scheduler, i, r, apt),
				(i, r) => GetLayoutAppointments(cache.GetAppointments(i, r.Id)));
		}
		/// <summary>
		/// Keeps only all-day appointments and those longer than a day. When the all-day area is
		/// shown, the day cells take the opposite set.
		/// </summary>
		internal IEnumerable<AppointmentItem> GetLayoutAppointments(IEnumerable<AppointmentItem> cachedAppointments) {
			return cachedAppointments.Where(x => x.AllDay || x.LongerThanADay);
		}
		/// <summary>
		/// Does nothing until cells exist. After layout it moves the layout context to the actual
		/// state.
		/// </summary>
		protected override void CreateAppointments() {
			if (Cells != null) {
				Appointments = CreateAppointmentsCore(
					(i, r, apt) => AppointmentViewModelCalculator.CreateViewModel(View.Scheduler, i, r, apt),
					(i, r) => GetLayoutAppointments(View.GetCachedAppointments(i, r)));
				ChangeLayoutContextStateToActual();
			}
		}
		/// <summary>
		/// A cell is selected only when the selection lasts at least a day and fully contains that
		/// cell's day, so a selection from 10:00 to 14:00 selects no all-day cell.
		/// </summary>
		protected AllDayCellViewModel CreateCellViewModel(DateTime cellStart, TimeSpan cellDuration) {
			TimeInterval interval = new TimeInterval(cellStart, cellDuration) { AllDay = true };
			AllDayCellViewModel viewModel = new AllDayCellViewModel(interval.ToDateTimeRange(), Resource);
			if (HasSelection)
				viewModel.IsSelected = CellSelection.Duration >= TimeSpan.FromDays(1) && CellSelection.Contains(interval);
			return viewModel;
		}
		/// <summary>
		/// A null selection clears all cells. A selection of at least a day is widened to whole
		/// days: Mon 09:00 to Tue 10:00 becomes Mon 00:00 to Wed 00:00, which selects the Mon and
		/// Tue cells. The intersection test uses the unwidened selection, and anything shorter than
		/// a day clears the row.
		/// </summary>
		protected override void OnCellSelectionChanged(TimeInterval oldValue) {
			if (CellSelection == null) {
				ClearSelectedCells();
				return;
			}
			TimeInterval actualCellSelection = CellSelection;
			if (actualCellSelection.Duration >= TimeSpan.FromDays(1))
				actualCellSelection = new TimeInterval(CellSelection.Start.Date, DateTimeHelper.Ceil(CellSelection.End, TimeSpan.FromDays(1)));
			bool rectangleIntersectsContainer = CellSelection.IntersectsWith(Interval.ToTimeInterval());
			if (rectangleIntersectsContainer && actualCellSelection.Duration >= TimeSpan.FromDays(1))
				SelectCells(x => actualCellSelection.Contains(x.Interval.ToTimeInterval()));
			else
				ClearSelectedCells();
		}
		/// <summary>
		/// All-day layout always snaps to cells and uses zero minimum heights. The last argument is
		/// false here, whereas the day-cell container passes true.
		/// </summary>
		IEnumerable<AppointmentViewModel> CreateAppointmentsCore(Func<DateTimeRange, ResourceItem, AppointmentItem, AppointmentViewModel> createViewModel, Func<DateTimeRange, ResourceItem, IEnumerable<AppointmentItem>> getAppointments) {
			return AppointmentViewModelsCalculator.CreateSchedulerViewModels(
				(i, r, apt) => createViewModel(i, r, apt),
				(i, r) => getAppointments(i, r),
				Intervals,
				Interval,
				Resource, Cells,
				SnapToCellsMode.Always,
				0, 0,
				false);
		}
	}
}
