using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Themes {
	/// <summary>
	/// Names theme keys for the reminders window: header, reminder list, and dismiss, open and
	/// snooze controls.
	/// </summary>
	public enum RemindersWindowThemeKeys {
		/// <summary>
		/// Kept in place so ThemedWindow stays at 1.
		/// </summary>
		[Obsolete("Use the ThemedWindow key instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		Window,
		ThemedWindow,
		Header_Image,
		Header_Subject,
		Header_Description,
		Editor_Reminders,
		Button_DismissAll,
		Button_Dismiss,
		Button_Open,
		LayoutItemLabel_Snooze,
		Editor_Snooze,
		Button_Snooze
	}
}
