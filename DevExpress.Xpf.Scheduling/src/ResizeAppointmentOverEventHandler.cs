/*
 * Handler signature for events raised while a resize passes over targets.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ResizeAppointmentOverEventHandler(object sender, ResizeAppointmentOverEventArgs e);
}
