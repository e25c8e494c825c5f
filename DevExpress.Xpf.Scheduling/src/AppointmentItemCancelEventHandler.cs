/*
 * Handler signature taking sender and AppointmentItemCancelEventArgs; EditorBrowsable hides it
 * from IntelliSense.
 */
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void AppointmentItemCancelEventHandler(object sender, AppointmentItemCancelEventArgs e);
}
