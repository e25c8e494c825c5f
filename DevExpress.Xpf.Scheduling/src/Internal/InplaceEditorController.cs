/*
 * Opens, commits and cancels an in-place appointment editor, with at most one editor view model
 * held at a time. Each Show method first cancels any open editor, checks permissions through
 * AppointmentItemOperationHelper, and then attaches a new active editor view model to an
 * appointment or cell view model. A brand-new appointment is added to the view as a temporary
 * layout appointment. CancelIfOpen removes that appointment again and refreshes the layout.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling.Internal
{
	internal class InplaceEditorController
	{
		#region Properties
		public AppointmentInplaceEditorViewModel InplaceEditorViewModel { get; private set; }
		SchedulerControl Scheduler { get; set; }
		AppointmentItem LayoutContextAppointment { get; set; }
		SchedulerViewBase View { get { return (SchedulerViewBase)Scheduler.ActiveView; } }
		#endregion
		public InplaceEditorController(SchedulerControl scheduler)
		{
			this.Scheduler = scheduler;
		}
		public void ShowOnExistingAppointment(AppointmentItem appointment) {
			CancelIfOpen();
			if (!CanShow(appointment) || !AppointmentItemOperationHelper.CanEditAppointment(Scheduler, appointment)) return;
			AppointmentViewModel viewModel = GetExistingAppointmentViewModel(appointment);
			if (viewModel == null) return;
			InplaceEditorViewModel = CreateEditorViewModel(appointment);
			viewModel.EditorViewModel = InplaceEditorViewModel;
		}
		public void ShowOnCell(CellViewModel cellViewModel) {
			CancelIfOpen();
			if (!AppointmentItemOperationHelper.CanCreateAppointment(Scheduler, false, false)) return;
			AppointmentItem appointment = Scheduler.WindowsBehavior.CreateNewAppointmentItem(false, false);
			// The new item takes only the cell's resource Id. The editor is attached to the cell
			// itself, so no layout appointment is added.
			appointment.ResourceId = cellViewModel.Resource.Id;
			if (!CanShow(appointment) || !IsConflictResolved(appointment)) return;
			InplaceEditorViewModel = CreateEditorViewModel(appointment);
			cellViewModel.EditorViewModel = InplaceEditorViewModel;
		}
		public void ShowOnNewAppointment() {
			CancelIfOpen();
			if (!AppointmentItemOperationHelper.CanCreateAppointment(Scheduler, false, false)) return;
			AppointmentItem appointment = Scheduler.WindowsBehavior.CreateNewAppointmentItem(false, false);
			if (!CanShow(appointment) || !IsConflictResolved(appointment)) return;
			LayoutContextAppointment = appointment;
			SchedulerViewBase view = View;
			View.AddInplaceAppointment(appointment);
			// The layout must be rebuilt so the view creates a view model for the added
			// appointment. If none appears, the temporary appointment is taken out again and no
			// editor opens.
			Scheduler.ApplyChangesCore(SchedulerChangeActions.UpdateLayoutAppointments);
			AppointmentViewModel viewModel = view.VisualData.AllAppointments.FirstOrDefault(vm => vm.Appointment == appointment);
			if (viewModel == null) {
				View.RemoveInplaceAppointment(LayoutContextAppointment);
				LayoutContextAppointment = null;
				return;
			}
			InplaceEditorViewModel = CreateEditorViewModel(LayoutContextAppointment);
			viewModel.EditorViewModel = InplaceEditorViewModel;
		}
		internal void Cancel()
		{
			CancelIfOpen();
		}
		internal void CommitIfOpened()
		{
			if (InplaceEditorViewModel == null)
				return;
			InplaceEditorViewModel.CommitCommand.Execute(null);
		}
		internal void Close()
		{
			if (this.InplaceEditorViewModel == null)
				return;
			// For an existing appointment, the reference is dropped first, so CancelIfOpen neither
			// removes it from the view nor refreshes the layout.
			if (LayoutContextAppointment != null && !InplaceEditorViewModel.IsNewAppointment)
				LayoutContextAppointment = null;
			CancelIfOpen();
		}
		AppointmentViewModel GetExistingAppointmentViewModel(AppointmentItem appointment)
		{
			// With grouping, the view model whose resource matches the resource under the current
			// hit info is preferred. Otherwise the first view model for the appointment is used.
			if (Scheduler.GroupType == DevExpress.XtraScheduler.SchedulerGroupType.None)
				return View.VisualData.AllAppointments.FirstOrDefault(vm => vm.Appointment == appointment);
			ISchedulerHitInfo hitInfo = Scheduler.MouseHandler.CurrentLayoutHitInfo;
			if (hitInfo != null && hitInfo.ViewModel != null)
				return View.VisualData.AllAppointments.FirstOrDefault(vm => vm.Appointment == appointment && vm.Resource.Id.Equals(hitInfo.ViewModel.Resource.Id));
			return View.VisualData.AllAppointments.FirstOrDefault(vm => vm.Appointment == appointment);
		}
		void CancelIfOpen() {
			if (InplaceEditorViewModel == null) return;
			// closingForm records whether a temporary appointment was removed. The layout refresh
			// then runs only in that case, after the editor state has been cleared.
			bool closingForm = false;
			if (LayoutContextAppointment != null) {
				View.RemoveInplaceAppointment(LayoutContextAppointment);
				LayoutContextAppointment = null;
				closingForm = true;
			}
			InplaceEditorViewModel.IsActive = false;
			LayoutContextAppointment = null;
			InplaceEditorViewModel = null;
			if (closingForm)
				Scheduler.ApplyChangesCore(SchedulerChangeActions.LayoutAppointmentsChanged);
		}
		AppointmentInplaceEditorViewModel CreateEditorViewModel(AppointmentItem appointment) {
			return new AppointmentInplaceEditorViewModel(appointment, Scheduler)
			{
				IsActive = true
			};
		}
		bool IsConflictResolved(AppointmentItem appointment)
		{
			// Conflicts are checked against a copy of the new appointment.
			return AppointmentItemOperationHelper.AreConflictsResolved(Scheduler, appointment, Scheduler.CopyAppointment(appointment));
		}
		bool CanShow(AppointmentItem appointment)
		{
			return AppointmentItemOperationHelper.CanInplaceEditorShow(Scheduler, appointment);
		}
	}
}
