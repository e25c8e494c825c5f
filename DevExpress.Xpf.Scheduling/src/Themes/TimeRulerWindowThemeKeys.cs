/*
 * Names theme keys for the time ruler window: themed window and buttons, plus caption, time zone
 * and current-time layout items and editors.
 */
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Themes {
	public enum TimeRulerWindowThemeKeys {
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
		LayoutItem_Caption,
		Editor_Caption,
		LayoutItem_TimeZone,
		Editor_TimeZone,
		LayoutItem_CurrentTime,
		Editor_CurrentTime
	}
}
