/*
 * Drives a WPF drag-and-drop of appointments, turning the allowed drop effects and the live
 * modifier-key state into the effect shown to the user. Subclasses supply three hooks: one
 * computes that effect, one advances the drag on each drag-over, and one finishes the drop through
 * the controller. Each drag-over stores the effect that ContinueDrag returns, and drag-leave
 * reports that stored effect back. A cancel or Escape notifies the controller and returns to the
 * default state. A drop hands off to the controller and finishes only when no context menu is
 * requested.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.Input {
	#region AppointmentDragMouseInputStateBase (abstract class)
	abstract class AppointmentDragMouseInputStateBase : AppointmentDragResizeMouseInputStateBase {
		readonly DragDropEffects allowedEffects;
		internal bool ShowDropContextMenu { get; set; }
		DragDropEffects actualEffects;
		DragDropKeyStates currentKeyStates;
		internal DragDropEffects ActualEffects { get { return actualEffects; } }
		internal DragDropEffects AllowedEffects { get { return allowedEffects; } }
		internal DragDropKeyStates CurrentKeyStates { get { return currentKeyStates; } }
		protected LegacyAppointmentDragController Controller { get; set; }
		protected DragDropEffects LastDragEffects { get; set; }
		protected bool HasController { get { return Controller != null; } }
		/// <summary>
		/// Both fields are assigned before CreateActualEffects runs, because this virtual call
		/// reaches the subclass override before the subclass constructor body has run.
		/// </summary>
		protected AppointmentDragMouseInputStateBase(DragDropEffects allowedEffects, DragDropKeyStates startKeyStates) {
			this.allowedEffects = allowedEffects;
			this.currentKeyStates = startKeyStates;
			this.actualEffects = CreateActualEffects();
			LastDragEffects = DragDropEffects.None;
		}
		protected abstract DragDropEffects CreateActualEffects();
		protected abstract DragDropEffects ContinueDrag(SchedulerMouseInputHandler handler);
		protected abstract void ControllerFinish(SchedulerMouseInputHandler handler);
		public override void OnDragDrop(SchedulerMouseInputHandler handler, DragEventArgs e) {
			DragStateMode = AppointmentDragStateMode.Cancel;
			Drop(handler);
		}
		public override void OnDragOver(SchedulerMouseInputHandler handler, DragEventArgs e) {
			DragStateMode = AppointmentDragStateMode.Do;
			LastDragEffects = ContinueDrag(handler);
			e.Effects = LastDragEffects;
			// A None result marks the event handled, so the drop is refused at this position.
			if(LastDragEffects == DragDropEffects.None)
				e.Handled = true;
		}
		public override void OnDragLeave(SchedulerMouseInputHandler handler, DragEventArgs e) {
			e.Effects = LastDragEffects;
			handler.ClearDragResizeAppointments();
		}
		public override void OnQueryContinueDrag(SchedulerMouseInputHandler handler, QueryContinueDragEventArgs e) {
			if(e.Action == DragAction.Cancel || e.EscapePressed) {
				if(HasController)
					Controller.QueryCancelDrag(handler);
				handler.MouseStateController.SwitchToDefaultState(handler);
			}
			else {
				// Key changes are applied only once a drag-over has supplied cached event args to
				// update.
				if(handler.CurrentDragOverEventArgs != null)
					OnQueryContinueDragCore(handler, e.KeyStates);
			}
		}
		protected void OnQueryContinueDragCore(SchedulerMouseInputHandler handler, DragDropKeyStates keyStates) {
			// The effects are recomputed only when the key states change. For example, pressing
			// Ctrl mid-drag alters keyStates, so new effects are pushed into the cached drag-over
			// args and cached again.
			if(currentKeyStates != keyStates) {
				currentKeyStates = keyStates;
				actualEffects = CreateActualEffects();
				handler.CurrentDragOverEventArgs.Effects = actualEffects;
				handler.CacheCurrentDragEffects();
			}
		}
		public virtual void ContinueDragForOfficeScroll(SchedulerMouseInputHandler handler) {
			DragEventArgs e = handler.CurrentDragOverEventArgs;
			if(Controller.HasAllConflicts) {
				e.Effects = this.ActualEffects;
				handler.CacheCurrentDragEffects();
			}
			// Position and hit infos are refreshed before the drag-over is replayed, so
			// ContinueDrag runs against the scrolled view. The effects are then cached again with
			// the result.
			handler.CacheCurrentDragPosition();
			handler.CalculateCurrentHitInfos(e);
			OnDragOver(handler, e);
			handler.CacheCurrentDragEffects();
		}
		protected void Drop(SchedulerMouseInputHandler handler) {
			if(HasController) {
				Controller.Drop(handler, this.ShowDropContextMenu);
				// With a context menu, the state stays active and finishing is left to later code.
				// Otherwise, finishing also requires Controller.CanFinish.
				if(!this.ShowDropContextMenu && Controller.CanFinish) {
					ControllerFinish(handler);
					handler.MouseStateController.SwitchToDefaultState(handler);
				}
			}
			else
				handler.MouseStateController.SwitchToDefaultState(handler);
		}
	}
	#endregion
}
