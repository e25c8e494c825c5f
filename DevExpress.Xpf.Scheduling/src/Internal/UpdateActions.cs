/*
 * Flags for interval and resource updates; value 3 covers both.
 */
using System;
namespace DevExpress.Xpf.Scheduling.Internal {
	[Flags]
	enum UpdateActions {
		UpdateIntervals      = 0x1,
		UpdateResources      = 0x2
	}
}
