/*
 * Handler signature for starting a drag that brings appointments from outside.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void StartAppointmentDragFromOutsideEventHandler(object sender, StartAppointmentDragFromOutsideEventArgs e);
}
