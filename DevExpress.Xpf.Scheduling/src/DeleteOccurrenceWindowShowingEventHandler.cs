/*
 * Handler signature receiving the sender and a DeleteOccurrenceWindowShowingEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void DeleteOccurrenceWindowShowingEventHandler(object sender, DeleteOccurrenceWindowShowingEventArgs e);
}
