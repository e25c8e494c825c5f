/*
 * Flags combining invalid resource and invalid time errors; both give 3.
 */
using DevExpress.Xpf.Scheduling.Input;
using System;
namespace DevExpress.Xpf.Scheduling.Internal {
	[Flags]
	enum DragResizeAppointmentsError {
		None = 0x00,
		InvalidChangeResources = 0x01,
		InvalidChangeTime = 0x02,
	}
}
