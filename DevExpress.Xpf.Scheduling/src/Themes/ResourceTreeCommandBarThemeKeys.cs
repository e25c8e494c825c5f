/*
 * Names theme keys for resource tree context menu commands.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum ResourceTreeCommandBarThemeKeys {
		ContextMenu_NewResource,
		ContextMenu_NewGroup,
		ContextMenu_Delete,
		ContextMenu_Rename,
		ContextMenu_Find
	}
}
