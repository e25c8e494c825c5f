/*
 * Cancelable routed event data raised when a drag of appointments starts. It gives the source
 * appointments and their dragged copies.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
namespace DevExpress.Xpf.Scheduling {
	public class StartAppointmentDragEventArgs : CancelRoutedEventArgs {
		internal StartAppointmentDragEventArgs(IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments)
			: base(SchedulerControl.StartAppointmentDragEvent) {
			SourceAppointments = sourceAppointments;
			DragAppointments = dragAppointments;
		}
		public IReadOnlyList<AppointmentItem> SourceAppointments { get; private set; }
		public IReadOnlyList<AppointmentItem> DragAppointments { get; private set; }
		/// <summary>
		/// Data starts null and AllowedEffects starts as None. The constructor leaves both for
		/// handlers to fill in.
		/// </summary>
		public IDataObject Data { get; set; }
		public DragDropEffects AllowedEffects { get; set; }
	}
}
