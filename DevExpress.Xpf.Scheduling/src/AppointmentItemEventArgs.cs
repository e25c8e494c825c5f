/*
 * Event arguments that carry one AppointmentItem, read through Appointment, with a subclass that
 * adds a Cancel flag for handlers to set.
 */
using System;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemEventArgs : EventArgs {
		readonly AppointmentItem appointment;
		public AppointmentItemEventArgs(AppointmentItem apt) {
			// A null item goes to Exceptions.ThrowArgumentException before the field is assigned.
			if (apt == null)
				Exceptions.ThrowArgumentException("apt", apt);
			appointment = apt;
		}
		/// <summary>
		/// The parameterless constructor leaves the readonly field at null, so Appointment returns
		/// null for arguments built this way.
		/// </summary>
		protected AppointmentItemEventArgs() {
		}
		public AppointmentItem Appointment { get { return appointment; } }
	}
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class AppointmentItemCancelEventArgs : AppointmentItemEventArgs {
		public AppointmentItemCancelEventArgs(AppointmentItem appointment) : base(appointment) {
		}
		protected AppointmentItemCancelEventArgs() {
		}
		/// <summary>
		/// Starts false; only a handler that sets Cancel changes it.
		/// </summary>
		bool cancel;
		public bool Cancel { get { return cancel; } set { cancel = value; } }
	}
}
