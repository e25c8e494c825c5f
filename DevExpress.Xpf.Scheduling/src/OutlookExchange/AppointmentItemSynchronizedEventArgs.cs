/*
 * Event argument types for Outlook exchange synchronization of appointment items. The
 * "synchronized" args carry only the appointment. The cancelable "synchronizing" args also carry a
 * SynchronizeOperation that is stored and read back unchanged.
 */
namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	#region AppointmentItemSynchronizedEventArgs
	public class AppointmentItemSynchronizedEventArgs : AppointmentItemEventArgs {
		public AppointmentItemSynchronizedEventArgs() : base() { }
		public AppointmentItemSynchronizedEventArgs(AppointmentItem apt) : base(apt) { }
	}
	#endregion
	#region AppointmentItemSynchronizingEventArgs
	public class AppointmentItemSynchronizingEventArgs : AppointmentItemCancelEventArgs {
		SynchronizeOperation operation;
		public AppointmentItemSynchronizingEventArgs() : base() { }
		public AppointmentItemSynchronizingEventArgs(AppointmentItem apt) : base(apt) { }
		public SynchronizeOperation Operation {
			get { return operation; }
			set { operation = value; }
		}
	}
	#endregion
}
