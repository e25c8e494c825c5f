/*
 * Routes the scheduler's WPF mouse, wheel, keyboard and drag-drop events to the current input
 * state object, then decides from the handler's hit info, button and key flags, selection and
 * in-place editor whether to replace that state. Each event is forwarded to State first and only
 * then passed to SwitchState, so the outgoing state always sees the event before it is finished.
 * Every replacement except Clear goes through SwitchStateCore, which finishes the old state,
 * stores the new one, rebuilds the handler's scroll viewers and hot zones, and then starts it. A
 * typical path is default, then appointment or cell selection on mouse down, then resize or
 * internal drag on mouse move with a button held, then back to default on mouse up, drop or
 * cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal
{
    internal class SchedulerMouseInputStateController {
        /// <summary>
        /// Replaced only by SwitchStateCore or Clear; it is null until one of them runs, and the
        /// event methods dereference it without a check.
        /// </summary>
        public SchedulerMouseInputState State { get; private set; }
        public void OnKeyDown(SchedulerMouseInputHandler handler, KeyEventArgs e) {
            // Escape is only handled while resizing; every other state ignores key presses here.
            if (!handler.IsEscapePressed || (State as AppointmentResizeMouseInputState) == null)
                return;
            // The resize state gets a chance to undo its changes before it is finished by the
            // switch to default.
            State.OnCancelState(handler);
            this.SwitchToDefaultState(handler);
        }
        public void OnMouseDown(SchedulerMouseInputHandler handler, MouseButtonEventArgs e) {
            State.OnMouseDown(handler, e);
            // Forwarding comes before switching, so a new state created here is not sent this same
            // mouse-down event.
            this.SwitchState(handler, SchedulerMouseEventType.MouseDown);
        }
        public void OnMouseUp(SchedulerMouseInputHandler handler, MouseEventArgs e) {
            State.OnMouseUp(handler, e);
            this.SwitchState(handler, SchedulerMouseEventType.MouseUp);
        }
        public void OnMouseWheelScroll(SchedulerMouseInputHandler handler, MouseWheelEventArgs e) {
            // Wheel scrolling is forwarded only and never changes the state.
            State.OnMouseWheelScroll(handler, e);
        }
        public void OnMouseMove(SchedulerMouseInputHandler handler, MouseEventArgs e) {
            State.OnMouseMove(handler, e);
            this.SwitchState(handler, SchedulerMouseEventType.MouseMove);
        }
        public void OnDragEnter(SchedulerMouseInputHandler handler, DragEventArgs e) {
            State.OnDragEnter(handler, e);
            this.SwitchState(handler, SchedulerMouseEventType.DragEnter);
        }
        public void OnDragLeave(SchedulerMouseInputHandler handler, DragEventArgs e) {
            State.OnDragLeave(handler, e);
            // SwitchState has no case for DragLeave, so this call never changes the state.
            this.SwitchState(handler, SchedulerMouseEventType.DragLeave);
        }
        public void OnDragOver(SchedulerMouseInputHandler handler, DragEventArgs e) {
            State.OnDragOver(handler, e);
            // DragOver also has no case in SwitchState, so drag-over never changes the state.
            this.SwitchState(handler, SchedulerMouseEventType.DragOver);
        }
        public void OnDragDrop(SchedulerMouseInputHandler handler, DragEventArgs e) {
            State.OnDragDrop(handler, e);
            this.SwitchState(handler, SchedulerMouseEventType.DragDrop);
        }
        public void OnQueryContinueDrag(SchedulerMouseInputHandler handler, QueryContinueDragEventArgs e) {
            State.OnQueryContinueDrag(handler, e);
            // Only a cancel action or Escape resets to default; Continue and Drop leave the state
            // as it is.
            if (e.Action == DragAction.Cancel || e.EscapePressed)
                this.SwitchToDefaultState(handler);
        }
        public void OnGiveFeedback(SchedulerMouseInputHandler handler, GiveFeedbackEventArgs e) {
            State.OnGiveFeedback(handler, e);
        }
        public virtual void SwitchToDefaultState(SchedulerMouseInputHandler handler) {
            this.SwitchStateCore(handler, new SchedulerDefaultMouseInputState());
        }
        /// <summary>
        /// Unlike SwitchStateCore, this does not rebuild scroll viewers and hot zones before Start.
        /// </summary>
        public virtual void Clear(SchedulerMouseInputHandler handler) {
            SchedulerMouseInputState newState = new SchedulerDefaultMouseInputState();
            if (State != null)
                State.Finish(handler);
            State = newState;
            State.Start(handler);
        }
        protected virtual void SwitchToAppointmentSingleSelectionState(SchedulerMouseInputHandler handler,
            Point pressedHitPoint, AppointmentItem appointment) {
            AppointmentSingleSelectionMouseInputState newState = new AppointmentSingleSelectionMouseInputState();
            // The state receives the press point, the resized side the handler reports, the
            // appointment, a cell selection built for it, whether it was already selected, and
            // whether the left button is down.
            newState.Initialize(pressedHitPoint, handler.GetResizedSide(), appointment,
                handler.CreateCellSelection(appointment), handler.IsSelectedAppointment(appointment), handler.IsLeftButtonPressed);
            this.SwitchStateCore(handler, newState);
        }
        protected virtual void SwitchToAppointmentsMultipleSelectionState(SchedulerMouseInputHandler handler,
            Point pressedHitPoint, AppointmentItem appointment) {
            AppointmentsMultipleSelectionMouseInputState newState = new AppointmentsMultipleSelectionMouseInputState();
            newState.Initialize(pressedHitPoint, handler.GetResizedSide(), appointment,
                handler.CreateCellSelection(appointment), handler.IsSelectedAppointment(appointment), handler.IsLeftButtonPressed);
            this.SwitchStateCore(handler, newState);
        }
        protected virtual void SwitchToAppointmentResizeMouseInputState(SchedulerMouseInputHandler handler, 
            Point hitPoint, AppointmentItem appointment, ResizedSide resizedSide) {
            this.SwitchStateCore(handler, new AppointmentResizeMouseInputState(hitPoint, appointment, resizedSide));
        }
        protected virtual void SwitchToInternalAppointmentDragMouseInputState(SchedulerMouseInputHandler handler,
            Point hitPoint, AppointmentItem appointment, DragDropEffects allowedEffects, DragDropKeyStates startKeyStates,
            bool showContextMenu) {
            InternalAppointmentDragMouseInputState state = new InternalAppointmentDragMouseInputState(hitPoint, appointment,
                allowedEffects, startKeyStates);
            // A true value keeps the drag state alive after a drop; see SwitchStateOnDragDrop.
            state.ShowDropContextMenu = showContextMenu;
            this.SwitchStateCore(handler, state);
        }
        protected virtual void SwitchToExternalAppointmentDragMouseInputState(SchedulerMouseInputHandler handler, 
            IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates startKeyStates) {
            this.SwitchStateCore(handler, new ExternalAppointmentDragMouseInputState(data, allowedEffects, startKeyStates));
        }
        protected virtual void SwitchToCellSelectionState(SchedulerMouseInputHandler handler) {
            this.SwitchStateCore(handler, new CellSelectionMouseInputState());
        }
        protected virtual void SwitchStateCore(SchedulerMouseInputHandler handler, SchedulerMouseInputState newState) {
            // A null state leaves the current state running and unfinished.
            if (newState == null)
                return;
            if (State != null)
                State.Finish(handler);
            State = newState;
            // Runs after the new state is stored and before its Start, so Start sees rebuilt
            // scroll viewers and hot zones.
            handler.CreateScrollViewersAndHotZones();
            State.Start(handler);
        }
        protected void SwitchState(SchedulerMouseInputHandler handler, SchedulerMouseEventType eventType) {
            switch (eventType) {
                case SchedulerMouseEventType.MouseDown:
                    this.SwitchStateOnMouseDown(handler);
                    break;
                case SchedulerMouseEventType.MouseUp:
                    this.SwitchStateOnMouseUp(handler);
                    break;
                case SchedulerMouseEventType.DragEnter:
                    this.SwitchStateOnDragEnter(handler);
                    break;
                case SchedulerMouseEventType.DragDrop:
                    this.SwitchStateOnDragDrop(handler);
                    break;
                case SchedulerMouseEventType.MouseMove:
                    this.SwitchStateOnMouseMove(handler);
                    break;
            }
        }
        /// <summary>
        /// Without hit info nothing changes; a cell selection wins over any appointment under the
        /// pointer.
        /// </summary>
        void SwitchStateOnMouseDown(SchedulerMouseInputHandler handler) {
            ISchedulerHitInfo hitInfo = handler.CurrentHitInfo;
            if (hitInfo == null)
                return;
            if (handler.HasCellSelection) {
                this.SwitchToCellSelectionState(handler);
                return;
            }
            AppointmentItem pressedAppointment = handler.CurrentHitAppointment;
            // A missing appointment, an interval outside the handler's valid range, or no active
            // view or an agenda or list view leaves the state as it is.
            if (!CheckAppointmentSelection(handler, pressedAppointment))
                return;
            if (handler.InplaceEditorController.InplaceEditorViewModel == null) {
                // From default or single selection, the multiple-selection flag picks which
                // selection state to create.
                if (this.State is SchedulerDefaultMouseInputState || this.State is AppointmentSingleSelectionMouseInputState) {
                    if (handler.IsMultipleSelection)
                        SwitchToAppointmentsMultipleSelectionState(handler, hitInfo.HitPoint, pressedAppointment);
                    else
                        SwitchToAppointmentSingleSelectionState(handler, hitInfo.HitPoint, pressedAppointment);
                    return;
                }
                else if (this.State is AppointmentsMultipleSelectionMouseInputState) {
                    // The existing multiple-selection state is reused and re-initialized, and
                    // Start runs again without Finish and without the hot-zone rebuild. Here
                    // selection is read from SelectedAppointments.Contains rather than
                    // IsSelectedAppointment.
                    if (handler.IsMultipleSelection) {
                        AppointmentsMultipleSelectionMouseInputState state = (AppointmentsMultipleSelectionMouseInputState)this.State;
                        state.Initialize(hitInfo.HitPoint, handler.GetResizedSide(), pressedAppointment,
                            handler.CreateCellSelection(pressedAppointment),
                            handler.AppointmentSelectionController.SelectedAppointments.Contains(pressedAppointment),
                            handler.IsLeftButtonPressed);
                        state.Start(handler);
                        return;
                    }
                    else {
                        // Leaving multiple selection without the flag replaces it with a
                        // single-selection state; resize, drag and cell-selection states are not
                        // changed by this method.
                        SwitchToAppointmentSingleSelectionState(handler, hitInfo.HitPoint, pressedAppointment);
                    }
                }
            }
            else {
                // pressedAppointment is non-null here because CheckAppointmentSelection passed.
                AppointmentItem appointment = handler.InplaceEditorController.InplaceEditorViewModel.Appointment;
                // While an in-place editor is open, pressing its own appointment keeps the current
                // state; pressing any other appointment starts single selection.
                if (!pressedAppointment.Equals(appointment)) {
                    SwitchToAppointmentSingleSelectionState(handler, hitInfo.HitPoint, pressedAppointment);
                }
            }
        }
        void SwitchStateOnMouseUp(SchedulerMouseInputHandler handler) {
            // The default state stays as it is and is not restarted on every mouse up.
            if (this.State is SchedulerDefaultMouseInputState)
                return;
            if (handler.InplaceEditorController.InplaceEditorViewModel != null) {
                // With an in-place editor open, selection and cell-selection states survive the
                // mouse up.
                if (this.State is AppointmentSelectionMouseInputStateBase || this.State is CellSelectionMouseInputState)
                    return;
            }
            // The multiple-selection state is kept so the next mouse down can re-initialize it in
            // place.
            if (handler.IsMultipleSelection && this.State is AppointmentsMultipleSelectionMouseInputState)
                return;
            // Every other state, including resize and drag states, ends here.
            this.SwitchToDefaultState(handler);
        }
        void SwitchStateOnDragEnter(SchedulerMouseInputHandler handler) {
            // An internal drag keeps its own state when the pointer re-enters the control.
            if (this.State is InternalAppointmentDragMouseInputState)
                return;
            if (this.State is ExternalAppointmentDragMouseInputState) {
                ExternalAppointmentDragMouseInputState state = (ExternalAppointmentDragMouseInputState)this.State;
                // An ongoing external drag only swaps in the new data object.
                state.ChangeData(handler.CurrentDragOverEventArgs.Data);
            }
            else {
                IDataObject data = handler.CurrentDragOverEventArgs.Data;
                DragDropKeyStates keyStates = handler.CurrentDragOverEventArgs.KeyStates;
                // An external drag starts only if the data carries an IEnumerable<AppointmentItem>
                // and the left button is in the key states; with Move as the only allowed effect
                // it cannot copy.
                if (data.GetDataPresent(typeof(IEnumerable<AppointmentItem>)) && (keyStates & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton) {
                    if (handler.ActiveViewType.HasValue && handler.ActiveViewType != ViewType.AgendaView && handler.ActiveViewType != ViewType.ListView)
                        SwitchToExternalAppointmentDragMouseInputState(handler, data, DragDropEffects.Move, keyStates);
                }
            }
        }
        /// <summary>
        /// Non-drag states are not affected; left-button internal drags and external drags are
        /// created with ShowDropContextMenu false and end here, while right-button drags set it
        /// true and stay active after the drop.
        /// </summary>
        void SwitchStateOnDragDrop(SchedulerMouseInputHandler handler) {
            AppointmentDragMouseInputStateBase state = this.State as AppointmentDragMouseInputStateBase;
            if (state != null && !state.ShowDropContextMenu)
                this.SwitchToDefaultState(handler);
        }
        void SwitchStateOnMouseMove(SchedulerMouseInputHandler handler) {
            // With an in-place editor open, moving never starts a resize or drag, and the method
            // always returns inside this block.
            if (handler.InplaceEditorController.InplaceEditorViewModel != null) {
                if (this.State is AppointmentSelectionMouseInputStateBase)
                    return;
                else if (this.State is CellSelectionMouseInputState || this.State is SchedulerDefaultMouseInputState) {
                    // From cell selection or default, moving onto an appointment starts a
                    // selection state without any button check; otherwise an existing cell
                    // selection switches to the cell-selection state.
                    AppointmentItem pressedAppointment = handler.CurrentHitAppointment;
                    if (pressedAppointment != null) {
                        if (handler.IsMultipleSelection)
                            SwitchToAppointmentsMultipleSelectionState(handler, handler.CurrentHitInfo.HitPoint, pressedAppointment);
                        else
                            SwitchToAppointmentSingleSelectionState(handler, handler.CurrentHitInfo.HitPoint, pressedAppointment);
                        return;
                    }
                    else if (handler.HasCellSelection)
                        SwitchToCellSelectionState(handler);
                }
                return;
            }
            // With no button held, no active view, or an agenda or list view, every state resets
            // to default, including resize and drag states.
            if (!(handler.IsLeftButtonPressed || handler.IsRightButtonPressed) || !handler.ActiveViewType.HasValue || handler.ActiveViewType == ViewType.AgendaView || handler.ActiveViewType == ViewType.ListView)
                SwitchToDefaultState(handler);
            else {
                // Only selection states can turn into resize or drag here; other states are left
                // running.
                if (this.State is AppointmentSelectionMouseInputStateBase) {
                    AppointmentSelectionMouseInputStateBase state = (AppointmentSelectionMouseInputStateBase)this.State;
                    AppointmentItem appointment = state.PressedAppointment;
                    IList<AppointmentItem> selectedAppointments = handler.AppointmentSelectionController.SelectedAppointments;
                    // With both buttons held, only a press on a resize edge has an effect; a press
                    // elsewhere changes nothing.
                    if (handler.IsLeftButtonPressed && handler.IsRightButtonPressed) {
                        ResizedSide? resizedSide = state.PressedResizedSide;
                        if (resizedSide != null) {
                            // Resizing selects the appointment alone first; if resizing is not
                            // allowed the state resets to default.
                            if (handler.CanResizeAppointment(appointment)) {
                                handler.AppointmentSelectionController.SelectSingleAppointment(appointment);
                                this.SwitchToAppointmentResizeMouseInputState(handler, state.PressedHitPoint, appointment, (ResizedSide)resizedSide);
                            }
                            else
                                this.SwitchToDefaultState(handler);
                        }
                    }
                    else if (handler.IsLeftButtonPressed && !handler.IsRightButtonPressed) {
                        ResizedSide? resizedSide = state.PressedResizedSide;
                        if (resizedSide != null) {
                            if (handler.CanResizeAppointment(appointment)) {
                                handler.AppointmentSelectionController.SelectSingleAppointment(appointment);
                                this.SwitchToAppointmentResizeMouseInputState(handler, state.PressedHitPoint, appointment, (ResizedSide)resizedSide);
                            }
                            else
                                this.SwitchToDefaultState(handler);
                        }
                        else {
                            // Left-button drags keep the selection state if dragging, or the
                            // required permission, is refused. With Ctrl, Copy is required and
                            // Move is added if editing is allowed; without Ctrl, Move is required
                            // and Copy is optional. For example, with copy allowed and edit
                            // refused, Ctrl gives Copy only and no Ctrl gives no drag.
                            if (handler.CanDragAppointments(selectedAppointments)) {
                                if (handler.IsCtrlPressed) {
                                    if (handler.CanCopyAppointments(selectedAppointments)) {
                                        DragDropEffects allowedEffects = DragDropEffects.Copy;
                                        if (handler.CanEditAppointments(selectedAppointments))
                                            allowedEffects |= DragDropEffects.Move;
                                        this.SwitchToInternalAppointmentDragMouseInputState(handler, state.PressedHitPoint, appointment,
                                            allowedEffects, DragDropKeyStates.LeftMouseButton | DragDropKeyStates.ControlKey, false);
                                    }
                                }
                                else {
                                    if (handler.CanEditAppointments(selectedAppointments)) {
                                        DragDropEffects allowedEffects = DragDropEffects.Move;
                                        if (handler.CanCopyAppointments(selectedAppointments))
                                            allowedEffects |= DragDropEffects.Copy;
                                        this.SwitchToInternalAppointmentDragMouseInputState(handler, state.PressedHitPoint, appointment,
                                            allowedEffects, DragDropKeyStates.LeftMouseButton, false);
                                    }
                                }
                            }
                        }
                    }
                    else {
                        // This branch is right button only, since a button must be held and the
                        // both and left-only cases are handled above. Permissions follow the same
                        // Ctrl rules, the drag shows the drop context menu, and a refused drag
                        // resets to default instead of keeping the selection state.
                        if (handler.CanDragAppointments(selectedAppointments)) {
                            bool canCopyAppointments = handler.CanCopyAppointments(selectedAppointments);
                            bool canEditAppointments = handler.CanEditAppointments(selectedAppointments);
                            if (handler.IsCtrlPressed) {
                                if (canCopyAppointments) {
                                    DragDropEffects allowedEffects = DragDropEffects.Copy;
                                    if (canEditAppointments)
                                        allowedEffects |= DragDropEffects.Move;
                                    SwitchToInternalAppointmentDragMouseInputState(handler, state.PressedHitPoint, appointment,
                                        allowedEffects, DragDropKeyStates.RightMouseButton | DragDropKeyStates.ControlKey, true);
                                }
                            }
                            else if (canEditAppointments) {
                                DragDropEffects allowedEffects = DragDropEffects.Move;
                                if (canCopyAppointments)
                                    allowedEffects |= DragDropEffects.Copy;
                                SwitchToInternalAppointmentDragMouseInputState(handler, state.PressedHitPoint, appointment,
                                    allowedEffects, DragDropKeyStates.RightMouseButton, true);
                            }
                        }
                        else
                            SwitchToDefaultState(handler);
                    }
                }
            }
        }
        /// <summary>
        /// True only for a non-null appointment whose interval passes CheckValidRange while an
        /// active view is set and is neither the agenda view nor the list view.
        /// </summary>
        bool CheckAppointmentSelection(SchedulerMouseInputHandler handler, AppointmentItem appointment) {
            return appointment != null && handler.CheckValidRange(appointment.Interval) && (handler.ActiveViewType.HasValue && handler.ActiveViewType != ViewType.AgendaView && handler.ActiveViewType != ViewType.ListView);
        }
    }
}
