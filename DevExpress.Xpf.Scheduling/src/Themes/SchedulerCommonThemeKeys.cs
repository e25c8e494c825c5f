/*
 * Names theme keys for the scheduler template, default context menu, per-view templates, button
 * and date navigation panel.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerCommonThemeKeys {
		Template,
		ContextMenu_DefaultOptions,

		DayViewGroupByResourceTemplate,
		DayViewGroupByDateTemplate,

		MonthViewGroupByResourceTemplate,
		MonthViewGroupByDateTemplate,

		TimelineViewTemplate,
		TimelineViewAutoHeightTemplate,

		AgendaViewTemplate,
		ListViewTemplate,

		ButtonTemplate,
		DateNavigationPanelTemplate
	}
}
