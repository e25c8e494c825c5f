// Stand-in for the scheduler's trace switch (DevExpress.XtraScheduler, outside code that no registry serves),
// written from 014's callers: the switch that the scheduler's tracing goes through.
using System.Diagnostics;

namespace DevExpress.XtraScheduler.Internal.Diagnostics {
	public class SchedulerTraceSwitch : TraceSwitch {
		public SchedulerTraceSwitch() : base("XtraScheduler", "Scheduler tracing") { }
	}
	public static class SchedulerTraceSource {
		public static TraceSwitch TraceSwitch { get; set; }
	}
}
