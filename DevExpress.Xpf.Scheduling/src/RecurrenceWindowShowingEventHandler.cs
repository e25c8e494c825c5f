/*
 * Handler signature receiving the sender and a RecurrenceWindowShowingEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void RecurrenceWindowShowingEventHandler(object sender, RecurrenceWindowShowingEventArgs e);
}
