/*
 * Provides the core exception creator with appointments built through XtraItemConverter for this
 * scheduler. Every appointment it creates has the Pattern type.
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.iCalendar.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class PatternExceptionCreator : XtraScheduler.iCalendar.Native.PatternExceptionCreator {
		readonly SchedulerControl scheduler;

		public PatternExceptionCreator(SchedulerControl scheduler) {
			this.scheduler = scheduler;
		}

		protected override Appointment CreateAppointment() {
			return XtraItemConverter.CreateXtraAppointment(scheduler, AppointmentType.Pattern);
		}
	}
}
