/*
 * Gives typed access to the first view of each kind in the collection, or null when there is none.
 * Each getter scans the whole collection with OfType on every call, and nothing is cached.
 */
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;


namespace DevExpress.Xpf.Scheduling {
	public class ViewCollection : SchedulerFrameworkComponentCollection<ViewBase> {
		public DayView DayView { get { return this.OfType<DayView>().FirstOrDefault(); } }
		public WorkWeekView WorkWeekView { get { return this.OfType<WorkWeekView>().FirstOrDefault(); } }
		public WeekView WeekView { get { return this.OfType<WeekView>().FirstOrDefault(); } }
		public MonthView MonthView { get { return this.OfType<MonthView>().FirstOrDefault(); } }
		public TimelineView TimelineView { get { return this.OfType<TimelineView>().FirstOrDefault(); } }
		public AgendaView AgendaView { get { return this.OfType<AgendaView>().FirstOrDefault(); } }
		public ListView ListView { get { return this.OfType<ListView>().FirstOrDefault(); } }
	}
}
