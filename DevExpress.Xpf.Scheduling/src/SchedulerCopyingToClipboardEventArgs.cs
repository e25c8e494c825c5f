/*
 * Cancelable routed event data for copying appointments to the clipboard and pasting them from it.
 * It exposes the appointments involved.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Core;
namespace DevExpress.Xpf.Scheduling {
	public class SchedulerCopyingToClipboardEventArgs : CancelRoutedEventArgs {
		readonly IList<AppointmentItem> appointments;
		public IList<AppointmentItem> Appointments {
			get { return appointments; }
		}
		internal SchedulerCopyingToClipboardEventArgs(IList<AppointmentItem> appointments) 
			: base(SchedulerControl.CopyingToClipboardEvent) {
			// The list is kept as passed, not copied, so handlers see and can change the caller's
			// list.
			this.appointments = appointments;
		}
	}
	public class SchedulerPastingFromClipboardEventArgs : CancelRoutedEventArgs {
		/// <summary>
		/// A get-only auto property, so it can be assigned only in the constructor.
		/// </summary>
		public IList<AppointmentItem> Appointments { get; }
		internal SchedulerPastingFromClipboardEventArgs(IList<AppointmentItem> pasteAppointments) 
			: base(SchedulerControl.PastingFromClipboardEvent) {
			this.Appointments = pasteAppointments;
		}
	}
}
