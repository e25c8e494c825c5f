/*
 * Flags marking which parts of two appointments differ; All (0x3f) sets all six bits.
 */
using System;
namespace DevExpress.Xpf.Scheduling.Internal {
	[Flags]
	enum AppointmentsDifferences {
		Empty       = 0x00,
		Core        = 0x01,
		Time        = 0x02,
		Resources   = 0x04,
		Type        = 0x08,
		Recurrence  = 0x10,
		Reminders   = 0x20,
		All         = 0x3f,
	}
}
