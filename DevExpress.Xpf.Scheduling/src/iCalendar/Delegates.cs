/*
 * Declares sender-plus-arguments handler types for iCalendar export and import of appointment
 * items, before and after each item, for a created iCalendar structure, and for customizing a
 * converted time zone.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	public delegate void AppointmentItemExportedEventHandler(object sender, AppointmentItemExportedEventArgs e);
	public delegate void AppointmentItemExportingEventHandler(object sender, AppointmentItemExportingEventArgs e);
	public delegate void AppointmentItemImportedEventHandler(object sender, AppointmentItemImportedEventArgs e);
	public delegate void AppointmentItemImportingEventHandler(object sender, AppointmentItemImportingEventArgs e);
	public delegate void ICalendarStructureCreatedEventHandler(object sender, ICalendarStructureCreatedEventArgs e);
	public delegate void CustomizeConvertedTimeZoneHandler(object sender, TimeZoneCustomizationEventArgs e);
}
