/*
 * Names theme keys for the appointment flyout, its layout items and tooltip template.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerFlyoutThemeKeys {
		Template,
		Appointment,
		LayoutControl,
		LayoutItem_Start,
		LayoutItem_End,
		LayoutItem_Location,
		LayoutItem_Reminder,
		LayoutItem_Description,
		LayoutItem_Resources,
		LayoutItem_Images,
		ToolTipTemplate
	}
}
