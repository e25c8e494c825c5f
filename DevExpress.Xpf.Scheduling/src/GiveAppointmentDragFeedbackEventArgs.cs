/*
 * Routed event data asking handlers for drag feedback, given the source and dragged appointments,
 * their conflicts, and the current drop effects.
 */
using System.Collections.Generic;
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
	public class GiveAppointmentDragFeedbackEventArgs : RoutedEventArgs {
		internal GiveAppointmentDragFeedbackEventArgs(IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments, IReadOnlyList<IReadOnlyList<AppointmentItem>> conflictedAppointments, DragDropEffects effects)
			: base(SchedulerControl.GiveAppointmentDragFeedbackEvent) {
			SourceAppointments = sourceAppointments;
			DragAppointments = dragAppointments;
			ConflictedAppointments = conflictedAppointments;
			Effects = effects;
		}
		public IReadOnlyList<AppointmentItem> SourceAppointments { get; private set; }
		public IReadOnlyList<AppointmentItem> DragAppointments { get; private set; }
		/// <summary>
		/// Unlike DragAppointmentOverEventArgs, the inner conflict lists here are read-only.
		/// </summary>
		public IReadOnlyList<IReadOnlyList<AppointmentItem>> ConflictedAppointments { get; private set; }
		/// <summary>
		/// Effects is fixed at construction. The only choice handlers have is UseDefaultCursors,
		/// which starts false.
		/// </summary>
		public DragDropEffects Effects { get; private set; }
		public bool UseDefaultCursors { get; set; }
	}
}
