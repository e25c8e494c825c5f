/*
 * Drives a drag of appointment data that arrives from outside the control. Each drag enter builds
 * a LegacyAppointmentDragController from the data object and starts an external drag. Drag leave
 * drops the controller, and ContinueDrag rebuilds it on demand. ChangeData swaps the payload and
 * discards the controller, so the next continue step rebuilds it from the new data. Without a
 * controller the state goes to Cancel and reports no effect.
 */
using System.Linq;
using System.Windows.Input;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Utils;
namespace DevExpress.Xpf.Scheduling.Input {
	class ExternalAppointmentDragMouseInputState : AppointmentDragMouseInputStateBase {
		IDataObject data;
		public ExternalAppointmentDragMouseInputState(IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates startKeyStates)
			: base(allowedEffects, startKeyStates) {
				Guard.ArgumentNotNull(data, "data");
				this.data = data;
		}
		public void ChangeData(IDataObject data) {
			this.data = data;
			Controller = null;
		}
		public override void OnDragEnter(SchedulerMouseInputHandler handler, DragEventArgs e) {
			StartCore(handler);
			if (!HasController) {
				DragStateMode = AppointmentDragStateMode.Cancel;
				e.Effects = DragDropEffects.None;
				return;
			}
			LastDragEffects = Controller.ActualEffects;
			e.Effects = LastDragEffects;
		}
		public override void OnDragLeave(SchedulerMouseInputHandler handler, DragEventArgs e) {
			base.OnDragLeave(handler, e);
			// Existing appointments leaving the control get their drop effect reset to None; new
			// appointments built from the data are left alone.
			if (HasController && Controller.ViewModels != null && Controller.ViewModels.Any() && !Controller.ViewModels[0].IsNewAppointment) {
				handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			}
			Controller = null;
		}
		protected override void StartCore(SchedulerMouseInputHandler handler) {	
			// Unlike the internal drag, the state goes straight to Do: no threshold applies to a
			// drag that is already under way.
			Controller = LegacyAppointmentDragController.CreateExternal(handler, data, ActualEffects, AllowedEffects);
			if (Controller != null) {
				Controller.StartExternalDrag(handler, ActualEffects);
				DragStateMode = AppointmentDragStateMode.Do;
			} else
				DragStateMode = AppointmentDragStateMode.None;
		}
		public override void OnDragOver(SchedulerMouseInputHandler handler, DragEventArgs e) {
			// Key states are re-read only while the handler holds drag-over arguments.
			if (handler.CurrentDragOverEventArgs != null)
				OnQueryContinueDragCore(handler, e.KeyStates);
			base.OnDragOver(handler, e);
		}
		public override void Finish(SchedulerMouseInputHandler handler) {
			base.Finish(handler);
			if (HasController)
				Controller.ExternalFinish(handler);
		}
		protected override DragDropEffects CreateActualEffects() {
			// Ctrl refuses the drop; otherwise the result is Move if allowed. With Copy and Move
			// allowed, a plain drag moves and a Ctrl drag gives None.
			if (CurrentKeyStates.HasFlag(DragDropKeyStates.ControlKey))
				return DragDropEffects.None;
			if (this.AllowedEffects.HasFlag(DragDropEffects.Move))
				return DragDropEffects.Move;
			return DragDropEffects.None;
		}
		protected override void ControllerFinish(SchedulerMouseInputHandler handler) {
			Controller.ExternalFinish(handler);
		}
		protected override DragDropEffects ContinueDrag(SchedulerMouseInputHandler handler) {
			if (!HasController) {
				this.StartCore(handler);
				if (!HasController) {
					DragStateMode = AppointmentDragStateMode.Cancel;
					return DragDropEffects.None;
				}
			}
			return Controller.ContinueExternalDrag(handler, this.ActualEffects);
		}
		public override void ContinueDragForOfficeScroll(SchedulerMouseInputHandler handler) {
			if(HasController) {
				OnQueryContinueDragCore(handler, handler.CurrentDragOverEventArgs.KeyStates);
				base.ContinueDragForOfficeScroll(handler);
			}
		}
	}
}
