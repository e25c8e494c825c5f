/*
 * Handler signature for the event raised after an appointment item is synchronized.
 */
using DevExpress.Xpf.Scheduling.OutlookExchange;
namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	public delegate void AppointmentItemSynchronizedEventHandler(object sender, AppointmentItemSynchronizedEventArgs e);
}
