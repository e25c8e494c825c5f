/*
 * Reacts to property changes and UI events on the scheduler control and turns them into work on
 * the active view. Change handlers mostly update state and then call QueueOrRunApplyChanges;
 * ApplyChangesCore later carries those actions into the active view's visual data.
 * ActiveViewIndex, ActiveViewType and ActiveView are kept in step with one another, and
 * lockActiveViewChanged and lockViewsCollectionChanged stop these updates from feeding back into
 * each other. OnInitialized sets Start, then InitViews, then InitDataSource, and many handlers do
 * nothing before IsInitialized. Load and unload start and stop a current-time timer, the clipboard
 * listener and the appointment windows, and a missing TimeZone makes the control follow system
 * clock changes.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	#region SchedulerControl
	public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, IAppointmentFlyoutProvider {
		#region ApplyChangesCore
		/// <summary>
		/// Gets the visual data first, which rebuilds it when RecreateVisualData is set, and does
		/// nothing when there is no active view or it has no visual data. The visible-intervals
		/// event is raised through queueLocker's DoLockedActionIfNotLocked.
		/// </summary>
		internal virtual void ApplyChangesCore(SchedulerChangeActions actions) {
			IViewVisualData visualData = GetOrCreateVisualData(actions);
			if (visualData == null)
				return;
			if (actions.Contains(SchedulerChangeActions.RaiseVisibleIntervalsChanged)) {
				queueLocker.DoLockedActionIfNotLocked(() => RaiseVisibleIntervalsChanged());
			}
			// Views derived from SchedulerViewBase get their cells built before appointments are
			// laid out, then selection and buttons are refreshed. Other views only lay out
			// appointments and raise events. The cast requires such a view's visual data to be a
			// ViewVisualData, otherwise it throws InvalidCastException.
			if (ActiveView is SchedulerViewBase) {
				ViewVisualData vd = (ViewVisualData)visualData;
				vd.CreateCells(actions);
				ActiveView.UpdateLayoutAppointments(actions);
				if (actions.Contains(SchedulerChangeActions.RaiseAppointmentsUpdated))
					RaiseAppointmentsUpdated();
				if (actions.Contains(SchedulerChangeActions.RaiseAppointmentDatesChanged))
					RaiseAppointmentDatesChanged();
				if (actions.Contains(SchedulerChangeActions.UpdateCellSelection))
					vd.UpdateCellSelection(actions);
				vd.UpdateButtons(actions);
			} else {
				ActiveView.UpdateLayoutAppointments(actions);
				if (actions.Contains(SchedulerChangeActions.RaiseAppointmentsUpdated))
					RaiseAppointmentsUpdated();
				if (actions.Contains(SchedulerChangeActions.RaiseAppointmentDatesChanged))
					RaiseAppointmentDatesChanged();
			}
		}
		#endregion
		/// <summary>
		/// Returns null when there is no active view, and the caller treats that as nothing to
		/// apply.
		/// </summary>
		IViewVisualData GetOrCreateVisualData(SchedulerChangeActions actions) {
			if (actions.Contains(SchedulerChangeActions.RecreateVisualData)) 
				ActiveView?.RecreateVisualData();
			return ActiveView?.VisualData;
		}
		#region CalculateContextMenu
		/// <summary>
		/// Each menu comes from OptionsContextMenu first and falls back to
		/// OptionsDefaultContextMenu when the user options or their menu are null. Any hit type
		/// other than Appointment or Ruler gets the cell menu.
		/// </summary>
		internal void CalculateContextMenu(SchedulerHitTestType hitTest) {
			switch (hitTest) {
				case SchedulerHitTestType.Appointment:
					BarPopupBase appointmentContextMenu = this.OptionsContextMenu.With(x => x.AppointmentContextMenu) ?? OptionsDefaultContextMenu.With(x => x.AppointmentContextMenu);
					SetContextMenu(appointmentContextMenu);
					break;
				case SchedulerHitTestType.Ruler:
					BarPopupBase rulerContextMenu = this.OptionsContextMenu.With(x => x.TimeRulerContextMenu) ?? OptionsDefaultContextMenu.With(x => x.TimeRulerContextMenu);
					SetContextMenu(rulerContextMenu);
					break;
				default:
					BarPopupBase cellContextMenu = this.OptionsContextMenu.With(x => x.CellContextMenu) ?? OptionsDefaultContextMenu.With(x => x.CellContextMenu);
					SetContextMenu(cellContextMenu);
					break;
			}
		}
		#endregion
		/// <summary>
		/// Handlers of the more-button event can cancel the default action by setting Handled.
		/// Otherwise the control switches to the day view at the interval's start for that
		/// resource.
		/// </summary>
		internal void OnMoreButtonClick(DateTimeRange interval, ResourceItem resource) {
			MoreButtonClickEventArgs args = new MoreButtonClickEventArgs(interval, resource);
			RaiseMoreButtonClick(args);
			if (!args.Handled)
				SwitchToDayView(interval.Start, resource);
		}
		#region SwitchToDayView
		/// <summary>
		/// Activation, Start and the first visible resource are set inside one batch, so they are
		/// applied together. The first DayView in the collection is used, and if there is none
		/// nothing changes.
		/// </summary>
		internal virtual void SwitchToDayView(DateTime start, ResourceItem resource) {
			ActionQueue.Batch(() => {
				DayView dayView = views.FirstOrDefault(x => x is DayView) as DayView;
				if (dayView != null) { 
					dayView.IsActive = true;
					Start = start;
					dayView.FirstVisibleResourceIndex = VisibleResources.IndexOf(resource);
				}
			});
		}
		#endregion
		#region ClearSelection
		internal void ClearSelection() {
			this.appointmentSelectionController.ClearSelection();
			this.CellSelectionController.ClearSelection();
		}
		#endregion
		/// <summary>
		/// Does nothing until schedulerRoot exists, so menus set earlier are not kept.
		/// </summary>
		internal void SetContextMenu(IPopupControl value) {
			if (schedulerRoot != null)
				BarManager.SetDXContextMenu(schedulerRoot, value);
		}
		internal void ClearContextMenu() {
			if (schedulerRoot != null)
				BarManager.SetDXContextMenu(schedulerRoot, null);
		}
		/// <summary>
		/// The result is dereferenced right away, so one of the two option sets must supply a drop
		/// menu. The menu opens at the mouse pointer.
		/// </summary>
		internal BarPopupBase GetDragContextMenu() {
			BarPopupBase result = this.OptionsContextMenu.With(x => x.AppointmentDropContextMenu) ?? OptionsDefaultContextMenu.With(x => x.AppointmentDropContextMenu);
			result.Placement = PlacementMode.MousePoint;
			SetContextMenu(result);
			return result;
		}
		#region DoDragDrop
		/// <summary>
		/// The queue is flushed before the blocking WPF drag loop so the layout is current, and
		/// again afterwards so changes queued during the drag are applied. Any exception from the
		/// drag is reported as None.
		/// </summary>
		protected internal DragDropEffects DoDragDrop(IDataObject data, DragDropEffects allowedEffects) {
			ActionQueue.ForceRunAllQueuedActions();
			try {
				return System.Windows.DragDrop.DoDragDrop(schedulerRoot, data, allowedEffects);
			} catch { 
				return DragDropEffects.None;
			}
			finally {
				ActionQueue.ForceRunAllQueuedActions();
			}
		}
		#endregion
		#region EventHandlers
		protected void OnIsDataManipulationAllowedChanged(bool oldValue, bool newValue) {
			RaiseIsDataManipulationAllowedChanged(oldValue, newValue);
		}
		#region OnInitialized
		/// <summary>
		/// A Start still at default(DateTime) becomes today's client date. SetCurrentValue is used
		/// so bindings on Start stay in place. Views are initialized before the data source, and
		/// only a control with no explicit TimeZone follows system time changes.
		/// </summary>
		protected override void OnInitialized(EventArgs e) {
			base.OnInitialized(e);
			if (Start == new DateTime()) {
				this.SetCurrentValue(StartProperty, GetClientTime().Date);
			}
			InitViews();
			InitDataSource();
			if (TimeZone == null)
				SubscribeTimeSystemEvents();
		}
		#endregion
		#region OnPreviewKeyDown
		/// <summary>
		/// The keyboard behavior sees the key before the mouse handler. Do skips the call when
		/// MouseHandler is null.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e) {
			base.OnPreviewKeyDown(e);
			if (KeyboardBehavior != null)
				KeyboardBehavior.OnKeyDown(e);
			MouseHandler.Do(x => x.OnKeyDown(e));
		}
		#endregion
		#region OnPreviewTextInput
		protected override void OnPreviewTextInput(TextCompositionEventArgs e) {
			base.OnPreviewTextInput(e);
			if (KeyboardBehavior != null)
				KeyboardBehavior.OnTextInput(e);
		}
		#endregion
		#region GetVisualChild
		/// <summary>
		/// Indices past the base children map into visualChildrenList. For example, with one base
		/// child, index 3 returns visualChildrenList[2].
		/// </summary>
		protected override System.Windows.Media.Visual GetVisualChild(int index) {
			if (index < base.VisualChildrenCount)
				return base.GetVisualChild(index);
			return visualChildrenList[index - base.VisualChildrenCount];
		}
		#endregion
		#region SwitchToNextView
		/// <summary>
		/// Stops at the last view instead of wrapping to the first.
		/// </summary>
		protected internal virtual void SwitchToNextView() {
			if (ActiveViewIndex == Views.Count - 1) return;
			ActiveViewIndex++;
		}
		#endregion
		#region SwitchToPrevView
		protected internal virtual void SwitchToPrevView() {
			if (ActiveViewIndex != 0)
				ActiveViewIndex--;
		}
		#endregion
		#region OnUnloaded
		/// <summary>
		/// The window count is read once, so exactly that many Close calls are made, each on the
		/// current last entry of OpenAppointmentWindows.
		/// </summary>
		private void OnUnloaded(object sender, RoutedEventArgs e) {
			if (!DesignerProperties.GetIsInDesignMode(this) && currentTimeTimer != null) {
				currentTimeTimer.Stop();
				currentTimeTimer.Tick -= OnCurrentTimeTimer;
				currentTimeTimer = null;
			}
			int openWindowsCount = this.WindowsBehavior.OpenAppointmentWindows.Count();
			for (int i = openWindowsCount; i > 0; i--) {
				Window outlookWindow = this.WindowsBehavior.OpenAppointmentWindows.Last().Value;
				outlookWindow.Close();
			}
			FinalizeClipboard();
		}
		#endregion
		#region OnLoaded
		/// <summary>
		/// In design mode no timer or clipboard listener is created. The 30-second timer drives the
		/// current-time refresh in OnCurrentTimeTimer.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e) {
			if (DesignerProperties.GetIsInDesignMode(this)) return;
			ActionQueue.ForceRunAllQueuedActions();
			currentTimeTimer = new System.Windows.Threading.DispatcherTimer();
			currentTimeTimer.Interval = TimeSpan.FromSeconds(30);
			currentTimeTimer.Tick += OnCurrentTimeTimer;
			currentTimeTimer.Start();
			InitializeClipboard();
		}
		#endregion
		#region OnCurrentTimeTimer
		/// <summary>
		/// Only visual data of type ViewVisualData has a current-time marker to update. Other views
		/// are skipped.
		/// </summary>
		private void OnCurrentTimeTimer(object sender, EventArgs e) {
			if (ActiveView == null) return;
			ViewVisualData vd = ActiveView?.VisualData as ViewVisualData;
			if (vd != null) {
				vd.UpdateCurrentTime();
			}
		}
		#endregion
		#region OnTriggeredRemindersCollectionChanged
		/// <summary>
		/// Any change to the triggered reminders collection, including removals, tries to open the
		/// reminders window through its command.
		/// </summary>
		private void OnTriggeredRemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (Commands.ShowRemindersWindowCommand != null && Commands.ShowRemindersWindowCommand.CanExecute(null))
				Commands.ShowRemindersWindowCommand.Execute(null);
		}
		#endregion
		#endregion
		#region ContentChangedHandlers
		#region InitDataSource
		/// <summary>
		/// Replays the existing data source as a change from null. OnDataSourceChanged does nothing
		/// until IsInitialized, which is already true when OnInitialized runs.
		/// </summary>
		private void InitDataSource() {
			if (this.DataSource != null)
				OnDataSourceChanged(null, this.DataSource);
		}
		#endregion
		#region SyncTimeZones
		/// <summary>
		/// TimeZoneInfo caches the local zone, so the cache is cleared before rebuilding; without
		/// this the time engine would keep using the old system zone.
		/// </summary>
		void SyncTimeZones() {
			System.TimeZoneInfo.ClearCachedData();
			OnTimeZoneChangedCore();
		}
		#endregion
		#region SubscribeTimeSystemEvents
		/// <summary>
		/// SystemEvents.TimeChanged is a static event, so a direct subscription would keep the
		/// control reachable. The weak wrapper forwards events to SyncTimeZones and is given the
		/// unsubscribe routine.
		/// </summary>
		void SubscribeTimeSystemEvents() {
			this.useTimeChangedWeakEventHandler = new Data.Utils.WeakEventHandler<SchedulerControl, EventArgs, EventHandler>(this,
				(s, o, ea) => s.SyncTimeZones(),
				(wh, o) => UnsubscribeTimeChangedCore(wh.Handler),
				GetTimeChangedWeakEventHandler);
			SubscribeTimeChangedCore(useTimeChangedWeakEventHandler.Handler);
		}
		#endregion
		#region UnsubscribeTimeSystemEvents
		/// <summary>
		/// Safe to call repeatedly, because the field is null after the first call.
		/// </summary>
		void UnSubscribeTimeSystemEvents() {
			if (useTimeChangedWeakEventHandler != null) {
				UnsubscribeTimeChangedCore(useTimeChangedWeakEventHandler.Handler);
				useTimeChangedWeakEventHandler = null;
			}
		}
		#endregion
		/// <summary>
		/// Static, so the delegate does not capture a SchedulerControl instance.
		/// </summary>
		static EventHandler GetTimeChangedWeakEventHandler(Data.Utils.WeakEventHandler<SchedulerControl, EventArgs, EventHandler> weakHandler) {
			return weakHandler.OnEvent;
		}
		[System.Security.SecuritySafeCritical]
		static void SubscribeTimeChangedCore(EventHandler handler) {
			Microsoft.Win32.SystemEvents.TimeChanged += handler;
		}
		[System.Security.SecuritySafeCritical]
		static void UnsubscribeTimeChangedCore(EventHandler handler) {
			Microsoft.Win32.SystemEvents.TimeChanged -= handler;
		}
		/// <summary>
		/// An explicit zone stops following system changes. Returning from a zone to null
		/// subscribes again, and going from null to null changes no subscription. Data is refreshed
		/// in every case.
		/// </summary>
		void OnTimeZoneChanged(TimeZoneInfo oldValue, TimeZoneInfo newValue) {
			if (newValue == null && oldValue != null) {
				SubscribeTimeSystemEvents();
			} else if (newValue != null) {
				UnSubscribeTimeSystemEvents();
			}
			OnTimeZoneChangedCore();
		}
		#region OnTimeZoneChangedCore
		/// <summary>
		/// The engine is rebuilt before appointments and time regions are refreshed, so the refresh
		/// uses the new zone.
		/// </summary>
		void OnTimeZoneChangedCore() {
			UpdateTimeZones();
			RefreshData(RefreshDataKind.Appointments | RefreshDataKind.TimeRegions);
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		#endregion
		#region UpdateTimeZones
		/// <summary>
		/// A null TimeZone falls back to the engine's local zone.
		/// </summary>
		void UpdateTimeZones() {
			TimeZoneInfo local = TimeZone ?? XtraScheduler.Native.TimeZoneEngine.Local;
			TimeZoneEngine = new XtraScheduler.Native.TimeZoneEngine {
				OperationTimeZone = local
			};
		}
		#endregion
		#region OnStartChanged
		/// <summary>
		/// The view is notified inside startChangedLocker, so a Start change raised while the
		/// locker is held is not forwarded again.
		/// </summary>
		void OnStartChanged(DateTime oldValue, DateTime newValue) {
			if (!IsInitialized) return;
			startChangedLocker.DoLockedActionIfNotLocked(() => {
				if (ActiveView != null) {
					if (ActiveView is SchedulerViewBase)
						((SchedulerViewBase)ActiveView).OnStartChanged();
					if (ActiveView is AgendaView)
						((AgendaView)ActiveView).OnStartChanged();
				}
			});
		}
		#endregion
		/// <summary>
		/// The old source loses its logical parent and its Scheduler back-reference before the new
		/// source gets them. The queue is then flushed so pending work sees the new source.
		/// </summary>
		void OnDataSourceChanged(DataSource oldValue, DataSource newValue) {
			if (!IsInitialized) return;
			DataSource dataSourceNew = newValue;
			DataSource dataSourceOld = oldValue;
			if (dataSourceOld != null) {
				RemoveLogicalChildCore(dataSourceOld);
				dataSourceOld.Scheduler = null;
			}
			if (dataSourceNew != null) {
				AddLogicalChildCore(dataSourceNew);
				dataSourceNew.Scheduler = this;
			}
			ActionQueue.ForceRunAllQueuedActions();
		}
		#region OnSelectedAppointmentsSourceChanged
		void OnSelectedAppointmentsSourceChanged(IList oldValue, System.Collections.IList newValue) {
			this.appointmentSelectionController.SelectedAppointmentsSource = newValue;
		}
		#endregion
		#region OnGroupTypeChanged
		/// <summary>
		/// Grouping affects both appointment and time-region filtering, so both timestamps are
		/// refreshed before resources are updated.
		/// </summary>
		void OnGroupTypeChanged(SchedulerGroupType oldValue, SchedulerGroupType newValue) {
			UpdateFilterTimeStamp(true, true);
			ActionQueue.Batch(() => {
				if (ActiveView != null)
					ActiveView?.Update(UpdateActions.UpdateResources);
				QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
			});
		}
		#endregion
		/// <summary>
		/// Clamps the index to the new collection size. For example, index 6 with four views left
		/// becomes 3 through the property, which runs its handler. An empty collection gives Min(6,
		/// -1) = -1, so Max makes it 0. An unchanged index re-runs the handler with equal values to
		/// refresh the view.
		/// </summary>
		void OnViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (lockViewsCollectionChanged) return;
			if (!IsInitialized || ActiveViewIndex == -1) return;
			int index = Math.Max(0, Math.Min(ActiveViewIndex, views.Count - 1));
			if (ActiveViewIndex != index)
				this.SetCurrentValue(ActiveViewIndexProperty, index);
			else
				OnActiveViewIndexChanged(index, index);
		}
		#region OnActiveViewIndexChanged
		/// <summary>
		/// lockActiveViewChanged stops the ActiveViewType and ActiveView assignments here from
		/// calling back into OnActiveViewIndexChanged through OnActiveViewChanged. An out-of-range
		/// index gives a null view and a null type.
		/// </summary>
		void OnActiveViewIndexChanged(int oldValue, int newValue) {
			if (!IsInitialized) return;
			lockActiveViewChanged = true;
			try {
				ViewBase activeView = GetViewByIndex(newValue);
				this.SetCurrentValue(ActiveViewTypeProperty, activeView != null ? activeView.Type : (ViewType?)null);
				ActionQueue.Batch(() => {
					ActiveView = activeView;
					ViewBase oldView = GetViewByIndex(oldValue);
					if (oldView is ListViewBase)
						((ListViewBase)oldView).UnSubscribeSelection();
					// Selection is switched only when moving into or out of a ListView, not
					// between two ListViews or two other views.
					if ((oldView is ListView && !(activeView is ListView)) ||
						(activeView is ListView && !(oldView is ListView)))
						this.appointmentSelectionController.SwitchSelection();
					SetViewIsSelected(oldView, activeView);
					// A non-empty cell selection moves Start to that selection's date before
					// intervals are updated.
					if (!SelectedInterval.IsEmpty) {
						Start = SelectedInterval.Start.Date;
					}
					if (KeyboardBehavior != null)
						KeyboardBehavior.UpdateKeys();
					ActiveView?.Update(UpdateActions.UpdateIntervals | UpdateActions.UpdateResources);
					SyncronizeViewsStart(oldView, activeView);
					UpdateFilterTimeStamp(true, true);
					QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
				});
			} finally {
				lockActiveViewChanged = false;
			}
		}
		#endregion
		#region OnActiveViewTypeChanged
		/// <summary>
		/// A null type clears the index to -1. Otherwise the first view of that type is used, and
		/// FindIndex gives -1 when no view matches.
		/// </summary>
		void OnActiveViewTypeChanged(ViewType? oldValue, ViewType? newValue) {
			if (newValue == null) {
				this.SetCurrentValue(ActiveViewIndexProperty, -1);
			} else {
				this.SetCurrentValue(ActiveViewIndexProperty, Views.FindIndex(x => x.Type == newValue));
			}
		}
		#endregion
		#region GetViewByIndex
		ViewBase GetViewByIndex(int index) {
			if (index < 0 || index >= views.Count) return null;
			return Views[index];
		}
		#endregion
		#region OnActiveViewChanged
		/// <summary>
		/// Runs only for direct ActiveView assignments, because index-driven changes set the lock.
		/// A view that is not in the collection gives index -1.
		/// </summary>
		void OnActiveViewChanged(ViewBase oldValue, ViewBase newValue) {
			if (!IsInitialized) return;
			if (lockActiveViewChanged) return;
			int index = newValue == null ? -1 : views.IndexOf(newValue);
			SetViewIsSelected(oldValue, newValue);
			this.SetCurrentValue(ActiveViewIndexProperty, index);
		}
		#endregion
		#region SetViewIsSelected
		/// <summary>
		/// Raises ActiveViewChanged even when both arguments are the same view, as happens when
		/// InitViews replays the current view.
		/// </summary>
		void SetViewIsSelected(ViewBase oldValue, ViewBase newValue) {
			if (oldValue != null && oldValue.IsActive)
				oldValue.IsActive = false;
			if (newValue != null && !newValue.IsActive)
				newValue.IsActive = true;
			RaiseActiveViewChanged(oldValue, newValue);
		}
		#endregion
		#region InitViews
		/// <summary>
		/// An empty collection gets seven default views, with lockViewsCollectionChanged preventing
		/// a callback for each Add. The active view is then chosen by index, then by type, then by
		/// ActiveView instance, otherwise index 0. IsActive is cleared first so only the replayed
		/// choice ends up active.
		/// </summary>
		void InitViews() {
			if (views.Count == 0) {
				lockViewsCollectionChanged = true;
				views.Add(new DayView());
				views.Add(new WorkWeekView());
				views.Add(new WeekView());
				views.Add(new MonthView());
				views.Add(new TimelineView());
				views.Add(new AgendaView());
				views.Add(new ListView());
				lockViewsCollectionChanged = false;
			}
			if (ActiveViewIndex != -1) {
				views.Where(v => v.IsActive).ForEach(v => v.IsActive = false);
				OnActiveViewIndexChanged(ActiveViewIndex, ActiveViewIndex);
			}
			else if (ActiveViewType != null) {
				views.Where(v => v.IsActive).ForEach(v => v.IsActive = false);
				OnActiveViewTypeChanged(ActiveViewType, ActiveViewType);
			}
			else if (ActiveView != null) {
				OnActiveViewChanged(ActiveView, ActiveView);
			} else {
				ActiveViewIndex = 0;
			}
			if (ActiveView == null) return;
			ActiveView.Update(UpdateActions.UpdateIntervals);
			// Start snaps to the first visible interval, and the stored cell selection is
			// reapplied.
			if (VisibleIntervals.Count > 0) {
				this.SetCurrentValue(StartProperty, VisibleIntervals[0].Start);
			}
			CellSelectionController.SetSelection(SelectedInterval, SelectedResource);
		}
		#endregion
		/// <summary>
		/// Timeline to day copies the timeline's time of day into TopRowTime when the base scale is
		/// hourly or the dates differ. Day to timeline sets Start to the visible start date plus
		/// TopRowTime, so a TopRowTime of 08:00 starts the timeline at 08:00 on that date.
		/// </summary>
		void SyncronizeViewsStart(ViewBase oldView, ViewBase newView) {
			if (oldView is TimelineView && newView is DayViewBase) {
				DayViewBase newDay = (DayViewBase)newView;
				TimelineView oldTimeline = (TimelineView)oldView;
				if (oldTimeline.GetBaseTimeScale() is TimeScaleHour || newDay.VisibleInterval.Start.Date != oldTimeline.ScaleController.Start.Date) {
					((DayViewBase)newView).TopRowTime = oldTimeline.ScaleController.Start.TimeOfDay;
				}
			}
			if (oldView is DayViewBase && newView is TimelineView) {
				DayViewBase oldDay = (DayViewBase)oldView;
				Start = oldDay.VisibleInterval.Start.Date.Add(oldDay.TopRowTime);
			}
		}
		#region OnLimitIntervalChanged
		void OnLimitIntervalChanged(DateTimeRange oldValue, DateTimeRange newValue) {
			if (!IsInitialized) return;
			if (ActiveView is SchedulerViewBase)
				((SchedulerViewBase)ActiveView).OnLimitIntervalChanged();
			if (ActiveView is AgendaView)
				((AgendaView)ActiveView).OnLimitIntervalChanged();
		}
		#endregion
		/// <summary>
		/// Start changes inside FreezeSelectionWhileDo, so setting it does not change the cell
		/// selection.
		/// </summary>
		internal void UpdateStart(DateTime start) {
			CellSelectionController.FreezeSelectionWhileDo(() => Start = start);
		}
		internal void UpdateCellSelection(DateTimeRange selectedRange) {
			CellSelectionController.SetSelection(selectedRange, SelectedResource);
		}
		/// <summary>
		/// Moves both ends by the same amount. For example, 09:00–10:00 shifted by one day keeps
		/// those hours on the next day, and an empty selection stays empty.
		/// </summary>
		internal DateTimeRange CreateShiftedSelectedInterval(TimeSpan shift) {
			if (SelectedInterval.IsEmpty)
				return DateTimeRange.Empty;
			return new DateTimeRange(SelectedInterval.Start.Add(shift), SelectedInterval.End.Add(shift));
		}
		#region CoerceLimitInterval
		/// <summary>
		/// A valid value is clipped to NotificationTimeInterval.FullRange, and an invalid one is
		/// replaced by the full range.
		/// </summary>
		DateTimeRange CoerceLimitInterval(DateTimeRange value) {
			if (value.IsValid)
				return NotificationTimeInterval.FullRange.ToDateTimeRange().Intersect(value, true);
			return NotificationTimeInterval.FullRange.ToDateTimeRange();
		}
		#endregion
		void OnAllowAppointmentMultiSelectChanged(bool oldValue, bool newValue) {
			this.AppointmentSelectionController.AllowAppointmentMultiSelect = newValue;
		}
		void OnAllowCellMultiSelectChanged(bool oldValue, bool newValue) {
			this.CellSelectionController.AllowMultiSelect = newValue;
		}
		#region OnShowOnlyResourceAppointmentsChanged
		/// <summary>
		/// Only the appointment filter timestamp is refreshed, since time regions are unaffected.
		/// </summary>
		void OnShowOnlyResourceAppointmentsChanged() {
			if (IsInitialized && ActiveView != null) {
				UpdateFilterTimeStamp(true, false);
				QueueOrRunApplyChanges(SchedulerChangeActions.AppointmentsChanged);
			}
		}
		#endregion
		#region OnShowOnlyResourceTimeRegionsChanged
		/// <summary>
		/// Only the time-region timestamp is refreshed, and only the time-region layout is
		/// reapplied.
		/// </summary>
		void OnShowOnlyResourceTimeRegionsChanged() {
			if (IsInitialized && ActiveView != null) {
				UpdateFilterTimeStamp(false, true);
				QueueOrRunApplyChanges(SchedulerChangeActions.UpdateLayoutTimeRegions);
			}
		}
		#endregion
		#region OnFirstDayOfWeekChanged
		/// <summary>
		/// Intervals are recomputed before the apply is queued or run and before the event is
		/// raised.
		/// </summary>
		void OnFirstDayOfWeekChanged(DayOfWeek oldValue, DayOfWeek newValue) {
			if (!IsInitialized) return;
			if (ActiveView == null) return;
			ActiveView.Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeActions.VisibleIntervalsChanged);
			RaiseFirstDayOfWeekChanged();
		}
		#endregion
		#region OnWorkDaysChanged
		void OnWorkDaysChanged(WeekDays oldValue, WeekDays newValue) {
			if (!IsInitialized) return;
			if (ActiveView == null) return;
			ActiveView.Update(UpdateActions.UpdateIntervals);
			RaiseWorkDaysChanged();
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		#endregion
		#region OnWorkTimeChanged
		/// <summary>
		/// Unlike the other handlers, this one has no IsInitialized or active-view check.
		/// </summary>
		void OnWorkTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			RaiseWorkTimeChanged();
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		#endregion
		/// <summary>
		/// The listener needs an HwndSource, so a control with no HwndSource presentation source
		/// gets no clipboard change notifications.
		/// </summary>
		void InitializeClipboard() {
			HwndSource winSource = PresentationSource.FromVisual(this) as HwndSource;
			if (winSource == null)
				return;
			clipboardListener = new ClipboardChangeListener(winSource);
			clipboardListener.OnClipboardChanged += OnClipboardContentChanged;
		}
		#endregion
	}
	#endregion
}
