/*
 * Lets a handler supply the source object for a new item of the given ItemType by setting
 * Instance.
 */
using System;
using System.ComponentModel;
namespace DevExpress.Xpf.Scheduling {
	public class CreateSourceObjectEventArgs : EventArgs {
		internal CreateSourceObjectEventArgs(ItemType itemType) {
			ItemType = itemType;
		}
		/// <summary>
		/// Marked obsolete with error set to true, so code that uses Item does not compile.
		/// Reaching it anyway throws InvalidOperationException.
		/// </summary>
		[Obsolete("This parameter is no longer supported. This event can only be used to create a new source object. If you need to initialize newly created appointment, use the SchedulerControl.InitNewAppointment event.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AppointmentItem Item { get { throw new InvalidOperationException(); } }
		public ItemType ItemType { get; private set; }
		public object Instance { get; set; }
	}
}
