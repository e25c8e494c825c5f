/*
 * Seven scheduler view kinds, day view first at zero, list last.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum ViewType {
		DayView,
		WeekView,
		WorkWeekView,
		MonthView,
		TimelineView,
		AgendaView,
		ListView
	}
}
