/*
 * Handler signature for the event raised while an appointment item is synchronizing.
 */
using DevExpress.Xpf.Scheduling.OutlookExchange;
namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	public delegate void AppointmentItemSynchronizingEventHandler(object sender, AppointmentItemSynchronizingEventArgs e);
}
