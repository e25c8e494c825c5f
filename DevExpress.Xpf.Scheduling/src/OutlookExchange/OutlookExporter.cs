/*
 * Public wrapper that exports a SchedulerControl's appointments to an Outlook calendar by handing
 * every property and operation to an InnerOutlookExporter created in the constructor. The inner
 * exporter raises events about scheduler Appointment objects. The handlers here map each one to
 * its AppointmentItem, raise the matching public event with this object as sender, and copy
 * results such as Cancel, Handled and Id back into the inner event args. Where an appointment has
 * no AppointmentItem, the public event is not raised.
 */
namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	using System;
	using DevExpress.XtraScheduler.Exchange;
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.XtraScheduler.Outlook;
	using System.ComponentModel;

	[CLSCompliant(false)]
	public class OutlookExporter {
		InnerOutlookExporter innerExporter;
		/// <summary>
		/// Backing delegates for the custom add/remove accessors of the public events. Each stays
		/// null until a handler is attached.
		/// </summary>
		AppointmentItemSynchronizedEventHandler onAppointmentSynchronized;
		AppointmentItemSynchronizingEventHandler onAppointmentSynchronizing;
		ExchangeAppointmentItemEventHandler getAppointmentItemForeignId;
		ExchangeExceptionEventHandler onException;
		/// <summary>
		/// The inner exporter's events are subscribed once here, so they reach the handlers below
		/// for the life of this object.
		/// </summary>
		public OutlookExporter(SchedulerControl scheduler) {
			innerExporter = new InnerOutlookExporter(scheduler);
			SubscribeEvents();
		}
		#region Properties
		[Description("")]
		public string CalendarFolderName {
			get { return innerExporter.CalendarFolderName; }
			set { innerExporter.CalendarFolderName = value; }
		}
		[Description("")]
		public string ForeignIdFieldName {
			get { return innerExporter.ForeignIdFieldName; }
			set { innerExporter.ForeignIdFieldName = value; }
		}
		[Description("")]
		public bool IsTermination { get { return innerExporter.IsTermination; } }
		[Description("")]
		public int SourceObjectCount { get { return innerExporter.SourceObjectCount; } }
		[Description("")]
		[DefaultValue(true)]
		public bool KeepOutlookData {
			get { return innerExporter.KeepOutlookData; }
			set { innerExporter.KeepOutlookData = value; }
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
			innerExporter.SetCalendarProvider(provider);
		}
		/// <summary>
		/// Export is carried out entirely by the inner exporter's Synchronize call.
		/// </summary>
		public void Export() {
			innerExporter.Synchronize();
		}
		public void Terminate() {
			innerExporter.Terminate();
		}
		void SubscribeEvents() {
			innerExporter.AppointmentSynchronized += new XtraScheduler.AppointmentSynchronizedEventHandler(OnAppointmentSynchronized);
			innerExporter.AppointmentSynchronizing += new XtraScheduler.AppointmentSynchronizingEventHandler(OnAppointmentSynchronizing);
			innerExporter.GetAppointmentForeignId += new XtraScheduler.ExchangeAppointmentEventHandler(OnGetAppointmentForeignId);
			innerExporter.OnException += new XtraScheduler.ExchangeExceptionEventHandler(OnInnerExporterException);
		}
		/// <summary>
		/// The handlers' Handled value is copied back so the inner exporter learns whether the
		/// exception was dealt with.
		/// </summary>
		void OnInnerExporterException(object sender, DevExpress.XtraScheduler.ExchangeExceptionEventArgs e) {
			ExchangeExceptionEventArgs exceptionEventArgs = new ExchangeExceptionEventArgs(e.OriginalException);
			RaiseOnException(exceptionEventArgs);
			e.Handled = exceptionEventArgs.Handled;
		}
		/// <summary>
		/// The inner Id is placed in the public args, and whatever the handlers leave there is
		/// copied back. With no AppointmentItem, the Id is left untouched.
		/// </summary>
		void OnGetAppointmentForeignId(object sender, XtraScheduler.ExchangeAppointmentEventArgs e) {
			AppointmentItem appointmentItem = innerExporter.FindAppointmentItem(e.Appointment);
			if (appointmentItem == null) return;
			ExchangeAppointmentItemEventArgs args = new ExchangeAppointmentItemEventArgs(appointmentItem);
			args.Id = e.Id;
			RaiseGetAppointmentItemForeignId(args);
			e.Id = args.Id;
		}
		/// <summary>
		/// A null appointment still raises the event, with args that carry no item. A non-null
		/// appointment without an AppointmentItem returns early, leaving e.Cancel as it was.
		/// </summary>
		void OnAppointmentSynchronizing(object sender, DevExpress.XtraScheduler.AppointmentSynchronizingEventArgs e) {
			AppointmentItemSynchronizingEventArgs eventArgs = null;
			if (e.Appointment == null)
				eventArgs = new AppointmentItemSynchronizingEventArgs();
			else {
				AppointmentItem appointmentItem = innerExporter.FindAppointmentItem(e.Appointment);
				if (appointmentItem == null) return;
				eventArgs = new AppointmentItemSynchronizingEventArgs(appointmentItem);
			}
			// The inner operation value is cast to SynchronizeOperation by its numeric value.
			eventArgs.Operation = (SynchronizeOperation)e.Operation;
			RaiseOnAppointmentItemSynchronizing(eventArgs);
			e.Cancel = eventArgs.Cancel;
		}
		void OnAppointmentSynchronized(object sender, DevExpress.XtraScheduler.AppointmentSynchronizedEventArgs e) {
			AppointmentItem appointmentItem = innerExporter.FindAppointmentItem(e.Appointment);
			if (appointmentItem != null) {
				RaiseOnAppointmentItemSynchronized(new AppointmentItemSynchronizedEventArgs(appointmentItem));
			}
		}
		/// <summary>
		/// Each Raise method does nothing when no handler is attached.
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
