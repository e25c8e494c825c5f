/*
 * Routes mouse, wheel, keyboard, drag-and-drop and scroll events from scheduler layers to
 * whichever component owns the current gesture. That owner is the new drag controller, the resize
 * controller, a legacy drag or resize controller, or the mouse input state machine. Most handlers
 * first record the pointer position and event args and rebuild the hit infos, then forward by
 * priority: an initialized drag controller, an initialized resize controller, a gesture that can
 * start now, and finally the state machine. The collaborators read this cached context and call
 * back for scheduler data, permission checks, time and resource math and appointment edits.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Input {
	/// <summary>
	/// Holds the input context shared by the controllers: the last pointer position, the last mouse
	/// and drag args, hit infos, cached drag position, effects and key states. Its virtual members
	/// can be overridden to supply other scheduler data or services.
	/// </summary>
	internal class SchedulerMouseInputHandler {
		/// <summary>
		/// Marks "no drag position cached". HandleDragEnterLegacy treats any other
		/// CurrentDragDropPosition as a drag already in progress. ClearDragPosition resets the
		/// position to this value after a drop or a confirmed leave.
		/// </summary>
		static readonly Point EmptyPoint = new Point(0, 0);
		readonly SchedulerControl scheduler;
		/// <summary>
		/// Visible intervals and the appointment cache used for the drag and resize preview. Both
		/// are null until InitDragResizeCache runs and again after ClearDragResizeCache.
		/// </summary>
		List<DateTimeRange> dragResizeVisibleIntervals;
		AppointmentsCache dragResizeCache;
		/// <summary>
		/// Set by a legacy drag leave and cleared by the next drag enter. It lets the deferred
		/// leave work in HandleDragLeaveLegacy be skipped when the pointer re-enters before that
		/// work runs.
		/// </summary>
		bool isActualDragLeave;
		/// <summary>
		/// Key states saved together with CurrentDragDropPosition. HandleDragContinueLegacy
		/// compares them so that a Ctrl press or release still reaches the state machine even when
		/// the pointer has not moved.
		/// </summary>
		DragDropKeyStates currentDragDropKeyStates;
		/// <summary>
		/// Wires the default keyboard, mouse button, state machine, drag and resize services into
		/// the protected constructor.
		/// </summary>
		public SchedulerMouseInputHandler(SchedulerControl scheduler) : this(scheduler, new DefaultKeyboardService(), new DefaultMouseButtonStateService(), new SchedulerMouseInputStateController(), new DragAppointmentsController(), new ResizeAppointmentController()) {
		}
		/// <summary>
		/// The state machine is switched to its default state last, so the state sees a handler
		/// whose services and controllers are already assigned.
		/// </summary>
		protected SchedulerMouseInputHandler(SchedulerControl scheduler, IKeyboardService keyboardService, IMouseButtonStateService mouseService, SchedulerMouseInputStateController mouseStateController, DragAppointmentsController dragController, ResizeAppointmentController resizeController) {
			this.scheduler = scheduler;
			KeyboardService = keyboardService;
			MouseService = mouseService;
			ScrollController = new ScrollForDragController();
			DragController = dragController;
			ResizeController = resizeController;
			MouseStateController =  mouseStateController;
			MouseStateController.SwitchToDefaultState(this);
		}
		public SchedulerControl Scheduler { get { return scheduler; } }
		public LegacyAppointmentDragController LegacyDragController { get; set; }
		public LegacyAppointmentResizeController LegacyResizeController { get; set; }
		public AppointmentDragResizeMode ActualDragResizeMode { get; set; }
		public DragEventArgs CurrentDragOverEventArgs { get; set; }
		public IKeyboardService KeyboardService { get; private set; }
		public IMouseButtonStateService MouseService { get; private set; }
		public SchedulerMouseInputStateController MouseStateController { get; private set; }
		public DragAppointmentsController DragController { get; private set; }
		public ResizeAppointmentController ResizeController { get; private set; }
		public ScrollForDragController ScrollController { get; private set; }
		public Point CurrentMousePosition { get; private set; }
		public Point CurrentDragDropPosition { get; private set; }
		public DragDropEffects? CurrentDragDropEffects { get; private set; }
		public MouseEventArgs CurrentMouseEventArgs { get; protected set; }
		public SchedulerHitInfoCollection CurrentHitInfos { get; protected set; }
		/// <summary>
		/// CurrentHitInfo is the first entry of the collection, while CurrentLayoutHitInfo searches
		/// it for the appointment layout part. Both are null while no hit infos are computed.
		/// </summary>
		public ISchedulerHitInfo CurrentHitInfo { get { return CurrentHitInfos != null ? CurrentHitInfos.FirstOrDefault() : null; } }
		public ISchedulerHitInfo CurrentLayoutHitInfo { get { return CurrentHitInfos != null ? CurrentHitInfos.FindHitInfo(SchedulerHitTestType.AppointmentLayoutPart) : null; } }
		/// <summary>
		/// Moving, copying and cancelling a drop share one condition: either the new drag
		/// controller is initialized or a legacy drag controller holds view models.
		/// </summary>
		public bool CanMoveAppointmentsOnDrop { get { return DragController.IsInitialized || (LegacyDragController != null && LegacyDragController.HasViewModels); } }
		public bool CanCopyAppointmentsOnDrop { get { return DragController.IsInitialized || (LegacyDragController != null && LegacyDragController.HasViewModels); } }
		public bool CanCancelDropAppointments { get { return DragController.IsInitialized || (LegacyDragController != null && LegacyDragController.HasViewModels); } }
		/// <summary>
		/// Either Ctrl or Shift on either side of the keyboard counts as a multiple-selection
		/// modifier.
		/// </summary>
		public bool IsMultipleSelection { get { return IsCtrlPressed || IsShiftPressed; } }
		public bool IsShiftPressed { get { return KeyboardService.IsKeyDown(Key.LeftShift) || KeyboardService.IsKeyDown(Key.RightShift); } }
		public bool IsCtrlPressed { get { return KeyboardService.IsKeyDown(Key.LeftCtrl) || KeyboardService.IsKeyDown(Key.RightCtrl); } }
		public bool IsEscapePressed { get { return KeyboardService.IsKeyDown(Key.Escape); } }
		/// <summary>
		/// Button state is read through MouseService from the last recorded mouse args, not queried
		/// live from the device.
		/// </summary>
		public bool IsLeftButtonPressed { get { return MouseService.IsLeftButtonPressed(CurrentMouseEventArgs); } }
		public bool IsRightButtonPressed { get { return MouseService.IsRightButtonPressed(CurrentMouseEventArgs); } }
		public Dispatcher Dispatcher { get { return scheduler.Dispatcher; } }
		public virtual CellSelectionController CellSelectionController { get { return scheduler.CellSelectionController; } }
		public virtual AppointmentItemSelectionController AppointmentSelectionController { get { return scheduler.AppointmentSelectionController; } }
		public virtual InplaceEditorController InplaceEditorController { get { return scheduler.InplaceEditorController; } }
		public virtual ResourceItemCollection ResourceItems { get { return scheduler.ResourceItems; } }
		/// <summary>
		/// Chooses between the new drag controller and the legacy drag path. Legacy subscriptions
		/// force the legacy path. Having legacy and new drag subscriptions at the same time throws
		/// instead of picking one.
		/// </summary>
		public virtual bool CanUseDragController {
			get {
				if (scheduler.HasLegacyDragDropSubscription) {
					if (scheduler.HasNewDragDropSubscription)
						throw new InvalidOperationException("The SchedulerControl.AppointmentDrag and SchedulerControl.AppointmentDrop events are obsolete and cannot be used together with any of the following events (BC4918):\r\nStartAppointmentDrag, QueryContinueAppointmentDrag, DragAppointmentOver, GiveAppointmentDragFeedback, DropAppointment, CompleteAppointmentDragDrop, StartAppointmentDragFromOutside.");
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Same rule as CanUseDragController, applied to the resize event subscriptions.
		/// </summary>
		public virtual bool CanUseResizeController {
			get {
				if (scheduler.HasLegacyResizeSubscription) {
					if (scheduler.HasNewResizeSubscription)
						throw new InvalidOperationException("The SchedulerControl.AppointmentResize event is obsolete and cannot be used together with any of the following events (BC5117):\r\nStartAppointmentResize, QueryContinueAppointmentResize, ResizeAppointmentOver, CommitAppointmentResize, CompleteAppointmentResize.");
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Cell selection applies only when the pointer is not on an appointment control. The first
		/// hit info that is not a time region decides. For cells, all-day areas, day headers and
		/// resource headers it is true while the left button is pressed, while the right button is
		/// pressed on an unselected cell, or whenever any appointment is selected.
		/// </summary>
		public virtual bool HasCellSelection {
			get {
				if (HasAppointmentControl) return false;
				ISchedulerHitInfo hitInfo = (CurrentHitInfos != null ? CurrentHitInfos.FirstOrDefault(x => x.HitTestType != SchedulerHitTestType.TimeRegion) : null);
				if (hitInfo == null) return false;
				switch (hitInfo.HitTestType) {
					case SchedulerHitTestType.Cell:
					case SchedulerHitTestType.AllDayArea:
					case SchedulerHitTestType.DayHeader:
					case SchedulerHitTestType.TimeRegion:
					case SchedulerHitTestType.ResourceHeader:
						return IsLeftButtonPressed || (IsRightButtonPressed && !hitInfo.ViewModel.IsSelected) || scheduler.SelectedAppointments.Count > 0;
				}
				return false;
			}
		}
		public virtual bool HasAppointmentControl {
			get { return CurrentMouseEventArgs != null && CurrentMouseEventArgs.OriginalSource != null && CurrentMouseEventArgs.OriginalSource is AppointmentControl; }
		}
		/// <summary>
		/// Prefers the appointment control that raised the last mouse event. Otherwise it falls
		/// back to the view model of the first hit info, which yields null when that hit is not an
		/// appointment.
		/// </summary>
		public virtual AppointmentItem CurrentHitAppointment {
			get {
				if (CurrentMouseEventArgs == null) return null;
				var appointmentControl = CurrentMouseEventArgs.OriginalSource as AppointmentControl;
				if (appointmentControl != null && appointmentControl.ViewModel != null) return appointmentControl.ViewModel.Appointment;
				if (CurrentHitInfo == null) return null;
				var viewModel = CurrentHitInfo.ViewModel as AppointmentViewModel;
				return viewModel != null ? viewModel.Appointment : null;
			}
		}
		public virtual SchedulerGroupType GroupType { get { return scheduler.GroupType; } }
		public virtual ViewType? ActiveViewType { get { return scheduler.ActiveViewType; } }
		/// <summary>
		/// False while no view is active or when the active view is not a day-based view.
		/// </summary>
		public virtual bool ShowAllDayArea { get { return ActiveViewType.HasValue ? (scheduler.ActiveView is DayViewBase) && ((DayViewBase)scheduler.ActiveView).ShowAllDayArea : false; } }
		public virtual bool KeepResourceDistanceOnAppointmentDrag { get { return scheduler.KeepResourceDistanceOnAppointmentDrag; } }
		/// <summary>
		/// Month view always snaps to cells. Other views snap only when the drag or resize mode set
		/// by InitActualDragMode or InitActualResizeMode is SnapToCell.
		/// </summary>
		public virtual bool SnapToCell { get { return ActiveViewType.HasValue ? (ActiveViewType.Value == ViewType.MonthView || ActualDragResizeMode == AppointmentDragResizeMode.SnapToCell) : false; } }
		public virtual DateTimeRange LimitInterval { get { return scheduler.LimitInterval; } }
		/// <summary>
		/// Casts the active view to SchedulerViewBase, so it is only usable while such a view is
		/// active.
		/// </summary>
		public virtual ITimeScale BaseTimeScale { get { return ((SchedulerViewBase)scheduler.ActiveView).GetBaseTimeScale(); } }
		public virtual ScrollOnDragMode ScrollOnDrag { get { return scheduler.ScrollOnDrag; } }
		public virtual DateTimeRange SelectedInterval { get { return scheduler.SelectedInterval; } }
		public virtual ResourceItem SelectedResource { get { return scheduler.SelectedResource; } }
		/// <summary>
		/// A resize can be initialized only over an appointment layout part whose interval passes
		/// the scheduler's range check.
		/// </summary>
		internal bool CanInitializeResizeController {
			get {
				if (!ActiveViewType.HasValue)
					return false;
				ISchedulerHitInfo info = CurrentLayoutHitInfo;
				return ActiveViewType.HasValue && info != null && CheckValidRange(info.ViewModel.Interval);
			}
		}
		/// <summary>
		/// True only for a click on a cell or appointment whose interval lies wholly outside
		/// LimitInterval. For example, with a limit of days 1 to 10, a cell for day 12 clears the
		/// selection. A cell for day 10 that merely touches the boundary does not overlap apart
		/// from that bound, so it clears too.
		/// </summary>
		internal bool CanClearSelection {
			get {
				ISchedulerHitInfo info = CurrentHitInfo;
				if (info != null && info.ViewModel != null && !scheduler.LimitInterval.Contains(info.ViewModel.Interval) &&
				    DateTimeRangeHelper.IntersectWithoutBounds(info.ViewModel.Interval, scheduler.LimitInterval).IsEmpty) {
					return info.HitTestType == SchedulerHitTestType.Cell || info.HitTestType == SchedulerHitTestType.Appointment;
				}
				return false;
			}
		}
		/// <summary>
		/// An internal drag may start only from an appointment selection state with no resize side
		/// pressed and when the selected appointments may be dragged. Pressing both buttons blocks
		/// it unless the in-place editor is open. It is also blocked when no SchedulerViewBase is
		/// active.
		/// </summary>
		internal bool CanInternalStartDragController {
			get {
				if ((scheduler.InplaceEditorController.InplaceEditorViewModel == null && IsLeftButtonPressed && IsRightButtonPressed) || 
					(scheduler.ActiveView == null || !(scheduler.ActiveView is SchedulerViewBase) || !(MouseStateController.State is AppointmentSelectionMouseInputStateBase)))
					return false;
				var selectionState = (AppointmentSelectionMouseInputStateBase)MouseStateController.State;
				return selectionState.PressedResizedSide == null && AppointmentItemOperationHelper.CanDragAppointments(scheduler, scheduler.SelectedAppointments);
			}
		}
		/// <summary>
		/// Mirrors CanInternalStartDragController for resizing. It needs a pressed resize side and
		/// a pressed appointment that may be resized.
		/// </summary>
		internal bool CanStartResizeController {
			get {
				if ((scheduler.InplaceEditorController.InplaceEditorViewModel == null && IsLeftButtonPressed && IsRightButtonPressed) || 
					(scheduler.ActiveView == null || !(scheduler.ActiveView is SchedulerViewBase) || !(MouseStateController.State is AppointmentSelectionMouseInputStateBase)))
					return false;
				var selectionState = (AppointmentSelectionMouseInputStateBase)MouseStateController.State;
				var pressedAppointment = selectionState.PressedAppointment;
				return selectionState.PressedResizedSide != null && pressedAppointment != null && AppointmentItemOperationHelper.CanResizeAppointment(scheduler, pressedAppointment);
			}
		}
		/// <summary>
		/// Uses preview (tunnelling) events so the handler sees input before child elements do.
		/// UnsubscribeMouseEvents must detach exactly the same set.
		/// </summary>
		public void SubscribeMouseEvents(UIElement layer) {
			layer.PreviewMouseMove += OnMouseMove;
			layer.PreviewMouseDown += OnMouseDown;
			layer.PreviewMouseUp += OnMouseUp;
			layer.PreviewMouseWheel += OnMouseWheel;
			layer.PreviewDragEnter += OnDragEnter;
			layer.PreviewDragOver += OnDragOver;
			layer.PreviewDragLeave += OnDragLeave;
			layer.PreviewDrop += OnDragDrop;
			layer.PreviewQueryContinueDrag += OnQueryContinueDrag;
			layer.PreviewGiveFeedback += OnGiveFeedback;
		}
		public void UnsubscribeMouseEvents(UIElement layer) {
			layer.PreviewMouseMove -= OnMouseMove;
			layer.PreviewMouseDown -= OnMouseDown;
			layer.PreviewMouseUp -= OnMouseUp;
			layer.PreviewMouseWheel -= OnMouseWheel;
			layer.PreviewDragEnter -= OnDragEnter;
			layer.PreviewDragOver -= OnDragOver;
			layer.PreviewDragLeave -= OnDragLeave;
			layer.PreviewDrop -= OnDragDrop;
			layer.PreviewQueryContinueDrag -= OnQueryContinueDrag;
			layer.PreviewGiveFeedback -= OnGiveFeedback;
		}
		/// <summary>
		/// Scroll changes matter during drag and resize, where the pointer stays put but the
		/// content under it moves. OnScrollChanged recomputes the hit state for that case.
		/// </summary>
		public void SubscribeOfficeScrollChanged(SchedulerScrollViewer viewer) {
			viewer.ScrollChanged += OnScrollChanged;
		}
		public void UnSubscribeOfficeScrollChanged(SchedulerScrollViewer viewer) {
			viewer.ScrollChanged -= OnScrollChanged;
		}
		/// <summary>
		/// The Closed handler is attached before the popup opens, so closing the menu always
		/// reaches OnAppointmentDropContextMenuClosed. The menu object must be a Popup or the cast
		/// throws.
		/// </summary>
		public void OpenAppointmentDragContextMenu() {
			var contextMenu = scheduler.GetDragContextMenu();
			((Popup)contextMenu).Closed += OnAppointmentDropContextMenuClosed;
			((Popup)contextMenu).IsOpen = true;
		}
		/// <summary>
		/// Completes a drop chosen from a command, such as the drop context menu. The legacy path
		/// also returns the state machine to its default state afterwards.
		/// </summary>
		public void FinishDropFromCommand(DragDropEffects dropEffects) {
			if (DragController.IsInitialized) {
				DragController.FinishDropFromCommand(this, dropEffects);
			}
			else if (LegacyDragController != null) {
				LegacyDragController.FinishFromCommand(this, dropEffects);
				MouseStateController.SwitchToDefaultState(this);
			}
		}
		/// <summary>
		/// Mouse args take precedence over drag args. The mouse path uses the normal hit-info
		/// builder, the drag path the drag-drop builder.
		/// </summary>
		public void RecalculateCurrentHitInfos() {
			if (CurrentMouseEventArgs != null)
				CalculateCurrentHitInfos(CurrentMouseEventArgs);
			else if (CurrentDragOverEventArgs != null)
				CalculateCurrentHitInfos(CurrentDragOverEventArgs);
		}
		/// <summary>
		/// Asks the active gesture owner in a fixed order: new drag, new resize, legacy drag,
		/// legacy resize. It returns None when none of them is active.
		/// </summary>
		public DragDropEffects GetDragDropEffects(AppointmentItem appointment) {
			if (DragController.IsInitialized)
				return DragController.GetDragDropEffects(appointment);
			if (ResizeController.IsInitialized)
				return ResizeController.GetDragDropEffects(appointment);
			if (LegacyDragController != null)
				return LegacyDragController.GetDragDropEffects(appointment);
			if (LegacyResizeController != null)
				return LegacyResizeController.GetDragDropEffects(appointment);
			return DragDropEffects.None;
		}
		public void CreateScrollViewersAndHotZones() {
			ScrollController.CreateScrollViewersAndHotZones(this);
		}
		public void UpdateAppointmentDragDropEffects(DragDropEffects effects) {
			((ViewVisualData)scheduler.ActiveView.VisualData).UpdateAppointmentsDragDropEffects(effects);
		}
		public void ClearDragResizeAppointments() {
			((ViewVisualData)scheduler.ActiveView.VisualData).ClearDragResizeAppointments();
		}
		public void InitActualResizeMode() {
			ActualDragResizeMode = scheduler.AppointmentResizeMode;
		}
		public void InitActualDragMode() {
			ActualDragResizeMode = scheduler.AppointmentDragMode;
		}
		/// <summary>
		/// The cache loads appointments through the supplied delegate per visible interval.
		/// ShowDragResizeAppointments depends on both fields created here.
		/// </summary>
		public void InitDragResizeCache(Func<DateTimeRange, List<AppointmentItem>> getAppointments) {
			dragResizeVisibleIntervals = new List<DateTimeRange>();
			dragResizeCache = new AppointmentsCache(x => getAppointments(x));
		}
		public void ClearDragResizeCache() {
			dragResizeVisibleIntervals = null;
			dragResizeCache = null;
		}
		public void StopScroll() {
			ScrollController.StopScroll(this);
		}
		/// <summary>
		/// An empty scroll controller stops any scrolling. Otherwise scrolling starts only while it
		/// is active, and nothing changes when it is neither empty nor active.
		/// </summary>
		public void ToggleScroll() {
			if (ScrollController.IsEmpty) {
				StopScroll();
				return;
			}
			if (ScrollController.IsActive)
				ScrollController.StartScroll(this);
		}
		/// <summary>
		/// The left button wins over the right. For example, with both buttons down and Ctrl held
		/// the result is LeftMouseButton | ControlKey.
		/// </summary>
		public DragDropKeyStates CreateDragDropKeyStates() {
			if (IsLeftButtonPressed) {
				return IsCtrlPressed ? DragDropKeyStates.LeftMouseButton | DragDropKeyStates.ControlKey : DragDropKeyStates.LeftMouseButton;
			}
			if (IsRightButtonPressed) {
				return IsCtrlPressed ? DragDropKeyStates.RightMouseButton | DragDropKeyStates.ControlKey : DragDropKeyStates.RightMouseButton;
			}
			return DragDropKeyStates.None;
		}
		public void CreateActualHotZoneAndActualScrollViewer(Point mousePosition, bool fromAllDayArea) {
			ScrollController.CreateActualHotZoneAndActualScrollViewer(this, mousePosition, fromAllDayArea);
		}
		/// <summary>
		/// Only month view reacts. Scrolling down (negative delta) at the last visible row moves
		/// Start forward 7 days, and scrolling up at the first row moves it back 7 days. Elsewhere
		/// the wheel leaves Start unchanged.
		/// </summary>
		public void DefaultMouseWheelScroll(int delta) {
			var monthView = scheduler.ActiveView as MonthView;
			if (monthView == null) return;
			TimeInterval visibleInterval = scheduler.InnerVisibleIntervals.Interval;
			if (delta < 0 && visibleInterval.End == monthView.ViewInterval.End) {
				monthView.UpdateStartOnScroll(scheduler.Start.AddDays(7));
				return;
			}
			if (delta > 0 && visibleInterval.Start == monthView.ViewInterval.Start) {
				monthView.UpdateStartOnScroll(scheduler.Start.AddDays(-7));
			}
		}
		public void DisallowDataManipulation() {
			scheduler.IsDataManipulationAllowed = false;
		}
		public void AllowDataManipulation() {
			scheduler.IsDataManipulationAllowed = true;
		}
		/// <summary>
		/// Saves the current pointer position as the drag reference. The legacy drag code compares
		/// it against later positions and against EmptyPoint.
		/// </summary>
		public void CacheCurrentDragPosition() {
			CurrentDragDropPosition = CurrentMousePosition;
		}
		/// <summary>
		/// Requires CurrentDragOverEventArgs to be set, which the drag overload of
		/// InitMousePosition does.
		/// </summary>
		public void CacheCurrentDragEffects() {
			CurrentDragDropEffects = CurrentDragOverEventArgs.Effects;
		}
		/// <summary>
		/// The mouse overload stores the args used by the button checks and hit-info recalculation.
		/// The private drag overload stores the drag args instead.
		/// </summary>
		public void InitMousePosition(Point position, MouseEventArgs e) {
			CurrentMousePosition = position;
			CurrentMouseEventArgs = e;
		}
		/// <summary>
		/// Drag args go through the drag-drop hit-info builder, mouse args through the normal
		/// builder.
		/// </summary>
		public void CalculateCurrentHitInfos(DragEventArgs e) {
			CurrentHitInfos = CreateDraggingHitInfos(e);
		}
		public void CalculateCurrentHitInfos(MouseEventArgs e) {
			CurrentHitInfos = CreateHitInfos(e);
		}
		/// <summary>
		/// Maps the pointer to a time only over a cell or all-day area. Month view, timeline view
		/// and the all-day area read the position horizontally across the cell. Other day-view
		/// cells read it vertically, both within the cell's start and duration.
		/// </summary>
		public DateTime? CreateDragMouseHitTime() {
			if (!ActiveViewType.HasValue) return null;
			ISchedulerHitInfo layoutHitInfo = CurrentLayoutHitInfo;
			if (layoutHitInfo == null || layoutHitInfo.ViewModel == null ||
			    (layoutHitInfo.HitTestType != SchedulerHitTestType.Cell && layoutHitInfo.HitTestType != SchedulerHitTestType.AllDayArea)) return null;
			DateTimeRange cellRange = layoutHitInfo.ViewModel.Interval;
			ViewType viewType = ActiveViewType.Value;
			if (viewType == ViewType.MonthView || viewType == ViewType.TimelineView || layoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea)
				return CreateTimeFromHorizontal(CurrentLayoutHitInfo, cellRange.Start, cellRange.Duration);
			return CreateTimeFromVertical(CurrentLayoutHitInfo, cellRange.Start, cellRange.Duration);
		}
		/// <summary>
		/// An explicit layout hit info wins over the current one. Month view snaps to the cell
		/// start for the start handle and to the cell end otherwise. Timeline and all-day hits are
		/// read horizontally and day cells vertically.
		/// </summary>
		public DateTime? CreateResizeMouseHitTime(ISchedulerHitInfo layoutHitInfo, DateTime start, bool isStartHandle) {
			if (!ActiveViewType.HasValue) return null;
			layoutHitInfo = layoutHitInfo ?? CurrentLayoutHitInfo;
			if (layoutHitInfo == null || layoutHitInfo.ViewModel == null) return null;
			DateTimeRange cellRange = layoutHitInfo.ViewModel.Interval;
			ViewType viewType = ActiveViewType.Value;
			if (viewType == ViewType.MonthView)
				return isStartHandle ? cellRange.Start : cellRange.End;
			if (viewType == ViewType.TimelineView || layoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea)
				return CreateTimeFromHorizontal(layoutHitInfo, cellRange.Start, cellRange.Duration);
			if (layoutHitInfo.HitTestType == SchedulerHitTestType.Cell)
				return CreateTimeFromVertical(layoutHitInfo, cellRange.Start, cellRange.Duration);
			// Over the time ruler, the time of day under the pointer is added to start. For
			// example, a point at 14:30 with a start of midnight on some day gives 14:30 that day.
			if (layoutHitInfo.HitTestType == SchedulerHitTestType.Ruler) {
				var model = layoutHitInfo.ViewModel as TimeRulerCellViewModel;
				if (model != null) {
					DateTime? rawTime = CreateTimeFromVertical(layoutHitInfo, model.Time, model.TimeScale);
					if (rawTime.HasValue) {
						return start + rawTime.Value.TimeOfDay;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Shifts each secondary resource by the distance the primary resource moved, clamped to
		/// the visible list. With no visible resources it returns the single empty resource.
		/// </summary>
		public IList<ResourceItem> CreateDragHitResources(IEnumerable<ResourceItem> secondaryResources, ResourceItem oldPrimaryResource, ResourceItem newPrimaryResource) {
			var visibleResources = scheduler.VisibleResources;
			if (visibleResources.Count == 0)
				return new List<ResourceItem>() { ResourceItemEmpty.Resource };
			// Clamping can fold several resources onto the first or last index, so those two
			// indices are added at most once each.
			bool isFirstAdded = false, isLastAdded = false;
			int count = visibleResources.Count, last = count - 1;
			List<ResourceItem> list = new List<ResourceItem>(count);
			foreach (ResourceItem resource in secondaryResources) {
				int resourceIndex = CreateResourceIndex(visibleResources, resource, oldPrimaryResource, newPrimaryResource);
				if (resourceIndex == 0) {
					if (isFirstAdded) continue;
					isFirstAdded = true;
				}
				else if (resourceIndex == last) {
					if (isLastAdded) continue;
					isLastAdded = true;
				}
				list.Add(visibleResources[resourceIndex]);
			}
			return list;
		}
		/// <summary>
		/// Single-resource form of CreateDragHitResources, using the same shift and clamp.
		/// </summary>
		public ResourceItem CreateDragHitResource(ResourceItem secondaryResource, ResourceItem oldPrimaryResource, ResourceItem newPrimaryResource) {
			var visibleResources = scheduler.VisibleResources;
			return visibleResources.Count == 0 ? ResourceItemEmpty.Resource : visibleResources[CreateResourceIndex(visibleResources, secondaryResource, oldPrimaryResource, newPrimaryResource)];
		}
		/// <summary>
		/// Index = secondary + newPrimary - oldPrimary, clamped to the list. For example, with four
		/// resources, secondary at 2, old primary at 0 and new primary at 1, the result is 3. A
		/// secondary at 3 would give 4 and is clamped to 3.
		/// </summary>
		int CreateResourceIndex(IList<ResourceItem> visibleResources, ResourceItem secondaryResource, ResourceItem oldPrimaryResource, ResourceItem newPrimaryResource) {
			int secondaryIndex = visibleResources.IndexOf(secondaryResource);
			int oldPrimaryIndex = visibleResources.IndexOf(oldPrimaryResource);
			int newPrimaryIndex = visibleResources.IndexOf(newPrimaryResource);
			int calculatedIndex = secondaryIndex + newPrimaryIndex - oldPrimaryIndex;
			return Math.Min(Math.Max(0, calculatedIndex), visibleResources.Count - 1);
		}
		/// <summary>
		/// Builds a selection for the cell under the pointer. It returns null without hit infos, a
		/// cell layout part or a SchedulerViewBase, and coerces the range into the limit interval
		/// when the view has one.
		/// </summary>
		public DateTimeRangeResource CreateCellSelection(AppointmentItem appointment) {
			SchedulerHitInfoCollection hitInfos = CurrentHitInfos;
			if (hitInfos == null || hitInfos.Count == 0) return null;
			ISchedulerHitInfo layoutHitInfo = hitInfos.FindHitInfo(SchedulerHitTestType.CellLayoutPart);
			if (layoutHitInfo == null) return null;
			var schedulerBase = scheduler.ActiveView as SchedulerViewBase;
			if (schedulerBase == null) return null;
			ISelectableInterval cellViewModel = layoutHitInfo.ViewModel;
			DateTimeRange range = GetSelectedCellRange(appointment.Interval, cellViewModel);
			if (schedulerBase.HasLimitInterval)
				range = LimitIntervalHelper.CoerceSelectedInterval(schedulerBase, range);
			return new DateTimeRangeResource(range, cellViewModel.Resource);
		}
		public AppointmentDragResizeViewModel CreateDragResizeViewModel(AppointmentItem appointment) {
			return scheduler.WindowsBehavior.CreateDragResizeViewModel(appointment);
		}
		/// <summary>
		/// Translates the handle under the pointer into the resized side, or null when the pointer
		/// is not over a handle.
		/// </summary>
		public ResizedSide? GetResizedSide() {
			ResizeHandle? handle = GetResizeHandle();
			if (!handle.HasValue) return null;
			if (handle == ResizeHandle.Start) return ResizedSide.AtStartTime;
			if (handle == ResizeHandle.End) return ResizedSide.AtEndTime;
			return null;
		}
		/// <summary>
		/// Month and all-day cells select the whole cell interval. Other cells keep the
		/// appointment's own interval.
		/// </summary>
		public DateTimeRange GetSelectedCellRange(DateTimeRange appointmentInterval, ISelectableInterval cellViewModel) {
			if (!(cellViewModel is MonthCellViewModel) && !(cellViewModel is AllDayCellViewModel)) return appointmentInterval;
			return cellViewModel.Interval;
		}
		/// <summary>
		/// The permission checks below pass the scheduler and the given items to
		/// AppointmentItemOperationHelper.
		/// </summary>
		public bool CanEditAppointments(IList<AppointmentItem> appointments) {
			return AppointmentItemOperationHelper.CanEditAppointments(scheduler, appointments);
		}
		public bool CanCopyAppointments(IList<AppointmentItem> appointments) {
			return AppointmentItemOperationHelper.CanCopyAppointments(scheduler, appointments);
		}
		public bool CanCopyAppointment(AppointmentItem appointment) {
			return AppointmentItemOperationHelper.CanCopyAppointment(scheduler, appointment);
		}
		public bool CanCreateAppointment(DateTimeRange dragRange, bool isReccurent) {
			return AppointmentItemOperationHelper.CanCreateAppointment(scheduler, dragRange, isReccurent);
		}
		public bool CanDeleteAppointment(AppointmentItem appointment) {
			return AppointmentItemOperationHelper.CanDeleteAppointment(scheduler, appointment);
		}
		public bool CanDeleteAppointments(IList<AppointmentItem> appointments) {
			return AppointmentItemOperationHelper.CanDeleteAppointments(scheduler, appointments);
		}
		public bool CanResizeAppointment(AppointmentItem appointment) {
			return AppointmentItemOperationHelper.CanResizeAppointment(scheduler, appointment);
		}
		public bool CanDragAppointments(IList<AppointmentItem> appointments) {
			return AppointmentItemOperationHelper.CanDragAppointments(scheduler, appointments);
		}
		public bool CanDragAppointmentBetweenResources(AppointmentItem appointment) {
			return AppointmentItemOperationHelper.CanDragAppointmentBetweenResources(scheduler, appointment);
		}
		public List<IList<AppointmentItem>> CalculateConflicts(List<AppointmentItem> sourceItems, List<AppointmentItem> cloneItems, bool copy) {
			return AppointmentItemOperationHelper.CalcConflicts(scheduler, sourceItems, cloneItems, copy);
		}
		public virtual IList<AppointmentItem> CalculateConflicts(AppointmentItem sourceItem, AppointmentItem cloneItem) {
			return AppointmentItemOperationHelper.CalculateConflicts(scheduler, sourceItem, cloneItem, null, false);
		}
		public bool CheckValidRange(DateTimeRange interval) {
			return scheduler.CheckValidRange(interval);
		}
		public bool IsSelectedAppointment(AppointmentItem appointment) {
			return scheduler.SelectedAppointments.Contains(appointment);
		}
		/// <summary>
		/// An active drag receives every key. An active resize reacts only to Escape, with the
		/// current layout hit info. Without either, the state machine gets the key.
		/// </summary>
		public void OnKeyDown(KeyEventArgs e) {
			if (DragController.IsInitialized) {
				DragController.OnKeyDown(this, e);
			}
			else if (ResizeController.IsInitialized) {
				if (e.Key == Key.Escape)
					ResizeController.OnEscapePressed(this, CurrentLayoutHitInfo);
			}
			else {
				MouseStateController.OnKeyDown(this, e);
			}
		}
		/// <summary>
		/// The mouse and drag overloads resolve the position relative to the scheduler. They return
		/// null while no view is active.
		/// </summary>
		public virtual SchedulerHitInfoCollection CreateHitInfos(MouseEventArgs e) {
			return CreateHitInfos(e.GetPosition(scheduler));
		}
		public virtual SchedulerHitInfoCollection CreateHitInfos(DragEventArgs e) {
			return CreateHitInfos(e.GetPosition(scheduler));
		}
		public virtual SchedulerHitInfoCollection CreateDraggingHitInfos(MouseEventArgs e) {
			return CreateHitInfosWithDragOperationPerformed(e.GetPosition(scheduler));
		}
		public virtual SchedulerHitInfoCollection CreateDraggingHitInfos(DragEventArgs e) {
			return CreateHitInfosWithDragOperationPerformed(e.GetPosition(scheduler));
		}
		/// <summary>
		/// Needs InitDragResizeCache first, since both fields are dereferenced. It refills the
		/// visible intervals from the view, reloads the cache for them, and then computes the
		/// preview appointments.
		/// </summary>
		public virtual void ShowDragResizeAppointments() {
			dragResizeCache.Clear();
			dragResizeVisibleIntervals.Clear();
			var viewBase = (SchedulerViewBase)scheduler.ActiveView;
			var actualVisibleIntervals = viewBase.InnerActualVisibleIntervals;
			if (actualVisibleIntervals != null)
				dragResizeVisibleIntervals.AddRange(actualVisibleIntervals.Select(x => x.ToDateTimeRange()));
			dragResizeCache.UpdateIntervals(dragResizeVisibleIntervals);
			var visualData = (ViewVisualData)viewBase.VisualData;
			// Day-based views rebuild their cells before the preview appointments are laid out
			// into them.
			if (viewBase is DayViewBase)
				visualData.ProcessCells();
			visualData.CalculateDragResizeAppointments(dragResizeCache);
		}
		public virtual List<AppointmentItem> CreateAppointments(IEnumerable<AppointmentItemData> sourceData) {
			return DragResizeAppointmentHelper.CreateEditedAppointmentsWithoutSourceObjectAndType(scheduler, sourceData);
		}
		public virtual List<AppointmentItem> CreateEditedAppointmentsCopy(IEnumerable<AppointmentItem> appointments) {
			return DragResizeAppointmentHelper.CreateEditedAppointmentsCopy(scheduler, appointments);
		}
		public virtual AppointmentItem CreateEditedAppointmentCopy(AppointmentItem appointment) {
			return DragResizeAppointmentHelper.CreateEditedAppointmentCopy(scheduler, appointment);
		}
		public virtual AppointmentItem CreateAppointmentItem() {
			return scheduler.CreateAppointmentItem();
		}
		public virtual void RemoveAppointments(IEnumerable<AppointmentItem> appointments) {
			scheduler.RemoveAppointments(appointments, false);
		}
		public virtual bool AddAppointments(List<AppointmentItem> appointments, List<List<AppointmentItem>> conflicts, bool showConflictsMessageBox = true) {
			return scheduler.AddAppointments(appointments, conflicts, showConflictsMessageBox);
		}
		public virtual void EditAppointments(List<AppointmentItem> source, List<AppointmentItem> editing, List<List<AppointmentItem>> conflicts, bool showConflictsMessageBox) {
			scheduler.EditAppointments(source, editing, conflicts, showConflictsMessageBox);
		}
		public virtual void EditAppointment(AppointmentItem source, AppointmentItem edit, bool showConflictsMessageBox) {
			scheduler.EditAppointment(source, edit, showConflictsMessageBox);
		}
		/// <summary>
		/// Capture goes to the scheduler root element, which the scheduler tracks in
		/// IsMouseCapturing. HandleMouseMove ignores moves while that is true.
		/// </summary>
		public virtual void CaptureMouse() {
			scheduler.SchedulerRootCaptureMouse();
		}
		public virtual void ReleaseMouseCapture() {
			scheduler.SchedulerRootReleaseMouseCapture();
		}
		public virtual DragDropEffects DoDragDrop(IDataObject data, DragDropEffects allowedEffects) {
			return scheduler.DoDragDrop(data, allowedEffects);
		}
		public virtual void ShowInplaceEditor() {
			scheduler.ShowInplaceEditor();
		}
		/// <summary>
		/// Translates from scheduler coordinates. It returns true only when the point lies within
		/// the target's bounds, edges included.
		/// </summary>
		public virtual bool TryGetRelativeMousePosition(FrameworkElement to, Point position, out Point relativePosition) {
			relativePosition = scheduler.TranslatePoint(position, to);
			return CheckValidRelativePosition(relativePosition, to);
		}
		/// <summary>
		/// Returns null when the scheduler has no scroll viewers at all. When every viewer is
		/// hidden it returns an empty sequence instead.
		/// </summary>
		public virtual IEnumerable<SchedulerScrollViewer> GetVisibleScrollViewers() {
			var viewers = LayoutTreeHelper.GetVisualChildren(scheduler).OfType<SchedulerScrollViewer>();
			return viewers != null && viewers.Count() != 0 ? viewers.Where(v => v.IsVisible) : null;
		}
		/// <summary>
		/// Both time helpers pass the hit element and the point inside it, so the time is
		/// interpolated within [start, start + duration].
		/// </summary>
		protected virtual DateTime? CreateTimeFromHorizontal(ISchedulerHitInfo layoutHitInfo, DateTime start, TimeSpan duration) {
			return DragResizeAppointmentHelper.CreateTimeFromHorizontal(start, duration, scheduler, layoutHitInfo.Element, layoutHitInfo.HitPoint);
		}
		protected virtual DateTime? CreateTimeFromVertical(ISchedulerHitInfo layoutHitInfo, DateTime start, TimeSpan duration) {
			return DragResizeAppointmentHelper.CreateTimeFromVertical(start, duration, scheduler, layoutHitInfo.Element, layoutHitInfo.HitPoint);
		}
		/// <summary>
		/// A drag already owned by the new controller continues there. If the new controller may be
		/// used, the state machine is cleared before the controller takes over. Otherwise the
		/// legacy path runs.
		/// </summary>
		protected virtual void OnDragEnter(object sender, DragEventArgs e) {
			if (DragController.IsInitialized) {
				DragController.OnDragEnter(this, e);
				return;
			}
			if (CanUseDragController) {
				MouseStateController.Clear(this);
				DragController.OnDragEnter(this, e);
				return;
			}
			HandleDragEnterLegacy(e);
		}
		/// <summary>
		/// Only an initialized new controller handles the leave; any other case goes to the legacy
		/// leave handling.
		/// </summary>
		protected virtual void OnDragLeave(object sender, DragEventArgs e) {
			if (DragController.IsInitialized) {
				DragController.OnDragLeave(this, e);
				return;
			}
			HandleDragLeaveLegacy(e);
		}
		protected virtual void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
			if (DragController.IsInitialized) {
				DragController.OnQueryContinueDrag(this, e);
				return;
			}
			HandleQueryContinueDragLegacy(e);
		}
		/// <summary>
		/// Position and hit infos are refreshed before dispatch, so every path sees the current
		/// drag point. A drag entering from outside can start the new controller here when no
		/// DragEnter started it.
		/// </summary>
		protected virtual void OnDragOver(object sender, DragEventArgs e) {
			InitMousePosition(e.GetPosition(scheduler), e);
			CalculateCurrentHitInfos(e);
			if (DragController.IsInitialized) {
				DragController.OnDragOver(this, e);
				return;
			}
			if (CanUseDragController) {
				MouseStateController.Clear(this);
				DragController.OnDragOver(this, e);
				return;
			}
			HandleDragOverLegacy(e);
		}
		protected virtual void OnDragDrop(object sender, DragEventArgs e) {
			if (DragController.IsInitialized) {
				DragController.OnDragDrop(this, e);
				return;
			}
			HandleDragDropLegacy(e);
		}
		/// <summary>
		/// Feedback goes to the new drag controller while it is initialized, otherwise to the state
		/// machine.
		/// </summary>
		protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e) {
			if (DragController.IsInitialized)
				DragController.OnGiveFeedback(this, e);
			else
				HandleGiveFeedbackLegacy(e);
		}
		/// <summary>
		/// During a new-controller drag the last drag-over args are replayed. During a resize the
		/// hit infos are rebuilt from the last mouse args. Otherwise the legacy resize or drag
		/// state is refreshed.
		/// </summary>
		protected virtual void OnScrollChanged(object sender, ScrollChangedEventArgs e) {
			if (DragController.IsInitialized) {
				DragController.OnDragOverForScroll(this, e, CurrentDragOverEventArgs);
				return;
			}
			if (ResizeController.IsInitialized) {
				HandleResizeScrollChanged(e);
				return;
			}
			var state = MouseStateController.State;
			if (state is AppointmentResizeMouseInputState)
				HandleResizeScrollChangedLegacy(e, state);
			if (state is AppointmentDragMouseInputStateBase)
				HandleDragScrollChangedLegacy(e, state);
		}
		/// <summary>
		/// The raw event handlers only forward to the internal Handle methods, which take no
		/// sender.
		/// </summary>
		void OnMouseUp(object sender, MouseButtonEventArgs e) {
			HandleMouseUp(e);
		}
		void OnMouseWheel(object sender, MouseWheelEventArgs e) {
			HandleMouseWheel(e);
		}
		void OnMouseDown(object sender, MouseButtonEventArgs e) {
			HandleMouseDown(e);
		}
		void OnMouseMove(object sender, MouseEventArgs e) {
			HandleMouseMove(e);
		}
		/// <summary>
		/// The new controller finishes its own drop. The legacy path finishes and drops the legacy
		/// drag controller.
		/// </summary>
		void OnAppointmentDropContextMenuClosed(object sender, EventArgs e) {
			if (DragController.IsInitialized) {
				DragController.OnAppointmentDropContextMenuClosed(this);
				return;
			}
			HandleAppointmentDropContextMenuClosedLegacy();
		}
		/// <summary>
		/// Focus comes first so keyboard commands work after the click. The order matters:
		/// selection is cleared and the context menu prepared before the state machine sees the
		/// press. A double click skips the state machine entirely.
		/// </summary>
		internal void HandleMouseDown(MouseButtonEventArgs e) {
			if(!scheduler.IsKeyboardFocusWithin)
				scheduler.Focus();
			InitMousePosition(e.GetPosition(scheduler), e);
			CalculateCurrentHitInfos(e);
			if (CanClearSelection) scheduler.ClearSelection();
			HandleContextMenuOnMouseDown();
			if (e.ClickCount == 2) HandleDoubleMouseDown(e);
			else MouseStateController.OnMouseDown(this, e);
		}
		/// <summary>
		/// Moves are ignored during mouse capture, with no active view, and in list or agenda
		/// views.
		/// </summary>
		internal void HandleMouseMove(MouseEventArgs e) {
			if (scheduler.IsMouseCapturing) return;
			ViewBase activeView = scheduler.ActiveView;
			if(activeView == null) return;
			ViewType viewType = activeView.Type;
			if(viewType == ViewType.ListView || viewType == ViewType.AgendaView) return;
			InitMousePosition(e.GetPosition(scheduler), e);
			CalculateCurrentHitInfos(e);
			// Without a pressed button only the position and hit infos are refreshed.
			if (!IsLeftButtonPressed && !IsRightButtonPressed) return;
			if (DragController.IsInitialized) {
				DragController.OnInternalMouseMove(this);
				return;
			}
			if (ResizeController.IsInitialized) {
				if (CurrentLayoutHitInfo != null)
					CreateActualHotZoneAndActualScrollViewer(CurrentLayoutHitInfo.HitPoint, CurrentLayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
				ResizeController.OnMouseMove(this);
				if (ResizeController.IsStarted)
					ToggleScroll();
				return;
			}
			// A drag start wins over a resize start. The state machine is cleared so it stops
			// tracking the press once the controller owns the gesture.
			if (CanUseDragController && CanInternalStartDragController) {
				MouseStateController.Clear(this);
				DragController.InitializeInternal(this);
				return;
			}
			// The hot zone is computed before initialization so auto-scroll can start on this same
			// move once the resize is started.
			if (CanUseResizeController && CanStartResizeController) {
				if (CurrentLayoutHitInfo != null)
					CreateActualHotZoneAndActualScrollViewer(CurrentLayoutHitInfo.HitPoint, CurrentLayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
				if (CanInitializeResizeController) {
					AppointmentItem appointment = GetPressedAppointment();
					ResizeHandle? handle = GetPressedResizeHandle();
					if (appointment != null && handle != null) {
						MouseStateController.Clear(this);
						ResizeController.Initialize(this, appointment, handle.Value);
					}
				}
				if (ResizeController.IsStarted)
					ToggleScroll();
				return;
			}
			// With no controller involved, the state machine handles the move. Auto-scroll is
			// toggled only while it is in a drag or resize state.
			CurrentHitInfos = CreateHitInfos(e);
			if (CurrentLayoutHitInfo != null)
				CreateActualHotZoneAndActualScrollViewer(CurrentLayoutHitInfo.HitPoint, CurrentLayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
			MouseStateController.OnMouseMove(this, e);
			if (MouseStateController.State is AppointmentDragResizeMouseInputStateBase)
				ToggleScroll();
		}
		/// <summary>
		/// The scroll stops before hit infos are refreshed. The drag controller, resize controller
		/// and state machine are each notified in turn.
		/// </summary>
		internal void HandleMouseUp(MouseEventArgs e) {
			if(!scheduler.IsKeyboardFocusWithin)
				scheduler.Focus();
			ViewBase activeView = scheduler.ActiveView;
			if(activeView == null || activeView.Type == ViewType.ListView || activeView.Type == ViewType.AgendaView) return;
			ScrollController.StopScroll(this);
			InitMousePosition(e.GetPosition(scheduler), e);
			CalculateCurrentHitInfos(e);
			DragController.OnMouseUp(this);
			ResizeController.OnMouseUp(this, CurrentLayoutHitInfo);
			MouseStateController.OnMouseUp(this, e);
		}
		/// <summary>
		/// Ctrl turns the wheel into zoom. List view ignores the wheel, and everything else goes to
		/// the state machine.
		/// </summary>
		internal void HandleMouseWheel(MouseWheelEventArgs e) {
			ViewBase activeView = scheduler.ActiveView;
			if (activeView == null || activeView.Type == ViewType.ListView) {
				return;
			}
			if (IsCtrlPressed) {
				HandleMouseZoom(e);
				return;
			}
			MouseStateController.OnMouseWheelScroll(this, e);
		}
		/// <summary>
		/// Double-clicking an appointment in a valid range opens its window. A time region defers
		/// to the hit below it. A double click on a cell or all-day area in a valid range opens a
		/// new-appointment window.
		/// </summary>
		internal void HandleDoubleMouseDown(MouseButtonEventArgs e) {
			if (CurrentHitInfos == null || CurrentHitInfos.Count == 0) return;
			ISchedulerHitInfo hitInfo = CurrentHitInfos[0];
			if(hitInfo.HitTestType == SchedulerHitTestType.Appointment && scheduler.CheckValidRange(hitInfo.ViewModel.Interval) && scheduler.Commands.ShowAppointmentWindowCommand.CanExecute(null)) {
				e.Handled = true;
				scheduler.Commands.ShowAppointmentWindowCommand.Execute(null);
			}
			if (hitInfo.HitTestType == SchedulerHitTestType.TimeRegion && CurrentHitInfos.Count > 1) {
				hitInfo = CurrentHitInfos[1]; 
			}
			if(hitInfo.HitTestType == SchedulerHitTestType.Cell || hitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
				if(scheduler.CheckValidRange(hitInfo.ViewModel.Interval) && scheduler.Commands.ShowNewAppointmentWindowCommand.CanExecute(null)) {
					scheduler.Commands.ShowNewAppointmentWindowCommand.Execute(null);
					e.Handled = true;
				}
			}
		}
		/// <summary>
		/// Positive delta zooms in; zero or negative zooms out. The event is always marked handled
		/// so the view does not also scroll.
		/// </summary>
		internal void HandleMouseZoom(MouseWheelEventArgs e) {
			if (e.Delta > 0)
				scheduler.ActiveView?.ZoomIn();
			else
				scheduler.ActiveView?.ZoomOut();
			e.Handled = true;
		}
		/// <summary>
		/// An enter that follows a pending leave only cancels that leave. When a position is
		/// already cached the drag continues. Otherwise a new legacy drag starts: the position and
		/// key states are cached, hot zones are built and the state machine enters the drag.
		/// </summary>
		void HandleDragEnterLegacy(DragEventArgs e) {
			if (isActualDragLeave) {
				isActualDragLeave = false;
				return;
			}
			ViewBase activeView = scheduler.ActiveView;
			if (activeView == null || activeView.Type == ViewType.ListView || activeView.Type == ViewType.AgendaView) {
				isActualDragLeave = false;
				return;
			}
			InitMousePosition(e.GetPosition(scheduler), e);
			CalculateCurrentHitInfos(e);
			if (CurrentDragDropPosition != EmptyPoint) {
				HandleDragContinueLegacy(e);
				isActualDragLeave = false;
				return;
			}
			ScrollController.StopScroll(this);
			CacheCurrentDragPosition();
			currentDragDropKeyStates = e.KeyStates;
			CreateScrollViewersAndHotZones();
			MouseStateController.OnDragEnter(this, e);
			CacheCurrentDragEffects();
			isActualDragLeave = false;
		}
		/// <summary>
		/// Applies the effects cached by HandleDragContinueLegacy, or None if none were cached, and
		/// marks the event handled.
		/// </summary>
		void HandleDragOverLegacy(DragEventArgs e) {
			HandleDragContinueLegacy(e);
			e.Effects = CurrentDragDropEffects.HasValue ? CurrentDragDropEffects.Value : DragDropEffects.None;
			e.Handled = true;
		}
		/// <summary>
		/// The leave is deferred through the dispatcher. If the pointer re-enters before the
		/// deferred work runs, HandleDragEnterLegacy clears the flag and the leave is dropped.
		/// </summary>
		void HandleDragLeaveLegacy(DragEventArgs e) {
			ViewBase activeView = scheduler.ActiveView;
			if(activeView == null || activeView.Type == ViewType.ListView || activeView.Type == ViewType.AgendaView) return;
			isActualDragLeave = true;
			scheduler.Dispatcher.BeginInvoke(new Action(() => {
				if (isActualDragLeave) {
					// A confirmed leave stops scrolling, forgets the drag position so the next
					// enter starts fresh, and restores the last effects before the state machine
					// is told.
					ScrollController.StopScroll(this);
					ClearDragPosition(e);
					RestoreCurrentDragEffects();
					MouseStateController.OnDragLeave(this, e);
					isActualDragLeave = false;
				}
			}));
		}
		/// <summary>
		/// Clearing the drag position lets the next legacy DragEnter start a new drag instead of
		/// continuing this one.
		/// </summary>
		void HandleDragDropLegacy(DragEventArgs e) {
			ScrollController.StopScroll(this);
			ClearDragPosition(e);
			MouseStateController.OnDragDrop(this, e);
		}
		void HandleQueryContinueDragLegacy(QueryContinueDragEventArgs e) {
			MouseStateController.OnQueryContinueDrag(this, e);
		}
		void HandleGiveFeedbackLegacy(GiveFeedbackEventArgs e) {
			MouseStateController.OnGiveFeedback(this, e);
		}
		/// <summary>
		/// The pointer has not moved but the content under it has, so hit infos are rebuilt from
		/// the last mouse args before the resize controller updates.
		/// </summary>
		void HandleResizeScrollChanged(ScrollChangedEventArgs e) {
			if (CurrentMouseEventArgs == null) return;
			CurrentHitInfos = CreateHitInfos(CurrentMouseEventArgs);
			ResizeController.OnScrollChanged(this, CurrentLayoutHitInfo);
		}
		/// <summary>
		/// Runs only when a drag-over has been recorded, since the state replays from those args.
		/// </summary>
		void HandleDragScrollChangedLegacy(ScrollChangedEventArgs e, SchedulerMouseInputState state) {
			if (CurrentDragOverEventArgs != null)
				((AppointmentDragMouseInputStateBase)state).ContinueDragForOfficeScroll(this);
		}
		/// <summary>
		/// Replays the last mouse move into the legacy resize state so the resized edge follows the
		/// scrolled content.
		/// </summary>
		void HandleResizeScrollChangedLegacy(ScrollChangedEventArgs e, SchedulerMouseInputState state) {
			if (CurrentMouseEventArgs == null) return;
			CalculateCurrentHitInfos(CurrentMouseEventArgs);
			((AppointmentResizeMouseInputState)state).OnMouseMove(this, CurrentMouseEventArgs);
		}
		/// <summary>
		/// An open in-place editor suppresses the context menu. Otherwise the menu follows the hit
		/// type, and list or agenda views with a grid offer the cell menu.
		/// </summary>
		void HandleContextMenuOnMouseDown() {
			if (scheduler.InplaceEditorController.InplaceEditorViewModel != null) {
				scheduler.ClearContextMenu();
				return;
			}
			ISchedulerHitInfo hitInfo = CurrentHitInfo;
			if (hitInfo != null) {
				SchedulerHitTestType hitInfoType = hitInfo.HitTestType;
				// Appointments wholly outside the limit interval and time regions both get the
				// cell menu.
				if ((hitInfoType == SchedulerHitTestType.Appointment && hitInfo.ViewModel != null && DateTimeRangeHelper.IntersectWithoutBounds(hitInfo.ViewModel.Interval, scheduler.LimitInterval).IsEmpty) ||
					hitInfoType == SchedulerHitTestType.TimeRegion) hitInfoType = SchedulerHitTestType.Cell;
				scheduler.CalculateContextMenu(hitInfoType);
				return;
			}
			ViewBase activeView = scheduler.ActiveView;
			if (activeView != null && (activeView.Type == ViewType.ListView || activeView.Type == ViewType.AgendaView)) {
				var visualData = (ListViewVisualDataBase)activeView.VisualData;
				if (visualData != null && visualData.TryGetGridControl() != null) {
					scheduler.CalculateContextMenu(SchedulerHitTestType.Cell);
					return;
				}
			}
			scheduler.ClearContextMenu();
		}
		/// <summary>
		/// The legacy controller is released after finishing, so a second close event does nothing.
		/// </summary>
		void HandleAppointmentDropContextMenuClosedLegacy() {
			if (LegacyDragController == null) return;
			LegacyDragController.FinishForContextMenuClosed(this);
			LegacyDragController = null;
		}
		/// <summary>
		/// Drives a legacy drag step. The hot zone is refreshed first, and an active auto-scroll
		/// takes over the step.
		/// </summary>
		void HandleDragContinueLegacy(DragEventArgs e) {
			ISchedulerHitInfo layoutHitInfo = CurrentLayoutHitInfo;
			if (layoutHitInfo != null)
				CreateActualHotZoneAndActualScrollViewer(layoutHitInfo.HitPoint, layoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
			if (ScrollController.IsActive) {
				ScrollController.StartScroll(this);
				return;
			}
			if (ScrollController.IsEmpty) {
				ScrollController.StopScroll(this);
				// When the pointer has not moved and the key states have not changed, the state
				// machine is skipped and the previous effects are reused. The key states are
				// compared with those cached together with the drag position.
				if (CurrentMousePosition == CurrentDragDropPosition && e.KeyStates == currentDragDropKeyStates) {
					RestoreCurrentDragEffects();
					return;
				}
			}
			// The drag reference and key states are updated before the state machine runs, so the
			// next step compares against them.
			CacheCurrentDragPosition();
			currentDragDropKeyStates = e.KeyStates;
			// This uses the normal builder, replacing the drag-drop hit infos computed in
			// OnDragOver. The state machine runs only when something was hit.
			CurrentHitInfos = CreateHitInfos(e);
			if (CurrentHitInfos.Count > 0) {
				MouseStateController.OnDragOver(this, CurrentDragOverEventArgs);
				CacheCurrentDragEffects();
			}
		}
		/// <summary>
		/// In a selection state the side recorded at press time is used; otherwise the side is
		/// taken from the pointer's current position.
		/// </summary>
		ResizeHandle? GetPressedResizeHandle() {
			return !(MouseStateController.State is AppointmentSelectionMouseInputStateBase) ? 
				GetResizeHandle() : 
				GetResizeHandle((MouseStateController.State as AppointmentSelectionMouseInputStateBase).PressedResizedSide);
		}
		/// <summary>
		/// Prefers the appointment control that raised the event, then the first hit element if it
		/// is resizable.
		/// </summary>
		ResizeHandle? GetResizeHandle() {
			if (CurrentMouseEventArgs == null) return null;
			var appointmentControl = CurrentMouseEventArgs.OriginalSource as AppointmentControl;
			if (appointmentControl != null) return GetResizeHandle(appointmentControl);
			ISchedulerHitInfo hitInfo = CurrentHitInfo;
			if (CurrentHitInfo != null && hitInfo.Element is IResizableAppointment)
				return GetResizeHandle((IResizableAppointment)hitInfo.Element);
			return null;
		}
		ResizeHandle? GetResizeHandle(ResizedSide? side) {
			if (!side.HasValue) return null;
			if (side == ResizedSide.AtStartTime)
				return ResizeHandle.Start;
			if (side == ResizedSide.AtEndTime)
				return ResizeHandle.End;
			return null;
		}
		/// <summary>
		/// The left and top areas map to the start handle and the right and bottom areas to the end
		/// handle. The left and top checks run first.
		/// </summary>
		ResizeHandle? GetResizeHandle(IResizableAppointment appointment) {
			if(appointment.IsMouseOverLeftArea() || appointment.IsMouseOverTopArea())
				return ResizeHandle.Start;
			if(appointment.IsMouseOverRightArea() || appointment.IsMouseOverBottomArea())
				return ResizeHandle.End;
			return null;
		}
		/// <summary>
		/// In a selection state the appointment recorded at press time is used; otherwise the one
		/// under the pointer.
		/// </summary>
		AppointmentItem GetPressedAppointment() {
			return !(MouseStateController.State is AppointmentSelectionMouseInputStateBase) ? CurrentHitAppointment : 
				((AppointmentSelectionMouseInputStateBase)MouseStateController.State).PressedAppointment;
		}
		bool CheckValidRelativePosition(Point relativePosition, FrameworkElement presenter) {
			return relativePosition.X >= 0 && relativePosition.X <= presenter.ActualWidth && relativePosition.Y >= 0 && relativePosition.Y <= presenter.ActualHeight;
		}
		SchedulerHitInfoCollection CreateHitInfos(Point position) {
			return scheduler.ActiveView != null ? scheduler.ActiveView.HitInfoBuilder.Build(scheduler, position) : null;
		}
		SchedulerHitInfoCollection CreateHitInfosWithDragOperationPerformed(Point position) {
			return scheduler.ActiveView != null ? scheduler.ActiveView.HitInfoBuilder.BuildDragDropHitInfo(scheduler, position) : null;
		}
		void InitMousePosition(Point position, DragEventArgs e) {
			CurrentMousePosition = position;
			CurrentDragOverEventArgs = e;
		}
		/// <summary>
		/// Also keeps the drag args so RestoreCurrentDragEffects can write into them.
		/// </summary>
		void ClearDragPosition(DragEventArgs e) {
			CurrentDragDropPosition = EmptyPoint;
			CurrentDragOverEventArgs = e;
		}
		/// <summary>
		/// Writes the cached effects into the current drag args, or None when nothing is cached,
		/// and marks them handled.
		/// </summary>
		void RestoreCurrentDragEffects() {
			CurrentDragOverEventArgs.Effects = CurrentDragDropEffects.HasValue ? CurrentDragDropEffects.Value : DragDropEffects.None;
			CurrentDragOverEventArgs.Handled = true;
		}
	}
}
