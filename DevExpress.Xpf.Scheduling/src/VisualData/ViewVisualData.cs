/*
 * Base for a scheduler view's visual data. It holds cell size, scroll offsets and the visible
 * resource count as bindable properties, and it drives the cell containers that derived classes
 * supply. It applies scheduler change actions by recreating and invalidating cells, updating
 * selection and refreshing buttons. Containers go from Dirty, set by ClearCells, to
 * LayoutContextProcessed, set by ProcessCells. InvalidateCells touches only Dirty containers and
 * InvalidateAppointments only processed ones, so the order of calls decides what is refreshed.
 * Pinch zoom gestures switch to the next or previous view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using System.Windows;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class ViewVisualData : BindableBase, IViewVisualData {
		/// <summary>
		/// Cell size starts as NaN until a derived view assigns it; each changing assignment runs
		/// the matching On...Changed hook.
		/// </summary>
		double cellWidth = Double.NaN;
		double cellHeight = Double.NaN;
		double resourcesCount;
		double vertScrollOffset;
		double horzScrollOffset;
		SchedulerViewBase view;
		public double ResourcesCount { 
			get { return resourcesCount; } 
			private set { SetProperty(ref resourcesCount, value, ()=>ResourcesCount); }
		}
		public double CellWidth { 
			get { return cellWidth; }
			set { this.SetProperty(ref cellWidth, value, ()=>CellWidth, OnCellWidthChanged); }
		}
		public double CellHeight {
			get { return cellHeight; }
			set { this.SetProperty(ref cellHeight, value, ()=>CellHeight, OnCellHeightChanged); }
		}
		public double VerticalScrollOffset { 
			get { return vertScrollOffset; }
			set { this.SetProperty(ref vertScrollOffset, value, ()=>VerticalScrollOffset, OnVerticalScrollOffsetChanged); }
		}
		public double HorizontalScrollOffset { 
			get { return horzScrollOffset; }
			set { this.SetProperty(ref horzScrollOffset, value, ()=>HorizontalScrollOffset, OnHorizontalScrollOffsetChanged); }
		}
		public DelegateCommand<ZoomGestureEventArgs> OnZoomGestureCommand { get; private set; }
		internal SchedulerViewBase View { get { return view; } }
		/// <summary>
		/// Flattens the appointments of every container, skipping containers whose list is null.
		/// </summary>
		IEnumerable<AppointmentViewModel> IViewVisualData.AllAppointments { get { return AllCellContainers.Where(x => x.Appointments != null).SelectMany(x => x.Appointments); } }
		void IViewVisualData.InvalidateDecorations() {
			InvalidateDecorations(true);
		}
		protected ViewVisualData(SchedulerViewBase view) {
			this.view = view;
			OnZoomGestureCommand = new DelegateCommand<ZoomGestureEventArgs>(OnZoomGesture);
		}
		/// <summary>
		/// Navigation commands are created only when a view exists and shows at least one resource.
		/// </summary>
		internal void UpdateNavigationButtons() {
			if (view == null)
				return;
			IList<ResourceItem> visibleResources = view.VisibleResources;
			if (visibleResources == null || visibleResources.Count == 0)
				return;
			CreateNavigationCommands();
		}
		internal virtual void UpdateMoreButtons() { }
		internal virtual void SetFirstVisibleResourceIndex() { }
		internal virtual void UpdateCurrentTime() { }
		/// <summary>
		/// Returns null when nothing is selected or no containers exist; otherwise it returns a
		/// lazy filter evaluated on enumeration.
		/// </summary>
		internal IEnumerable<ICellContainerViewModel> TryGetSelectedContainers() {
			TimeInterval viewSelection = view.SelectedInterval;
			if (viewSelection == null)
				return null;
			var containers = AllCellContainers;
			if (containers != null)
				return containers.Where(x => x.IsIntersectSelection(viewSelection));
			return null;
		}
		internal void ClearDragResizeAppointments() {
			// Empty containers are skipped, as in the two drag-and-drop methods below.
			AllCellContainers.Where(c => c.State != ContainerState.Empty).ForEach(c => c.ClearDragResizeAppointments());
		}
		internal void CalculateDragResizeAppointments(AppointmentsCache cache) {
			AllCellContainers.Where(c => c.State != ContainerState.Empty).ForEach(c => c.CalculateDragResizeAppointments(cache));
		}
		internal void UpdateAppointmentsDragDropEffects(DragDropEffects effects) {
			AllCellContainers.Where(c => c.State != ContainerState.Empty).ForEach(c => c.UpdateAppointmentDragDropEffects(effects));
		}
		internal abstract IEnumerable<ICellContainerViewModel> AllCellContainers { get; }
		internal abstract void CreateCellContainers();
		internal void CreateCells(SchedulerChangeActions actions) {
			// Containers are rebuilt when visible intervals or layout time regions change. A
			// visible-resource change rebuilds them only while grouping is on (GroupType not
			// None).
			if (SchedulerChangeActionsHelper.Contains(actions, SchedulerChangeActions.RaiseVisibleIntervalsChanged) ||
				(SchedulerChangeActionsHelper.Contains(actions, SchedulerChangeActions.UpdateVisibleResources) && view.GroupType != SchedulerGroupType.None) ||
				SchedulerChangeActionsHelper.Contains(actions, SchedulerChangeActions.UpdateLayoutTimeRegions)) {
				CreateCellContainers();
				InvalidateCells();
			}
		}
		internal void UpdateCellSelection(SchedulerChangeActions actions) {
			if (SchedulerChangeActionsHelper.Contains(actions, SchedulerChangeActions.UpdateCellSelection))
				UpdateCellSelection();
		}
		internal void UpdateButtons(SchedulerChangeActions actions) {
			if (SchedulerChangeActionsHelper.Contains(actions, SchedulerChangeActions.UpdateNavigationButtons))
				UpdateNavigationButtons();
			if (SchedulerChangeActionsHelper.Contains(actions, SchedulerChangeActions.UpdateMoreButtons))
				UpdateMoreButtons();
		}
		internal void ClearCells() {
			// Marks every non-empty container Dirty, which InvalidateCells and ProcessCells then
			// act on.
			AllCellContainers.Where(c => c.State != ContainerState.Empty).ForEach(c => c.SetDirtyState());
		}
		internal void InvalidateCells() {
			AllCellContainers.Where(c => c.State == ContainerState.Dirty).ForEach(c => c.InvalidateCells());
			// Decorations are always forced after cells, even when no container was Dirty.
			InvalidateDecorations(true);
		}
		internal void InvalidateAppointments() {
			AllCellContainers.Where(c => c.State == ContainerState.LayoutContextProcessed).ForEach(c => c.InvalidateAppointments());
		}
		internal void ProcessCells() {
			AllCellContainers.Where(c => c.State == ContainerState.Dirty).ForEach(c => c.SetLayoutContextProcessedState());
		}
		internal void ProcessCells(AppointmentItem appointment) {
			// Unlike the overload above, this marks every container holding the appointment,
			// whatever its current state.
			AllCellContainers.Where(c => c.Contains(appointment)).ForEach(c => c.SetLayoutContextProcessedState());
		}
		protected void UpdateCellSelection() {
			// Every container is updated, empty ones included, and the selection decoration is
			// invalidated once at the end.
			foreach (ICellContainerViewModel container in AllCellContainers)
				UpdateContainerSelection(container);
			InvalidateSelectionDecoration();
		}
		internal virtual void UpdateContainerSelection(ICellContainerViewModel container) {
			container.UpdateSelection(View.SelectedInterval, View.SelectedResource);
		}
		protected abstract void InvalidateDecorations(bool forceUpdate);
		protected abstract void InvalidateSelectionDecoration();
		internal abstract IEnumerable<IntervalResourceViewModel> CellContainerViewModels { get; }
		protected virtual void OnVerticalScrollOffsetChanged() { }
		protected virtual void OnHorizontalScrollOffsetChanged() { }
		protected virtual void OnCellWidthChanged() { }
		protected virtual void OnCellHeightChanged() { }
		protected void UpdateResourcesCount() { 
			IList<ResourceItem> visibleResources = View.VisibleResources;
			// A null resource list counts as zero.
			ResourcesCount = (visibleResources == null) ? 0 : visibleResources.Count;
		}
		protected virtual void CreateNavigationCommands() {
			View.CreateNavigationCommands(CellContainerViewModels);
		}
		internal TimeRegionViewModel CreateTimeRegion(IList<CellPositionInfo> positions, TimeRegionItem item, ResourceItem resource) {
			SchedulerControl control = View.Scheduler;
			TimeRegionItem occurrenceInfo = null;
			// For an occurrence, the occurrence is kept as extra info and the item becomes its
			// pattern, looked up by RecurrenceInfoId. Without a scheduler control, the occurrence
			// itself is passed with null occurrence info.
			if (item.IsOccurrence && control != null) {
				occurrenceInfo = item;
				item = control.TimeRegionItems.PatternController.GetPattern(item.RecurrenceInfoId);
			}
			return new TimeRegionViewModel(positions, item, occurrenceInfo, resource);
		}
		protected internal abstract IEnumerable<TimeRegionViewModelBase> CreateTimeRegions(ResourceItem resource, DateTimeRange range, IList<CellInfo> cellInfo);
		private void OnZoomGesture(ZoomGestureEventArgs ea) {
			var scale = ea.Scale;
			// Example: a scale of 0.8 moves to the next view and 1.2 to the previous one. Anything
			// from 0.9 to 1.1 inclusive does nothing.
			if(scale < 0.9) {
				View.Scheduler.SwitchToNextView();
				return;
			}
			if(scale > 1.1) {
				View.Scheduler.SwitchToPrevView();
			}
		}
	}
}
