/*
 * Routed event data raised while appointments are dragged over the scheduler. It carries the
 * originals, the dragged copies, the conflicts, the drag data object, the allowed effects and the
 * key states.
 */
using System.Collections.Generic;
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
	public class DragAppointmentOverEventArgs : RoutedEventArgs {
		internal DragAppointmentOverEventArgs(IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments,
			IReadOnlyList<IList<AppointmentItem>> conflictedAppointments, IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates keyStates, bool isFromOutside)
			: base(SchedulerControl.DragAppointmentOverEvent) {
			SourceAppointments = sourceAppointments;
			DragAppointments = dragAppointments;
			ConflictedAppointments = conflictedAppointments;
			Data = data;
			AllowedEffects = allowedEffects;
			KeyStates = keyStates;
			IsFromOutside = isFromOutside;
		}
		public IDataObject Data { get; private set; }
		public DragDropEffects AllowedEffects { get; private set; }
		public DragDropKeyStates KeyStates { get; private set; }
		public IReadOnlyList<AppointmentItem> SourceAppointments { get; private set; }
		public IReadOnlyList<AppointmentItem> DragAppointments { get; private set; }
		public IReadOnlyList<IList<AppointmentItem>> ConflictedAppointments { get; private set; }
		public bool IsFromOutside { get; private set; }
		/// <summary>
		/// The only settable member. Handlers report the drop effect here, and it starts as
		/// DragDropEffects.None, the enum's default value.
		/// </summary>
		public DragDropEffects Effects { get; set; }
	}
}
