/*
 * Names theme keys for a dialog choosing between editing one occurrence or the series: window,
 * buttons, header image and message, radio buttons.
 */
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Themes {
	public enum EditOccurrenceWindowThemeKeys {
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
		Header_Image,
		Header_Message,
		RadioButton_EditOccurrence,
		RadioButton_EditSeries
	}
}
