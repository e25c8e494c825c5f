/*
 * Declares a behavior for RibbonControl that adds nothing of its own to the base Behavior.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class SchedulerRibbonBehavior : Behavior<RibbonControl> {
	}
}
