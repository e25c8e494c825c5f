/*
 * Public wrapper that writes scheduler appointments in iCalendar format to a file path or a
 * stream, through an InnerICalendarExporter built from the scheduler and a sequence of appointment
 * items. Events from the inner exporter about scheduler appointments become AppointmentItem-based
 * events raised with this object as sender. Their Cancel, Handled and Id results are copied back
 * into the inner args. Appointments with no matching AppointmentItem raise no public event, and
 * the structure-created event passes the calendar container through.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	using DevExpress.Xpf.Scheduling.Internal;
	using System.Collections.Generic;
	public class ICalendarExporter {
		/// <summary>
		/// Backing delegates for the custom event accessors below. Each stays null until a handler
		/// is added.
		/// </summary>
		InnerICalendarExporter innerExporter;
		AppointmentItemExportingEventHandler onAppointmentExporting;
		AppointmentItemExportedEventHandler onAppointmentExported;
		ExchangeExceptionEventHandler onException;
		ICalendarStructureCreatedEventHandler onCalendarStructureCreated;
		ExchangeAppointmentItemEventHandler getAppointmentItemForeignId;
		/// <summary>
		/// Without an explicit sequence, the scheduler's AppointmentItems are passed as the
		/// appointments to export.
		/// </summary>
		public ICalendarExporter(SchedulerControl scheduler)
			: this(scheduler, scheduler.AppointmentItems) {
		}
		public ICalendarExporter(SchedulerControl scheduler, IEnumerable<AppointmentItem> appointments) {
			innerExporter = new InnerICalendarExporter(scheduler, appointments);
			SubscribeEvents();
		}
		#region Properties
		/// <summary>
		/// These properties hold no state of their own; each one reads or writes the inner
		/// exporter.
		/// </summary>
		public string CustomPropertyIdentifier { get { return innerExporter.CustomPropertyIdentifier; } set { innerExporter.CustomPropertyIdentifier = value; } }
		public bool IsTermination { get { return innerExporter.IsTermination; } }
		public string ProductIdentifier { get { return innerExporter.ProductIdentifier; } set { innerExporter.ProductIdentifier = value; } }
		public int SourceObjectCount { get { return innerExporter.SourceObjectCount; } }
		#endregion
		#region events
		public event AppointmentItemExportingEventHandler AppointmentExporting {
			add { onAppointmentExporting += value; }
			remove { onAppointmentExporting -= value; }
		}
		public event AppointmentItemExportedEventHandler AppointmentExported {
			add { onAppointmentExported += value; }
			remove { onAppointmentExported -= value; }
		}
		public event ExchangeExceptionEventHandler OnException {
			add { onException += value; }
			remove { onException -= value; }
		}
		public event ICalendarStructureCreatedEventHandler OnCalendarStructureCreated {
			add { onCalendarStructureCreated += value; }
			remove { onCalendarStructureCreated -= value; }
		}
		public event ExchangeAppointmentItemEventHandler GetAppointmentItemForeignId {
			add { getAppointmentItemForeignId += value; }
			remove { getAppointmentItemForeignId -= value; }
		}
		#endregion
		public void Export(string path) {
			innerExporter.Export(path);
		}
		public void Export(System.IO.Stream stream) {
			innerExporter.Export(stream);
		}
		public void Terminate() {
			innerExporter.Terminate();
		}
		void SubscribeEvents() {
			innerExporter.AppointmentExported += new XtraScheduler.AppointmentExportedEventHandler(OnAppointmentExported);
			innerExporter.AppointmentExporting += new XtraScheduler.AppointmentExportingEventHandler(OnAppointmentExporting);
			innerExporter.CalendarStructureCreated += new XtraScheduler.iCalendar.iCalendarStructureCreatedEventHandler(OnInnerExporterCalendarStructureCreated);
			innerExporter.OnException += new XtraScheduler.ExchangeExceptionEventHandler(OnInnerExporterException);
			innerExporter.GetAppointmentForeignId += new XtraScheduler.ExchangeAppointmentEventHandler(OnInnerGetAppointmentForeignId);
		}
		/// <summary>
		/// The inner Id is placed in the public args, and the value the handlers leave is copied
		/// back. If no AppointmentItem is found, the Id stays as the inner exporter set it.
		/// </summary>
		void OnInnerGetAppointmentForeignId(object sender, XtraScheduler.ExchangeAppointmentEventArgs e) {
			AppointmentItem appointmentItem = innerExporter.FindAppointmentItem(e.Appointment);
			if (appointmentItem == null) return;
			ExchangeAppointmentItemEventArgs args = new ExchangeAppointmentItemEventArgs(appointmentItem);
			args.Id = e.Id;
			RaiseGetAppointmentItemForeignId(args);
			e.Id = args.Id;
		}
		/// <summary>
		/// Handled is copied back so the inner exporter sees the subscribers' decision about the
		/// exception.
		/// </summary>
		void OnInnerExporterException(object sender, DevExpress.XtraScheduler.ExchangeExceptionEventArgs e) {
			ExchangeExceptionEventArgs exceptionEventArgs = new ExchangeExceptionEventArgs(e.OriginalException);
			RaiseOnException(exceptionEventArgs);
			e.Handled = exceptionEventArgs.Handled;
		}
		/// <summary>
		/// A null e.Calendars passes the cast as null, and the args constructor then throws
		/// ArgumentNullException.
		/// </summary>
		void OnInnerExporterCalendarStructureCreated(object sender, DevExpress.XtraScheduler.iCalendar.iCalendarStructureCreatedEventArgs e) {
			RaiseOnCalendarStructureCreated(new ICalendarStructureCreatedEventArgs((ICalendarContainer)e.Calendars));
		}
		/// <summary>
		/// The handlers' Cancel decision is copied into the inner args. If no AppointmentItem is
		/// found, Cancel keeps its inner value.
		/// </summary>
		void OnAppointmentExporting(object sender, XtraScheduler.AppointmentExportingEventArgs e) {
			AppointmentItem appointmentItem = innerExporter.FindAppointmentItem(e.Appointment);
			if (appointmentItem == null) return;
			AppointmentItemExportingEventArgs exportingEventArgs = new AppointmentItemExportingEventArgs(appointmentItem);
			RaiseOnAppointmentExporting(exportingEventArgs);
			e.Cancel = exportingEventArgs.Cancel;
		}
		/// <summary>
		/// Exported notifications are dropped for appointments without an AppointmentItem.
		/// </summary>
		void OnAppointmentExported(object sender, XtraScheduler.AppointmentExportedEventArgs e) {
			AppointmentItem aptItem = innerExporter.FindAppointmentItem(e.Appointment);
			if (aptItem == null) return;
			RaiseOnAppointmentExported(new AppointmentItemExportedEventArgs(aptItem));
		}
		/// <summary>
		/// Each Raise method does nothing when no handler is attached.
		/// </summary>
		void RaiseOnException(ExchangeExceptionEventArgs e) {
			if (onException != null)
				onException(this, e);
		}
		void RaiseOnCalendarStructureCreated(ICalendarStructureCreatedEventArgs e) {
			if (onCalendarStructureCreated != null)
				onCalendarStructureCreated(this, e);
		}
		void RaiseOnAppointmentExporting(AppointmentItemExportingEventArgs e) {
			if (onAppointmentExporting != null)
				onAppointmentExporting(this, e);
		}
		void RaiseOnAppointmentExported(AppointmentItemExportedEventArgs e) {
			if (onAppointmentExported != null)
				onAppointmentExported(this, e);
		}
		void RaiseGetAppointmentItemForeignId(ExchangeAppointmentItemEventArgs e) {
			if (getAppointmentItemForeignId != null)
				getAppointmentItemForeignId(this, e);
		}
	}
}
