/*
 * Flags for the data kinds to refresh; All, 0x1F, combines all five.
 */
using System;

namespace DevExpress.Xpf.Scheduling {
	[Flags]
	public enum RefreshDataKind {
		Labels = 0x0001,
		Statuses = 0x0002,
		Appointments = 0x0004,
		Resources = 0x0008,
		TimeRegions = 0x0010,
		All = 0x0001 | 0x0002 | 0x0004 | 0x0008 | 0x0010
	}
}
