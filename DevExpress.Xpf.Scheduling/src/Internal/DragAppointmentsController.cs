/*
 * Tracks a single appointment drag in the scheduler, whether it starts inside the control when the
 * user presses and moves over an appointment or enters from outside carrying serialized
 * appointment data. Public handlers receive mouse, key and WPF drag events and move a shared State
 * machine through MouseMove, ShowDrag, HideDrag, ContextMenu, Drop, Cancel, Complete and Clear.
 * Several parallel lists share one index per dragged appointment: sources, their edited drag
 * copies, conflicts, errors and differences. Each hit change recalculates the copies' times and
 * resources against the hovered cell and raises scheduler events that may replace data, change
 * effects or cancel. A drop then adds copies or edits sources, and OnClearDragDrop empties the
 * lists so the next drag starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Core;
using DevExpress.Data;

namespace DevExpress.Xpf.Scheduling.Internal {
	class DragAppointmentsController {
		/// <summary>
		/// The lists are created once and later only cleared and refilled, never replaced.
		/// UseDefaultCursors starts true, the same value OnClearDragDrop restores after every drag.
		/// </summary>
		public DragAppointmentsController() {
			this.SourceAppointments = new List<AppointmentItem>();
			this.DragAppointments = new List<AppointmentItem>();
			this.ConflictedAppointments = new List<List<AppointmentItem>>();
			this.ChangedAppointments = new List<AppointmentItem>();
			this.Errors = new List<DragResizeAppointmentsError>();
			this.Differences = new List<AppointmentsDifferences>();
			this.UseDefaultCursors = true;
		}
		internal ISchedulerHitInfo LayoutHitInfo { get; set; } 
		/// <summary>
		/// SourceAppointments, DragAppointments and ConflictedAppointments are filled together, so
		/// index i in each refers to the same dragged appointment. For internal drags, index 0 is
		/// the pressed (primary) appointment. Errors and Differences gain one entry per
		/// appointment, in the same order, during CalculateTimeResource.
		/// </summary>
		internal List<AppointmentItem> SourceAppointments { get; set; } 
		internal List<AppointmentItem> DragAppointments { get; set; }
		internal List<List<AppointmentItem>> ConflictedAppointments { get; set; }
		internal List<DragResizeAppointmentsError> Errors { get; set; }
		internal List<AppointmentsDifferences> Differences { get; set; }
		internal List<AppointmentItem> ChangedAppointments { get; set; }
		internal InitializeDragInfo InitializeInfo { get; set; }
		public bool IsInitialized { get; internal set; }
		/// <summary>
		/// False while the pointer is only pressed (MouseMove) or after a reset (Clear). It becomes
		/// true once StartAppointmentDrag or an outside drag has moved the state further;
		/// ProcessScroll auto-scrolls only in that case.
		/// </summary>
		public bool IsStarted {
			get { return IsInitialized && State != DragAppointmentsState.Clear && State != DragAppointmentsState.MouseMove; }
		}
		internal DateTime? MouseHitTime { get; set; }
		internal DragAppointmentsState State { get; set; }
		internal IDataObject Data { get; set; }
		internal DragDropEffects AllowedEffects { get; set; }
		internal DragDropEffects? OverEffects { get; set; }
		internal DragDropKeyStates KeyStates { get; set; }
		internal DragAction Action { get; set; }
		internal bool EscapePressed { get; set; }
		internal bool UseDefaultCursors { get; set; }
		internal bool HasDrop { get; set; }
		internal bool CanInternalDrop { get; set; }
		internal bool HasControlPressed { get; set; }
		internal bool LockLeave { get; set; }
		internal bool IsFromOutside { get; set; }
		/// <summary>
		/// This is the effect reported back to WPF. It is None whenever the primary copy has
		/// conflicts; otherwise it is the latest OverEffects, or the effect chosen at
		/// initialization if no DragOver has set one yet.
		/// </summary>
		DragDropEffects LastOverEffects {
			get { return !HasPrimaryConflicts ? OverEffects ?? InitializeInfo.Effects : DragDropEffects.None; }
		}
		/// <summary>
		/// Move drops index Errors, Differences, SourceAppointments and DragAppointments by the
		/// same position, so all of them must have one entry per drag copy and at least one source
		/// must exist.
		/// </summary>
		bool CanUpdateSourceAppointments {
			get { return DragAppointments != null
				&& Errors.Count == DragAppointments.Count
				&& Differences.Count == DragAppointments.Count
				&& SourceAppointments.Count > 0
				&& DragAppointments.Count == SourceAppointments.Count; }
		}
		/// <summary>
		/// Copy drops read Errors and ConflictedAppointments by index, so both must match the
		/// number of drag copies.
		/// </summary>
		bool CanAddNewAppointments {
			get { return DragAppointments != null
				&& Errors.Count == DragAppointments.Count
				&& Differences.Count == DragAppointments.Count
				&& ConflictedAppointments.Count == DragAppointments.Count; }
		}
		/// <summary>
		/// A single failing copy invalidates the whole drag. For example, Errors [None,
		/// InvalidChangeTime] gives false. An empty DragAppointments list also gives false.
		/// </summary>
		bool IsValidDragCalculationResults {
			get
			{
				if(DragAppointments.Count == 0) 
					return false;
				foreach(DragResizeAppointmentsError item in Errors)
					if(item != DragResizeAppointmentsError.None) 
						return false;
				return true;
			}
		}
		/// <summary>
		/// Only conflicts of the primary copy at index 0 turn the effect to None. Conflicts on
		/// other copies leave the effect alone and only keep those copies out of
		/// AddNewAppointments.
		/// </summary>
		bool HasPrimaryConflicts {
			get { return ConflictedAppointments.Count > 0 && ConflictedAppointments[0].Count > 0; }
		}
		/// <summary>
		/// Prepares an internal drag on press. Nothing is recorded unless the pointer is over a
		/// cell or all-day area with a known hit time and an appointment; in that case the
		/// controller stays uninitialized. The offsets stored in InitializeDragInfo are what later
		/// keep the grab point under the pointer in CalculatePrimaryTime.
		/// </summary>
		public void InitializeInternal(SchedulerMouseInputHandler handler) {
			ISchedulerHitInfo layoutHitInfo = handler.CurrentLayoutHitInfo;
			AppointmentItem appointment = handler.CurrentHitAppointment;
			DateTime? mouseHitTime = handler.CreateDragMouseHitTime();
			if(!CheckValid(layoutHitInfo, mouseHitTime) || appointment == null) 
				return;
			IsInitialized = true;
			IsFromOutside = false;
			MouseHitTime = mouseHitTime;
			LayoutHitInfo = layoutHitInfo;
			handler.InitActualDragMode();
			// The layout asks the cache for appointments within an interval; this callback answers
			// with the drag copies that intersect it, ordered by start, so the copies are drawn
			// instead of the sources.
			handler.InitDragResizeCache(x => GetAppointments(DragAppointments, x));
			InitializeInfo = InitializeDragInfo.CreateInternal(appointment, layoutHitInfo, mouseHitTime.Value, handler.CreateDragDropKeyStates());
			ChangeState(DragAppointmentsState.MouseMove);
		}
		/// <summary>
		/// A leftover outside-drag setup, or pressing a different appointment while still in
		/// MouseMove, is discarded and rebuilt for the appointment now under the pointer. The drag
		/// itself starts only when the pointer has left the minimum drag distance from the pressed
		/// point and no in-place editor is open.
		/// </summary>
		public void OnInternalMouseMove(SchedulerMouseInputHandler handler) {
			if(IsFromOutside) {
				OnClearDragDrop(handler);
				InitializeInternal(handler);
			} else {
				AppointmentItem appointment = handler.CurrentHitAppointment;
				if(appointment != null && State == DragAppointmentsState.MouseMove
					&& InitializeInfo != null && InitializeInfo.Appointment != null && InitializeInfo.Appointment != appointment) {
					OnClearDragDrop(handler);
					InitializeInternal(handler);
				}
			}
			ISchedulerHitInfo layoutHitInfo = handler.CurrentLayoutHitInfo;
			if(handler.InplaceEditorController.InplaceEditorViewModel == null && CanInternalStartDrag(layoutHitInfo)) {
				handler.CreateScrollViewersAndHotZones();
				// StartAppointmentDrag ends by calling handler.DoDragDrop. FinishAppointmentDrag
				// then reads the HasDrop and CanInternalDrop flags set by the drop and enter
				// handlers and completes and resets the drag.
				StartAppointmentDrag(handler);
				FinishAppointmentDrag(handler);
				ProcessScroll(handler, layoutHitInfo);
			} else {
				// Below the drag threshold only the latest hit and time are stored, and the state
				// stays MouseMove.
				LayoutHitInfo = layoutHitInfo;
				MouseHitTime = handler.CreateDragMouseHitTime();
				ChangeState(DragAppointmentsState.MouseMove);
			}
		}
		public void OnDragEnter(SchedulerMouseInputHandler handler, DragEventArgs e) {
			// Setting LockLeave makes a DragLeave that was deferred just before this enter do
			// nothing, so leaving one child element and entering another does not hide the drag.
			LockLeave = true;
			// An uninitialized controller means the data comes from another source, and an outside
			// drag that re-enters is rebuilt as well; both go through
			// OnStartAppointmentDragFromOutside.
			if(!IsInitialized || IsFromOutside) {
				OnStartAppointmentDragFromOutside(handler, e.Data, e.AllowedEffects, e.Effects, e.KeyStates);
				e.Effects = LastOverEffects;
				e.Handled = true;
			} else {
				CanInternalDrop = true;
				ISchedulerHitInfo layoutHitInfo = handler.CurrentLayoutHitInfo;
				DateTime? mouseHitTime = handler.CreateDragMouseHitTime();
				e.Handled = true;
				// A returning internal drag is shown again only over a cell or all-day area;
				// elsewhere its effect is None.
				if(CheckValid(layoutHitInfo, mouseHitTime)) {
					ChangeState(DragAppointmentsState.ShowDrag);
					e.Effects = LastOverEffects;
				} else {
					ChangeState(DragAppointmentsState.HideDrag);
					e.Effects = DragDropEffects.None;
				}
			}
		}
		/// <summary>
		/// Leave handling is posted to the dispatcher and skipped if OnDragEnter has set LockLeave
		/// again by the time it runs. The drag is hidden or cancelled only when the pointer really
		/// left.
		/// </summary>
		public void OnDragLeave(SchedulerMouseInputHandler handler, DragEventArgs e) {
			LockLeave = false;
			handler.Dispatcher.BeginInvoke((System.Action)delegate {
				if(!LockLeave) {
					OnDragLeaveCore(handler, e);
				} else
					LockLeave = true;
			});
		}
		/// <summary>
		/// A release before the drag threshold was passed only clears the armed state; no
		/// completion event is raised.
		/// </summary>
		public void OnMouseUp(SchedulerMouseInputHandler handler) {
			if(IsInitialized) {
				OnClearDragDrop(handler);
			}
		}
		/// <summary>
		/// Runs after the user picks a command in the drop context menu that OnDragDrop opens for
		/// right-button drags, so it does nothing outside the ContextMenu state. Completion is
		/// raised with None, so unless an event handler changes the effect, OnCompleteDragDrop does
		/// not remove the sources a second time.
		/// </summary>
		public void FinishDropFromCommand(SchedulerMouseInputHandler handler, DragDropEffects dropEffects) {
			if(State != DragAppointmentsState.ContextMenu) {
				return;
			}
			OnDragDropFromCommand(handler, dropEffects);
			OnCompleteDragDrop(handler, DragDropEffects.None);
			OnClearDragDrop(handler);
		}
		/// <summary>
		/// Closing the menu without a command cancels the drop, restores the original selection and
		/// clears the drag.
		/// </summary>
		public void OnAppointmentDropContextMenuClosed(SchedulerMouseInputHandler handler) {
			if(State != DragAppointmentsState.ContextMenu) {
				return;
			}
			ChangeState(DragAppointmentsState.Cancel);
			RestoreSourceAppointmentSelection(handler);
			handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			OnCompleteDragDrop(handler, DragDropEffects.None);
			OnClearDragDrop(handler);
		}
		/// <summary>
		/// Escape is handled here only before a WPF drag is running (MouseMove). During a drag,
		/// Escape arrives as escapePressed in OnQueryContinueDrag instead. Completion is raised
		/// only for internal drags.
		/// </summary>
		public void OnKeyDown(SchedulerMouseInputHandler handler, KeyEventArgs e) {
			if(State == DragAppointmentsState.Clear)
				return;
			if(State == DragAppointmentsState.MouseMove && e.Key == Key.Escape) {
				if(IsInitialized && !IsFromOutside) {
					OnCompleteDragDrop(handler, DragDropEffects.None);
				}
				OnClearDragDrop(handler);
			}
		}
		public void OnQueryContinueDrag(SchedulerMouseInputHandler handler, QueryContinueDragEventArgs e) {
			// While auto-scrolling, the WPF action is left as it is, so scrolling never drops or
			// cancels the drag.
			if(!IsInitialized || handler.ScrollController.IsActive)
				return;
			OnQueryContinueDrag(handler, e.Action, e.KeyStates, e.EscapePressed);
			e.Action = Action;
		}
		public void OnDragOver(SchedulerMouseInputHandler handler, DragEventArgs e) {
			// The args are kept so that OnQueryContinueDragCore can change the effect shown to WPF
			// when the keys change between DragOver events.
			handler.CurrentDragOverEventArgs = e;
			ISchedulerHitInfo layoutHitInfo = handler.CurrentLayoutHitInfo;
			if(layoutHitInfo != null) {
				handler.CreateActualHotZoneAndActualScrollViewer(layoutHitInfo.HitPoint, layoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
				// While the pointer is in a scroll hot zone, only scrolling happens and the drag
				// copies are not recalculated. Leaving every hot zone stops scrolling.
				if(handler.ScrollController.IsActive) {
					handler.ScrollController.StartScroll(handler);
					return;
				} else if(handler.ScrollController.IsEmpty)
					handler.ScrollController.StopScroll(handler);
			}
			OnDragOver(handler, e.Data, e.AllowedEffects, e.Effects, e.KeyStates);
			e.Handled = true;
			e.Effects = LastOverEffects;
		}
		public void OnDragDrop(SchedulerMouseInputHandler handler, DragEventArgs e) {
			if(!IsInitialized) return;
			OnDragDrop(handler, e.KeyStates);
			e.Effects = LastOverEffects;
			e.Handled = true;
		}
		/// <summary>
		/// During auto-scroll the feedback is marked handled and the user event is not raised.
		/// </summary>
		public void OnGiveFeedback(SchedulerMouseInputHandler handler, GiveFeedbackEventArgs e) {
			if(!IsInitialized) return;
			if(handler.ScrollController.IsActive) {
				e.Handled = true;
				return;
			}
			OnGiveFeedback(handler, e.UseDefaultCursors);
			e.UseDefaultCursors = UseDefaultCursors;
		}
		/// <summary>
		/// When content scrolls under a stationary pointer, the hit is recomputed from the last
		/// DragOver args and the copies are repositioned at the new time. The effect may also be
		/// re-derived from the current Ctrl state.
		/// </summary>
		public void OnDragOverForScroll(SchedulerMouseInputHandler handler, ScrollChangedEventArgs e, DragEventArgs overArgs) {
			if(IsInitialized && overArgs != null && InitializeInfo != null) {
				handler.CalculateCurrentHitInfos(overArgs);
				this.LayoutHitInfo = handler.CurrentLayoutHitInfo;
				this.MouseHitTime = handler.CreateDragMouseHitTime();
				if(CheckValid(LayoutHitInfo, MouseHitTime)) {
					DragDropEffects newOverEffects = CreateOverEffects(LastOverEffects, InitializeInfo.UseContextMenu, HasControlPressed);
					if(LastOverEffects != newOverEffects && !IsFromOutside)
						handler.UpdateAppointmentDragDropEffects(newOverEffects);
					CalculateTimeResource(handler, newOverEffects == DragDropEffects.Copy);
					handler.ShowDragResizeAppointments();
				}
			}
		}
		/// <summary>
		/// Returns Move only for a drag copy that has recorded conflicts. It returns None for
		/// copies without conflicts and for items not in DragAppointments, where IndexOf gives -1.
		/// </summary>
		public DragDropEffects GetDragDropEffects(AppointmentItem appointment) {
			int index = DragAppointments.IndexOf(appointment);
			if(index >= 0 && ConflictedAppointments[index].Count != 0)
				return DragDropEffects.Move;
			return DragDropEffects.None;
		}
		#region Internal
		#region InitializeDragInfo
		/// <summary>
		/// Snapshot of how the drag began. Only Effects can change afterwards, through
		/// ClearEffects.
		/// </summary>
		public class InitializeDragInfo {
			/// <summary>
			/// Example: the pressed cell starts at 10:00, the appointment at 10:15 and the mouse
			/// hit at 10:40. This gives AppointmentOffsetRelativeToCell 15 min and
			/// MouseOffsetRelativeToAppointment 25 min. A right-button press sets UseContextMenu.
			/// </summary>
			public static InitializeDragInfo CreateInternal(AppointmentItem appointment, ISchedulerHitInfo layoutHitInfo, DateTime mouseHitTime, DragDropKeyStates keyStates) {
				return new InitializeDragInfo(appointment,
					layoutHitInfo.HitPoint, (layoutHitInfo.ViewModel.Resource == null ? null : layoutHitInfo.ViewModel.Resource.Id),
					appointment.Start - layoutHitInfo.ViewModel.Interval.Start, mouseHitTime - appointment.Start, keyStates, CreateEffects(keyStates), 
					keyStates.HasFlag(DragDropKeyStates.RightMouseButton));
			}
			/// <summary>
			/// Outside drags have no pressed point, so CanInternalStartDrag never fires for them.
			/// Zero offsets place the primary copy at the cell start or at the mouse time. The
			/// empty resource id serves as the pressed resource.
			/// </summary>
			public static InitializeDragInfo CreateFromOutside(AppointmentItem appointment, DragDropKeyStates keyStates, DragDropEffects effects) {
				return new InitializeDragInfo(appointment, null,
					ResourceItemEmpty.Id, TimeSpan.Zero, TimeSpan.Zero, keyStates, effects, false);
			}
			/// <summary>
			/// Left button gives Move, or Copy with Ctrl; right button gives Move; with no button
			/// pressed the effect is None.
			/// </summary>
			static DragDropEffects CreateEffects(DragDropKeyStates keyStates) {
				if(keyStates.HasFlag(DragDropKeyStates.LeftMouseButton))
					return keyStates.HasFlag(DragDropKeyStates.ControlKey) ? DragDropEffects.Copy : DragDropEffects.Move;
				if(keyStates.HasFlag(DragDropKeyStates.RightMouseButton))
					return DragDropEffects.Move;
				return DragDropEffects.None;
			}
			public InitializeDragInfo(AppointmentItem appointment, Point? pressedPoint, object pressedResourceId,
					TimeSpan appointmentOffsetRelativeToCell, TimeSpan mouseOffsetRelativeToAppointment, DragDropKeyStates keyStates, 
					DragDropEffects effects, bool useContextMenu) {
				Appointment = appointment;
				PressedPoint = pressedPoint;
				PressedResourceId = pressedResourceId;
				AppointmentOffsetRelativeToCell = appointmentOffsetRelativeToCell;
				MouseOffsetRelativeToAppointment = mouseOffsetRelativeToAppointment;
				KeyStates = keyStates;
				Effects = effects;
				UseContextMenu = useContextMenu;
			}
			public AppointmentItem Appointment { get; private set; }
			public Point? PressedPoint { get; private set; }
			public object PressedResourceId { get; private set; }
			public TimeSpan AppointmentOffsetRelativeToCell { get; private set; }
			public TimeSpan MouseOffsetRelativeToAppointment { get; private set; }
			public DragDropEffects Effects { get; private set; }
			public DragDropKeyStates KeyStates { get; private set; }
			public bool UseContextMenu { get; private set; }
			/// <summary>
			/// Used when the first placement is invalid, so the drag begins in HideDrag with no
			/// effect.
			/// </summary>
			public void ClearEffects() {
				Effects = DragDropEffects.None;
			}
		}
		#endregion
		#region State
		/// <summary>
		/// A cancelled StartAppointmentDrag event sets Cancel and never calls DoDragDrop. Otherwise
		/// the possibly replaced Data and AllowedEffects are used, data edits are blocked for the
		/// drag, and the effect returned by handler.DoDragDrop is stored in OverEffects.
		/// </summary>
		void OnStartAppointmentDrag(SchedulerMouseInputHandler handler) {
			StartAppointmentDragEventArgs args = CreateStartAppointmentDragArgs(SourceAppointments, DragAppointments, Data, AllowedEffects);
			handler.Scheduler.RaiseStartAppointmentDrag(args);
			if(args.Cancel) {
				Action = DragAction.Cancel;
				ChangeState(DragAppointmentsState.Cancel);
			} else {
				Data = args.Data;
				AllowedEffects = args.AllowedEffects;
				handler.DisallowDataManipulation();
				handler.UpdateAppointmentDragDropEffects(InitializeInfo.Effects);
				OverEffects = handler.DoDragDrop(Data, AllowedEffects);
			}
		}
		/// <summary>
		/// Builds drag copies from IEnumerable&lt;AppointmentItemData&gt; in the incoming data and
		/// lets the StartAppointmentDragFromOutside event replace the data, effects or copies. The
		/// drag is shown only if sources and copies have equal non-zero counts, the pointer is over
		/// a cell, and every copy is placed without error.
		/// </summary>
		internal void OnStartAppointmentDragFromOutside(SchedulerMouseInputHandler handler, IDataObject data, DragDropEffects allowedEffects, DragDropEffects effects, DragDropKeyStates keyStates) {
			CanInternalDrop = true;
			IsFromOutside = true;
			ViewType activeViewType = handler.ActiveViewType.Value;
			// A source offering no effects is treated as offering both Copy and Move.
			if(allowedEffects == DragDropEffects.None)
				allowedEffects = DragDropEffects.Copy | DragDropEffects.Move;
			IEnumerable<AppointmentItemData> dropDatas = GetData(data);
			IList<AppointmentItem> dragAppointments = dropDatas == null ? new List<AppointmentItem>() : handler.CreateAppointments(dropDatas);
			StartAppointmentDragFromOutsideEventArgs args = CreateStartAppointmentDragFromOutsideEventArgs(data, allowedEffects, keyStates, dragAppointments, effects);
			handler.Scheduler.RaiseStartAppointmentDragFromOutside(args);
			Data = args.Data;
			AllowedEffects = args.AllowedEffects;
			KeyStates = keyStates;
			HasControlPressed = keyStates.HasFlag(DragDropKeyStates.ControlKey);
			dragAppointments = args.DragAppointments;
			List<AppointmentItem> sourceAppointments;
			// When the event supplied no copies, the data is read again, since the event may have
			// replaced it. Sources and copies are then built separately from it. Copies supplied
			// by the event instead get edited duplicates as their sources.
			if(dragAppointments == null || dragAppointments.Count <= 0) {
				dropDatas = GetData(Data);
				if(dropDatas == null) {
					dragAppointments = new List<AppointmentItem>();
					sourceAppointments = new List<AppointmentItem>();
				} else {
					dragAppointments = handler.CreateAppointments(dropDatas);
					sourceAppointments = handler.CreateAppointments(dropDatas);
				}
			} else
				sourceAppointments = handler.CreateEditedAppointmentsCopy(dragAppointments);
			if(CheckValid(sourceAppointments, dragAppointments)) {
				LayoutHitInfo = handler.CurrentLayoutHitInfo;
				DateTime? mouseHitTime = handler.CreateDragMouseHitTime();
				MouseHitTime = mouseHitTime;
				SourceAppointments.Clear();
				DragAppointments.Clear();
				ConflictedAppointments.Clear();
				SourceAppointments.AddRange(sourceAppointments);
				DragAppointments.AddRange(dragAppointments);
				// One empty conflict list per copy keeps ConflictedAppointments aligned with
				// DragAppointments before CalculateTimeResource writes into it by index.
				ConflictedAppointments.Clear();
				for(int i = 0; i < dragAppointments.Count; i++)
					ConflictedAppointments.Add(new List<AppointmentItem>());
				InitializeDragFromOutside(handler, keyStates, CreateOverEffects(args.Effects, false, HasControlPressed));
				if(CheckValid(LayoutHitInfo, mouseHitTime)) {
					// Outside sources have no resource of their own, so they take the hovered
					// cell's resource before copies are placed.
					foreach(AppointmentItem item in SourceAppointments)
						item.ResourceId = LayoutHitInfo.ViewModel.Resource.Id;
					CalculateTimeResource(handler, InitializeInfo.Effects == DragDropEffects.Copy);
					if(!IsValidDragCalculationResults) {
						OverEffects = DragDropEffects.None;
						HideDrag(handler);
					} else {
						OverEffects = HasPrimaryConflicts ? DragDropEffects.None : InitializeInfo.Effects;
						ChangeState(DragAppointmentsState.ShowDrag);
					}
				} else {
					OverEffects = DragDropEffects.None;
					HideDrag(handler);
				}
			} else {
				OverEffects = DragDropEffects.None;
				ChangeState(DragAppointmentsState.Cancel);
				handler.ClearDragResizeAppointments();
			}
		}
		/// <summary>
		/// Escape cancels the drag. No pressed keys or buttons means the button was released, which
		/// gives Drop; otherwise the WPF action stands. The QueryContinueAppointmentDrag event may
		/// override the result.
		/// </summary>
		internal void OnQueryContinueDrag(SchedulerMouseInputHandler handler, DragAction action, DragDropKeyStates keyStates, bool escapePressed) {
			HasControlPressed = KeyStates.HasFlag(DragDropKeyStates.ControlKey);
			this.Action = escapePressed ? DragAction.Cancel : (keyStates == DragDropKeyStates.None ? DragAction.Drop : action);
			this.KeyStates = keyStates;
			this.EscapePressed = escapePressed;
			QueryContinueAppointmentDragEventArgs args = CreateQueryContinueAppointmentDragEventArgs(SourceAppointments, DragAppointments.AsReadOnly(), KeyStates, EscapePressed, Action);
			handler.Scheduler.RaiseQueryContinueAppointmentDrag(args);
			Action = args.Action;
			if(Action == DragAction.Cancel)
				ChangeState(DragAppointmentsState.Cancel);
			if(Action == DragAction.Drop)
				return;
			// Effect switching happens only while the drag is shown.
			if(State != DragAppointmentsState.ShowDrag)
				return;
			// The right button always keeps Move. Pressing Ctrl switches Move to Copy only when
			// Copy is allowed, and releasing it switches back only when Move is allowed.
			if(keyStates.HasFlag(DragDropKeyStates.RightMouseButton))
				OnQueryContinueDragCore(handler, DragDropEffects.Move);
			else if(keyStates.HasFlag(DragDropKeyStates.ControlKey)) {
				if(OverEffects == DragDropEffects.Move && AllowedEffects.HasFlag(DragDropEffects.Copy)) {
					OnQueryContinueDragCore(handler, DragDropEffects.Copy);
					handler.UpdateAppointmentDragDropEffects(LastOverEffects);
				}
			} else {
				if(OverEffects == DragDropEffects.Copy && AllowedEffects.HasFlag(DragDropEffects.Move)) {
					OnQueryContinueDragCore(handler, DragDropEffects.Move);
					handler.UpdateAppointmentDragDropEffects(LastOverEffects);
				}
			}
		}
		/// <summary>
		/// Stores the current data, keys and allowed effects, then acts on State. HideDrag tries to
		/// show the drag again, Cancel forces None, and ShowDrag recalculates when the hit changed.
		/// Other states only keep the stored values.
		/// </summary>
		internal void OnDragOver(SchedulerMouseInputHandler handler, IDataObject data, DragDropEffects allowedEffects, DragDropEffects effects, DragDropKeyStates keyStates) {
			this.Data = data;
			this.KeyStates = keyStates;
			HasControlPressed = keyStates.HasFlag(DragDropKeyStates.ControlKey);
			AllowedEffects = allowedEffects;
			switch(State) {
				case DragAppointmentsState.HideDrag: {
						LayoutHitInfo = handler.CurrentLayoutHitInfo;
						MouseHitTime = handler.CreateDragMouseHitTime();
						if(CheckValid(LayoutHitInfo, MouseHitTime) && SourceAppointments.Count > 0) {
							DragDropEffects newOverEffects;
							// An outside drag re-initializes from the current keys and resource
							// each time it reappears. An internal drag keeps its original
							// initialization.
							if(IsFromOutside) {
								newOverEffects = CreateOverEffects(effects, false, HasControlPressed);
								foreach(AppointmentItem item in SourceAppointments)
									item.ResourceId = LayoutHitInfo.ViewModel.Resource.Id;
								InitializeDragFromOutside(handler, keyStates, newOverEffects);
							} else
								newOverEffects = CreateOverEffects(effects, InitializeInfo.UseContextMenu, HasControlPressed);
							CalculateTimeResource(handler, newOverEffects == DragDropEffects.Copy);
							// The DragAppointmentOver event sees None when any copy failed, and
							// whatever effect it returns becomes the new OverEffects.
							OverEffects = IsValidDragCalculationResults ? newOverEffects : DragDropEffects.None;
							DragAppointmentOverEventArgs args = CreateDragAppointmentOverEventArgs(
								IsFromOutside ? null : SourceAppointments, DragAppointments, ConflictedAppointments, Data,
								AllowedEffects, KeyStates, IsFromOutside, OverEffects.Value);
							handler.Scheduler.RaiseDragAppointmentOver(args);
							OverEffects = args.Effects;
							if(OverEffects == DragDropEffects.None)
								handler.ClearDragResizeAppointments();
							else {
								// A conflict of the primary copy sets the effect to None, but the
								// copies stay visible in ShowDrag.
								if(ConflictedAppointments[0].Count > 0) 
									OverEffects = DragDropEffects.None;
								ChangeState(DragAppointmentsState.ShowDrag);
								handler.ShowDragResizeAppointments();
							}
						} else {
							OverEffects = DragDropEffects.None;
							HideDrag(handler);
						}
						break;
					}
				case DragAppointmentsState.Cancel:
					OverEffects = DragDropEffects.None;
					handler.ClearDragResizeAppointments();
					break;
				case DragAppointmentsState.ShowDrag: {
						ISchedulerHitInfo layoutHitInfo = handler.CurrentLayoutHitInfo;
						DateTime? mouseHitTime = handler.CreateDragMouseHitTime();
						if(CheckValid(layoutHitInfo, mouseHitTime) && SourceAppointments.Count > 0) {
							DragDropEffects newOverEffects;
							// An outside drag without initialization data is set up here from the
							// current keys and the hovered resource.
							if(InitializeInfo == null && IsFromOutside) {
								newOverEffects = CreateOverEffects(effects, false, HasControlPressed);
								foreach(AppointmentItem item in SourceAppointments)
									item.ResourceId = LayoutHitInfo.ViewModel.Resource.Id;
								InitializeDragFromOutside(handler, keyStates, newOverEffects);
							} else
								newOverEffects = CreateOverEffects(effects, InitializeInfo.UseContextMenu, HasControlPressed);
							// If the effect, keys, resource and time cell are unchanged, the
							// copies keep their placement and only the hit info is updated.
							if(CanRecalculateTimeResource(handler, layoutHitInfo, newOverEffects, KeyStates)) {
								// For internal drags, a change such as Move to Copy is passed to
								// the handler so the sources' drag appearance follows it.
								if((OverEffects ?? InitializeInfo.Effects) != newOverEffects && !IsFromOutside) {
									handler.UpdateAppointmentDragDropEffects(newOverEffects);
								}
								OverEffects = newOverEffects;
								LayoutHitInfo = layoutHitInfo;
								MouseHitTime = mouseHitTime;
								CalculateTimeResource(handler, newOverEffects == DragDropEffects.Copy);
								OverEffects = IsValidDragCalculationResults ? newOverEffects : DragDropEffects.None;
								DragAppointmentOverEventArgs args = CreateDragAppointmentOverEventArgs(
									IsFromOutside ? null : SourceAppointments, DragAppointments, ConflictedAppointments, Data,
									AllowedEffects, KeyStates, IsFromOutside, OverEffects.Value);
								handler.Scheduler.RaiseDragAppointmentOver(args);
								OverEffects = args.Effects;
								if(OverEffects == DragDropEffects.None) {
									OverEffects = DragDropEffects.None;
									HideDrag(handler);
								} else {
									if(ConflictedAppointments[0].Count > 0) 
										OverEffects = DragDropEffects.None;
									ChangeState(DragAppointmentsState.ShowDrag);
									handler.ShowDragResizeAppointments();
								}
							} else {
								OverEffects = newOverEffects;
								LayoutHitInfo = layoutHitInfo;
								MouseHitTime = mouseHitTime;
								ChangeState(DragAppointmentsState.ShowDrag);
							}
						} else {
							LayoutHitInfo = layoutHitInfo;
							MouseHitTime = mouseHitTime;
							OverEffects = DragDropEffects.None;
							HideDrag(handler);
						}
						break;
					}
			}
		}
		AppointmentItem GetAppointment(AppointmentViewModel viewModel) {
			return viewModel != null ? viewModel.Appointment : null;
		}
		/// <summary>
		/// The user handler may switch off default cursors; the choice is kept for OnGiveFeedback
		/// to return to WPF.
		/// </summary>
		internal void OnGiveFeedback(SchedulerMouseInputHandler handler, bool useDefaultCursors) {
			GiveAppointmentDragFeedbackEventArgs args = new GiveAppointmentDragFeedbackEventArgs(SourceAppointments, DragAppointments, ConflictedAppointments, LastOverEffects);
			args.UseDefaultCursors = useDefaultCursors;
			handler.Scheduler.RaiseGiveAppointmentDragFeedback(args);
			UseDefaultCursors = args.UseDefaultCursors;
		}
		/// <summary>
		/// HasDrop tells FinishAppointmentDrag that the drop happened in this control. Outside
		/// drags add copies, right-button internal drags open the command menu, and other drags
		/// apply the drop at once.
		/// </summary>
		internal void OnDragDrop(SchedulerMouseInputHandler handler, DragDropKeyStates keyStates) {
			HasDrop = true;
			KeyStates = keyStates;
			if(IsFromOutside) {
				OnDragDropFromOutside(handler);
			} else if(InitializeInfo.UseContextMenu) {
				ChangeState(DragAppointmentsState.ContextMenu);
				handler.ClearDragResizeAppointments();
				handler.OpenAppointmentDragContextMenu();
			} else {
				OverEffects = OnInternalDragDrop(handler);
			}
		}
		/// <summary>
		/// A drop chosen from the menu has no keys. Cancellation restores the original selection.
		/// Copy adds copies and Move edits sources, each only if AllowedEffects permits it;
		/// otherwise nothing changes.
		/// </summary>
		internal void OnDragDropFromCommand(SchedulerMouseInputHandler handler, DragDropEffects dropEffects) {
			KeyStates = DragDropKeyStates.None;
			OverEffects = dropEffects;
			ChangeState(DragAppointmentsState.Drop);
			DropAppointmentEventArgs args = CreateDropAppointmentEventArgs(
				IsFromOutside ? null : SourceAppointments, DragAppointments, ConflictedAppointments, Data,
				AllowedEffects, KeyStates, IsFromOutside, dropEffects);
			handler.Scheduler.RaiseDropAppointment(args);
			if(args.Cancel) {
				ChangeState(DragAppointmentsState.Cancel);
				RestoreSourceAppointmentSelection(handler);
			} else {
				if(dropEffects == DragDropEffects.Copy) {
					if(AllowedEffects.HasFlag(DragDropEffects.Copy)) {
						if(CanAddNewAppointments)
							AddNewAppointments(handler);
						if(ChangedAppointments.Count > 0)
							SelectChangedAppointments(handler);
						else
							RestoreSourceAppointmentSelection(handler);
					}
				} else if(dropEffects == DragDropEffects.Move) {
					if(AllowedEffects.HasFlag(DragDropEffects.Move)) {
						if(CanUpdateSourceAppointments)
							UpdateSourceAppointments(handler);
						if(ChangedAppointments.Count > 0)
							SelectChangedAppointments(handler);
						else
							RestoreSourceAppointmentSelection(handler);
					}
				}
			}
		}
		/// <summary>
		/// Sources are passed as null in the drop event for outside drags, and a non-cancelled drop
		/// always adds new appointments. The preview is cleared in both cases.
		/// </summary>
		void OnDragDropFromOutside(SchedulerMouseInputHandler handler) {
			DropAppointmentEventArgs args = CreateDropAppointmentEventArgs(
				IsFromOutside ? null : SourceAppointments, DragAppointments, ConflictedAppointments, Data,
				AllowedEffects, KeyStates, IsFromOutside, LastOverEffects);
			handler.Scheduler.RaiseDropAppointment(args);
			if(args.Cancel) {
				ChangeState(DragAppointmentsState.Cancel);
			} else {
				ChangeState(DragAppointmentsState.Drop);
				if(CanAddNewAppointments)
					AddNewAppointments(handler);
				if(ChangedAppointments.Count > 0)
					SelectChangedAppointments(handler);
			}
			handler.ClearDragResizeAppointments();
		}
		/// <summary>
		/// The effect returned by the DropAppointment event decides between adding copies (Copy)
		/// and editing sources (Move). When nothing changed, the selection returns to the sources.
		/// </summary>
		DragDropEffects OnInternalDragDrop(SchedulerMouseInputHandler handler) {
			DropAppointmentEventArgs args = CreateDropAppointmentEventArgs(
				IsFromOutside ? null : SourceAppointments, DragAppointments, ConflictedAppointments, Data,
				AllowedEffects, KeyStates, IsFromOutside, LastOverEffects);
			handler.Scheduler.RaiseDropAppointment(args);
			if(args.Cancel) {
				ChangeState(DragAppointmentsState.Cancel);
			} else {
				ChangeState(DragAppointmentsState.Drop);
				if(args.Effects == DragDropEffects.Copy && CanAddNewAppointments)
					AddNewAppointments(handler);
				else if(args.Effects == DragDropEffects.Move && CanUpdateSourceAppointments)
					UpdateSourceAppointments(handler);
				if(ChangedAppointments.Count > 0)
					SelectChangedAppointments(handler);
				else
					RestoreSourceAppointmentSelection(handler);
			}
			return args.Effects;
		}
		/// <summary>
		/// Does nothing when the pointer is not over a cell or all-day area. Otherwise the new
		/// effect is also written into the last DragOver args so WPF shows the matching cursor.
		/// None hides the copies.
		/// </summary>
		void OnQueryContinueDragCore(SchedulerMouseInputHandler handler, DragDropEffects newOverEffects) {
			LayoutHitInfo = handler.CurrentLayoutHitInfo;
			if(!CheckValid(LayoutHitInfo, handler.CreateDragMouseHitTime())) {
				return;
			}
			OverEffects = newOverEffects;
			DragEventArgs dragEventArgs = handler.CurrentDragOverEventArgs;
			if(dragEventArgs != null) {
				if(dragEventArgs.Effects != OverEffects)
					dragEventArgs.Effects = newOverEffects;
			}
			if(OverEffects == DragDropEffects.None) {
				ChangeState(DragAppointmentsState.HideDrag);
				handler.ClearDragResizeAppointments();
				return;
			}
		}
		/// <summary>
		/// In the ContextMenu state the leave is ignored, since the menu takes over the pointer.
		/// </summary>
		void OnDragLeaveCore(SchedulerMouseInputHandler handler, DragEventArgs e) {
			if(!IsInitialized || State == DragAppointmentsState.ContextMenu)
				return;
			// When WPF reports no allowed effects and the drag is from outside, never hit a cell
			// or has a primary conflict, the drag is cancelled and reset. Otherwise the copies are
			// only hidden, and CanInternalDrop false tells FinishAppointmentDrag the pointer is
			// outside.
			if(e.AllowedEffects == DragDropEffects.None && (IsFromOutside || LayoutHitInfo == null || HasPrimaryConflicts)) {
				Action = DragAction.Cancel;
				KeyStates = DragDropKeyStates.None;
				OverEffects = DragDropEffects.None;
				if(!IsFromOutside)
					OnCompleteDragDrop(handler, DragDropEffects.None);
				OnClearDragDrop(handler);
				return;
			}
			CanInternalDrop = false;
			ChangeState(DragAppointmentsState.HideDrag);
			handler.ClearDragResizeAppointments();
			e.Handled = true;
			e.Effects = DragDropEffects.None;
		}
		#endregion
		#region Common
		/// <summary>
		/// Only internal drags store a pressed point, so outside drags never start here.
		/// </summary>
		internal bool CanInternalStartDrag(ISchedulerHitInfo layoutHitInfo) {
			if(InitializeInfo != null && InitializeInfo.Appointment != null)
				if(InitializeInfo.PressedPoint.HasValue && layoutHitInfo != null)
					return DragResizeAppointmentHelper.IsLeaveMinimumDragDistance(InitializeInfo.PressedPoint.Value, layoutHitInfo.HitPoint);
			return false;
		}
		/// <summary>
		/// With no selected appointment, this returns with empty lists and the state stays
		/// MouseMove. Otherwise it serializes the sources, makes edited copies, derives the allowed
		/// effects and places the copies. The WPF drag always starts, shown if the placement is
		/// valid, the effect is not None and the primary copy has no conflict, and hidden
		/// otherwise.
		/// </summary>
		internal void StartAppointmentDrag(SchedulerMouseInputHandler handler) {
			SourceAppointments.Clear();
			DragAppointments.Clear();
			ConflictedAppointments.Clear();
			List<AppointmentItem> sourceAppointments = CreateInternalSourceAppointments(handler);
			if(sourceAppointments == null || sourceAppointments.Count == 0) {
				return;
			}
			SourceAppointments.AddRange(CreateInternalSourceAppointments(handler));
			Data = CreateData(SourceAppointments);
			DragAppointments.AddRange(handler.CreateEditedAppointmentsCopy(SourceAppointments));
			for(int i = 0; i < DragAppointments.Count; i++)
				ConflictedAppointments.Add(new List<AppointmentItem>());
			KeyStates = InitializeInfo.KeyStates;
			LayoutHitInfo = handler.CurrentLayoutHitInfo;
			MouseHitTime = handler.CreateDragMouseHitTime();
			AllowedEffects = CreateAllowEffects(handler);
			if(CheckValid(LayoutHitInfo, MouseHitTime)) {
				CalculateTimeResource(handler, InitializeInfo.Effects == DragDropEffects.Copy);
				if(!IsValidDragCalculationResults) {
					InitializeInfo.ClearEffects();
				} else if(InitializeInfo.Effects != DragDropEffects.None && ConflictedAppointments[0].Count == 0) {
					ChangeState(DragAppointmentsState.ShowDrag);
					OnStartAppointmentDrag(handler);
					return;
				}
			}
			ChangeState(DragAppointmentsState.HideDrag);
			OnStartAppointmentDrag(handler);
		}
		/// <summary>
		/// The pressed appointment comes first and the rest of the selection follows in selection
		/// order. The pressed appointment is included even if it is not in the selection; the
		/// result is null when nothing is selected.
		/// </summary>
		List<AppointmentItem> CreateInternalSourceAppointments(SchedulerMouseInputHandler handler) {
			ObservableCollection<AppointmentItem> selectedAppointments = handler.AppointmentSelectionController.SelectedAppointments;
			if(selectedAppointments == null || selectedAppointments.Count == 0 || InitializeInfo == null)
				return null;
			AppointmentItem pressedAppointment = InitializeInfo.Appointment;
			if(pressedAppointment == null)
				return null;
			List<AppointmentItem> result = new List<AppointmentItem>(selectedAppointments.Count);
			result.Add(pressedAppointment);
			if(selectedAppointments.Count > 1)
				result.AddRange(selectedAppointments.Where(a => a != pressedAppointment));
			return result;
		}
		/// <summary>
		/// A Cancel action raises completion as cancelled and restores the selection. A Move result
		/// removes the sources from the scheduler, which is how a drop on another target finishes a
		/// move. Drops applied inside this control pass None.
		/// </summary>
		internal void OnCompleteDragDrop(SchedulerMouseInputHandler handler, DragDropEffects completeEffects) {
			CompleteAppointmentDragDropEventArgs args = CreateCompleteAppointmentDragDropEventArgs(Action == DragAction.Cancel, completeEffects);
			handler.Scheduler.RaiseCompleteAppointmentDragDrop(args);
			ChangeState(DragAppointmentsState.Complete);
			if(args.Canceled)
				RestoreSourceAppointmentSelection(handler);
			else if(args.Effects == DragDropEffects.Move)
				handler.RemoveAppointments(SourceAppointments);
		}
		/// <summary>
		/// Recalculation is skipped only when the effect, keys and resource are unchanged and the
		/// helper reports that the time cell did not change for the current snapping and view.
		/// </summary>
		protected virtual bool CanRecalculateTimeResource(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo, DragDropEffects newOverEffects, DragDropKeyStates keyStates) {
			if(LayoutHitInfo != null && OverEffects == newOverEffects && KeyStates == keyStates && LayoutHitInfo.ViewModel.Resource == layoutHitInfo.ViewModel.Resource)
				return DragResizeAppointmentHelper.CanRecalculateTime(LayoutHitInfo, layoutHitInfo, handler.SnapToCell, handler.ActiveViewType == ViewType.TimelineView);
			return true;
		}
		/// <summary>
		/// All state changes pass through this overridable method.
		/// </summary>
		protected virtual void ChangeState(DragAppointmentsState state) {
			State = state;
		}
		void HideDrag(SchedulerMouseInputHandler handler) {
			ChangeState(DragAppointmentsState.HideDrag);
			handler.ClearDragResizeAppointments();
		}
		#endregion
		#region DragEventArgsCreator
		StartAppointmentDragEventArgs CreateStartAppointmentDragArgs(IReadOnlyList<AppointmentItem> sourceAppointments,
			IReadOnlyList<AppointmentItem> dragAppointments, IDataObject data, DragDropEffects allowedEffects) {
			return new StartAppointmentDragEventArgs(SourceAppointments, DragAppointments) {
				Data = data,
				AllowedEffects = allowedEffects
			};
		}
		StartAppointmentDragFromOutsideEventArgs CreateStartAppointmentDragFromOutsideEventArgs(
				IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates keyStates,
				IList<AppointmentItem> dragAppointments, DragDropEffects effects) {
			return new StartAppointmentDragFromOutsideEventArgs(data, allowedEffects, keyStates, dragAppointments) {
				Effects = effects
			};
		}
		/// <summary>
		/// The read-only drag list is passed so user code can inspect the copies without changing
		/// the list itself.
		/// </summary>
		QueryContinueAppointmentDragEventArgs CreateQueryContinueAppointmentDragEventArgs(
			IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments,
			DragDropKeyStates keyStates, bool escapePressed, DragAction action) {
			return new QueryContinueAppointmentDragEventArgs(sourceAppointments, dragAppointments, keyStates, escapePressed) {
				Action = action
			};
		}
		DragAppointmentOverEventArgs CreateDragAppointmentOverEventArgs(
			IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments,
			IReadOnlyList<IList<AppointmentItem>> conflictedAppointments,
			IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates keyStates, bool isFromOutside, DragDropEffects effects) {
			return new DragAppointmentOverEventArgs(sourceAppointments, dragAppointments, conflictedAppointments, data, allowedEffects, keyStates, isFromOutside) {
				Effects = effects
			};
		}
		DropAppointmentEventArgs CreateDropAppointmentEventArgs(
			IReadOnlyList<AppointmentItem> sourceAppointments, IReadOnlyList<AppointmentItem> dragAppointments,
			IReadOnlyList<IReadOnlyList<AppointmentItem>> conflictedAppointments,
			IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates keyStates, bool isFromOutside, DragDropEffects effects) {
			return new DropAppointmentEventArgs(sourceAppointments, dragAppointments, conflictedAppointments, data, allowedEffects, keyStates, isFromOutside) {
				Effects = effects
			};
		}
		CompleteAppointmentDragDropEventArgs CreateCompleteAppointmentDragDropEventArgs(bool canceled, DragDropEffects effects) {
			return new CompleteAppointmentDragDropEventArgs(canceled) {
				Effects = effects
			};
		}
		#endregion
		#region Calculate
		/// <summary>
		/// Requires at least one source and one drag copy, equally many, and a LayoutHitInfo. The
		/// primary copy is placed relative to the hovered cell, and each other copy keeps its
		/// offset to the primary. Then per-copy conflicts are written into ConflictedAppointments
		/// by index.
		/// </summary>
		void CalculateTimeResource(SchedulerMouseInputHandler handler, bool copy) {
			int count = DragAppointments.Count;
			Errors.Clear();
			Differences.Clear();
			AppointmentItem primarySourceAppointment = SourceAppointments[0];
			AppointmentItem primaryDragAppointment = DragAppointments[0];
			CalculatePrimaryTime(handler, primarySourceAppointment, primaryDragAppointment);
			CalculateTimeResourceCore(handler, primarySourceAppointment, primaryDragAppointment, copy, (SchedulerMouseInputHandler h, AppointmentItem a) => CreatePrimaryResourceIds(h, a));
			for(int i = 1; i < count; i++) {
				AppointmentItem sourceAppointment = SourceAppointments[i];
				AppointmentItem dragAppointment = DragAppointments[i];
				CalculateSecondaryTime(handler, primarySourceAppointment, primaryDragAppointment, sourceAppointment, dragAppointment);
				CalculateTimeResourceCore(handler, sourceAppointment, dragAppointment, copy, (SchedulerMouseInputHandler h, AppointmentItem a) => CreateSecondaryResourceIds(h, a));
			}
			List<IList<AppointmentItem>> conflictedAppointments = handler.CalculateConflicts(SourceAppointments, DragAppointments, copy);
			for(int i = 0; i < conflictedAppointments.Count; i++)
				ConflictedAppointments[i] = conflictedAppointments[i].ToList();
		}
		/// <summary>
		/// Example with snapping: cell 14:00 plus offset 15 min gives a start of 14:15. Without
		/// snapping: mouse at 14:37 minus the 25 min grab offset gives 14:12. Month view always
		/// snaps to the cell start plus offset.
		/// </summary>
		void CalculatePrimaryTime(SchedulerMouseInputHandler handler, AppointmentItem sourceAppointment, AppointmentItem dragAppointment) {
			ViewType viewType = handler.ActiveViewType.Value;
			DateTimeRange layoutHitInfoInterval = LayoutHitInfo.ViewModel.Interval;
			if(viewType == ViewType.MonthView) {
				dragAppointment.Start = layoutHitInfoInterval.Start + InitializeInfo.AppointmentOffsetRelativeToCell;
				dragAppointment.End = dragAppointment.Start + dragAppointment.Duration;
				dragAppointment.AllDay = sourceAppointment.AllDay;
			} else if(viewType == ViewType.TimelineView) {
				dragAppointment.Start = handler.SnapToCell ? layoutHitInfoInterval.Start + InitializeInfo.AppointmentOffsetRelativeToCell : MouseHitTime.Value - InitializeInfo.MouseOffsetRelativeToAppointment;
				dragAppointment.End = dragAppointment.Start + dragAppointment.Duration;
				// In timeline view the AllDay flag is kept only for copies that start at midnight
				// and have positive length.
				dragAppointment.AllDay = sourceAppointment.AllDay && dragAppointment.Duration > TimeSpan.Zero && dragAppointment.Start.TimeOfDay.Ticks == 0;
			} else {
				// Appointments lasting a day or longer are handled like all-day ones.
				var sourceAppointmentIsAllDayOrLongerThenDay = sourceAppointment.AllDay || sourceAppointment.Duration >= TimeSpan.FromDays(1);
				if(handler.ShowAllDayArea) {
					if(LayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
						if(sourceAppointmentIsAllDayOrLongerThenDay) {
							dragAppointment.Start = layoutHitInfoInterval.Start + InitializeInfo.AppointmentOffsetRelativeToCell;
							dragAppointment.End = dragAppointment.Start + sourceAppointment.Duration;
						} else {
							// A short appointment dropped on the all-day area starts at the cell
							// start, keeps its length and becomes all-day.
							dragAppointment.Start = layoutHitInfoInterval.Start;
							dragAppointment.End = dragAppointment.Start + sourceAppointment.Duration;
						}
						dragAppointment.AllDay = true;
					} else {
						// A long appointment moved into time cells takes the cell's length, so a
						// 30-minute cell gives a 30-minute appointment.
						if(sourceAppointmentIsAllDayOrLongerThenDay) {
							if(handler.SnapToCell) {
								dragAppointment.Start = layoutHitInfoInterval.Start;
								dragAppointment.End = dragAppointment.Start + layoutHitInfoInterval.Duration;
							} else {
								dragAppointment.Start = MouseHitTime.Value;
								dragAppointment.End = dragAppointment.Start + layoutHitInfoInterval.Duration;
							}
						} else {
							if(handler.SnapToCell) {
								dragAppointment.Start = layoutHitInfoInterval.Start + InitializeInfo.AppointmentOffsetRelativeToCell;
								dragAppointment.End = dragAppointment.Start + sourceAppointment.Duration;
							} else {
								dragAppointment.Start = MouseHitTime.Value - InitializeInfo.MouseOffsetRelativeToAppointment;
								dragAppointment.End = dragAppointment.Start + sourceAppointment.Duration;
							}
						}
						dragAppointment.AllDay = false;
					}
				} else {
					dragAppointment.Start = handler.SnapToCell ? layoutHitInfoInterval.Start + InitializeInfo.AppointmentOffsetRelativeToCell : MouseHitTime.Value - InitializeInfo.MouseOffsetRelativeToAppointment;
					dragAppointment.End = dragAppointment.Start + sourceAppointment.Duration;
					dragAppointment.AllDay = sourceAppointmentIsAllDayOrLongerThenDay;
				}
			}
		}
		/// <summary>
		/// Each secondary copy keeps its offset to the primary. For example, primary source 9:00
		/// and secondary 11:00 with the primary copy at 13:00 put the secondary copy at 15:00.
		/// </summary>
		void CalculateSecondaryTime(SchedulerMouseInputHandler handler, AppointmentItem primarySourceAppointment, AppointmentItem primaryDragAppointment, AppointmentItem secondarySourceAppointment, AppointmentItem secondaryDragAppointment) {
			ViewType viewType = handler.ActiveViewType.Value;
			if(viewType == ViewType.MonthView) {
				secondaryDragAppointment.Start = primaryDragAppointment.Start + (secondarySourceAppointment.Start - primarySourceAppointment.Start);
				secondaryDragAppointment.End = secondaryDragAppointment.Start + secondarySourceAppointment.Duration;
				secondaryDragAppointment.AllDay = secondarySourceAppointment.AllDay;
			} else if(viewType == ViewType.TimelineView) {
				secondaryDragAppointment.Start = primaryDragAppointment.Start + (secondarySourceAppointment.Start - primarySourceAppointment.Start);
				secondaryDragAppointment.End = secondaryDragAppointment.Start + secondarySourceAppointment.Duration;
				if(secondarySourceAppointment.AllDay) {
					secondaryDragAppointment.AllDay = secondaryDragAppointment.Duration > TimeSpan.Zero && secondaryDragAppointment.Start.TimeOfDay.Ticks == 0;
				}
			} else {
				if(handler.ShowAllDayArea) {
					bool isPrimarySourceAppointmentAllDay = primarySourceAppointment.AllDay || primarySourceAppointment.Duration >= TimeSpan.FromDays(1);
					bool isSecondarySourceAppointmentAllDay = secondarySourceAppointment.AllDay || secondarySourceAppointment.Duration >= TimeSpan.FromDays(1);
					if(LayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
						// If an all-day primary stays on the same day, timed secondaries keep
						// their original times.
						if(isPrimarySourceAppointmentAllDay && !isSecondarySourceAppointmentAllDay && primarySourceAppointment.Start.Day == primaryDragAppointment.Start.Day) {
							secondaryDragAppointment.AllDay = false;
							secondaryDragAppointment.Start = secondarySourceAppointment.Start;
							secondaryDragAppointment.End = secondarySourceAppointment.End;
						} else {
							secondaryDragAppointment.AllDay = true;
							secondaryDragAppointment.Start = primaryDragAppointment.Start + (secondarySourceAppointment.Start - primarySourceAppointment.Start);
							secondaryDragAppointment.End = secondaryDragAppointment.Start + secondarySourceAppointment.Duration;
						}
					} else {
						// An all-day secondary with a timed primary stays unchanged while the
						// primary has not moved. Once the primary moves, it becomes timed with the
						// cell's length.
						if(!isPrimarySourceAppointmentAllDay && isSecondarySourceAppointmentAllDay) {
							if(primarySourceAppointment.Start == primaryDragAppointment.Start) {
								secondaryDragAppointment.Start = secondarySourceAppointment.Start;
								secondaryDragAppointment.End = secondaryDragAppointment.Start + secondaryDragAppointment.Duration;
								secondaryDragAppointment.AllDay = true;
							} else {
								secondaryDragAppointment.AllDay = false;
								secondaryDragAppointment.Start = primaryDragAppointment.Start + (secondarySourceAppointment.Start - primarySourceAppointment.Start);
								secondaryDragAppointment.End = secondaryDragAppointment.Start + LayoutHitInfo.ViewModel.Interval.Duration;
							}
						} else if(isPrimarySourceAppointmentAllDay && isSecondarySourceAppointmentAllDay) {
							secondaryDragAppointment.AllDay = false;
							secondaryDragAppointment.Start = primaryDragAppointment.Start + (secondarySourceAppointment.Start - primarySourceAppointment.Start);
							secondaryDragAppointment.End = secondaryDragAppointment.Start + LayoutHitInfo.ViewModel.Interval.Duration;
						} else {
							secondaryDragAppointment.AllDay = false;
							secondaryDragAppointment.Start = primaryDragAppointment.Start + (secondarySourceAppointment.Start - primarySourceAppointment.Start);
							secondaryDragAppointment.End = secondaryDragAppointment.Start + secondarySourceAppointment.Duration;
						}
					}
				} else {
					secondaryDragAppointment.AllDay = secondarySourceAppointment.AllDay;
					secondaryDragAppointment.Start = primaryDragAppointment.Start + (secondarySourceAppointment.Start - primarySourceAppointment.Start);
					secondaryDragAppointment.End = secondaryDragAppointment.Start + secondaryDragAppointment.Duration;
				}
			}
		}
		/// <summary>
		/// Appends exactly one error and one difference per call, keeping both lists aligned with
		/// DragAppointments. A resource change that the handler does not allow gives
		/// InvalidChangeResources.
		/// </summary>
		void CalculateTimeResourceCore(SchedulerMouseInputHandler handler, AppointmentItem sourceAppointment, AppointmentItem dragAppointment, bool copy, Func<SchedulerMouseInputHandler, AppointmentItem, IList<object>> createResourceIds) {
			IList<object> sourceResourceIds = sourceAppointment.ResourceIds;
			IList<object> dragResourceIds = createResourceIds(handler, sourceAppointment);
			dragAppointment.SetResourceIds(dragResourceIds);
			AppointmentsDifferences differences;
			DragResizeAppointmentsError error;
			if(HasResourcesDifferences(sourceResourceIds, dragResourceIds) &&
				!handler.CanDragAppointmentBetweenResources(IsFromOutside ? dragAppointment : sourceAppointment)) {
				differences = AppointmentsDifferences.Empty;
				error = DragResizeAppointmentsError.InvalidChangeResources;
			} else {
				// Outside copies have no source to compare against, so only creation rights are
				// checked, and the copy always becomes a normal appointment.
				if(IsFromOutside) {
					differences = AppointmentsDifferences.Empty;
					error = CreateErrorFromOutside(handler, dragAppointment.Interval);
					dragAppointment.Type = AppointmentType.Normal;
				} else {
					differences = CreateInternalDifferences(sourceAppointment, dragAppointment);
					error = CreateInternalError(handler, sourceAppointment, dragAppointment.Interval, differences, copy);
					dragAppointment.Type = CreateInternalAppointmentType(sourceAppointment.Type, differences, copy);
				}
			}
			Errors.Add(error);
			Differences.Add(differences);
		}
		/// <summary>
		/// Combines resource, time and core changes into one flag set. Empty means the copy equals
		/// its source.
		/// </summary>
		AppointmentsDifferences CreateInternalDifferences(AppointmentItem sourceAppointment, AppointmentItem dragAppointment) {
			bool hasResourcesDifferences = DragResizeAppointmentHelper.HasResourcesDifferences(sourceAppointment, dragAppointment);
			bool hasTimeDifferences = DragResizeAppointmentHelper.HasTimeDifferences(sourceAppointment, dragAppointment);
			bool hasCoreDifferences = DragResizeAppointmentHelper.HasCoreDifferences(sourceAppointment, dragAppointment);
			AppointmentsDifferences difference = AppointmentsDifferences.Empty;
			if(DragResizeAppointmentHelper.HasResourcesDifferences(sourceAppointment, dragAppointment))
				difference |= AppointmentsDifferences.Resources;
			if(DragResizeAppointmentHelper.HasTimeDifferences(sourceAppointment, dragAppointment))
				difference |= AppointmentsDifferences.Time;
			if(DragResizeAppointmentHelper.HasCoreDifferences(sourceAppointment, dragAppointment))
				difference |= AppointmentsDifferences.Core;
			return difference;
		}
		/// <summary>
		/// Copies always become normal appointments and unchanged items keep their type. For other
		/// changes the helper decides, with a resource change counting only when occurrences are
		/// converted on resource moves.
		/// </summary>
		AppointmentType CreateInternalAppointmentType(AppointmentType sourceType, AppointmentsDifferences differences, bool copy) {
			if(copy)
				return AppointmentType.Normal;
			if(differences == AppointmentsDifferences.Empty)
				return sourceType;
			return DragResizeAppointmentHelper.CreateEditedAppointmentType(
				sourceType == AppointmentType.Normal,
				differences.HasFlag(AppointmentsDifferences.Resources) && CompatibilitySettings.ConvertOccurrenceToNormalWhenDragBetweenResources);
		}
		/// <summary>
		/// InvalidChangeTime is returned when the range lies outside the limit interval, a copy is
		/// not permitted, or a changed occurrence cannot be converted.
		/// </summary>
		DragResizeAppointmentsError CreateInternalError(SchedulerMouseInputHandler handler, AppointmentItem sourceAppointment, DateTimeRange dragInterval, AppointmentsDifferences differences, bool copy) {
			if(!DragResizeAppointmentHelper.IsValidEditedRange(handler.LimitInterval, handler.BaseTimeScale, dragInterval) ||
				(copy && !IsValidCopySourceAppointment(handler, sourceAppointment, dragInterval)) ||
				(differences != AppointmentsDifferences.Empty && !IsValidMoveDragAppointment(handler, sourceAppointment, differences.HasFlag(AppointmentsDifferences.Resources), dragInterval)))
				return DragResizeAppointmentsError.InvalidChangeTime;
			return DragResizeAppointmentsError.None;
		}
		bool IsValidCopySourceAppointment(SchedulerMouseInputHandler handler, AppointmentItem appointment, DateTimeRange dragRange) {
			return handler.CanCopyAppointment(appointment) && handler.CanCreateAppointment(dragRange, appointment.Type != AppointmentType.Normal);
		}
		/// <summary>
		/// Matters only for an occurrence that changes resource while conversion is on. Then the
		/// new appointment must be creatable and the source deletable.
		/// </summary>
		bool IsValidMoveDragAppointment(SchedulerMouseInputHandler handler, AppointmentItem sourceAppointment, bool hasResourcesDifferences, DateTimeRange dragRange) {
			return !hasResourcesDifferences || !CompatibilitySettings.ConvertOccurrenceToNormalWhenDragBetweenResources ||
				!SchedulerUtils.IsOccurrenceType(sourceAppointment.Type) ||
				(handler.CanCreateAppointment(dragRange, sourceAppointment.Type != AppointmentType.Normal) && handler.CanDeleteAppointment(sourceAppointment));
		}
		DragResizeAppointmentsError CreateErrorFromOutside(SchedulerMouseInputHandler handler, DateTimeRange dragInterval) {
			if(!handler.CanCreateAppointment(dragInterval, false)) {
				return DragResizeAppointmentsError.InvalidChangeTime;
			}
			return DragResizeAppointmentsError.None;
		}
		/// <summary>
		/// Without grouping the ids are kept and an empty resource gives null. Dropping on the
		/// pressed resource also keeps them. A single-resource appointment takes the hovered
		/// resource; for example, A dragged from A to C gives [C]. Multi-resource appointments are
		/// shifted by distance when that option is set, otherwise they keep their ids if the
		/// hovered resource is among them, and else get [hovered].
		/// </summary>
		IList<object> CreatePrimaryResourceIds(SchedulerMouseInputHandler handler, AppointmentItem sourceAppointment) {
			if(handler.GroupType == SchedulerGroupType.None)
				return sourceAppointment.ResourceIds;
			if(sourceAppointment.HasEmptyResource())
				return null;
			object pressedResourceId = InitializeInfo.PressedResourceId;
			if(pressedResourceId == null)
				return sourceAppointment.HasEmptyResource() ? null : sourceAppointment.ResourceIds;
			ResourceItem pressedResource = LayoutHitInfo.ViewModel.Resource;
			object pressedResourceResourceId = pressedResource.Id;
			if(pressedResourceId.Equals(pressedResourceResourceId))
				return sourceAppointment.HasEmptyResource() ? null : sourceAppointment.ResourceIds;
			if(sourceAppointment.ResourceIds.Count == 1)
				return new List<object>(1) { pressedResourceResourceId };
			if(handler.KeepResourceDistanceOnAppointmentDrag) {
				ResourceItemCollection resources = handler.ResourceItems;
				return handler
					.CreateDragHitResources(GetResources(resources, sourceAppointment), resources.GetById(pressedResourceId), pressedResource)
					.Select(x => x.Id).ToList();
			} else {
				if(sourceAppointment.ResourceIds.Contains(pressedResourceResourceId))
					return sourceAppointment.ResourceIds;
				return new List<object>(1) { pressedResourceResourceId };
			}
		}
		/// <summary>
		/// Like the primary rules, but a single-resource secondary under the keep-distance option
		/// is shifted by the same pressed-to-hovered distance instead of jumping to the hovered
		/// resource.
		/// </summary>
		IList<object> CreateSecondaryResourceIds(SchedulerMouseInputHandler handler, AppointmentItem sourceAppointment) {
			if(handler.GroupType == SchedulerGroupType.None)
				return sourceAppointment.ResourceIds;
			if(sourceAppointment.HasEmptyResource())
				return null;
			object pressedResourceId = InitializeInfo.PressedResourceId;
			if(pressedResourceId == null)
				return sourceAppointment.ResourceIds;
			ResourceItem pressedResource = LayoutHitInfo.ViewModel.Resource;
			object pressedResourceResourceId = pressedResource.Id;
			if(pressedResourceId.Equals(pressedResourceResourceId))
				return sourceAppointment.ResourceIds;
			if(handler.KeepResourceDistanceOnAppointmentDrag) {
				if(sourceAppointment.ResourceIds.Count > 1) {
					return handler
						.CreateDragHitResources(GetResources(handler.ResourceItems, sourceAppointment), handler.ResourceItems.GetById(pressedResourceId), pressedResource)
						.Select(x => x.Id).ToList();
				} else {
					return new List<object>(1) { handler.
						CreateDragHitResource(handler.ResourceItems.GetById(sourceAppointment.ResourceId), handler.ResourceItems.GetById(pressedResourceId), pressedResource).Id };
				}
			} else {
				if(sourceAppointment.ResourceIds.Contains(pressedResourceResourceId))
					return sourceAppointment.ResourceIds;
				return new List<object>(1) { pressedResource.Id };
			}
		}
		/// <summary>
		/// Ids with no matching resource are dropped.
		/// </summary>
		IEnumerable<ResourceItem> GetResources(ResourceItemCollection resources, AppointmentItem appointment) {
			return appointment.ResourceIds.Select(id => resources.GetById(id)).Where(r => r != null);
		}
		/// <summary>
		/// Null or empty old ids differ only if new ids exist. Otherwise the comparison is
		/// order-sensitive, so [A,B] and [B,A] differ.
		/// </summary>
		bool HasResourcesDifferences(IList<object> oldResourceIds, IList<object> newResourceIds) {
			if(oldResourceIds == null || oldResourceIds.Count == 0)
				return newResourceIds != null && newResourceIds.Count > 0;
			return !oldResourceIds.SequenceEqual(newResourceIds);
		}
		#endregion
		#region Utils
		/// <summary>
		/// Auto-scroll runs only after the drag has really started.
		/// </summary>
		void ProcessScroll(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			if(IsStarted) {
				handler.CreateActualHotZoneAndActualScrollViewer(layoutHitInfo.HitPoint,
					layoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
				handler.ToggleScroll();
			}
		}
		/// <summary>
		/// Runs once handler.DoDragDrop returns. If the pointer was outside without a drop,
		/// completion uses the effect derived from AllowedEffects and Ctrl, so a Move can remove
		/// sources. Right-button drops return early and leave the state for the menu command. A
		/// drop inside this control completes with None.
		/// </summary>
		void FinishAppointmentDrag(SchedulerMouseInputHandler handler) {
			handler.ScrollController.StopScroll(handler);
			if(State == DragAppointmentsState.Clear)
				return;
			if(!HasDrop && !CanInternalDrop) {
				OnCompleteDragDrop(handler, LastOverEffects != DragDropEffects.None ? CreateOverEffects(AllowedEffects, false, HasControlPressed) : DragDropEffects.None);
				OnClearDragDrop(handler);
				return;
			}
			if(InitializeInfo.UseContextMenu) {
				return;
			}
			// Example: HasDrop true gives None. No drop, CanInternalDrop true, Action Cancel and
			// Move allowed without Ctrl gives Move.
			DragDropEffects completeEffects = HasDrop || (CanInternalDrop && Action == DragAction.Drop) ? DragDropEffects.None : CreateOverEffects(AllowedEffects, false, HasControlPressed);
			OnCompleteDragDrop(handler, completeEffects);
			OnClearDragDrop(handler);
		}
		/// <summary>
		/// Restores the sources' normal appearance for internal drags, stops scrolling, clears the
		/// preview, cache and every list, and resets the flags so the next press starts
		/// uninitialized.
		/// </summary>
		void OnClearDragDrop(SchedulerMouseInputHandler handler) {
			if(IsInitialized && !IsFromOutside) {
				OverEffects = DragDropEffects.None;
				handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			}
			ChangeState(DragAppointmentsState.Clear);
			handler.ClearDragResizeCache();
			handler.StopScroll();
			handler.ClearDragResizeAppointments();
			handler.AllowDataManipulation();
			Errors.Clear();
			Differences.Clear();
			ChangedAppointments.Clear();
			ConflictedAppointments.Clear();
			DragAppointments.Clear();
			SourceAppointments.Clear();
			InitializeInfo = null;
			UseDefaultCursors = true;
			HasDrop = false;
			CanInternalDrop = false;
			HasControlPressed = false;
			IsInitialized = false;
		}
		#endregion
		#region DragDropEffects & DragDropKeyStates
		/// <summary>
		/// Move requires permission to edit all sources and Copy requires permission to copy them;
		/// either or both may be missing.
		/// </summary>
		DragDropEffects CreateAllowEffects(SchedulerMouseInputHandler handler) {
			DragDropEffects result = DragDropEffects.None;
			if(handler.CanEditAppointments(SourceAppointments))
				result |= DragDropEffects.Move;
			if(handler.CanCopyAppointments(SourceAppointments))
				result |= DragDropEffects.Copy;
			return result;
		}
		#endregion
		#region Append & Update
		/// <summary>
		/// Each new item is a fresh appointment that receives the copy's properties. Copies with
		/// errors or conflicts are skipped, and ChangedAppointments is filled only when the handler
		/// accepts the additions.
		/// </summary>
		void AddNewAppointments(SchedulerMouseInputHandler handler) {
			int count = SourceAppointments.Count;
			List<AppointmentItem> appointments = new List<AppointmentItem>();
			for(int i = 0; i < count; i++) {
				if(Errors[i] == DragResizeAppointmentsError.None && ConflictedAppointments[i].Count == 0) {
					AppointmentItem result = handler.CreateAppointmentItem();
					AppointmentItem.CopyProperties(DragAppointments[i], result, false, true, false, false);
					appointments.Add(result);
				}
			}
			if(handler.AddAppointments(appointments, null, true)) {
				ChangedAppointments.AddRange(appointments);
			}
		}
		/// <summary>
		/// Unchanged or failing copies are skipped. An occurrence moved between resources while
		/// conversion is on becomes a deleted occurrence, and its copy is added as a new
		/// appointment. All other changes are edits of the source.
		/// </summary>
		void UpdateSourceAppointments(SchedulerMouseInputHandler handler) {
			int count = SourceAppointments.Count;
			List<AppointmentItem> editedSourceAppointments = new List<AppointmentItem>();
			List<AppointmentItem> editedTargetAppointments = new List<AppointmentItem>();
			List<AppointmentItem> addedTargetAppointments = new List<AppointmentItem>();
			List<List<AppointmentItem>> addedConflictedAppointments = new List<List<AppointmentItem>>();
			List<List<AppointmentItem>> editedConflictedAppointments = new List<List<AppointmentItem>>();
			for(int i = 0; i < count; i++) {
				AppointmentsDifferences differences = Differences[i];
				if(Errors[i] == DragResizeAppointmentsError.None && differences != AppointmentsDifferences.Empty) {
					if(SchedulerUtils.IsOccurrenceType(SourceAppointments[i].Type) && differences.HasFlag(AppointmentsDifferences.Resources) && CompatibilitySettings.ConvertOccurrenceToNormalWhenDragBetweenResources) {
						SourceAppointments[i].Type = AppointmentType.DeletedOccurrence;
						addedTargetAppointments.Add(DragAppointments[i]);
						addedConflictedAppointments.Add(ConflictedAppointments[i]);
					} else {
						editedSourceAppointments.Add(SourceAppointments[i]);
						editedTargetAppointments.Add(DragAppointments[i]);
						editedConflictedAppointments.Add(ConflictedAppointments[i]);
					}
				}
			}
			handler.AddAppointments(addedTargetAppointments, addedConflictedAppointments, false);
			handler.EditAppointments(editedSourceAppointments, editedTargetAppointments, editedConflictedAppointments, false);
		}
		#endregion
		#region Select
		/// <summary>
		/// Nothing is selected when there are no results, no hit, or a conflicting primary copy.
		/// </summary>
		void SelectChangedAppointments(SchedulerMouseInputHandler handler) {
			if(ConflictedAppointments.Count == 0)
				return;
			if(LayoutHitInfo == null || ConflictedAppointments[0].Count > 0)
				return;
			switch(handler.ActiveViewType.Value) {
				case ViewType.TimelineView:
					SelectChangedAppointmentsAndCellsCore(handler);
					break;
				case ViewType.MonthView:
					SelectChangedAppointmentsAndCellsFromCellSelection(handler);
					break;
				default:
					if(LayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea)
						SelectChangedAppointmentsAndCellsFromCellSelection(handler);
					else
						SelectChangedAppointmentsAndCellsCore(handler);
					break;
			}
		}
		/// <summary>
		/// The primary result becomes the only selected appointment with its own interval selected,
		/// and the others are added to both selections.
		/// </summary>
		void SelectChangedAppointmentsAndCellsCore(SchedulerMouseInputHandler handler) {
			AppointmentItem changedPrimaty = ChangedAppointments[0];
			AppointmentItemSelectionController appointmentController = handler.AppointmentSelectionController;
			CellSelectionController cellController = handler.CellSelectionController;
			appointmentController.SelectSingleAppointment(changedPrimaty);
			DateTimeRange interval = changedPrimaty.Interval;
			if(interval != DateTimeRange.Empty) {
				ResourceItem resource = handler.ResourceItems.GetById(changedPrimaty.ResourceId);
				if(resource != null)
					cellController.SetSelection(interval, resource);
				else
					cellController.SetSelection(interval);
			}
			int count = ChangedAppointments.Count;
			// Changed appointments hold only the items actually added, so they are read in their
			// own order rather than by drag index.
			for(int i = 1; i < count; i++) {
				AppointmentItem changedToContinue = ChangedAppointments[i];
				if(changedToContinue != null) {
					appointmentController.ContinueSelectionAppointment(changedToContinue);
					DateTimeRange continueInterval = changedToContinue.Interval;
					if(continueInterval != DateTimeRange.Empty)
						cellController.ContinueSelection(continueInterval, false);
				}
			}
		}
		/// <summary>
		/// Month cells and the all-day area select the whole hovered cell instead of each
		/// appointment's own interval. Nothing happens for empty or invalid cells.
		/// </summary>
		void SelectChangedAppointmentsAndCellsFromCellSelection(SchedulerMouseInputHandler handler) {
			IList<AppointmentItem> appointments = handler.AppointmentSelectionController.SelectedAppointments;
			CellSelectionController cellController = handler.CellSelectionController;
			ISelectableInterval layoutsHitInfoViewModel = LayoutHitInfo.ViewModel;
			if(layoutsHitInfoViewModel == null || layoutsHitInfoViewModel is EmptySelectableInterval)
				return;
			DateTimeRange interval = layoutsHitInfoViewModel.Interval;
			if(interval.IsEmpty || !interval.IsValid)
				return;
			appointments.Clear();
			ResourceItem resource = layoutsHitInfoViewModel.Resource;
			appointments.Add(ChangedAppointments[0]);
			cellController.SetSelection(interval, resource);
			int count = ChangedAppointments.Count;
			for(int i = 1; i < count; i++) {
				if(ChangedAppointments[i] != null) {
					appointments.Add(ChangedAppointments[i]);
					cellController.ContinueSelection(interval, false);
				}
			}
		}
		void RestoreSourceAppointmentSelection(SchedulerMouseInputHandler handler) {
			handler.AppointmentSelectionController.SelectAppointments(SourceAppointments);
		}
		#endregion
		#region Drag From Outside
		/// <summary>
		/// Outside drags use the first source as their pressed appointment and block data edits
		/// while they run.
		/// </summary>
		void InitializeDragFromOutside(SchedulerMouseInputHandler handler, DragDropKeyStates keyStates, DragDropEffects effects) {
			InitializeInfo = InitializeDragInfo.CreateFromOutside(SourceAppointments[0], keyStates, effects);
			handler.InitActualDragMode();
			handler.InitDragResizeCache(x => GetAppointments(DragAppointments, x));
			handler.DisallowDataManipulation();
			IsInitialized = true;
		}
		#endregion
		/// <summary>
		/// Returns null when the data object is missing or carries no appointment list.
		/// </summary>
		IEnumerable<AppointmentItemData> GetData(IDataObject data) {
			if(data == null)
				return null;
			if(!GetDataPresent(data))
				return null;
			return (IEnumerable<AppointmentItemData>)data.GetData(typeof(IEnumerable<AppointmentItemData>));
		}
		void SetData(IDataObject data, IEnumerable<AppointmentItemData> list) {
			data.SetData(typeof(IEnumerable<AppointmentItemData>), list);
		}
		bool GetDataPresent(IDataObject data) {
			return data.GetDataPresent(typeof(IEnumerable<AppointmentItemData>));
		}
		/// <summary>
		/// Returns appointments whose interval overlaps clientInterval, ordered by start, and an
		/// empty list for null input.
		/// </summary>
		List<AppointmentItem> GetAppointments(IEnumerable<AppointmentItem> appointments, DateTimeRange clientInterval) {
			if(appointments != null) {
				return appointments
					.Where(apt => apt.Interval.IntersectsWith(clientInterval, false))
					.OrderBy(apt => apt.Start)
					.ToList();
			}
			return new List<AppointmentItem>();
		}
		/// <summary>
		/// With the context menu, Move is returned if Copy or Move is offered. Otherwise Ctrl
		/// selects Copy and no Ctrl selects Move, each only if offered; anything else gives None.
		/// Example: Copy|Move without Ctrl gives Move.
		/// </summary>
		DragDropEffects CreateOverEffects(DragDropEffects effects, bool useContextMenu, bool hasControlPressed) {
			if(useContextMenu) {
				if(effects.HasFlag(DragDropEffects.Copy) || effects.HasFlag(DragDropEffects.Move))
					return DragDropEffects.Move;
				else
					return DragDropEffects.None;
			}
			if(!hasControlPressed) {
				if(effects.HasFlag(DragDropEffects.Move))
					return DragDropEffects.Move;
				else
					return DragDropEffects.None;
			} else {
				if(effects.HasFlag(DragDropEffects.Copy))
					return DragDropEffects.Copy;
				else
					return DragDropEffects.None;
			}
		}
		/// <summary>
		/// The sources are serialized as an AppointmentItemData list, the same format GetData reads
		/// for outside drags.
		/// </summary>
		DataObject CreateData(List<AppointmentItem> appointments) {
			DataObject data = new DataObject();
			List<AppointmentItemData> appointmentsList = new List<AppointmentItemData>();
			appointments.ForEach(x => appointmentsList.Add(SerializableItemDataHelper.CreateAppointmentData(x)));
			SetData(data, appointmentsList);
			return data;
		}
		/// <summary>
		/// A hit counts only over a cell or the all-day area with a known time.
		/// </summary>
		bool CheckValid(ISchedulerHitInfo layoutHitInfo, DateTime? mouseHitTime) {
			return
				layoutHitInfo != null && mouseHitTime != null &&
				(layoutHitInfo.HitTestType == SchedulerHitTestType.Cell || layoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
		}
		/// <summary>
		/// Needs at least one source and exactly as many copies as sources.
		/// </summary>
		bool CheckValid(IList<AppointmentItem> sourceAppointments, IList<AppointmentItem> dragAppointments) {
			return sourceAppointments != null && sourceAppointments.Count > 0 &&
				dragAppointments != null && dragAppointments.Count == sourceAppointments.Count;
		}
		#endregion
	}
}
