/*
 * Exposes an iCalendar import for the WPF scheduler by wrapping an InnerICalendarImporter. Import,
 * termination, encoding and the custom property identifier pass straight through. The constructor
 * subscribes to every inner event. Each handler maps the inner appointment to its AppointmentItem
 * and raises this class's matching event with new arguments. It then copies the subscriber's
 * answer (cancel, handled, id or time zone) back into the inner arguments for the inner importer
 * to act on.
 */
using System;
using System.Text;
using System.IO;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.iCalendar.Components;
namespace DevExpress.Xpf.Scheduling.iCalendar {
	#region ICalendarImporter
	public class ICalendarImporter {
		#region Fields
		/// <summary>
		/// Created in the constructor and not reassigned, so the events subscribed there stay
		/// attached for the importer's lifetime.
		/// </summary>
		InnerICalendarImporter innerImporter;
		AppointmentItemImportingEventHandler onAppointmentImporting;
		AppointmentItemImportedEventHandler onAppointmentImported;
		ExchangeExceptionEventHandler onException;
		ICalendarStructureCreatedEventHandler onCalendarStructureCreated;
		CustomizeConvertedTimeZoneHandler onCustomizeConvertedTimeZone;
		ExchangeAppointmentItemEventHandler getAppointmentItemForeignId;
		#endregion
		public ICalendarImporter(SchedulerControl scheduler) {
			innerImporter = new InnerICalendarImporter(scheduler);
			SubscribeEvents();
		}
		#region Properties
		public string CustomPropertyIdentifier { 
			get { return innerImporter.CustomPropertyIdentifier; }
			set { innerImporter.CustomPropertyIdentifier = value; }
		}
		public Encoding Encoding {
			get { return innerImporter.Encoding; }
			set { innerImporter.Encoding = value; }
		}
		public bool IsTermination { get { return innerImporter.IsTermination; } }
		public int SourceObjectCount { get { return innerImporter.SourceObjectCount; } }
	#endregion
		#region Events
		/// <summary>
		/// Each event stores subscribers in its private delegate field, which the matching raise
		/// method calls only when it is not null.
		/// </summary>
		public event AppointmentItemImportingEventHandler AppointmentItemImporting {
			add { this.onAppointmentImporting += value; }
			remove { this.onAppointmentImporting -= value; }
		}
		public event AppointmentItemImportedEventHandler AppointmentItemImported {
			add { this.onAppointmentImported += value; }
			remove { this.onAppointmentImported -= value; }
		}
		public event ExchangeExceptionEventHandler OnException {
			add { this.onException += value; }
			remove { this.onException -= value; }
		}
		public event ICalendarStructureCreatedEventHandler OnCalendarStructureCreated {
			add { this.onCalendarStructureCreated += value; }
			remove { this.onCalendarStructureCreated -= value; }
		}
		public event CustomizeConvertedTimeZoneHandler OnCustomizeConvertedTimeZone {
			add { this.onCustomizeConvertedTimeZone += value; }
			remove { this.onCustomizeConvertedTimeZone -= value; }
		}
		public event ExchangeAppointmentItemEventHandler GetAppointmentItemForeignId {
			add { this.getAppointmentItemForeignId += value; }
			remove { this.getAppointmentItemForeignId -= value; }
		}
		#endregion
		#region Methods
		public void Import(string path) {
			innerImporter.Import(path);
		}
		public void Import(Stream stream) {
			innerImporter.Import(stream);
		}
		public void Terminate() {
			innerImporter.Terminate();
		}
		/// <summary>
		/// Runs the import on a calendar container that is already built instead of parsing a path
		/// or stream.
		/// </summary>
		public void ProcessCalendars(ICalendarContainer calendars) {
			innerImporter.ProcessCalendars(calendars);
		}
		void SubscribeEvents() {
			innerImporter.AppointmentImported += new AppointmentImportedEventHandler(OnAppointmentImported);
			innerImporter.AppointmentImporting += new AppointmentImportingEventHandler(OnAppointmentImporting);
			innerImporter.CalendarStructureCreated += new iCalendarStructureCreatedEventHandler(OnInnerImporterCalendarStructureCreated);
			innerImporter.CustomizeConvertedTimeZone += new DevExpress.XtraScheduler.iCalendar.CustomizeConvertedTimeZoneHandler(OnInnerCustomizeConvertedTimeZone);
			innerImporter.OnException += new DevExpress.XtraScheduler.ExchangeExceptionEventHandler(OnInnerImporterException);
			innerImporter.GetAppointmentForeignId += new ExchangeAppointmentEventHandler(OnInnerGetAppointmentForeignId);
		}
		void OnInnerGetAppointmentForeignId(object sender, ExchangeAppointmentEventArgs e) {
			// Appointments with no matching item keep their inner id and raise no event.
			AppointmentItem item = innerImporter.FindAppointmentItem(e.Appointment);
			if (item == null)
				return;
			ExchangeAppointmentItemEventArgs args = new ExchangeAppointmentItemEventArgs(item);
			// Seeding the arguments with the inner id means a subscriber that leaves Id alone
			// keeps it unchanged.
			args.Id = e.Id;
			RaiseGetAppointmentItemForeignId(args);
			e.Id = args.Id;
		}
		void OnInnerCustomizeConvertedTimeZone(object sender, DevExpress.XtraScheduler.iCalendar.TimeZoneCustomizationEventArgs e) {
			TimeZoneCustomizationEventArgs args = new TimeZoneCustomizationEventArgs(e.TimeZone);
			RaiseOnCustomizeConvertedTimeZone(args);
			// Whatever time zone the subscribers leave in the arguments replaces the inner one.
			e.TimeZone = args.TimeZone;
		}
		void OnInnerImporterException(object sender, DevExpress.XtraScheduler.ExchangeExceptionEventArgs e) {
			ExchangeExceptionEventArgs args = new ExchangeExceptionEventArgs(e.OriginalException);
			RaiseOnException(args);
			// Handled is copied back so a subscriber's choice reaches the inner importer.
			e.Handled = args.Handled;
		}
		void OnInnerImporterCalendarStructureCreated(object sender, iCalendarStructureCreatedEventArgs e) {
			// A calendars object that is not an ICalendarContainer surfaces here as an
			// InvalidCastException at run time.
			RaiseOnCalendarStructureCreated(new ICalendarStructureCreatedEventArgs((ICalendarContainer)e.Calendars));
		}
		void OnAppointmentImporting(object sender, AppointmentImportingEventArgs e) {
			// GetOrCreate makes sure an item exists before the importing event is raised; the
			// imported and foreign-id handlers only look one up. The cast assumes the inner
			// arguments carry the VEvent.
			AppointmentItemImportingEventArgs args = new AppointmentItemImportingEventArgs(innerImporter.GetOrCreateAppointmentItem(e.Appointment, ((iCalendarAppointmentImportingEventArgs)e).VEvent));
			RaiseOnAppointmentImporting(args);
			// Cancel is copied back for the inner importer to act on.
			e.Cancel = args.Cancel;
		}
		void OnAppointmentImported(object sender, AppointmentImportedEventArgs e) {
			AppointmentItem item = innerImporter.FindAppointmentItem(e.Appointment);
			// Items that cannot be found raise no imported event.
			if (item != null)
				RaiseOnAppointmentImported(new AppointmentItemImportedEventArgs(item));
		}
		#endregion
		#region Event raisers
		void RaiseOnException(ExchangeExceptionEventArgs e) {
			// With no subscribers nothing is raised, and the arguments keep the values they were
			// created with, which the caller still copies back.
			if (this.onException != null)
				this.onException(this, e);
		}
		void RaiseOnCalendarStructureCreated(ICalendarStructureCreatedEventArgs e) {
			if (this.onCalendarStructureCreated != null)
				this.onCalendarStructureCreated(this, e);
		}
		void RaiseOnAppointmentImporting(AppointmentItemImportingEventArgs e) {
			if (this.onAppointmentImporting != null)
				this.onAppointmentImporting(this, e);
		}
		void RaiseOnAppointmentImported(AppointmentItemImportedEventArgs e) {
			if (this.onAppointmentImported != null)
				this.onAppointmentImported(this, e);
		}
		void RaiseOnCustomizeConvertedTimeZone(TimeZoneCustomizationEventArgs e) {
			if (this.onCustomizeConvertedTimeZone != null)
				this.onCustomizeConvertedTimeZone(this, e);
		}
		void RaiseGetAppointmentItemForeignId(ExchangeAppointmentItemEventArgs e) {
			if (this.getAppointmentItemForeignId != null)
				this.getAppointmentItemForeignId(this, e);
		}
		#endregion
	}
	#endregion
}
