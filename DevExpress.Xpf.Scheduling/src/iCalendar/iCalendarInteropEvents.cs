/*
 * Event-argument types for iCalendar exchange. The exported and imported args carry an
 * AppointmentItem, and the exporting and importing args add a Cancel flag through their base. The
 * last two carry the calendar container and a time zone.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	using System;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.Xpf.Scheduling.Internal;
	public class AppointmentItemExportedEventArgs : AppointmentItemEventArgs {
		public AppointmentItemExportedEventArgs(AppointmentItem appointment) : base(appointment) { }
	}
	public class AppointmentItemExportingEventArgs : AppointmentItemCancelEventArgs {
		public AppointmentItemExportingEventArgs(AppointmentItem appointment) : base(appointment) { }
	}
	public class AppointmentItemImportedEventArgs : AppointmentItemEventArgs {
		public AppointmentItemImportedEventArgs(AppointmentItem apt)
			: base(apt) {
		}
	}
	public class AppointmentItemImportingEventArgs : AppointmentItemCancelEventArgs {
		public AppointmentItemImportingEventArgs(AppointmentItem apt)
			: base(apt) {
		}
	}
	public class ICalendarStructureCreatedEventArgs : EventArgs {
		ICalendarContainer calendars;
		/// <summary>
		/// A null container is rejected here, so handlers can read Calendars without a null check.
		/// </summary>
		public ICalendarStructureCreatedEventArgs(ICalendarContainer calendars) {
			if (calendars == null)
				Exceptions.ThrowArgumentNullException("calendars");
			this.calendars = calendars;
		}
		public ICalendarContainer Calendars { get { return calendars; } }
	}
	public class TimeZoneCustomizationEventArgs : EventArgs {
		public TimeZoneCustomizationEventArgs(System.TimeZoneInfo timeZoneInfo) {
			TimeZone = timeZoneInfo;
		}
		/// <summary>
		/// The setter lets handlers replace the time zone passed to the constructor with a
		/// different one.
		/// </summary>
		public System.TimeZoneInfo TimeZone {
			get;
			set;
		}
	}
}
