/*
 * Handler signature receiving the sender and an ItemPropertyChangedEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ItemPropertyChangedEventHandler(object sender, ItemPropertyChangedEventArgs e);
}
