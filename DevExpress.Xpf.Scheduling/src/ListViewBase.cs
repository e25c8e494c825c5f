/*
 * Base for list-style scheduler views that have no zoom, interval rounding or resource scrolling:
 * those overrides do nothing or return their input unchanged. As an ISelectableInterval it reports
 * an empty interval, the empty resource and no selection. Subclasses supply layout appointments,
 * intervals, and a binding that fills the visible-interval collection.
 */
namespace DevExpress.Xpf.Scheduling {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Windows;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.Native;
	using DevExpress.XtraScheduler;
	using DevExpress.Xpf.Scheduling.VisualData;
	using DevExpress.Xpf.Bars;
	#region ListViewBase
	public abstract class ListViewBase : ViewBase, ISelectableInterval {
		/// <summary>
		/// Holds the binding made by the last CreateVisibleIntervals call. It is disposed before a
		/// new one is created, so an earlier collection stops being fed.
		/// </summary>
		IDisposable visibleIntervalsBinding;
		public override void ZoomIn() {
		}
		public override void ZoomOut() {
		}
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			return interval;
		}
		public override void EnsureResourceVisible(ResourceItem resource) {
		}
		DateTimeRange ISelectableInterval.Interval { get { return DateTimeRange.Empty; } }
		ResourceItem ISelectableInterval.Resource { get { return ResourceItemEmpty.Resource; } }
		bool ISelectableInterval.IsSelected { get { return false; } }
		internal override bool CanZoomIn() {
			return false;
		}
		internal override bool CanZoomOut() {
			return false;
		}
		internal abstract IEnumerable<AppointmentItem> GetLayoutAppointments(DateTimeRange interval);
		internal abstract IEnumerable<DateTimeRange> GetIntervals();
		internal void UnSubscribeSelection() {
			if(VisualData != null)
				((ListViewVisualDataBase)VisualData).UnSubscribeAppointmentsSelection();
		}
		/// <summary>
		/// For the context-menu key, it clears any earlier placement on the scheduler root and
		/// allows only the appointment menu, targeted at the list's context-menu appointment
		/// element. When there is no such element the menu locker is locked instead.
		/// </summary>
		internal override void SetContextMenuPlacementTarget() {
			Scheduler.ContextMenuLocker.Unlock();
			var element = Scheduler.schedulerRoot;
			element.ClearValue(BarManager.DXContextMenuPlacementProperty);
			element.ClearValue(BarManager.DXContextMenuPlacementTargetProperty);
			var dxTarget = ((ListViewVisualDataBase)VisualData).TryGetContextMenuAppointmentElement();
			if(dxTarget != null) {
				Scheduler.ContextMenuLocker.AllowedContextMenuTypes = ContextMenuType.AppointmentContextMenu.Yield();
				BarManager.SetDXContextMenuPlacementTarget(element, dxTarget);
			} else
				Scheduler.ContextMenuLocker.Lock();
		}
		protected override ReadOnlyObservableCollection<DateTimeRange> CreateVisibleIntervals() {
			var intervals = new ObservableCollection<DateTimeRange>();
			if (visibleIntervalsBinding != null)
				visibleIntervalsBinding.Dispose();
			visibleIntervalsBinding = CreateVisibleIntervalsBinding(intervals);
			return new ReadOnlyObservableCollection<DateTimeRange>(intervals);
		}
		protected abstract IDisposable CreateVisibleIntervalsBinding(ObservableCollection<DateTimeRange> targetVisibleIntervals);
	}
	#endregion
}
