/*
 * Defines the calendar container type that both this scheduler's iCalendar importer and exporter
 * create.
 */
using DevExpress.XtraScheduler.iCalendar.Components;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class ICalendarContainer : iCalendarContainer { }
}
