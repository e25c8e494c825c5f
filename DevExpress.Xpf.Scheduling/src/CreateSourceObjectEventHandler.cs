/*
 * Handler signature receiving the sender and a CreateSourceObjectEventArgs payload.
 */
namespace DevExpress.Xpf.Scheduling {
    public delegate void CreateSourceObjectEventHandler(object sender, CreateSourceObjectEventArgs e);
}
