/*
 * Resizes one pressed appointment through a LegacyAppointmentResizeController. StartCore creates
 * the controller and arms the state. Mouse moves wait until the pointer passes the drag threshold,
 * then capture the mouse and begin the resize, and later moves continue it. Mouse up commits and
 * cancel rolls back through the controller; both return the handler to its default mouse state and
 * release capture.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Utils;
namespace DevExpress.Xpf.Scheduling.Input {
	class AppointmentResizeMouseInputState : AppointmentDragResizeMouseInputStateBase {
		#region Fields
        readonly AppointmentItem pressedAppointment;
		readonly Point pressedHitPoint;
		readonly DevExpress.XtraScheduler.ResizedSide resizedSide;
		LegacyAppointmentResizeController controller;
		#endregion		 
		public AppointmentResizeMouseInputState(Point pressedHitPoint, AppointmentItem pressedAppointment, DevExpress.XtraScheduler.ResizedSide resizedSide) {
			Guard.ArgumentNotNull(pressedAppointment, "pressedAppointment");
			this.pressedAppointment = pressedAppointment;
			this.pressedHitPoint = pressedHitPoint;
			this.resizedSide = resizedSide;
		}
		protected Point PressedHitPoint { get { return pressedHitPoint; } }
		internal AppointmentItem PressedAppointment { get { return pressedAppointment; } }
		protected override void StartCore(SchedulerMouseInputHandler handler) {
            controller = LegacyAppointmentResizeController.Create(handler, pressedAppointment, resizedSide); 
			// With no controller the mode stays None, so OnMouseMove does nothing and OnMouseUp
			// only resets the state.
			DragStateMode = (controller == null) ? AppointmentDragStateMode.None : AppointmentDragStateMode.Initialize;
		}
		public override void OnMouseMove(SchedulerMouseInputHandler handler, MouseEventArgs e) {
			if (IsInitialized) {
				if (CanInternalStartDragResizeByPosition(handler, pressedHitPoint)) {
					// Capture is taken before the resize starts, so moves outside the control keep
					// arriving at this state.
					handler.CaptureMouse();
					if (BeginResize(handler))
						DragStateMode = AppointmentDragStateMode.Do;
					else {
						// If the controller refuses to start, the resize is cancelled and the
						// default mouse state is restored instead of entering Do.
						OnCancelState(handler);
						handler.MouseStateController.SwitchToDefaultState(handler);
					}
				}
			}
			else if (DragStateMode == AppointmentDragStateMode.Do)
				ContinueResize(handler);
		}
		public override void OnMouseUp(SchedulerMouseInputHandler handler, MouseEventArgs e) {
			// The state is set to Cancel before committing so the move handler stops resizing.
			// The commit is skipped when StartCore produced no controller.
			DragStateMode = AppointmentDragStateMode.Cancel;
			if (controller != null)
				controller.CommitResize(handler);
			handler.MouseStateController.SwitchToDefaultState(handler);
			handler.ReleaseMouseCapture();
		}
		public override void OnCancelState(SchedulerMouseInputHandler handler) {
			DragStateMode = AppointmentDragStateMode.Cancel;
			controller.CancelResize(handler);
			handler.MouseStateController.SwitchToDefaultState(handler);
			handler.ReleaseMouseCapture();
		}
		protected virtual bool BeginResize(SchedulerMouseInputHandler handler) {
			// Sets up the handler's resize mode, then returns whether the controller accepted the
			// start; false makes OnMouseMove cancel.
			handler.InitActualResizeMode();
			return controller.StartResize(handler);
		}
		protected virtual void ContinueResize(SchedulerMouseInputHandler handler) {
			controller.ContinueResize(handler);
		}
	}
}
