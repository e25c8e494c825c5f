/*
 * Builds one week row of the one-month view. CreateCells makes a MonthCellViewModel for each range
 * in Intervals and marks it selected when it lies in the cell selection. The two appointment
 * methods then lay appointments over the resulting Cells, always snapping them to cells.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// One week row of the one-month view: a cell per shown day of the week (the intervals given) for one
	/// resource, and its appointments laid out over those cells.
	/// </summary>
	public class OneMonthCellContainerViewModel : CellContainerViewModel<MonthCellViewModel> {
		public OneMonthCellContainerViewModel(OneMonthView view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource)
			: base(view, intervals, interval, resource) {
			SetEmptyState();
		}
		protected override void CreateCells() {
			var cells = new DXObservableCollection<MonthCellViewModel>();
			foreach(DateTimeRange range in Intervals) {
				var cell = new MonthCellViewModel(View.Scheduler, range, Resource);
				// A cell is marked selected only when the row has a selection and CellSelection
				// contains that cell's range as a time interval.
				if(HasSelection)
					cell.IsSelected = CellSelection.Contains(DateTimeRangeHelper.ToTimeInterval(range));
				cells.Add(cell);
			}
			// Cells is assigned once, after it has been filled, rather than growing item by item.
			Cells = cells;
		}
		protected override void CreateAppointments() {
			// Appointments come from the view's cache for each interval and resource, and the
			// layout context is then marked actual.
			Appointments = AppointmentViewModelsCalculator.CreateSchedulerViewModels(
				(i, r, apt) => AppointmentViewModelCalculator.CreateViewModel(View.Scheduler, i, r, apt),
				(i, r) => View.GetCachedAppointments(i, r), Intervals, Interval, Resource, Cells, SnapToCellsMode.Always, 0d, 0d, true);
			ChangeLayoutContextStateToActual();
		}
		internal override IEnumerable<AppointmentViewModel> CreateDragResizeAppointments(AppointmentsCache cache) {
			// Uses the same layout, but takes appointments from the given cache by resource id and
			// builds drag-resize view models.
			return AppointmentViewModelsCalculator.CreateSchedulerViewModels(
				(i, r, apt) => AppointmentViewModelCalculator.CreateDragResizeViewModel(View.Scheduler, i, r, apt),
				(i, r) => cache.GetAppointments(i, r.Id), Intervals, Interval, Resource, Cells, SnapToCellsMode.Always, 0d, 0d, true);
		}
	}
}
