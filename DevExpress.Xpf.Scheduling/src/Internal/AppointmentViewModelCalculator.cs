/*
 * Builds AppointmentViewModel instances from appointment items. It turns resource ids, label id
 * and status id into the scheduler's items, using empty or default items when the scheduler is
 * null or a lookup finds nothing. The three public factories differ only in the visible resource
 * they pass and, for drag and resize, in adding drag-drop effects. All of them go through
 * CreateViewModelCore, which also records whether the appointment is selected.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	using System;
	using System.Collections.ObjectModel;
	using Mvvm;
	using DevExpress.Xpf.Scheduling.VisualData;
	using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling;

	static class AppointmentViewModelCalculator {
		public static AppointmentViewModel CreateViewModel(SchedulerControl scheduler, DateTimeRange visibleInterval, ResourceItem visibleResource, AppointmentItem appointment) {
			return CreateViewModelCore(scheduler, visibleInterval, visibleResource, CreateResources(scheduler, appointment), appointment);
		}
		public static AppointmentViewModel CreateViewModel(SchedulerControl scheduler, DateTimeRange visibleInterval, AppointmentItem appointment) {
			// An appointment with no resource ids gets a collection holding only the empty
			// resource, and the visible resource is the empty one too.
			ObservableCollection<ResourceItem> resources = appointment.ResourceIds.Count == 0 ? new ObservableCollection<ResourceItem> { ResourceItemEmpty.Resource } : CreateResources(scheduler, appointment);
			return CreateViewModelCore(scheduler, visibleInterval, ResourceItemEmpty.Resource, resources, appointment);
		}
		public static AppointmentViewModel CreateDragResizeViewModel(SchedulerControl scheduler, DateTimeRange visibleInterval, ResourceItem visibleResource, AppointmentItem appointment) {
			var result = CreateViewModelCore(scheduler, visibleInterval, visibleResource, CreateResources(scheduler, appointment), appointment);
			// Unlike the lookups, this reads scheduler.MouseHandler directly, so it needs a
			// non-null scheduler.
			result.DragDropEffects = scheduler.MouseHandler.GetDragDropEffects(appointment);
			return result;
		}
		static AppointmentViewModel CreateViewModelCore(SchedulerControl scheduler, DateTimeRange visibleInterval, ResourceItem visibleResource, ObservableCollection<ResourceItem> resources, AppointmentItem appointment) {
			return new AppointmentViewModel(appointment, visibleResource, resources, GetLabelById(scheduler, appointment.LabelId),
				GetStatusById(scheduler, appointment.StatusId), IsAppointmentSelected(scheduler, appointment), visibleInterval);
		}
		public static bool IsAppointmentSelected(SchedulerControl scheduler, AppointmentItem appointment) {
			// With no scheduler, no appointment counts as selected.
			return scheduler == null ? false : scheduler.AppointmentSelectionController.IsAppointmentSelected(appointment);
		}
		public static bool GetShowRecurrenceImage(AppointmentType type) {
			// Occurrences and the pattern itself show the recurrence image; changed and deleted
			// occurrences use the changed-recurrence image instead.
			return type == AppointmentType.Occurrence || type == AppointmentType.Pattern;
		}
		public static bool GetShowChangedRecurrenceImage(AppointmentType type) {
			return type == AppointmentType.ChangedOccurrence || type == AppointmentType.DeletedOccurrence;
		}
		public static bool GetShowReminderImage(ReminderItem reminder) {
			// TimeSpan.MinValue is taken as a reminder with no lead time set, so no image is
			// shown.
			return reminder != null && reminder.TimeBeforeStart != TimeSpan.MinValue;
		}
		static ObservableCollection<ResourceItem> CreateResources(SchedulerControl scheduler, AppointmentItem appointment) {
			var resources = new ObservableCollection<ResourceItem>();
			// One entry per id, in id order; unknown ids become the empty resource, so it can
			// appear more than once.
			foreach(var id in appointment.ResourceIds)
				resources.Add(GetResourceById(scheduler, id));
			return resources;
		}
		static ResourceItem GetResourceById(SchedulerControl scheduler, object id) {
			return scheduler == null ? ResourceItemEmpty.Resource : scheduler.GetResourceItemById(id) ?? ResourceItemEmpty.Resource;
		}
		static AppointmentLabelItem GetLabelById(SchedulerControl scheduler, object id) {
			return scheduler == null ? AppointmentLabelItem.Default : scheduler.GetLabelItemById(id) ?? AppointmentLabelItem.Default;
		}
		static AppointmentStatusItem GetStatusById(SchedulerControl scheduler, object id) {
			return scheduler == null ? AppointmentStatusItem.Default : scheduler.GetStatusItemById(id) ?? AppointmentStatusItem.Default;
		}
	}
}
