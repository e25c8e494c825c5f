/*
 * Names item and non-editable edit templates for the appointment label, resource and status
 * editors.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerEditorThemeKeys {
		AppointmentLabelEdit_ItemTemplate,
		AppointmentLabelEdit_EditNonEditableTemplate,
		AppointmentResourceEdit_ItemTemplate,
		AppointmentResourceEdit_EditNonEditableTemplate,
		AppointmentStatusEdit_ItemTemplate,
		AppointmentStatusEdit_EditNonEditableTemplate
	}
}
