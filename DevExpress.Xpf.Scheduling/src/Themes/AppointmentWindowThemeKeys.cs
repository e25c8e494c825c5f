/*
 * Names theme keys for the appointment window and its layout items and editors.
 */
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Themes {
	public enum AppointmentWindowThemeKeys {
		/// <summary>
		/// Stays first so every later member keeps its underlying value, with ThemedWindow at 1.
		/// </summary>
		[Obsolete("Use the ThemedWindow key instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		Window,
		ThemedWindow,
		LayoutItem_Subject,
		Editor_Subject,
		LayoutItem_Location,
		Editor_Location,
		LayoutItem_StartTime,
		Editor_StartDate,
		Editor_StartTime,
		Editor_AllDay,
		LayoutItem_EndTime,
		Editor_EndDate,
		Editor_EndTime,
		Editor_TimeZone,
		LayoutItem_Description,
		Editor_Description
	}
}
