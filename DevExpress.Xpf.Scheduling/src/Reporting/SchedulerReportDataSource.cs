/*
 * Declares sender-plus-arguments handler types for four validation events: work time, date-time
 * ranges, appointment items and resource items.
 */
namespace DevExpress.Xpf.Scheduling.Reporting {
	public delegate void WorkTimeValidationEventHandler(object sender, WorkTimeValidationEventArgs e);
	public delegate void DateTimeRangesValidationEventHandler(object sender, DateTimeRangesValidationEventArgs e);
	public delegate void AppointmentItemsValidationEventHandler(object sender, AppointmentItemsValidationEventArgs e);
	public delegate void ResourceItemsValidationEventHandler(object sender, ResourceItemsValidationEventArgs e);
}
