/*
 * Names theme keys for the list view grid columns, from appointment type and subject through
 * recurrence and resource.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum ListViewGridThemeKeys {
		GridColumn_Type,
		GridColumn_Subject,
		GridColumn_Location,
		GridColumn_Status,
		GridColumn_Label,
		GridColumn_Start,
		GridColumn_End,
		GridColumn_Reminder,
		GridColumn_AllDay,
		GridColumn_Duration,
		GridColumn_Recurrence,
		GridColumn_Resource
	}
}
