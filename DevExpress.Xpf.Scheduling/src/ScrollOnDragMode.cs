/*
 * Drag scroll flags; None aliases Disabled, ScrollAll (3) joins both areas.
 */
using System;
namespace DevExpress.Xpf.Scheduling {
	[Flags]
	public enum ScrollOnDragMode {
		Disabled = 0,
		None = Disabled,
		ScrollTimeArea = 1,
		ScrollResourceArea = 2,
		ScrollAll = 3
	}
}
