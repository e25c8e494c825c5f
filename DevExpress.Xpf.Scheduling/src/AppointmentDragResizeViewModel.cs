using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// One appointment being dragged or resized: the new interval and resources it would take (Start, End, AllDay,
	/// Resources), the edited copy built from them, whether that copy conflicts with other appointments, and the
	/// change itself, made in the scheduler once (GetChangedAppointment): the source appointment is edited, or, for
	/// a copy or an appointment the scheduler does not hold yet, the copy is added.
	/// </summary>
	public class AppointmentDragResizeViewModel {
		readonly SchedulerControl scheduler;
		AppointmentItem changedAppointment;
		public AppointmentDragResizeViewModel(AppointmentItem appointment, SchedulerControl scheduler) {
			this.scheduler = scheduler;
			Appointment = appointment;
			Start = appointment.Start;
			End = appointment.End;
			AllDay = appointment.AllDay;
			AllowAppointmentDragBetweenResources = AppointmentItemOperationHelper.CanDragAppointmentBetweenResources(scheduler, appointment);
			InitResources();
		}
		/// <summary>The appointment as the scheduler (or the drag source) holds it.</summary>
		public AppointmentItem Appointment { get; }
		/// <summary>The copy with the new interval and resources, made by CalculateEditedAppointment.</summary>
		public AppointmentItem EditedAppointment { get; private set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public bool AllDay { get; set; }
		public DateTimeRange Interval { get { return new DateTimeRange(Start, End); } }
		/// <summary>The resource the appointment is shown on.</summary>
		public ResourceItem Resource { get; set; }
		public IList<ResourceItem> Resources { get; private set; }
		public ResourceItem SourceResource { get { return GetSourceResources().First(); } }
		public bool HasSeveralSourceResources { get { return Appointment.ResourceIds.Count > 1; } }
		public bool AllowAppointmentDragBetweenResources { get; set; }
		/// <summary>True for an appointment the scheduler does not hold yet (one dragged in from outside).</summary>
		public bool IsNewAppointment { get { return Appointment.IsBase && !scheduler.AppointmentItems.Contains(Appointment); } }
		public bool IsExternalDragDrop { get; set; }
		/// <summary>The change adds a copy and leaves the source appointment as it is.</summary>
		public bool CopyAppointment { get; set; }
		/// <summary>An occurrence moved to other resources becomes a normal appointment.</summary>
		public bool ConvertOccurrenceToNormalWhenResourceChanged { get; set; }
		public bool HasConflicts { get; private set; }

		/// <summary>The appointment's own resources; the empty resource when it has none.</summary>
		public IList<ResourceItem> GetSourceResources() {
			List<ResourceItem> result = Appointment.HasEmptyResource() ? new List<ResourceItem>()
				: Appointment.ResourceIds.Select(x => scheduler.GetResourceItemById(x)).Where(x => x != null).ToList();
			if(result.Count == 0) result.Add(ResourceItemEmpty.Resource);
			return result;
		}
		public void InitResources() {
			ChangeResources(GetSourceResources());
		}
		public void ChangeResource(ResourceItem resource) {
			ChangeResources(new[] { resource });
		}
		public void ChangeResources(IEnumerable<ResourceItem> resources) {
			Resources = resources.ToList();
			Resource = Resources.FirstOrDefault() ?? ResourceItemEmpty.Resource;
		}

		public void CalculateEditedAppointment() {
			AppointmentItem result = Appointment.Clone();
			bool resourcesChanged = !Resources.Select(x => x.Id).SequenceEqual(GetSourceResources().Select(x => x.Id));
			if(result.IsOccurrence && (CopyAppointment || (resourcesChanged && ConvertOccurrenceToNormalWhenResourceChanged)))
				result.Type = AppointmentType.Normal;
			result.AllDay = AllDay;
			result.Start = Start;
			result.End = End;
			if(resourcesChanged)
				result.SetResourceIds(Resources.Select(x => x.Id).ToList());
			EditedAppointment = result;
		}
		/// <summary>Builds the edited copy when the new interval is valid (not reversed, inside the limit interval).</summary>
		public bool TryCalculateEditedAppointment() {
			if(End < Start || !scheduler.CheckValidRange(Interval))
				return false;
			CalculateEditedAppointment();
			return true;
		}
		/// <summary>Builds the edited copy again, so that the next GetChangedAppointment makes the change anew.</summary>
		public void ForceCalculateEditedAppointment() {
			changedAppointment = null;
			CalculateEditedAppointment();
		}
		/// <summary>Conflicts of the edited copy with the scheduler's appointments and the other dragged ones.</summary>
		public void CalculateConflicts(IEnumerable<AppointmentItem> dragAppointments) {
			if(EditedAppointment == null) CalculateEditedAppointment();
			bool isNew = CopyAppointment || IsNewAppointment;
			HasConflicts = AppointmentItemOperationHelper.CalcConflicts(scheduler, Appointment, EditedAppointment, dragAppointments.ToList(), isNew).Any();
		}
		/// <summary>Makes the change in the scheduler (once) and returns the appointment that holds it.</summary>
		public AppointmentItem GetChangedAppointment() {
			if(changedAppointment != null) return changedAppointment;
			if(EditedAppointment == null) CalculateEditedAppointment();
			if(CopyAppointment || IsNewAppointment)
				changedAppointment = scheduler.AddAppointments(new[] { EditedAppointment }, false) ? EditedAppointment : Appointment;
			else {
				scheduler.EditAppointment(Appointment, EditedAppointment, false);
				changedAppointment = Appointment;
			}
			return changedAppointment;
		}
	}
}
