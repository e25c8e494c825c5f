/*
 * Imports Outlook calendar data into a SchedulerControl by passing every setting and call through
 * to an InnerOutlookImporter created in the constructor. Import and Terminate forward to the inner
 * object's Synchronize and Terminate. The constructor subscribes to the inner importer's four
 * events once. Each handler looks up the AppointmentItem for the core appointment with
 * FindAppointmentItem and raises the public event through its private delegate. It then copies
 * Handled, Cancel or Id back, so the inner importer acts on what subscribers decided.
 */
namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	using System;
	using DevExpress.XtraScheduler.Exchange;
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.XtraScheduler.Outlook;
	using System.ComponentModel;

	/// <summary>
	/// Mirrors OutlookExporter for the import direction and re-raises inner events with
	/// AppointmentItem arguments.
	/// </summary>
	[CLSCompliant(false)]
	public class OutlookImporter {
		/// <summary>
		/// Assigned only in the constructor, so values set through the properties stay in place
		/// across repeated Import calls.
		/// </summary>
		InnerOutlookImporter innerImporter;
		/// <summary>
		/// Backing delegates for the public events. The explicit add and remove accessors combine
		/// handlers here, and each Raise method invokes its delegate only when it is non-null, so
		/// raising with no subscribers does nothing.
		/// </summary>
		AppointmentItemSynchronizedEventHandler onAppointmentSynchronized;
		AppointmentItemSynchronizingEventHandler onAppointmentSynchronizing;
		ExchangeAppointmentItemEventHandler getAppointmentItemForeignId;
		ExchangeExceptionEventHandler onException;
		public OutlookImporter(SchedulerControl scheduler) {
			innerImporter = new InnerOutlookImporter(scheduler);
			// Subscribing here, before Import can run, means inner events raised during
			// synchronization reach any handler attached to this object, whenever it was added.
			SubscribeEvents();
		}
		#region Properties
		[Description("")]
		public string CalendarFolderName {
			get { return innerImporter.CalendarFolderName; }
			set { innerImporter.CalendarFolderName = value; }
		}
		[Description("")]
		public string ForeignIdFieldName {
			get { return innerImporter.ForeignIdFieldName; }
			set { innerImporter.ForeignIdFieldName = value; }
		}
		[Description("")]
		public bool IsTermination { get { return innerImporter.IsTermination; } }
		[Description("")]
		public int SourceObjectCount { get { return innerImporter.SourceObjectCount; } }
		/// <summary>
		/// Passed through to the inner importer, which decides what this keeps on import.
		/// </summary>
		[Description("")]
		[DefaultValue(true)]
		public bool KeepSchedulerData {
			get { return innerImporter.KeepSchedulerData; }
			set { innerImporter.KeepSchedulerData = value; }
		}
		#endregion
		#region events
		public event AppointmentItemSynchronizedEventHandler AppointmentItemSynchronized {
			add { onAppointmentSynchronized += value; }
			remove { onAppointmentSynchronized -= value; }
		}
		public event AppointmentItemSynchronizingEventHandler AppointmentItemSynchronizing {
			add { onAppointmentSynchronizing += value; }
			remove { onAppointmentSynchronizing -= value; }
		}
		public event ExchangeAppointmentItemEventHandler GetAppointmentItemForeignId {
			add { getAppointmentItemForeignId += value; }
			remove { getAppointmentItemForeignId -= value; }
		}
		public event ExchangeExceptionEventHandler OnException {
			add { onException += value; }
			remove { onException -= value; }
		}
		#endregion
		public void SetCalendarProvider(IOutlookCalendarProvider provider) {
			innerImporter.SetCalendarProvider(provider);
		}
		/// <summary>
		/// Events raised while the inner Synchronize runs reach this object's subscribers through
		/// the forwarding handlers below.
		/// </summary>
		public void Import() {
			innerImporter.Synchronize();
		}
		public void Terminate() {
			innerImporter.Terminate();
		}
		void SubscribeEvents() {
			innerImporter.AppointmentSynchronized += new XtraScheduler.AppointmentSynchronizedEventHandler(OnAppointmentSynchronized);
			innerImporter.AppointmentSynchronizing += new XtraScheduler.AppointmentSynchronizingEventHandler(OnAppointmentSynchronizing);
			innerImporter.GetAppointmentForeignId += new XtraScheduler.ExchangeAppointmentEventHandler(OnGetAppointmentForeignId);
			innerImporter.OnException += new XtraScheduler.ExchangeExceptionEventHandler(OnInnerImporterException);
		}
		/// <summary>
		/// A new args object wraps the same original exception, because subscribers receive the
		/// scheduling-layer args type, not the core one.
		/// </summary>
		void OnInnerImporterException(object sender, DevExpress.XtraScheduler.ExchangeExceptionEventArgs e) {
			ExchangeExceptionEventArgs exceptionEventArgs = new ExchangeExceptionEventArgs(e.OriginalException);
			RaiseOnException(exceptionEventArgs);
			// Copying Handled back tells the inner importer whether a subscriber dealt with the
			// error. With no subscribers, it gets the value the new args started with.
			e.Handled = exceptionEventArgs.Handled;
		}
		/// <summary>
		/// Id round-trips through the args, so a handler can override the foreign id; if no item
		/// matches, the inner id stays unchanged.
		/// </summary>
		void OnGetAppointmentForeignId(object sender, XtraScheduler.ExchangeAppointmentEventArgs e) {
			AppointmentItem appointmentItem = innerImporter.FindAppointmentItem(e.Appointment);
			if (appointmentItem == null) return;
			ExchangeAppointmentItemEventArgs args = new ExchangeAppointmentItemEventArgs(appointmentItem);
			args.Id = e.Id;
			RaiseGetAppointmentItemForeignId(args);
			e.Id = args.Id;
		}
		/// <summary>
		/// Unlike the exporter, a null or unmatched appointment raises nothing and leaves Cancel
		/// untouched.
		/// </summary>
		void OnAppointmentSynchronizing(object sender, DevExpress.XtraScheduler.AppointmentSynchronizingEventArgs e) {
			AppointmentItem appointmentItem = innerImporter.FindAppointmentItem(e.Appointment);
			if (appointmentItem == null) return;
			AppointmentItemSynchronizingEventArgs eventArgs = new AppointmentItemSynchronizingEventArgs(appointmentItem);
			// The cast converts by underlying numeric value, so each core operation maps to the
			// member with the same number.
			eventArgs.Operation = (SynchronizeOperation)e.Operation;
			RaiseOnAppointmentItemSynchronizing(eventArgs);
			// The subscriber's cancel decision reaches the inner importer for this appointment.
			e.Cancel = eventArgs.Cancel;
		}
		/// <summary>
		/// Raised only when the appointment maps to an AppointmentItem.
		/// </summary>
		void OnAppointmentSynchronized(object sender, DevExpress.XtraScheduler.AppointmentSynchronizedEventArgs e) {
			AppointmentItem appointmentItem = innerImporter.FindAppointmentItem(e.Appointment);
			if (appointmentItem != null) {
				RaiseOnAppointmentItemSynchronized(new AppointmentItemSynchronizedEventArgs(appointmentItem));
			}
		}
		/// <summary>
		/// Each Raise method passes this wrapper as sender, not the inner importer, so handlers
		/// never see the inner object.
		/// </summary>
		void RaiseOnException(ExchangeExceptionEventArgs e) {
			if (onException != null) onException(this, e);
		}
		void RaiseGetAppointmentItemForeignId(ExchangeAppointmentItemEventArgs args) {
			if (getAppointmentItemForeignId != null)
				getAppointmentItemForeignId(this, args);
		}
		void RaiseOnAppointmentItemSynchronizing(AppointmentItemSynchronizingEventArgs args) {
			if (onAppointmentSynchronizing != null)
				onAppointmentSynchronizing(this, args);
		}
		void RaiseOnAppointmentItemSynchronized(AppointmentItemSynchronizedEventArgs args) {
			if (onAppointmentSynchronized != null)
				onAppointmentSynchronized(this, args);
		}
	}
}
