/*
 * Holds one internal static flag, DefaultISupportDataVirtualizationIsVisible, which starts false
 * and can be changed because it is not readonly.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	using System.Windows;
	using System.Windows.Controls;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.Xpf.Scheduling.Internal;
	static class CellContainerViewModelTestHelper {
		internal static bool DefaultISupportDataVirtualizationIsVisible = false;
	}
}
