/*
 * Abstract base for a view model that owns the cells and appointment view models of one interval
 * and resource. It supports data virtualization: while the container is not visible,
 * InvalidateCells and InvalidateAppointments only set pending flags, and Invalidate later ensures
 * cells first and then rebuilds appointments if needed. Derived classes supply CreateCells,
 * CreateAppointments and CreateDragResizeAppointments. Setting CellSelection marks or clears the
 * IsSelected flag on the cells, and a simple state field moves through Empty, Dirty,
 * LayoutContextProcessed and Actual as other code calls the state setters. Drag and resize
 * previews are kept in DragAppointments, apart from the regular Appointments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class CellContainerViewModel<TCell> : IntervalResourceViewModel, ICellContainerViewModel, IIntervalResource, ISupportDataVirtualization, IAppointmentsContainer
		where TCell : CellViewModel {
		#region Fields
		internal IList<DateTimeRange> intervals;
		IEnumerable<AppointmentViewModel> appointments;
		IEnumerable<AppointmentViewModel> dragAppointments;
		DXObservableCollection<TCell> cells;
		SchedulerViewBase view;
		TimeInterval cellSelection;
		double appointmentsViewport;
		/// <summary>
		/// Pending-rebuild flags, set while the container is not visible and cleared by EnsureCells
		/// and Invalidate.
		/// </summary>
		bool forceUpdateCells;
		bool forceUpdateAppointments;
		bool isVisible;
		bool hasSelection;
		ContainerState state;
		#endregion
		protected CellContainerViewModel(SchedulerViewBase view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource)
            :base(interval, resource) {
			// The initial visibility comes from a shared static setting rather than being fixed
			// here.
			this.isVisible = CellContainerViewModelTestHelper.DefaultISupportDataVirtualizationIsVisible;
			this.view = view;
			this.intervals = intervals;
		}
		#region Properties
		public IEnumerable<AppointmentViewModel> Appointments {
			get { return appointments; }
			protected set { SetProperty(ref appointments, value, () => Appointments); }
		}
		public IEnumerable<AppointmentViewModel> DragAppointments {
			get { return dragAppointments; }
			protected set { SetProperty(ref dragAppointments, value, () => DragAppointments); }
		}
		public DXObservableCollection<TCell> Cells {
			get { return cells; }
			protected set { SetProperty(ref cells, value, () => Cells); }
		}
		public double AppointmentsViewport { get { return appointmentsViewport; } private set { SetProperty(ref appointmentsViewport, value, () => AppointmentsViewport, OnAppointmentsViewportChanged); } }
		internal IEnumerable<DateTimeRange> Intervals { get { return intervals; } }
		internal ContainerState State { get { return state; } }
		internal TimeInterval CellSelection {
			get { return cellSelection; }
			set {
				TimeInterval oldValue = cellSelection;
				// SetProperty returns true only when the value actually changed, so assigning the
				// same selection again does not touch the cells.
				if(SetProperty(ref cellSelection, value, () => CellSelection))
 OnCellSelectionChanged(oldValue);
			}
		}
		protected SchedulerViewBase View { get { return view; } }
		protected bool IsVisible { get { return isVisible; } }
		protected bool HasSelection { get { return hasSelection; } }
		#endregion
		#region Methods
		internal void EnsureCells() {
			// Builds cells when a rebuild is pending or none were ever built; the flag is then
			// cleared in either case.
			if(forceUpdateCells || Cells == null)
				CreateCells();
			forceUpdateCells = false;
		}
		internal void InvalidateCells() {
			// A visible container rebuilds now; a hidden one defers the work to the next
			// EnsureCells.
			if(IsVisible)
				CreateCells();
			else
				forceUpdateCells = true;
		}
		internal void InvalidateAppointments() {
			if(IsVisible)
				InvalidateCore();
			else
				forceUpdateAppointments = true;
		}
		internal void Invalidate() {
			EnsureCells();
			// Cells are ensured before appointments are considered; appointments are rebuilt when
			// a rebuild is pending or none exist yet.
			if(forceUpdateAppointments || Appointments == null)
				InvalidateCore();
			forceUpdateAppointments = false;
		}
		internal void SetEmptyState() {
			state = ContainerState.Empty;
		}
		internal void SetDirtyState() {
			state = ContainerState.Dirty;
		}
		internal void SetLayoutContextProcessedState() {
			state = ContainerState.LayoutContextProcessed;
		}
		protected abstract void CreateCells();
		protected abstract void CreateAppointments();
		internal abstract IEnumerable<AppointmentViewModel> CreateDragResizeAppointments(AppointmentsCache cache);
		protected void SelectCells(Predicate<TCell> selectedPredicate) {
			ForeachCells(x => x.IsSelected = selectedPredicate(x));
			// Marks the container as holding a selection even when the predicate selected no cell.
			hasSelection = true;
		}
		protected void ClearSelectedCells() {
			ForeachCells(x => x.IsSelected = false);
			hasSelection = false;
		}
		protected int ConvertAppointmentsViewport(double appointmentsViewport) {
			if(!double.IsPositiveInfinity(appointmentsViewport))
				return (int)appointmentsViewport;
			return Int32.MaxValue;
		}
		protected void ChangeLayoutContextStateToActual() {
			// Only LayoutContextProcessed advances to Actual; every other state is left as it is.
			if(state == ContainerState.LayoutContextProcessed)
				state = ContainerState.Actual;
		}
		protected virtual void OnCellSelectionChanged(TimeInterval oldValue) {
			// Cells are cleared when the selection is removed, or when it no longer touches this
			// container's interval while cells here are selected. Otherwise each cell is selected
			// only if its whole interval lies inside the selection: a 10:00 to 11:00 selection
			// selects the 10:00 and 10:30 half-hour cells but not one running 10:30 to 11:30.
			if(CellSelection == null || (!CellSelection.IntersectsWith(DateTimeRangeHelper.ToTimeInterval(Interval)) && HasSelection))
				ClearSelectedCells();
			else
				SelectCells(x => CellSelection.Contains(DateTimeRangeHelper.ToTimeInterval(x.Interval)));
		}
		protected virtual void OnAppointmentsViewportChanged() {
		}
		void InvalidateCore() {
			SchedulerControl scheduler = view.Scheduler;
			// Any open in-place editor is closed before the appointment view models it may be
			// editing are replaced.
			if(scheduler != null)
				scheduler.InplaceEditorController.Close();
			CreateAppointments();
		}
		void ForeachCells(Action<TCell> action) {
			if(Cells != null)
				foreach(TCell cell in Cells)
					action(cell);
		}
		#endregion
		#region ICellContainerViewModel implementation
		ContainerState ICellContainerViewModel.State { get { return State; } }
		void ICellContainerViewModel.SetEmptyState() {
			SetEmptyState();
		}
		void ICellContainerViewModel.SetDirtyState() {
			SetDirtyState();
		}
		void ICellContainerViewModel.SetLayoutContextProcessedState() {
			SetLayoutContextProcessedState();
		}
		void ICellContainerViewModel.UpdateAppointmentDragDropEffects(DragDropEffects effects) {
			if(Appointments == null) return;
			// Only selected appointments receive the new drag-drop effects; the rest keep theirs.
			foreach(AppointmentViewModel aVm in Appointments)
				if(aVm.IsSelected)
					aVm.DragDropEffects = effects;
		}
		void ICellContainerViewModel.ClearDragResizeAppointments() {
			DragAppointments = null;
		}
		void ICellContainerViewModel.CalculateDragResizeAppointments(AppointmentsCache cache) {
			// Drag previews are computed only once cells exist; otherwise the previous
			// DragAppointments value is kept.
			if(Cells != null)
				DragAppointments = CreateDragResizeAppointments(cache);
		}
		void ICellContainerViewModel.InvalidateCells() {
			InvalidateCells();
		}
		void ICellContainerViewModel.InvalidateAppointments() {
			InvalidateAppointments();
		}
		CellViewModel ICellContainerViewModel.GetSingleSelectedCell() {
			if(cells == null) return null;
			IEnumerable<CellViewModel> selectedCells = cells.Where(c => c.IsSelected);
			// Returns a cell only when exactly one is selected, and null for none or several.
			if(!selectedCells.IsSingle()) return null;
			return selectedCells.First();
		}
		bool ICellContainerViewModel.Contains(AppointmentItem appointment) {
			// An appointment belongs here only if it is assigned this container's resource id and
			// falls in its interval.
			return appointment.HasResource(Resource.Id) && Interval.HasItem(appointment);
		}
		bool ICellContainerViewModel.IsIntersectSelection(TimeInterval selection) {
			// The bounds are excluded, so a selection from 9:00 to 10:00 does not intersect a
			// container from 10:00 to 11:00, and the result is false whenever this container has
			// no selection of its own.
			return CellSelection != null && selection.IntersectsWithExcludingBounds(DateTimeRangeHelper.ToTimeInterval(Interval));
		}
		void ICellContainerViewModel.UpdateSelection(TimeInterval interval, ResourceItem resource) {
			// A selection made for another resource clears this container's selection.
			CellSelection = Resource.Equals(resource) ? interval : null;
		}
		#endregion
		#region ISupportDataVirtualization implementation
		/// <summary>
		/// Changing visibility does not rebuild anything by itself; pending work runs on the next
		/// Invalidate call.
		/// </summary>
		bool ISupportDataVirtualization.IsVisible { get { return isVisible; } set { isVisible = value; } } 
		void ISupportDataVirtualization.Invalidate() { Invalidate(); }
		#endregion
		#region IAppointmentsContainer implementation
		double IAppointmentsContainer.AppointmentsViewport { get { return AppointmentsViewport; } set { AppointmentsViewport = value; } }
		#endregion
	}
}
