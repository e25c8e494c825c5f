/*
 * Names theme keys for scheduler view parts: scrolling corner, border templates per view,
 * appointment and drag containers per view, separators, and header, time marker and indicator
 * templates.
 */
using System;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerControlThemeKeys {
		ScrollingCornerStyle,
		DayView_BorderTemplate,
		MonthView_BorderTemplate,
		TimelineView_BorderTemplate,

		DayView_AppointmentsContainerStyle,
		DayView_AllDayAppointmentsContainerStyle,
		DayView_DragAppointmentsContainerStyle,
		DayView_AllDayDragAppointmentsContainerStyle,

		MonthView_AppointmentsContainerStyle,
		MonthView_DragAppointmentsContainerStyle,

		TimelineView_AppointmentsContainerStyle,
		TimelineView_DragAppointmentsContainerStyle,

		GroupSeparatorTemplate_Vertical,
		GroupSeparatorTemplate_Horizontal,
		/// <summary>
		/// Obsolete but kept in sequence, so DateHeaderSeparatorTemplate_Horizontal keeps its value
		/// of 15.
		/// </summary>
		[Obsolete("")]
		AllDayAreaSeparatorTemplate,
		DateHeaderSeparatorTemplate_Horizontal,
		ResourceHeaderSeparatorTemplate_Horizontal,
		ResourceHeaderSeparatorTemplate_Vertical,
		TimeRulerHeaderSeparatorTemplate,

		HeaderControlTemplate,
		TimeMarkerControlTemplate,
		TimeIndicatorControlTemplate
	}
}
