/*
 * Handler signature receiving the sender and a RemindersWindowShowingEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void RemindersWindowShowingEventHandler(object sender, RemindersWindowShowingEventArgs e);
}
