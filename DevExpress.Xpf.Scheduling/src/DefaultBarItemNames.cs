/*
 * Defines string constants that name the scheduler ribbon control and the items of its ribbon, its
 * context menus and the resource tree context menu. Every constant except RibbonControl holds a
 * value spelled exactly like its own field name, so a value found in markup or a log leads
 * straight back to its identifier. Because these are const, each value is copied into any
 * referencing assembly when that assembly compiles, so a changed value only reaches callers after
 * they are rebuilt.
 */
namespace DevExpress.Xpf.Scheduling {
	public static class DefaultBarItemNames {
		/// <summary>
		/// The one value that differs from its field name; the PART_ prefix is the WPF naming
		/// convention for named parts of a control template.
		/// </summary>
		public const string	RibbonControl	= "PART_RibbonControl";

		#region Ribbon items
		/// <summary>
		/// Ribbon names nest by underscore-separated segments: a kind (Categories, Pages, Groups or
		/// Items), then the page, then for groups and items the group, then for items the item, as
		/// Items_Home_Navigate_Forward sits under Groups_Home_Navigate, which sits under
		/// Pages_Home.
		/// </summary>
		public const string Categories_Default								= "Categories_Default";
		public const string Pages_Home										= "Pages_Home";
		public const string Groups_Home_Appointment							= "Groups_Home_Appointment";
		public const string Items_Home_Appointment_NewAppointment			= "Items_Home_Appointment_NewAppointment";
		public const string Items_Home_Appointment_NewRecurringAppointment	= "Items_Home_Appointment_NewRecurringAppointment";
		public const string Groups_Home_Navigate							= "Groups_Home_Navigate";
		public const string Items_Home_Navigate_Backward					= "Items_Home_Navigate_Backward";
		public const string Items_Home_Navigate_Forward						= "Items_Home_Navigate_Forward";
		public const string Items_Home_Navigate_GotoToday					= "Items_Home_Navigate_GotoToday";
		public const string Groups_Home_Arrange								= "Groups_Home_Arrange";
		public const string Items_Home_Arrange_Views						= "Items_Home_Arrange_Views";
		public const string Groups_Home_GroupBy								= "Groups_Home_GroupBy";
		public const string Items_Home_GroupBy_GroupByNone					= "Items_Home_GroupBy_GroupByNone";
		public const string Items_Home_GroupBy_GroupByDate					= "Items_Home_GroupBy_GroupByDate";
		public const string Items_Home_GroupBy_GroupByResource				= "Items_Home_GroupBy_GroupByResource";
		/// <summary>
		/// Pages_Appointment and Categories_Appointment start the appointment section; the
		/// Items_Appointment_* names below belong to its Groups_Appointment_Actions and
		/// Groups_Appointment_Options groups.
		/// </summary>
		public const string Pages_Appointment								= "Pages_Appointment";
		public const string Categories_Appointment							= "Categories_Appointment";
		public const string Groups_Appointment_Actions						= "Groups_Appointment_Actions";
		public const string Items_Appointment_Actions_Open					= "Items_Appointment_Actions_Open";
		public const string Items_Appointment_Actions_Delete				= "Items_Appointment_Actions_Delete";
		public const string Items_Appointment_Actions_Cut					= "Items_Appointment_Actions_Cut";
		public const string Items_Appointment_Actions_Copy					= "Items_Appointment_Actions_Copy";
		public const string Items_Appointment_Actions_Paste					= "Items_Appointment_Actions_Paste";
		public const string Groups_Appointment_Options						= "Groups_Appointment_Options";
		public const string Items_Appointment_Options_ShowTimeAs			= "Items_Appointment_Options_ShowTimeAs";
		public const string Items_Appointment_Options_LabelAs				= "Items_Appointment_Options_LabelAs";
		public const string Items_Appointment_Options_Reminder				= "Items_Appointment_Options_Reminder";
		/// <summary>
		/// The TimeScale, Layout and Window groups return to the Home page after the appointment
		/// names, so declaration order does not follow page order.
		/// </summary>
		public const string Groups_Home_TimeScale							= "Groups_Home_TimeScale";
		public const string Items_Home_TimeScale_SwitchTimeScale			= "Items_Home_TimeScale_SwitchTimeScale";
		public const string Items_Home_TimeScale_IntervalCount				= "Items_Home_TimeScale_IntervalCount";
		public const string Items_Home_TimeScale_TimeScaleCaptions			= "Items_Home_TimeScale_TimeScaleCaptions";
		public const string Groups_Home_Layout								= "Groups_Home_Layout";
		public const string Items_Home_Layout_ShowWorkTimeOnly				= "Items_Home_Layout_ShowWorkTimeOnly";
		public const string Items_Home_Layout_SwitchSnapToCells				= "Items_Home_Layout_SwitchSnapToCells";
		public const string Groups_Home_Window								= "Groups_Home_Window";
		public const string Items_Home_Window_ShowRemindersWindow			= "Items_Home_Window_ShowRemindersWindow";
		/// <summary>
		/// Declared after the Home window items, but its prefix places it in
		/// Groups_Appointment_Options beside ShowTimeAs, LabelAs and Reminder; its position in this
		/// class has no effect on its value.
		/// </summary>
		public const string Items_Appointment_Options_Recurrence = "Items_Appointment_Options_Recurrence";
		#endregion

