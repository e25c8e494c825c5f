/*
 * Holds the shared state for mouse states that drag or resize appointments: the current drag
 * phase, the system drag thresholds, and a Start that hands straight to the subclass's StartCore.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling.Input {
	#region AppointmentDragStateMode
	enum AppointmentDragStateMode {
		None,
		Initialize,
		Do,
		Cancel,
	}
	#endregion
	#region AppointmentDragResizeMouseInputStateBase
	abstract class AppointmentDragResizeMouseInputStateBase : SchedulerMouseInputState {
        internal AppointmentDragStateMode DragStateMode { get; set; }
		protected virtual Double MinHorizontalDrag { get { return SystemParameters.MinimumHorizontalDragDistance; } }
		protected virtual Double MinVerticalDrag { get { return SystemParameters.MinimumVerticalDragDistance; } }
		protected bool IsInitialized { get { return DragStateMode == AppointmentDragStateMode.Initialize; } }
		#region Abstract
		public override void Start(SchedulerMouseInputHandler handler) {
			StartCore(handler);
		}
        protected abstract void StartCore(SchedulerMouseInputHandler handler);
		#endregion
		protected bool CanInternalStartDragResizeByPosition(SchedulerMouseInputHandler handler, Point pressedHitPoint) {
			Point currentPoint = handler.CurrentMousePosition;
			// True once the pointer has moved strictly more than the threshold on either axis;
			// with a horizontal threshold of 4, a move of 4 does not start a drag and a move of 5
			// does.
			return (Math.Abs(pressedHitPoint.X - currentPoint.X) > MinHorizontalDrag) || (Math.Abs(pressedHitPoint.Y - currentPoint.Y) > MinVerticalDrag);
		}
	}
	#endregion
}
