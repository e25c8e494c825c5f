/*
 * Routed event data polled during an appointment drag. It gives the source and dragged
 * appointments, the key states, and whether Escape was pressed.
 */
using System.Collections.Generic;
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
	public class QueryContinueAppointmentDragEventArgs : RoutedEventArgs {
		internal QueryContinueAppointmentDragEventArgs(IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments, 
			DragDropKeyStates keyStates, bool escapePressed)
			: base(SchedulerControl.QueryContinueAppointmentDragEvent) {
			SourceAppointments = sourceAppointments;
			DragAppointments = dragAppointments;
			KeyStates = keyStates;
			EscapePressed = escapePressed;
		}
		public IReadOnlyList<AppointmentItem> SourceAppointments { get; private set; }
		public IReadOnlyList<AppointmentItem> DragAppointments { get; private set; }
		public DragDropKeyStates KeyStates { get; private set; }
		public bool EscapePressed { get; private set; }
		/// <summary>
		/// Handlers decide what happens to the drag here, using the WPF DragAction values. Until a
		/// handler sets it, it holds Continue, the enum's default value.
		/// </summary>
		public DragAction Action { get; set; }
	}
}
