/*
 * Names theme keys for the go-to-date window: themed window and buttons, plus the date and show-in
 * layout items and editors.
 */
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Themes {
	public enum GotoDateWindowThemeKeys {
		/// <summary>
		/// The three obsolete keys keep values 0 to 2, so ThemedWindow stays at 3.
		/// </summary>
		[Obsolete("Use the ThemedWindow key instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		Window,
		[Obsolete("Use the ThemedWindowButton_Ok key instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		Button_Ok,
		[Obsolete("Use the ThemedWindowButton_Cancel key instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		Button_Cancel,
		ThemedWindow,
		ThemedWindowButton_Ok,
		ThemedWindowButton_Cancel,
		LayoutItem_Date,
		Editor_Date,
		LayoutItem_ShowIn,
		Editor_ShowIn
	}
}
