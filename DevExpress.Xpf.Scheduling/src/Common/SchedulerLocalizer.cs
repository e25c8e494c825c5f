/*
 * Supplies the scheduler's user-interface text, keyed by SchedulerStringId, and sets up which
 * localizer answers lookups. The first time SchedulerLocalizer is used, its static constructor
 * installs a provider that holds a SchedulerResXLocalizer as the active localizer for
 * SchedulerStringId. It also subscribes to the active-localizer change event, which resets
 * HumanReadableTimeSpanHelperWpf each time the event fires. PopulateStringTable fills an English
 * table with one AddString call per id. GetString is the lookup entry point: it asks whichever
 * localizer is active at the moment of the call, so a later swap of the active localizer takes
 * effect on the next lookup.
 */
namespace DevExpress.Xpf.Scheduling.Common {
	using System;
	using DevExpress.Utils;
	using DevExpress.Utils.Localization;
	using DevExpress.Utils.Localization.Internal;
	using DevExpress.Xpf.Core;

	#region SchedulerLocalizer
	/// <summary>
	/// Builds on DXLocalizer&lt;SchedulerStringId&gt;. The two overrides below are hooks the base
	/// class can call: PopulateStringTable fills the built-in table, and CreateResXLocalizer
	/// produces the ResX-based variant. The static members add the global wiring and the GetString
	/// shortcut.
	/// </summary>
	public class SchedulerLocalizer : DXLocalizer<SchedulerStringId> {
		/// <summary>
		/// C# runs this static constructor once, before the first instance is created or the first
		/// static member declared here is used. Because GetString is declared in this class, any
		/// call to it runs this setup first. The handler is a static method, so the subscription
		/// keeps no SchedulerLocalizer instance alive.
		/// </summary>
		static SchedulerLocalizer() {
			// Wraps a fresh SchedulerResXLocalizer from CreateDefaultLocalizer in a
			// DefaultActiveLocalizerProvider and registers it for SchedulerStringId lookups. The
			// localizer handed to the provider is therefore a SchedulerResXLocalizer, not an
			// instance of this class.
			XtraLocalizer<SchedulerStringId>.SetActiveLocalizerProvider(new DefaultActiveLocalizerProvider<SchedulerStringId>(CreateDefaultLocalizer()));
			// Subscribed after the provider is set, so this handler cannot observe that first
			// installation. It sees later changes of the active localizer.
			XtraLocalizer<SchedulerStringId>.ActiveChanged += new EventHandler(SchedulerLocalizer_ActiveChanged);
		}
		/// <summary>
		/// Ignores sender and the event arguments, so it does the same work whichever localizer has
		/// just become active.
		/// </summary>
		static void SchedulerLocalizer_ActiveChanged(object sender, EventArgs e) {
			// Called unconditionally on every change, with no check of what the old or new
			// localizer was.
			HumanReadableTimeSpanHelperWpf.Reset();
		}
		/// <summary>
		/// Each AddString call maps one SchedulerStringId to its English text. Entries are keyed by
		/// id, and the grouping by prefix only aids reading; RecurrenceWindow_Title, for instance,
		/// sits among the AppointmentWindow entries. The same text often appears under several ids
		/// ("Delete", "None", "Start:", "Time Zone:"), so a translation can word each context
		/// differently.
		/// </summary>
		protected override void PopulateStringTable() {
			// Bare field names without a trailing colon; the colon-suffixed forms for the
			// appointment window's labels have their own ids further down.
			AddString(SchedulerStringId.Appointment_Type, "Type");
			AddString(SchedulerStringId.Appointment_Subject, "Subject");
			AddString(SchedulerStringId.Appointment_Location, "Location");
			AddString(SchedulerStringId.Appointment_Status, "Status");
			AddString(SchedulerStringId.Appointment_Label, "Label");
			AddString(SchedulerStringId.Appointment_Start, "Start");
			AddString(SchedulerStringId.Appointment_End, "End");
			AddString(SchedulerStringId.Appointment_Reminder, "Reminder");
			AddString(SchedulerStringId.Appointment_AllDay, "All Day");
			AddString(SchedulerStringId.Appointment_Duration, "Duration");
			AddString(SchedulerStringId.Appointment_Recurrence, "Recurrence");
			AddString(SchedulerStringId.Appointment_Resource, "Resource");
			// Two short words kept as separate ids, so a language can reorder or inflect them
			// independently.
			AddString(SchedulerStringId.Interval_From, "From");
			AddString(SchedulerStringId.Interval_To, "To");
			// {0} is a composite-format placeholder that a caller fills in. With the value
			// "Meeting", this entry formats to "Meeting - Appointment". A translation has to keep
			// the {0}, or the inserted value disappears.
			AddString(SchedulerStringId.Caption_Appointment, "{0} - Appointment");
			AddString(SchedulerStringId.Caption_Event, "{0} - Event");
			// Fallback caption text for an appointment; it carries no placeholder.
			AddString(SchedulerStringId.Caption_UntitledAppointment, "Untitled");
			// Names of the time-scale steps, from year down to hour, including the work-day and
			// work-hour variants.
			AddString(SchedulerStringId.Caption_TimeScaleYear, "Year");
			AddString(SchedulerStringId.Caption_TimeScaleQuarter, "Quarter");
			AddString(SchedulerStringId.Caption_TimeScaleMonth, "Month");
			AddString(SchedulerStringId.Caption_TimeScaleWeek, "Week");
			AddString(SchedulerStringId.Caption_TimeScaleDay, "Day");
			AddString(SchedulerStringId.Caption_TimeScaleWorkDay, "Work Day");
			AddString(SchedulerStringId.Caption_TimeScaleHour, "Hour");
			AddString(SchedulerStringId.Caption_TimeScaleWorkHour, "Work Hour");
			// Formatted with a number of minutes, so 15 gives "15 minutes".
			AddString(SchedulerStringId.Caption_TimeScaleMinutes, "{0} minutes");
			AddString(SchedulerStringId.Caption_GotoDate, "Go To Date");
			AddString(SchedulerStringId.Caption_DeleteRecurrentApt, "Confirm Delete");
			AddString(SchedulerStringId.Caption_OpenRecurrentApt, "Open Recurring Item");
			AddString(SchedulerStringId.Caption_TimeRuler, "Time Ruler");
			// Captions for the three snap-to-cells modes, which the MenuCmd_SwitchSnapToCells
			// command further down refers to.
			AddString(SchedulerStringId.SnapToCells_Auto, "Auto");
			AddString(SchedulerStringId.SnapToCells_Always, "Always");
			AddString(SchedulerStringId.SnapToCells_Never, "Never");
			// The escaped quotes put the formatted subject in quotation marks. For the subject
			// "Standup", the text reads "...recurring appointment "Standup", or just this one?".
			AddString(SchedulerStringId.DeleteOccurrenceWindow_DeleteRecurrentAppointmentMessage, "Do you want to delete all occurrences of the recurring appointment \"{0}\", or just this one?");
			AddString(SchedulerStringId.DeleteOccurrenceWindow_DeleteSeries, "Delete the series");
			AddString(SchedulerStringId.DeleteOccurrenceWindow_DeleteOccurrence, "Delete this occurrence");
			// The two choices offered when opening one occurrence of a series, paired with the
			// message under EditOccurrenceWindow_EditRecurrentAppointmentMessage.
			AddString(SchedulerStringId.EditOccurrenceWindow_EditSeries, "The entire series");
			AddString(SchedulerStringId.EditOccurrenceWindow_EditOccurrence, "Just this one");
			AddString(SchedulerStringId.EditOccurrenceWindow_EditRecurrentAppointmentMessage, "This is one appointment in a series. What do you want to open?");
			// Button and prompt text for the reminders window;
			// RemindersWindow_ClickSnoozeToBeReminderAgainIn ends with a colon because a value
			// follows it.
			AddString(SchedulerStringId.RemindersWindow_DismissAll, "Dismiss All");
			AddString(SchedulerStringId.RemindersWindow_Dismiss, "Dismiss");
			AddString(SchedulerStringId.RemindersWindow_Snooze, "Snooze");
			AddString(SchedulerStringId.RemindersWindow_OpenItem, "Open Item");
			AddString(SchedulerStringId.RemindersWindow_ClickSnoozeToBeReminderAgainIn, "Click Snooze to be reminded again in:");
			// {0} receives an already formatted amount of time, such as "5 minutes", which yields
			// "5 minutes overdue".
			AddString(SchedulerStringId.RemindersWindow_OverdueTimeBeforeAppointmentStart, "{0} overdue");
			AddString(SchedulerStringId.RemindersWindow_Now, "Now");
			// Form labels end with a colon, unlike the bare Appointment_ field names above.
			AddString(SchedulerStringId.AppointmentWindow_Subject, "Subject:");
			AddString(SchedulerStringId.AppointmentWindow_Location, "Location:");
			AddString(SchedulerStringId.AppointmentWindow_StartTime, "Start time:");
			AddString(SchedulerStringId.AppointmentWindow_StartDate, "Start date:");
			AddString(SchedulerStringId.AppointmentWindow_EndDate, "End date:");
			AddString(SchedulerStringId.AppointmentWindow_EndTime, "End time:");
			AddString(SchedulerStringId.RecurrenceWindow_Title, "Appointment Recurrence");
			AddString(SchedulerStringId.AppointmentWindow_Resource, "Resource(s):\u200E");
			AddString(SchedulerStringId.AppointmentWindow_Label, "Label:");
			AddString(SchedulerStringId.AppointmentWindow_ShowTimeAs, "Show time as:");
			AddString(SchedulerStringId.AppointmentWindow_Reminder, "Reminder:");
			AddString(SchedulerStringId.AppointmentWindow_Description, "Description:");
			AddString(SchedulerStringId.AppointmentWindow_AllDayEvent, "All day event");
			AddString(SchedulerStringId.GotoDateWindow_Date, "Date:");
			AddString(SchedulerStringId.GotoDateWindow_ShowIn, "Show In:");
			// Button captions shared across the scheduler's dialogs rather than tied to one
			// window.
			AddString(SchedulerStringId.ButtonCaption_OK, "OK");
			AddString(SchedulerStringId.ButtonCaption_SaveAndClose, "Save And Close");
			AddString(SchedulerStringId.ButtonCaption_Cancel, "Cancel");
			AddString(SchedulerStringId.ButtonCaption_Delete, "Delete");
			AddString(SchedulerStringId.ButtonCaption_Recurrence, "Recurrence");
			AddString(SchedulerStringId.ButtonCaption_TimeZones, "Time Zones");
			AddString(SchedulerStringId.ButtonCaption_Save, "Save");
			AddString(SchedulerStringId.ButtonCaption_Undo, "Undo");
			AddString(SchedulerStringId.ButtonCaption_Redo, "Redo");
			AddString(SchedulerStringId.ButtonCaption_Next, "Next");
			AddString(SchedulerStringId.ButtonCaption_Previous, "Previous");
			// Unit words for the daily and yearly recurrence controls; the trailing left-to-right
			// mark keeps the "(s)" ending in place in right-to-left layouts.
			AddString(SchedulerStringId.DailyRecurrenceControl_DayOrDays, "day(s)\u200E");
			AddString(SchedulerStringId.YearlyRecurrenceControl_YearOrYears, "year(s)\u200E");
			AddString(SchedulerStringId.DailyRecurrenceControl_Every, "Every");
			AddString(SchedulerStringId.DailyRecurrenceControl_EveryWeekday, "Every weekday");
			AddString(SchedulerStringId.MonthlyRecurrenceControl_Day, "Day");
			AddString(SchedulerStringId.MonthlyRecurrenceControl_OfEvery, "of every");
			AddString(SchedulerStringId.MonthlyRecurrenceControl_MonthOrMonths, "month(s)\u200E");
			AddString(SchedulerStringId.MonthlyRecurrenceControl_The, "The");
			// Section headings and field labels of the recurrence window. RangeOfRecurrence is
			// shown as "Recurrence end", so the id name and its text do not match word for word.
			AddString(SchedulerStringId.RecurrenceWindow_RecurrencePattern, "Recurrence pattern");
			AddString(SchedulerStringId.RecurrenceWindow_RangeOfRecurrence, "Recurrence end");
			AddString(SchedulerStringId.RecurrenceWindow_AppointmentTime, "Appointment time");
			AddString(SchedulerStringId.RecurrenceRangeControl_Occurrences, "occurrences");
			AddString(SchedulerStringId.RecurrenceWindow_Start, "Start:");
			AddString(SchedulerStringId.RecurrenceWindow_End, "End:");
			AddString(SchedulerStringId.RecurrenceWindow_Duration, "Duration:");
			AddString(SchedulerStringId.RecurrenceWindow_TimeZone, "Time Zone:");
			AddString(SchedulerStringId.RecurrenceRangeControl_NoEndDate, "No end date");
			// "End after:" is paired with RecurrenceRangeControl_Occurrences ("occurrences"), so
			// the two pieces can surround a count.
			AddString(SchedulerStringId.RecurrenceRangeControl_EndAfter, "End after:");
			AddString(SchedulerStringId.RecurrenceRangeControl_EndBy, "End by:");
			AddString(SchedulerStringId.RecurrenceControl_RecurEvery, "Recur every");
			AddString(SchedulerStringId.WeeklyRecurrenceControl_WeekOrWeeksOn, "week(s) on:");
			AddString(SchedulerStringId.YearlyRecurrenceControl_On, "On");
			// The yearly recurrence control's text is split into fragments ("On", "On the", "of"),
			// and each fragment can be translated on its own.
			AddString(SchedulerStringId.YearlyRecurrenceControl_OnThe, "On the");
			AddString(SchedulerStringId.YearlyRecurrenceControl_of, "of");
			AddString(SchedulerStringId.RecurrenceWindow_DayNumber, "Day Number");
			AddString(SchedulerStringId.RecurrenceWindow_DayOfWeek, "Day of Week");
			// Same text as RecurrenceWindow_TimeZone, kept under a separate id for the time ruler
			// window.
			AddString(SchedulerStringId.TimeRulerWindow_TimeZone, "Time Zone:");
			AddString(SchedulerStringId.TimeRulerWindow_CurrentTime, "Current Time:");
			// Carries the left-to-right mark after "day(s):", like the other "(s)" entries.
			AddString(SchedulerStringId.DailyRecurrenceControl_EveryEditableTextDay, "Every Editable Text day(s):\u200E");
			// Display names for the recurrence frequencies, from minutely up to yearly.
			AddString(SchedulerStringId.TextRecurrenceTypeDaily, "Daily");
			AddString(SchedulerStringId.TextRecurrenceTypeWeekly, "Weekly");
			AddString(SchedulerStringId.TextRecurrenceTypeMonthly, "Monthly");
			AddString(SchedulerStringId.TextRecurrenceTypeYearly, "Yearly");
			AddString(SchedulerStringId.TextRecurrenceTypeMinutely, "Minutely");
			AddString(SchedulerStringId.TextRecurrenceTypeHourly, "Hourly");
			// Short forms ("m", "min", "h", "d", "w") sit next to the singular and plural long
			// forms; months and years have no short form here. Choosing between singular and
			// plural is left to the code that reads these ids.
			AddString(SchedulerStringId.Abbr_MinutesShort1, "m");
			AddString(SchedulerStringId.Abbr_MinutesShort2, "min");
			AddString(SchedulerStringId.Abbr_Minute, "minute");
			AddString(SchedulerStringId.Abbr_Minutes, "minutes");
			AddString(SchedulerStringId.Abbr_HoursShort, "h");
			AddString(SchedulerStringId.Abbr_Hour, "hour");
			AddString(SchedulerStringId.Abbr_Hours, "hours");
			AddString(SchedulerStringId.Abbr_DaysShort, "d");
			AddString(SchedulerStringId.Abbr_Day, "day");
			AddString(SchedulerStringId.Abbr_Days, "days");
			AddString(SchedulerStringId.Abbr_WeeksShort, "w");
			AddString(SchedulerStringId.Abbr_Week, "week");
			AddString(SchedulerStringId.Abbr_Weeks, "weeks");
			AddString(SchedulerStringId.Abbr_Month, "month");
			AddString(SchedulerStringId.Abbr_Months, "months");
			AddString(SchedulerStringId.Abbr_Year, "year");
			AddString(SchedulerStringId.Abbr_Years, "years");
			// Filled with a formatted time span, so "15 minutes" becomes "15 minutes before
			// start".
			AddString(SchedulerStringId.Format_TimeBeforeStart, "{0} before start");
			AddString(SchedulerStringId.Caption_PrevAppointment, "Previous Appointment");
			AddString(SchedulerStringId.Caption_NextAppointment, "Next Appointment");
			// Names of the predefined appointment labels, from "None" through "Phone Call".
			AddString(SchedulerStringId.AppointmentLabel_None, "None");
			AddString(SchedulerStringId.AppointmentLabel_Important, "Important");
			AddString(SchedulerStringId.AppointmentLabel_Business, "Business");
			AddString(SchedulerStringId.AppointmentLabel_Personal, "Personal");
			AddString(SchedulerStringId.AppointmentLabel_Vacation, "Vacation");
			AddString(SchedulerStringId.AppointmentLabel_MustAttend, "Must Attend");
			AddString(SchedulerStringId.AppointmentLabel_TravelRequired, "Travel Required");
			AddString(SchedulerStringId.AppointmentLabel_NeedsPreparation, "Needs Preparation");
			AddString(SchedulerStringId.AppointmentLabel_Birthday, "Birthday");
			AddString(SchedulerStringId.AppointmentLabel_Anniversary, "Anniversary");
			AddString(SchedulerStringId.AppointmentLabel_PhoneCall, "Phone Call");
			// Page and group captions; Caption_PageAppointment and Caption_GroupAppointment both
			// read "Appointment" but stay separate ids.
			AddString(SchedulerStringId.Caption_CategoryDefault, "Default");
			AddString(SchedulerStringId.Caption_PageHome, "Home");
			AddString(SchedulerStringId.Caption_PageFile, "File");
			AddString(SchedulerStringId.Caption_PageAppointment, "Appointment");
			AddString(SchedulerStringId.Caption_GroupViewNavigator, "Navigate");
			AddString(SchedulerStringId.Caption_GroupViewSelector, "Active View");
			AddString(SchedulerStringId.Caption_GroupGroupBy, "Group By");
			AddString(SchedulerStringId.Caption_GroupAppointment, "Appointment");
			AddString(SchedulerStringId.Caption_GroupArrangeView, "Arrange");
			AddString(SchedulerStringId.Caption_GroupTimeScale, "Time Scale");
			AddString(SchedulerStringId.Caption_GroupLayout, "Layout");
			AddString(SchedulerStringId.Caption_GroupCommon, "Common");
			AddString(SchedulerStringId.Caption_GroupAppointmentActions, "Actions");
			AddString(SchedulerStringId.Caption_GroupAppointmentOptions, "Options");
			AddString(SchedulerStringId.Caption_GroupWindow, "Window");
			// "None" for reminders is its own id, distinct from AppointmentLabel_None.
			AddString(SchedulerStringId.Caption_NoneReminder, "None");
			// The parentheses set "(Any)" apart from real resource names.
			AddString(SchedulerStringId.Caption_EmptyResource, "(Any)");
			// Appointment status captions, the choices that the "Show time as:" label refers to.
			AddString(SchedulerStringId.Caption_Free, "Free");
			AddString(SchedulerStringId.Caption_Busy, "Busy");
			AddString(SchedulerStringId.Caption_Tentative, "Tentative");
			AddString(SchedulerStringId.Caption_WorkingElsewhere, "Working Elsewhere");
			AddString(SchedulerStringId.Caption_OutOfOffice, "Out Of Office");
			AddString(SchedulerStringId.Caption_PrintingSettings, "Print Options");
			// Captions for paging through visible resources one at a time, a page at a time, or to
			// either end.
			AddString(SchedulerStringId.Caption_FirstVisibleResources, "First");
			AddString(SchedulerStringId.Caption_PrevVisibleResourcesPage, "Previous Page");
			AddString(SchedulerStringId.Caption_PrevVisibleResources, "Previous");
			AddString(SchedulerStringId.Caption_NextVisibleResources, "Next");
			AddString(SchedulerStringId.Caption_NextVisibleResourcesPage, "Next Page");
			AddString(SchedulerStringId.Caption_LastVisibleResources, "Last");
			AddString(SchedulerStringId.Caption_IncreaseVisibleResourcesCount, "Increase visible resources count");
			AddString(SchedulerStringId.Caption_DecreaseVisibleResourcesCount, "Decrease visible resources count");
			// Both take a value for {0}: a start time in the first case, and a count in the
			// second, so 3 gives "3 appointments are selected".
			AddString(SchedulerStringId.Caption_StartTime, "Start time: {0}");
			AddString(SchedulerStringId.Caption_NAppointmentsAreSelected, "{0} appointments are selected");
			// Singular and plural reminder captions use separate ids; which one applies is decided
			// by the caller that supplies {0}.
			AddString(SchedulerStringId.Caption_Reminder, "{0} Reminder");
			AddString(SchedulerStringId.Caption_Reminders, "{0} Reminders");
			// Day kinds for monthly and yearly patterns; "Day", "Weekend day" and "Weekday" match
			// the week-days choices.
			AddString(SchedulerStringId.Caption_WeekDaysEveryDay, "Day");
			AddString(SchedulerStringId.Caption_WeekDaysWeekendDays, "Weekend day");
			AddString(SchedulerStringId.Caption_WeekDaysWorkDays, "Weekday");
			// Ordinal week-of-month words; "Last" follows "Fourth", with no fifth entry.
			AddString(SchedulerStringId.Caption_WeekOfMonthFirst, "First");
			AddString(SchedulerStringId.Caption_WeekOfMonthSecond, "Second");
			AddString(SchedulerStringId.Caption_WeekOfMonthThird, "Third");
			AddString(SchedulerStringId.Caption_WeekOfMonthFourth, "Fourth");
			AddString(SchedulerStringId.Caption_WeekOfMonthLast, "Last");
			AddString(SchedulerStringId.Caption_IntervalCount, "Interval Count");
			AddString(SchedulerStringId.Description_IntervalCount, "Change interval count");
			AddString(SchedulerStringId.PageCaption_Actions, "Actions");
			AddString(SchedulerStringId.PageCaption_Options, "Options");
			// Tooltip labels repeat texts used elsewhere but keep their own ids.
			AddString(SchedulerStringId.Tooltip_Start, "Start:");
			AddString(SchedulerStringId.Tooltip_End, "End:");
			AddString(SchedulerStringId.Tooltip_Location, "Location:");
			AddString(SchedulerStringId.Tooltip_Reminder, "Reminder:");
			AddString(SchedulerStringId.Tooltip_Description, "Description:");
			AddString(SchedulerStringId.Tooltip_Resources, "Resources:");
			// Commands come in MenuCmd_/DescCmd_ pairs, with a short caption and a longer sentence
			// describing it. Some commands, such as MenuCmd_GotoDate, have just the caption entry
			// here.
			AddString(SchedulerStringId.MenuCmd_NewAppointment, "New Appointment");
			AddString(SchedulerStringId.DescCmd_NewAppointment, "Create a new appointment.");
			AddString(SchedulerStringId.MenuCmd_NewAllDayEvent, "New All Day Event");
			AddString(SchedulerStringId.DescCmd_NewAllDayEvent, "Create a new all day event.");
			AddString(SchedulerStringId.MenuCmd_NewRecurringAppointment, "New Recurring Appointment");
			AddString(SchedulerStringId.DescCmd_NewRecurringAppointment, "Create a new recurring appointment.");
			AddString(SchedulerStringId.MenuCmd_NewRecurringEvent, "New Recurring Event");
			AddString(SchedulerStringId.DescCmd_NewRecurringEvent, "Create a new recurring event.");
			AddString(SchedulerStringId.MenuCmd_GotoToday, "Go to Today");
			AddString(SchedulerStringId.DescCmd_GotoToday, "Change the date displayed in the current view to the current date.");
			AddString(SchedulerStringId.MenuCmd_GotoDate, "Go to Date...");
			AddString(SchedulerStringId.MenuCmd_SwitchViewMenu, "Change View To");
			AddString(SchedulerStringId.MenuCmd_OpenAppointment, "Open");
			AddString(SchedulerStringId.DescCmd_OpenAppointment, "Open the selected appointment.");
			AddString(SchedulerStringId.MenuCmd_EditSeries, "Edit Series");
			AddString(SchedulerStringId.MenuCmd_ShowTimeAs, "Show Time As");
			AddString(SchedulerStringId.DescCmd_ShowTimeAs, "Change the selected appointment status.");
			AddString(SchedulerStringId.MenuCmd_LabelAs, "Label As");
			AddString(SchedulerStringId.DescCmd_LabelAs, "Change the selected appointment label.");
			AddString(SchedulerStringId.MenuCmd_DeleteAppointment, "Delete");
			AddString(SchedulerStringId.DescCmd_DeleteAppointment, "Delete the selected appointment(s).");
			AddString(SchedulerStringId.MenuCmd_CustomizeTimeRuler, "Customize Time Ruler...");
			AddString(SchedulerStringId.MenuCmd_CutAppointment, "Cut");
			AddString(SchedulerStringId.DescCmd_CutAppointment, "Cut the selected appointment(s).");
			AddString(SchedulerStringId.MenuCmd_CopyAppointment, "Copy");
			AddString(SchedulerStringId.DescCmd_CopyAppointment, "Copy the selected appointment(s).");
			AddString(SchedulerStringId.MenuCmd_PasteAppointment, "Paste");
			AddString(SchedulerStringId.DescCmd_PasteAppointment, "Paste appointments from the clipboard.");
			// The move, copy and cancel choices offered when appointments are dropped.
			AddString(SchedulerStringId.MenuCmd_MoveAppointmentsOnDrop, "Move");
			AddString(SchedulerStringId.MenuCmd_CopyAppointmentsOnDrop, "Copy");
			AddString(SchedulerStringId.MenuCmd_CancelDropAppointments, "Cancel");
			AddString(SchedulerStringId.MenuCmd_RestoreOccurrence, "Restore Default State");
			AddString(SchedulerStringId.MenuCmd_NavigateBackward, "Backward");
			AddString(SchedulerStringId.MenuCmd_NavigateForward, "Forward");
			AddString(SchedulerStringId.DescCmd_NavigateBackward, "Step back in time as suggested by the current view.");
			AddString(SchedulerStringId.DescCmd_NavigateForward, "Advance forward in time as suggested by the current view.");
			// Display names of the seven scheduler views, each paired with a Description_ entry
			// below.
			AddString(SchedulerStringId.Caption_DayView, "Day View");
			AddString(SchedulerStringId.Caption_WorkWeekView, "Work Week View");
			AddString(SchedulerStringId.Caption_WeekView, "Week View");
			AddString(SchedulerStringId.Caption_MonthView, "Month View");
			AddString(SchedulerStringId.Caption_TimelineView, "Timeline View");
			AddString(SchedulerStringId.Caption_AgendaView, "Agenda View");
			AddString(SchedulerStringId.Caption_ListView, "List View");
			// Long descriptions matching the Caption_*View entries above, one for each view.
			AddString(SchedulerStringId.Description_DayView, "Switch to the Day view. The most detailed view of appointments for a specific day(s).");
			AddString(SchedulerStringId.Description_WorkWeekView, "Switch to the Work Week view. Detailed view for the working days in a certain week.");
			AddString(SchedulerStringId.Description_WeekView, "Switch to the Week view. Arranges appointments for a particular week in a compact form.");
			AddString(SchedulerStringId.Description_MonthView, "Switch to the Month (Multi-Week) view. Calendar view useful for long-term plans.");
			AddString(SchedulerStringId.Description_TimelineView, "Switch to the Timeline view. Plots appointments in relation to time.");
			AddString(SchedulerStringId.Description_AgendaView, "Switch to the Agenda view. Displays a list of upcoming events grouped by days.");
			AddString(SchedulerStringId.Description_ListView, "Switch to the List view. Displays a list of appointments");
			// Grouping commands, each with a matching Caption_GroupBy*Description entry.
			AddString(SchedulerStringId.MenuCmd_SwitchToGroupByNone, "Group by None");
			AddString(SchedulerStringId.MenuCmd_SwitchToGroupByResource, "Group by Resource");
			AddString(SchedulerStringId.MenuCmd_SwitchToGroupByDate, "Group by Date");
			AddString(SchedulerStringId.Caption_GroupByNoneDescription, "Ungroup appointments.");
			AddString(SchedulerStringId.Caption_GroupByResourceDescription, "Group appointments by resource.");
			AddString(SchedulerStringId.Caption_GroupByDateDescription, "Group appointments by date.");
			AddString(SchedulerStringId.Caption_PageCategoryAppointmentTools, "Calendar Tools");
			AddString(SchedulerStringId.MenuCmd_Reminder, "Reminder");
			AddString(SchedulerStringId.DescCmd_Reminder, "Choose when to be reminded of this item");
			AddString(SchedulerStringId.MenuCmd_TimeScalesMenu, "Time Scales");
			AddString(SchedulerStringId.DescCmd_TimeScalesMenu, "Change the time scale.");
			AddString(SchedulerStringId.MenuCmd_TimeScaleCaptionsMenu, "Time Scale Captions");
			AddString(SchedulerStringId.MenuCmd_ShowWorkTimeOnly, "Working Hours");
			AddString(SchedulerStringId.DescCmd_ShowWorkTimeOnly, "Show only working hours in the calendar.");
			AddString(SchedulerStringId.MenuCmd_SwitchSnapToCells, "Snap to Cells");
			AddString(SchedulerStringId.DescCmd_SwitchSnapToCells, "Specify a snapping mode for displaying appointments within time cells.");
			AddString(SchedulerStringId.MenuCmd_OpenRemindersWindow, "Reminders Window");
			AddString(SchedulerStringId.DescCmd_OpenRemindersWindow, "Show the reminders window");
			AddString(SchedulerStringId.ButtonDescription_Recurrence, "Make the selected appointment recurring, or edit the recurrence pattern. ");
			// Validation and confirmation messages shown to the user.
			AddString(SchedulerStringId.Msg_Conflict, "An edited appointment conflicts with one or several other appointments.");
			AddString(SchedulerStringId.Msg_SaveBeforeClose, "Want to save your changes?");
			AddString(SchedulerStringId.Msg_InvalidEndDate, "The date you entered occurs before the start date.");
			AddString(SchedulerStringId.Msg_DateOutsideLimitInterval, "The date you entered is outside the limit interval.");
			// {0} is the upper bound of the accepted day number, so 31 gives "...from 1 to 31.".
			// Msg_WarningDayNumber formats its own {0} the same way.
			AddString(SchedulerStringId.Msg_InvalidDayNumber, "Invalid day number. Please enter an integer value from 1 to {0}.");
			AddString(SchedulerStringId.Msg_WarningDayNumber, "Some months have fewer than {0} days. For these months, the occurrences will fall on the last day of the month.");
			AddString(SchedulerStringId.Msg_InvalidDayOfWeek, "No day selected. Please select at least one day in the week.");
			AddString(SchedulerStringId.Msg_RecurrenceExceptionsWillBeLost, "Any exceptions associated with this recurring appointment will be lost. Proceed?");
			// Formatted with a quarter number, so 3 gives "Q3".
			AddString(SchedulerStringId.DisplayFormat_TimeScaleQuarter, "Q{0}");
			// Context-menu captions and default node texts for the resource tree; the "New
			// Resource" and "New Group" texts each appear twice under different ids.
			AddString(SchedulerStringId.ResourceTree_MenuCmd_NewResource, "New Resource");
			AddString(SchedulerStringId.ResourceTree_MenuCmd_NewGroup, "New Group");
			AddString(SchedulerStringId.ResourceTree_MenuCmd_Delete, "Delete");
			AddString(SchedulerStringId.ResourceTree_MenuCmd_Find, "Find");
			AddString(SchedulerStringId.ResourceTree_MenuCmd_Rename, "Rename");
			AddString(SchedulerStringId.ResourceTree_NewResourceText, "New Resource");
			AddString(SchedulerStringId.ResourceTree_NewGroupText, "New Group");
			// Display name of the scheduler control itself.
			AddString(SchedulerStringId.Caption_SchedulerControl, "Scheduler Control");
		}
		/// <summary>
		/// Returns a new SchedulerResXLocalizer on every call; the static constructor uses it to
		/// build the default active localizer.
		/// </summary>
		public static XtraLocalizer<SchedulerStringId> CreateDefaultLocalizer() {
			return new SchedulerResXLocalizer();
		}
		/// <summary>
		/// Reads Active on every call and caches nothing, so a localizer activated later answers
		/// the next lookup.
		/// </summary>
		public static string GetString(SchedulerStringId id) {
			return Active.GetLocalizedString(id);
		}
		/// <summary>
		/// Returns a new SchedulerResXLocalizer on each call, the same type that
		/// CreateDefaultLocalizer produces.
		/// </summary>
		public override XtraLocalizer<SchedulerStringId> CreateResXLocalizer() {
			return new SchedulerResXLocalizer();
		}
	}
	#endregion
}
