/*
 * Declares a cell container's contract as an interval-resource pair: its state, normal and drag
 * appointments, state setters, cell and appointment invalidation, drag-resize calculation and
 * clearing, and selection queries and updates.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public interface ICellContainerViewModel : IIntervalResource {
		ContainerState State { get; }
		IEnumerable<AppointmentViewModel> Appointments { get; }
		IEnumerable<AppointmentViewModel> DragAppointments { get; }
		/// <summary>
		/// Takes the underlying AppointmentItem rather than an AppointmentViewModel.
		/// </summary>
		bool Contains(AppointmentItem appointment);
		void SetEmptyState();
		void SetDirtyState();
		void SetLayoutContextProcessedState();
		void InvalidateCells();
		void InvalidateAppointments();
		void UpdateAppointmentDragDropEffects(System.Windows.DragDropEffects effects);
		void CalculateDragResizeAppointments(AppointmentsCache cache);
		void ClearDragResizeAppointments();
		CellViewModel GetSingleSelectedCell();
		void UpdateSelection(TimeInterval interval, ResourceItem resource);
		bool IsIntersectSelection(TimeInterval selection);
	}
}
