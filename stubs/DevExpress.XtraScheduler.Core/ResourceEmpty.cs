// Stand-in for the scheduler model's empty resource (DevExpress.XtraScheduler; outside code that no registry serves),
// written from 014's iCalendar importer: the id an appointment holds when it is given no resource.
namespace DevExpress.XtraScheduler {
	public static class ResourceEmpty {
		public static object Id { get { return EmptyResourceId.Id; } }
	}
}
