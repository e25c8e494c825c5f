/*
 * Extends the core binder so that each exception registered against a pattern is also passed to
 * the importer. The importer then adds the exception's cached item to the scheduler, if one
 * exists.
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class PatternExceptionBinder : XtraScheduler.iCalendar.Native.PatternExceptionBinder {
		InnerICalendarImporter importer;

		public PatternExceptionBinder(InnerICalendarImporter importer) {
			this.importer = importer;
		}

		protected internal override void RegisterException(Appointment pattern, Appointment exception) {
			base.RegisterException(pattern, exception);
			importer.ImportDeletedOccurrenceCore(exception);
		}
	}
}
