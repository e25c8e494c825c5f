/*
 * Five report layout styles: daily, weekly, monthly, timeline and trifold.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum ReportTemplate {
		DailyStyle,
		WeeklyStyle,
		MonthlyStyle,
		TimelineStyle,
		TrifoldStyle
	}
}
