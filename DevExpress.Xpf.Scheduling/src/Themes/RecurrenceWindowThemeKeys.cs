/*
 * Names theme keys for the recurrence window, grouped by blank lines into buttons, appointment
 * time editors, pattern editors per recurrence type and range settings.
 */
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Themes {
	public enum RecurrenceWindowThemeKeys {
		/// <summary>
		/// Four obsolete keys hold values 0 to 3, so ThemedWindow is 4; removing them would shift
		/// every later value.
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
		[Obsolete("Use the ThemedWindowButton_Delete key instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		Button_Delete,
		ThemedWindow,
		ThemedWindowButton_Ok,
		ThemedWindowButton_Cancel,
		ThemedWindowButton_Delete,

		/// <summary>
		/// Blank lines only separate groups; numbering continues unbroken, so GroupBox_Appointment
		/// is 8.
		/// </summary>
		GroupBox_Appointment,
		LayoutItem_Start,
		Editor_Start,
		LayoutItem_End,
		Editor_End,
		LayoutItem_Duration,
		Editor_Duration,
		Editor_TimeZone,

		GroupBox_RecurrencePattern,
		Editor_RecurrenceType,
		Editor_DailyRecurrence,
		Editor_WeeklyRecurrence,
		Editor_MonthlyRecurrence,
		Editor_YearlyRecurrence,

		GroupBox_RangeOfRecurrence,
		Editor_RecurrenceInfo
	}
}