		#region Context menu items
		/// <summary>
		/// Context menu names follow ContextMenu_Items_&lt;target&gt;_&lt;group&gt;_&lt;item&gt;,
		/// where the target is Appointment, Cell, TimeRuler or AppointmentDrop, the same words that
		/// begin the four ContextMenuType values.
		/// </summary>
		public const string ContextMenu_Items_Appointment_Actions_Open								= "ContextMenu_Items_Appointment_Actions_Open";
		/// <summary>
		/// EditSeries and RestoreOccurrence exist only as appointment context menu names, with no
		/// Items_Appointment_* ribbon counterpart.
		/// </summary>
		public const string ContextMenu_Items_Appointment_Actions_EditSeries						= "ContextMenu_Items_Appointment_Actions_EditSeries";
		public const string ContextMenu_Items_Appointment_Actions_RestoreOccurrence					= "ContextMenu_Items_Appointment_Actions_RestoreOccurrence";
		public const string ContextMenu_Items_Appointment_Options_ShowTimeAs						= "ContextMenu_Items_Appointment_Options_ShowTimeAs";
		public const string ContextMenu_Items_Appointment_Options_LabelAs							= "ContextMenu_Items_Appointment_Options_LabelAs";
		public const string ContextMenu_Items_Appointment_Actions_Delete							= "ContextMenu_Items_Appointment_Actions_Delete";
		public const string ContextMenu_Items_Appointment_Actions_Cut								= "ContextMenu_Items_Appointment_Actions_Cut";
		public const string ContextMenu_Items_Appointment_Actions_Copy								= "ContextMenu_Items_Appointment_Actions_Copy";
		public const string ContextMenu_Items_Appointment_Actions_Paste								= "ContextMenu_Items_Appointment_Actions_Paste";
		/// <summary>
		/// Cell and TimeRuler menus each carry their own NewAppointment, NewAllDayEvent,
		/// NewRecurringAppointment and NewRecurringEvent names, so the same action can be addressed
		/// separately in each menu.
		/// </summary>
		public const string ContextMenu_Items_Cell_Actions_NewAppointment							= "ContextMenu_Items_Cell_Actions_NewAppointment";
		public const string ContextMenu_Items_Cell_Actions_NewAllDayEvent							= "ContextMenu_Items_Cell_Actions_NewAllDayEvent";
		public const string ContextMenu_Items_Cell_Actions_NewRecurringAppointment					= "ContextMenu_Items_Cell_Actions_NewRecurringAppointment";
		public const string ContextMenu_Items_Cell_Actions_NewRecurringEvent							= "ContextMenu_Items_Cell_Actions_NewRecurringEvent";
		public const string ContextMenu_Items_Cell_Actions_GotoToday								= "ContextMenu_Items_Cell_Actions_GotoToday";
		public const string ContextMenu_Items_Cell_Actions_GotoDate									= "ContextMenu_Items_Cell_Actions_GotoDate";
		public const string ContextMenu_Items_Cell_Actions_TimeScales								= "ContextMenu_Items_Cell_Actions_TimeScales";
		public const string ContextMenu_Items_Cell_Actions_TimeScaleCaptions						= "ContextMenu_Items_Cell_Actions_TimeScaleCaptions";
		public const string ContextMenu_Items_Cell_Actions_SwitchView								= "ContextMenu_Items_Cell_Actions_SwitchView";
		public const string ContextMenu_Items_Cell_Actions_Paste									= "ContextMenu_Items_Cell_Actions_Paste";
		public const string ContextMenu_Items_TimeRuler_Actions_NewAppointment						= "ContextMenu_Items_TimeRuler_Actions_NewAppointment";
		public const string ContextMenu_Items_TimeRuler_Actions_NewAllDayEvent						= "ContextMenu_Items_TimeRuler_Actions_NewAllDayEvent";
		public const string ContextMenu_Items_TimeRuler_Actions_NewRecurringAppointment				= "ContextMenu_Items_TimeRuler_Actions_NewRecurringAppointment";
		public const string ContextMenu_Items_TimeRuler_Actions_NewRecurringEvent					= "ContextMenu_Items_TimeRuler_Actions_NewRecurringEvent";
		public const string ContextMenu_Items_TimeRuler_Actions_CustomizeTimeRuler					= "ContextMenu_Items_TimeRuler_Actions_CustomizeTimeRuler";
		public const string ContextMenu_Items_TimeRuler_Actions_SwitchView							= "ContextMenu_Items_TimeRuler_Actions_SwitchView";
		public const string ContextMenu_Items_TimeRuler_Actions_SwitchTimeScale						= "ContextMenu_Items_TimeRuler_Actions_SwitchTimeScale";
		/// <summary>
		/// Three AppointmentDrop names: move, copy and cancel for the dropped appointments.
		/// </summary>
		public const string ContextMenu_Items_AppointmentDrop_Actions_MoveAppointmentsOnDrop		= "ContextMenu_Items_AppointmentDrop_Actions_MoveAppointmentsOnDrop";
		public const string ContextMenu_Items_AppointmentDrop_Actions_CopyAppointmentsOnDrop		= "ContextMenu_Items_AppointmentDrop_Actions_CopyAppointmentsOnDrop";
		public const string ContextMenu_Items_AppointmentDrop_Actions_CancelDropAppointments		= "ContextMenu_Items_AppointmentDrop_Actions_CancelDropAppointments";
		#endregion

		#region Resource tree view context menu
		/// <summary>
		/// Resource tree names put ResourceTree_ before the ContextMenu_Items_ prefix and have no
		/// target segment; the group, Actions, follows Items directly.
		/// </summary>
		public const string ResourceTree_ContextMenu_Items_Actions_NewResource  = "ResourceTree_ContextMenu_Items_Actions_NewResource";
		public const string ResourceTree_ContextMenu_Items_Actions_NewGroup     = "ResourceTree_ContextMenu_Items_Actions_NewGroup";
		public const string ResourceTree_ContextMenu_Items_Actions_Delete       = "ResourceTree_ContextMenu_Items_Actions_Delete";
		public const string ResourceTree_ContextMenu_Items_Actions_Find         = "ResourceTree_ContextMenu_Items_Actions_Find";
		public const string ResourceTree_ContextMenu_Items_Actions_Rename       = "ResourceTree_ContextMenu_Items_Actions_Rename";
		#endregion
	}
}
