/*
 * Lets a handler replace the background brush of one appointment, starting from the brush passed
 * in.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CustomAppointmentBackgroundEventArgs : EventArgs {
		public AppointmentItem AppointmentItem { get; private set; }
		/// <summary>
		/// Forwarded from AppointmentItem on each read rather than stored, so a null item makes
		/// this throw.
		/// </summary>
		public object SourceObject { get { return AppointmentItem.SourceObject; } }
		public Brush Background { get; set; }
		public CustomAppointmentBackgroundEventArgs(AppointmentItem item, Brush background) {
			AppointmentItem = item;
			Background = background;
		}
	}
}
