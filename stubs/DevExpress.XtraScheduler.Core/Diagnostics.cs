// Stand-in for the scheduler's trace switch, change arguments and mapping converter contract (DevExpress.XtraScheduler,
// outside code that no registry serves), written from 014's callers.
using System.Diagnostics;

namespace DevExpress.XtraScheduler.Internal.Diagnostics {
	public class SchedulerTraceSwitch : TraceSwitch {
		public SchedulerTraceSwitch() : base("XtraScheduler", "Scheduler tracing") { }
	}
	public static class SchedulerTraceSource {
		public static TraceSwitch TraceSwitch { get; set; }
	}
}

namespace DevExpress.XtraScheduler.Native {
	/// <summary>A property change that carries the old and the new value.</summary>
	public class PropertyChangedEventArgsEx : System.ComponentModel.PropertyChangedEventArgs {
		public PropertyChangedEventArgsEx(string propertyName, object oldValue, object newValue) : base(propertyName) {
			OldValue = oldValue;
			NewValue = newValue;
		}
		public object OldValue { get; }
		public object NewValue { get; }
	}
}

namespace DevExpress.XtraScheduler {
	/// <summary>Converts a mapped member's value between the data source and the scheduler model.</summary>
	public interface ISchedulerMappingConverter {
		object Convert(object obj, System.Type targetType, object parameter);
		object ConvertBack(object obj, System.Type targetType, object parameter);
	}
}
