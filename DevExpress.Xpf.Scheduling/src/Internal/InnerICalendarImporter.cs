/*
 * Reads iCalendar events into the scheduler's AppointmentItems. Import clears the cache that maps
 * core appointments to their items, then the base ImportCore sends each event through
 * DoImportEvent. Changed occurrences are only handed to the Binder there, while other events are
 * built as Pattern or Normal appointments. GetOrCreateAppointmentItem converts a core appointment
 * into an item at most once and caches the result. CommitImport and ImportDeletedOccurrenceCore
 * add a cached item to the scheduler only when the cache holds one for that appointment.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.iCalendar.Native;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {

	using AppointmentCache = Dictionary<Appointment, AppointmentItem>;

	internal class InnerICalendarImporter : iCalendarImporter {
		readonly SchedulerControl scheduler;
		readonly AppointmentCache cache;

		public InnerICalendarImporter(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			cache = new AppointmentCache();
			Initialize(scheduler.TimeZoneEngine);
		}

		public override void Import(Stream stream) {
			// Clearing the cache first means lookups only match appointments created during this
			// import.
			cache.Clear();
			ResetTermination();
			ImportCore(stream);
		}

		protected override XtraScheduler.iCalendar.Native.PatternExceptionCreator CreatePatternExceptionCreator() {
			return new PatternExceptionCreator(scheduler);
		}

		protected override Appointment CreateAppointmentInstance(AppointmentType type) {
			var result = XtraItemConverter.CreateXtraAppointment(scheduler, type);
			if(type == AppointmentType.ChangedOccurrence)
				result.InnerAppointment.UnsubscribeResourceIdsEvents();
			return result;
		}

		protected override IEnumerable<Resource> GetResources() {
			return XtraItemConverter.CreateXtraResourceCollection(scheduler.ResourceItems, true);
		}

		protected override IAppointmentStatus GetStatusByType(AppointmentStatusType statusType) {
			// Uses the first status item whose type matches, or the default status item when none
			// matches.
			return XtraItemConverter.CreateXtraStatus(
				scheduler.StatusItems.FirstOrDefault(x => x.Type == statusType) ?? AppointmentStatusItem.Default);
		}
		protected internal override void CommitImport(Appointment apt, VEvent ev) {
			var target = FindAppointmentItem(apt);
			if(target != null) {
				// Only Normal and Pattern items are added here; items of any other type are
				// skipped. A pattern is also registered with the Binder under its event, so the
				// changed occurrences handed to the Binder can later be tied to it. AfterImport
				// runs even when no cached item exists.
				switch(target.Type) {
					case AppointmentType.Normal:
						RegisterAppointment(target);
						break;
					case AppointmentType.Pattern:
						RegisterAppointment(target);
						Binder.RegisterAppointmentPattern(ev, apt);
						break;
				}
			}
			AfterImport(apt, ev);
		}
		protected internal override XtraScheduler.iCalendar.Native.PatternExceptionBinder CreatePatternExceptionBinder() {
			return new PatternExceptionBinder(this);
		}
		/// <summary>
		/// Adds the deleted occurrence's item to the scheduler only if an item was already created
		/// and cached for it.
		/// </summary>
		protected internal override void ImportDeletedOccurrenceCore(Appointment exception) {
			var target = FindAppointmentItem(exception);
			if(target != null) {
				RegisterAppointment(target);
			}
		}

		internal AppointmentItem GetOrCreateAppointmentItem(Appointment source, VEvent ev) {
			var target = FindAppointmentItem(source);
			if(target == null) {
				Appointment recurrencePattern;
				// When a changed occurrence's event UID matches an imported pattern, the pattern's
				// recurrence info id is copied onto the occurrence before conversion. This links
				// the new item to that pattern.
				if(source.Type == AppointmentType.ChangedOccurrence &&
				   Binder.ImportedAppointmentPatterns.TryGetValue(ev.UniqueIdentifier.Value, out recurrencePattern)) {
					((IInternalAppointment)source).RecurrenceInfoId = recurrencePattern.RecurrenceInfo.Id;
				}
				target = XtraItemConverter.CreateAppointment(scheduler, source);
				// The lookup just above keeps Add from ever meeting a duplicate key.
				cache.Add(source, target);
			}
			return target;
		}

		internal void RegisterAppointment(AppointmentItem target) {
			scheduler.AppointmentItems.Add(target);
		}

		protected override void SetAppointmentResourceIds(Appointment apt, AppointmentResourceIdCollection resourceIds) {
			// A resource list that holds exactly one id equal to ResourceEmpty.Id becomes
			// ResourceItemEmpty.Id. Any other list goes through the base handling.
			if(resourceIds.Count == 1 && resourceIds.OfType<object>().First() == ResourceEmpty.Id) {
				apt.ResourceIds.Add(ResourceItemEmpty.Id);
			} else
				base.SetAppointmentResourceIds(apt, resourceIds);
		}

		protected override void DoImportEvent(VEvent ev) {
			// A changed occurrence creates no appointment here; it is only queued with the Binder.
			if(ev.IsChangedOccurrence) {
				Binder.RegisterChangedOccurrence(ev);
				return;
			}
			var type = ev.IsPattern ? AppointmentType.Pattern : AppointmentType.Normal;
			var apt = PrepareAppointment(ev, type);
			ImportEvent(apt, ev);
		}

		protected internal override iCalendarContainer CreateCalendarContainer() {
			return new ICalendarContainer();
		}

		internal AppointmentItem FindAppointmentItem(Appointment appointment) {
			AppointmentItem item;
			if(!cache.TryGetValue(appointment, out item))
				return null;
			return item;
		}
	}
}
