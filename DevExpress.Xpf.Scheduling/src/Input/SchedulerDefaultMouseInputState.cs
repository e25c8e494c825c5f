/*
 * The idle mouse state overrides only wheel input and passes the raw wheel delta to the handler's
 * default scrolling.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.Xpf.Scheduling.Input {
	#region SchedulerDefaultMouseInputState
	class SchedulerDefaultMouseInputState : SchedulerMouseInputState {
		#region Public methods
		public override void OnMouseWheelScroll(SchedulerMouseInputHandler handler, MouseWheelEventArgs e) {
			// In WPF, Delta is positive for forward rotation and negative for backward rotation.
			handler.DefaultMouseWheelScroll(e.Delta);
		}
		#endregion
	}
	#endregion
}
