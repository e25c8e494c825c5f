/*
 * Drags an appointment that was pressed inside the control. StartCore creates the controller and
 * arms the state. The first mouse move past the drag threshold starts the drag and returns the
 * mouse handler to its default state; after that, drag enter and continue steps go through the
 * controller. Ctrl selects Copy and a plain drag selects Move, each only when allowed.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Utils;
namespace DevExpress.Xpf.Scheduling.Input {
	class InternalAppointmentDragMouseInputState : AppointmentDragMouseInputStateBase {
		#region Fields
        readonly AppointmentItem pressedAppointment;
		readonly Point pressedHitPoint;
		#endregion
		public InternalAppointmentDragMouseInputState(Point pressedHitPoint, AppointmentItem pressedAppointment, DragDropEffects allowedEffects, DragDropKeyStates startKeyStates)
			: base(allowedEffects, startKeyStates) {
			Guard.ArgumentNotNull(pressedAppointment, "pressedAppointment");
			this.pressedAppointment = pressedAppointment;
			this.pressedHitPoint = pressedHitPoint;
		}
        #region Properties
        internal AppointmentItem PressedAppointment { get { return this.pressedAppointment; } }
        protected Point PressedHitPoint { get { return pressedHitPoint; } }
        #endregion
        #region Members
		public override void OnMouseMove(SchedulerMouseInputHandler handler, MouseEventArgs e) {
			if (!IsInitialized)
				return;
			// Moves within the threshold leave the state armed, so a later move can still start
			// the drag.
			if (!CanInternalStartDragResizeByPosition(handler, pressedHitPoint))
				return;
			if (!HasController)
				return;
			DragStateMode = AppointmentDragStateMode.Do;
			Controller.StartInternalDrag(handler, ActualEffects);
			handler.MouseStateController.SwitchToDefaultState(handler);
		}
		public override void OnDragEnter(SchedulerMouseInputHandler handler, DragEventArgs e) {
			if (HasController) {
				DragStateMode = AppointmentDragStateMode.Do;
				// The controller's answer becomes both the remembered effect and the effect
				// reported for this drag enter.
				LastDragEffects = Controller.InternalDragEnter(handler, this.ActualEffects);
				e.Effects = LastDragEffects;
				return;
			}
			DragStateMode = AppointmentDragStateMode.Cancel;
			this.LastDragEffects = DragDropEffects.None;
			e.Effects = this.LastDragEffects;
		}
#endregion
		protected override void StartCore(SchedulerMouseInputHandler handler) {
			Controller = LegacyAppointmentDragController.CreateInternal(handler, pressedAppointment, ActualEffects, AllowedEffects);
			// None leaves every mouse move ignored, since OnMouseMove requires the Initialize
			// mode.
			DragStateMode = (Controller == null) ? AppointmentDragStateMode.None : AppointmentDragStateMode.Initialize;
		}
		protected override DragDropEffects CreateActualEffects() {
			// With only Move allowed, Ctrl gives None rather than falling back to Move; with Copy
			// and Move allowed it gives Copy.
			if (CurrentKeyStates.HasFlag(DragDropKeyStates.ControlKey)) {
				if (AllowedEffects.HasFlag(DragDropEffects.Copy))
					return DragDropEffects.Copy;
				return DragDropEffects.None;
			}
			if (AllowedEffects.HasFlag(DragDropEffects.Move))
				return DragDropEffects.Move;
			return DragDropEffects.None;
		}
		protected override DragDropEffects ContinueDrag(SchedulerMouseInputHandler handler) {
			// Without a controller the drop is refused with None.
			if (HasController)
				return Controller.ContinueInternalDrag(handler, this.ActualEffects);
			return DragDropEffects.None;
		}
		protected override void ControllerFinish(SchedulerMouseInputHandler handler) {
			Controller.InternalFinish(handler);
		}
	}
}
