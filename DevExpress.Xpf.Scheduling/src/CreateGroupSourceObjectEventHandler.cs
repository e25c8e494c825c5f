/*
 * Handler signature receiving the sender and a CreateGroupSourceObjectEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void CreateGroupSourceObjectEventHandler(object sender, CreateGroupSourceObjectEventArgs e);
}
