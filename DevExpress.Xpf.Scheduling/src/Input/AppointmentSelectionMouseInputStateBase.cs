/*
 * Handles a press on an appointment for selection. Initialize records the press and must run
 * before Start. Start commits any open inplace editor and clears the cell selection when no
 * appointment is selected. For a newly pressed appointment it then lets the subclass select it.
 * Mouse up acts only on an appointment that was already selected: Ctrl removes it, otherwise the
 * inplace editor opens.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Utils;
namespace DevExpress.Xpf.Scheduling.Input {
	#region AppointmentSelectionMouseInputStateBase
	abstract class AppointmentSelectionMouseInputStateBase : SchedulerMouseInputState {
		#region Properties
		internal Point PressedHitPoint { get; private set; }
		internal DevExpress.XtraScheduler.ResizedSide? PressedResizedSide { get; private set; }
		internal AppointmentItem PressedAppointment { get; private set; }
		internal DateTimeRangeResource PressedCellSelection { get; private set; }
		internal bool IsAppointmentSelectedOnStart { get; private set; }
		internal bool IsLeftButtonPressed { get; private set; }
		#endregion
		#region Methods
		internal virtual void Initialize(Point pressedHitPoint, DevExpress.XtraScheduler.ResizedSide? pressedResizedSide, AppointmentItem pressedAppointment, DateTimeRangeResource pressedCellSelection, bool isAppointmentSelectedOnStart, bool isLeftButtonPressed) {
			this.PressedHitPoint = pressedHitPoint;
			this.PressedResizedSide = pressedResizedSide;
			this.PressedAppointment = pressedAppointment;
			this.PressedCellSelection = pressedCellSelection;
			this.IsAppointmentSelectedOnStart = isAppointmentSelectedOnStart;
			this.IsLeftButtonPressed = isLeftButtonPressed;
		}
		#region Abstract
		public override void Start(SchedulerMouseInputHandler handler) {
			handler.InplaceEditorController.CommitIfOpened();
			if (handler.AppointmentSelectionController.SelectedAppointments.Count == 0)
				handler.CellSelectionController.ClearSelection();
			// Checks the live button state, unlike IsLeftButtonPressed, which holds the value
			// recorded at Initialize.
			if (!IsAppointmentSelectedOnStart && (handler.IsLeftButtonPressed || handler.IsRightButtonPressed))
				this.SelectCore(handler);
		}
		protected abstract void SelectCore(SchedulerMouseInputHandler handler);
		#endregion
		public override void OnMouseUp(SchedulerMouseInputHandler handler, MouseEventArgs e) {
			// A press that selected the appointment in Start ends here, so only a click on an
			// appointment that was already selected can deselect it or edit it.
			if (!IsLeftButtonPressed || !IsAppointmentSelectedOnStart)
				return;
			if (handler.IsCtrlPressed) {
				handler.AppointmentSelectionController.RemoveAppointmentSelection(this.PressedAppointment);
				return;
			}
			else {
				// The editor is shown only when none exists or the existing one is inactive.
				if(handler.InplaceEditorController.InplaceEditorViewModel == null || !handler.InplaceEditorController.InplaceEditorViewModel.IsActive)
					handler.ShowInplaceEditor();
			}
		}
		#endregion
	}
	#endregion
	#region AppointmentSingleSelectionMouseInputState
	class AppointmentSingleSelectionMouseInputState : AppointmentSelectionMouseInputStateBase {
		protected override void SelectCore(SchedulerMouseInputHandler handler) {
			// Replaces the appointment selection, then moves the cell selection to the pressed
			// cell when one was recorded.
			handler.AppointmentSelectionController.SelectSingleAppointment(PressedAppointment);
			if (PressedCellSelection != null)
				handler.CellSelectionController.SetSelection(PressedCellSelection.Interval, PressedCellSelection.Resource);
		}
	}
	#endregion
	#region AppointmentsMultipleSelectionMouseInputState
	class AppointmentsMultipleSelectionMouseInputState : AppointmentSelectionMouseInputStateBase {
		protected override void SelectCore(SchedulerMouseInputHandler handler) {
			handler.AppointmentSelectionController.ContinueSelectionAppointment(PressedAppointment);
			if (PressedCellSelection == null)
				return;
			// Starts a fresh cell selection when nothing usable is selected, or when grouping is
			// on and the selection lies in another resource. For example, a selected cell in
			// resource A and a press in resource B replaces the selection, while a press in the
			// same resource extends it.
			if (handler.SelectedInterval.IsEmpty || (handler.SelectedResource == null) || ((handler.GroupType != DevExpress.XtraScheduler.SchedulerGroupType.None) && !handler.SelectedResource.Id.Equals(PressedCellSelection.Resource.Id)))
				handler.CellSelectionController.SetSelection(PressedCellSelection.Interval, PressedCellSelection.Resource);
			else
				handler.CellSelectionController.ContinueSelection(PressedCellSelection.Interval, false);
		}
	}
	#endregion
}
