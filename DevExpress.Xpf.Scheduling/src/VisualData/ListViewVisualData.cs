/*
 * Links the list view's appointment view models to a grid. It finds the visible grid row bound to
 * the same appointment as the grid's current item, and uses that row's CellsControl as the
 * context-menu target. Selection additions, removals and resets are passed to the scheduler's
 * appointment selection controller. UpdateAppointments issues in-place moves for selected items in
 * AllAppointments, so that listeners receive change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using DevExpress.XtraScheduler;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using DevExpress.Mvvm.UI;
using DevExpress.Data;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Visual;


namespace DevExpress.Xpf.Scheduling.VisualData {
	public class ListViewVisualData : ListViewVisualDataBase {
		AppointmentViewModel focusedAppointment;
		public ListViewVisualData(ListView view)
			: base(view) {
		}
		public override AppointmentViewModel FocusedAppointment {
			get { return focusedAppointment; }
			set {
				SetProperty<AppointmentViewModel>(ref focusedAppointment, value, () => FocusedAppointment);
			}
		}
		/// <summary>
		/// Returns null when there is no grid, when the current item is not an
		/// AppointmentViewModel, or when none of the row handles 0 to VisibleRowCount-1 has a row
		/// element whose row holds the same appointment (compared with ==).
		/// </summary>
		internal FrameworkElement TryGetRowElement(GridControl gridControl) {
			var gridAppointment = GetGridAppointment(gridControl);
			if (gridAppointment == null)
				return null;
			var count = gridControl.VisibleRowCount;
			var gridView = gridControl.View;
			for (int rowHandle = 0; rowHandle < count; rowHandle++) {
				var element = gridView.GetRowElementByRowHandle(rowHandle);
				if (HasAppointmentViewModel(element, vm => vm.Appointment == gridAppointment))
					return element;
			}
			return null;
		}
		internal void UpdateAppointments() {
			if (AllAppointments == null)
				return;
			// The cast requires AllAppointments to be an ObservableCollection; any other type
			// throws InvalidCastException.
			var appointments = ((ObservableCollection<AppointmentViewModel>)AllAppointments);
			int count = appointments.Count;
			for (int i = 0; i < count; i++)
				if (SelectedAppointments.Contains(appointments[i]))
					appointments.Move(i, i);
		}
		internal override UIElement TryGetContextMenuAppointmentElement() {
			var rowElement = TryGetRowElement(TryGetGridControl());
			// The first CellsControl returned by LayoutTreeHelper.GetVisualChildren for the row is
			// the element used for the context menu.
			return rowElement == null ? null : LayoutTreeHelper.GetVisualChildren(rowElement).OfType<CellsControl>().FirstOrDefault();
		}
		protected override void AddSelection(IEnumerable<AppointmentViewModel> newItems) {
			Scheduler.AppointmentSelectionController.SelectedAppointments.AddRange(newItems.Select(vm => vm.Appointment));
		}
		protected override void RemoveSelection(IEnumerable<AppointmentViewModel> oldItems) {
			// Only the first item's appointment is passed on, and oldItems must not be empty,
			// because First throws on an empty sequence.
			Scheduler.AppointmentSelectionController.RemoveAppointmentSelection(oldItems.First().Appointment);
		}
		protected override void ResetSelection() {
			Scheduler.AppointmentSelectionController.ClearSelection();
		}
		protected override DependencyObject GetParentElement() {
			if (Scheduler == null)
				return null;
			// Returns null until a scheduler is attached; otherwise it searches the scheduler's
			// tree for the ListViewControl.
			return LayoutHelper.FindElementByType<ListViewControl>(Scheduler);
		}
		AppointmentItem GetGridAppointment(GridControl gridControl) {
			if (gridControl == null)
				return null;
			var item = gridControl.CurrentItem;
			if (!(item is AppointmentViewModel))
				return null;
			return ((AppointmentViewModel)item).Appointment;
		}
		bool HasAppointmentViewModel(FrameworkElement gridRowElement, Predicate<AppointmentViewModel> predicator) {
			if (gridRowElement == null)
				return false;
			var dataContext = gridRowElement.DataContext;
			if (!(dataContext is RowData))
				return false;
			// Only rows whose RowData.Row is an AppointmentViewModel are tested by the predicate;
			// anything else counts as no match.
			var row = ((RowData)dataContext).Row;
			return row != null && row is AppointmentViewModel && predicator((AppointmentViewModel)row);
		}
	}
}
