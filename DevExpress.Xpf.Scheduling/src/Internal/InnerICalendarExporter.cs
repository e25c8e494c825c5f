/*
 * Writes the scheduler's appointment items to an iCalendar stream through the base exporter. The
 * constructor converts the given items into core appointments and records, in a shared cache,
 * which item each appointment came from. Only appointments whose IsBase is true go into the base
 * Appointments list. When the base exporter reaches a pattern, it calls ExportPatternExceptions,
 * which finds that pattern's exceptions in the cache.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	using AppointmentCache = Dictionary<Appointment, AppointmentItem>;

	internal class InnerICalendarExporter : iCalendarExporter {
		readonly SchedulerControl scheduler;
		readonly AppointmentCache cache;

		public InnerICalendarExporter(SchedulerControl scheduler)
			: this(scheduler, scheduler.AppointmentItems) { }

		public InnerICalendarExporter(SchedulerControl scheduler, IEnumerable<AppointmentItem> appointments) {
			this.scheduler = scheduler;
			Initialize(this.scheduler.TimeZoneEngine);

			this.cache = new AppointmentCache();
			XtraItemConverter.CreateXtraAppointments(scheduler, appointments, cache);
			var patternAppointments = cache.Keys.Where(a => a.IsBase);
			// Setting the capacity before AddRange means the list is sized once for all selected
			// appointments.
			Appointments.Capacity = patternAppointments.Count();
			Appointments.AddRange(patternAppointments.ToList());
		}

		public override void Export(Stream stream) {
			ResetTermination();
			ExportCore(stream);
		}

		protected internal override int CalculateSourceObjectCount() {
			return scheduler.AppointmentItems.Count;
		}

		protected internal override AppointmentStatusType GetStatusTypeById(object statusId) {
			// A status id the scheduler does not recognize falls back to the type of the default
			// status item.
			return (scheduler.GetStatusItemById(statusId) ?? AppointmentStatusItem.Default).Type;
		}

		protected internal override IAppointmentLabel GetLabelByIndex(int index) {
			// Uses the label item at the index, falling back to the first one when the index is out
			// of range, so LabelItems must not be empty.
			int labelIndex = index >= 0 && index < scheduler.LabelItems.Count ? index : 0;
			return XtraItemConverter.CreateXtraLabel(scheduler.LabelItems[labelIndex]);
		}

		protected internal override iCalendarContainer CreateCalendarContainer() {
			return new ICalendarContainer();
		}

		#region ExceptionsExport
		protected internal override void ExportPatternExceptions(Appointment pattern, VEvent vPattern) {
			// An exception belongs to this pattern when both share the same RecurrenceInfoId.
			// Deleted occurrences and changed occurrences are each written through their own base
			// routine.
			IEnumerable<Appointment> exceptions = cache.Keys.Where(a =>
				a.IsException && ((IInternalAppointment)a).RecurrenceInfoId.Equals(((IInternalAppointment)pattern).RecurrenceInfoId)
			);

			foreach(var exception in exceptions) {
				if(exception.Type == AppointmentType.DeletedOccurrence)
					ExportPatternDeletedOccurrence(pattern, exception, vPattern);
				else
					ExportPatternChangedOccurrence(pattern, exception, vPattern);
			}
		}
		#endregion

		/// <summary>
		/// Returns null for any appointment that was not produced by this exporter's conversion.
		/// </summary>
		internal AppointmentItem FindAppointmentItem(Appointment appointment) {
			AppointmentItem item;
			if(!cache.TryGetValue(appointment, out item))
				return null;
			return item;
		}
	}
}
