// Stand-in for the scheduler model's enumerations (DevExpress.XtraScheduler, outside code that no registry serves):
// the members that 014's lines name.
using System;

namespace DevExpress.XtraScheduler {
	[Flags]
	public enum WeekDays {
		None = 0, Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
		WeekendDays = Saturday | Sunday,
		WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday,
		WorkingDays = WorkDays,
		EveryDay = WeekendDays | WorkDays
	}
	public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }
	public enum RecurrenceType { Daily, Weekly, Monthly, Yearly, Minutely, Hourly }
	public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }
	public enum WeekOfMonth { None = 0, First = 1, Second = 2, Third = 3, Fourth = 4, Last = 5 }
	public enum SchedulerGroupType { None, Date, Resource }
	public enum ResizedSide { AtStartTime, AtEndTime }
	public enum DateTimeSavingMode { Storage, Local, Utc, Universal }
	public enum AppointmentStatusType { Free, Tentative, Busy, OutOfOffice, WorkingElsewhere, Custom }
	public enum NavigationButtonVisibility { Auto, Always, Never }
	public enum TimeIndicatorVisibility { TodayView, CurrentDate, Always, Never }
	public enum MappingConversionBehavior { None, StandartFirst, CustomFirst, CustomOnly }
	public enum FirstDayOfWeek { System, Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
}
