/*
 * Mutable data holders for one calendar appointment and its recurrence rule. AppointmentInfo
 * carries the subject, times, label and schedule text plus a CalendarRecurrenceInfo, and its Type
 * decides whether it counts as recurring. Neither class validates its values or relates Start to
 * End; they only store what callers set.
 */
using System;

namespace SYVIRIO.Controllers.CalendarSchedule
{
	/// <summary>
	/// Each new instance gets its own empty CalendarRecurrenceInfo, so RecurrenceInfo is non-null
	/// until a caller assigns null.
	/// </summary>
	public sealed class AppointmentInfo
	{
		private string _description;
		private System.DateTime _end;
		private CalendarRecurrenceInfo _info;
		private int _labelId;
		private string _schedule;
		private System.DateTime _start;
		private string _subject;
		private AppointmentInfoType _type;

		/// <summary>
		/// Defaults to Normal, so IsRecurring is false for an appointment created without a type.
		/// </summary>
		public AppointmentInfo()
			: this(AppointmentInfoType.Normal)
		{
		}

		public AppointmentInfo(AppointmentInfoType type)
		{
			this._type = type;
			this._info = new CalendarRecurrenceInfo();
		}

		public string Description
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._description;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._description = value;
			}
		}

		public System.DateTime End
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._end;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._end = value;
			}
		}

		/// <summary>
		/// Only the Pattern type counts as recurring. RecurrenceInfo is not consulted, so a Normal
		/// appointment with filled-in recurrence settings still reports false. The value is
		/// computed on each read, so changing Type changes it at once.
		/// </summary>
		public bool IsRecurring
		{
			get { return this._type == AppointmentInfoType.Pattern; }
		}

		public int LabelId
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._labelId;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._labelId = value;
			}
		}

		/// <summary>
		/// The getter hands out the live instance, so changes made through it alter this
		/// appointment; the setter replaces the whole object.
		/// </summary>
		public CalendarRecurrenceInfo RecurrenceInfo
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._info;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._info = value;
			}
		}

		public string Schedule
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._schedule;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._schedule = value;
			}
		}

		public System.DateTime Start
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._start;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._start = value;
			}
		}

		public string Subject
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._subject;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._subject = value;
			}
		}

		public AppointmentInfoType Type
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._type;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._type = value;
			}
		}
	}

	/// <summary>
	/// Recurrence settings with no defaults of their own: a new instance has zero Periodicity and
	/// DayNumber, a default Start and the zero value of each enum.
	/// </summary>
	public sealed class CalendarRecurrenceInfo
	{
		private CalendarRecurrenceType _type;

		private CalendarRecurrenceRange _range;

		private CalendarWeekOfMonth _weekOfMonth;

		private CalendarWeekDays _weekDays;

		private System.DateTime _start;

		private int _periodicity;

		private int _dayNumber;

		public CalendarRecurrenceType Type
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._type;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._type = value;
			}
		}

		public System.DateTime Start
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._start;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._start = value;
			}
		}

		/// <summary>
		/// Stored as given; zero and negative values are accepted here.
		/// </summary>
		public int Periodicity
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._periodicity;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._periodicity = value;
			}
		}

		public CalendarRecurrenceRange Range
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._range;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._range = value;
			}
		}

		public int DayNumber
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._dayNumber;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._dayNumber = value;
			}
		}

		public CalendarWeekOfMonth WeekOfMonth
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._weekOfMonth;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._weekOfMonth = value;
			}
		}

		public CalendarWeekDays WeekDays
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._weekDays;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this._weekDays = value;
			}
		}
	}
}
