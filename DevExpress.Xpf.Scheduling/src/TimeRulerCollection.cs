/*
 * A collection of time rulers. InitializeDefault adds one new TimeRuler and sets IsDefault, which
 * nothing here clears again.
 */
namespace DevExpress.Xpf.Scheduling {
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.Xpf.Scheduling.VisualData;
	#region TimeRulerCollection
	public class TimeRulerCollection : SchedulerFrameworkComponentCollection<TimeRuler> {
		internal bool IsDefault { get; private set; }
		internal void InitializeDefault() {
			Add(new TimeRuler());
			IsDefault = true;
		}
	}
	#endregion
}
