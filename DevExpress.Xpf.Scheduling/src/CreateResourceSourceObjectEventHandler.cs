/*
 * Handler signature receiving the sender and a CreateResourceSourceObjectEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
    public delegate void CreateResourceSourceObjectEventHandler(object sender, CreateResourceSourceObjectEventArgs e);
}
