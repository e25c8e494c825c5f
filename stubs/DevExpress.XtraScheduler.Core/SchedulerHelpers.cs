// Stand-in for helpers of the scheduler model (DevExpress.XtraScheduler, outside code that no registry serves),
// written from 014's callers: reminder time spans, readable time spans ("15 minutes", "2 hours") and their parsing,
// the window caption of an appointment, date formats, the full and empty notification intervals.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.XtraScheduler.Internal {
	/// <summary>What holds the client time zone of a scheduler.</summary>
	public interface ITimeZoneHost { }
}

namespace DevExpress.XtraScheduler.Native {
	public enum Abbreviations {
		MinutesShort1, MinutesShort2, Minute, Minutes, HoursShort, Hour, Hours, DaysShort, Day, Days,
		WeeksShort, Week, Weeks, Month, Months, Year, Years
	}

	public static class ReminderTimeSpans {
		/// <summary>The reminder times offered: from the start itself up to two weeks before it.</summary>
		public static readonly TimeSpan[] ReminderTimeSpanValues = {
			TimeSpan.Zero, TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(30),
			TimeSpan.FromHours(1), TimeSpan.FromHours(2), TimeSpan.FromHours(4), TimeSpan.FromHours(12),
			TimeSpan.FromDays(1), TimeSpan.FromDays(2), TimeSpan.FromDays(7), TimeSpan.FromDays(14)
		};
		public static readonly TimeSpan[] ReminderTimeSpanWithoutZeroValues = ReminderTimeSpanValues.Where(x => x != TimeSpan.Zero).ToArray();
		/// <summary>Snooze times counted back from an appointment's start.</summary>
		public static readonly TimeSpan[] BeforeStartTimeSpanValues = {
			TimeSpan.Zero, TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(15)
		};
	}

	/// <summary>Time spans as "number unit" text in the words given, and back.</summary>
	public static class HumanReadableTimeSpanHelper {
		static readonly Dictionary<Abbreviations, int> unitMinutes = new Dictionary<Abbreviations, int> {
			{ Abbreviations.MinutesShort1, 1 }, { Abbreviations.MinutesShort2, 1 }, { Abbreviations.Minute, 1 }, { Abbreviations.Minutes, 1 },
			{ Abbreviations.HoursShort, 60 }, { Abbreviations.Hour, 60 }, { Abbreviations.Hours, 60 },
			{ Abbreviations.DaysShort, 1440 }, { Abbreviations.Day, 1440 }, { Abbreviations.Days, 1440 },
			{ Abbreviations.WeeksShort, 10080 }, { Abbreviations.Week, 10080 }, { Abbreviations.Weeks, 10080 },
			{ Abbreviations.Month, 43200 }, { Abbreviations.Months, 43200 }, { Abbreviations.Year, 525600 }, { Abbreviations.Years, 525600 }
		};
		/// <summary>The minutes of each unit word (lower case).</summary>
		public static Dictionary<string, int> FillHT(Dictionary<Abbreviations, string> abbreviations) {
			Dictionary<string, int> result = new Dictionary<string, int>();
			foreach(KeyValuePair<Abbreviations, string> pair in abbreviations)
				if(!string.IsNullOrEmpty(pair.Value))
					result[pair.Value.ToLowerInvariant()] = unitMinutes[pair.Key];
			return result;
		}
		/// <summary>The span in the largest unit that holds it whole: weeks, days, hours, else minutes.</summary>
		public static string ToStringInternal(TimeSpan value, Dictionary<Abbreviations, string> abbreviations) {
			long minutes = (long)value.TotalMinutes;
			if(minutes != 0 && minutes % 10080 == 0) return Format(minutes / 10080, Abbreviations.Week, Abbreviations.Weeks, abbreviations);
			if(minutes != 0 && minutes % 1440 == 0) return Format(minutes / 1440, Abbreviations.Day, Abbreviations.Days, abbreviations);
			if(minutes != 0 && minutes % 60 == 0) return Format(minutes / 60, Abbreviations.Hour, Abbreviations.Hours, abbreviations);
			return Format(minutes, Abbreviations.Minute, Abbreviations.Minutes, abbreviations);
		}
		static string Format(long count, Abbreviations one, Abbreviations many, Dictionary<Abbreviations, string> abbreviations) {
			return count.ToString(CultureInfo.CurrentCulture) + " " + abbreviations[Math.Abs(count) == 1 ? one : many];
		}
		/// <summary>Adds up "number unit" pairs ("1 hour 30 min"); a number without a unit counts minutes.</summary>
		public static TimeSpan ParseInternal(string text, Dictionary<string, int> unitsTable, Dictionary<Abbreviations, string> abbreviations) {
			MatchCollection matches = Regex.Matches(text ?? string.Empty, @"(\d+(?:[.,]\d+)?)\s*([^\d\s]*)");
			if(matches.Count == 0) throw new FormatException("No time span in \"" + text + "\".");
			double minutes = 0;
			foreach(Match match in matches) {
				double count = double.Parse(match.Groups[1].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
				string unit = match.Groups[2].Value.ToLowerInvariant();
				int unitValue = 1;
				if(unit.Length > 0 && !unitsTable.TryGetValue(unit, out unitValue))
					throw new FormatException("Unknown time unit \"" + unit + "\".");
				minutes += count * unitValue;
			}
			return TimeSpan.FromMinutes(minutes);
		}
	}

	public static class SchedulerUtils {
		public static bool IsOccurrenceType(AppointmentType type) {
			return type == AppointmentType.Occurrence || type == AppointmentType.ChangedOccurrence || type == AppointmentType.DeletedOccurrence;
		}
		/// <summary>The event or appointment caption format filled with the subject (or the untitled text).</summary>
		public static string FormatAppointmentFormCaptionInternal(bool allDay, string subject, bool readOnly, string eventFormat, string appointmentFormat, string untitled, string readOnlyText) {
			string result = string.Format(allDay ? eventFormat : appointmentFormat, string.IsNullOrEmpty(subject) ? untitled : subject);
			return readOnly && !string.IsNullOrEmpty(readOnlyText) ? result + " " + readOnlyText : result;
		}
	}

	public static class DateTimeFormatHelper {
		public static CultureInfo PreferredDateTimeCulture { get { return CultureInfo.CurrentCulture; } }
		public static DateTimeFormatInfo CurrentUIDateTimeFormat { get { return CultureInfo.CurrentCulture.DateTimeFormat; } }
		public static string DateToShortTimeString(DateTime date) { return date.ToString(CurrentUIDateTimeFormat.ShortTimePattern, CurrentUIDateTimeFormat); }
	}

	/// <summary>Intervals that notifications and limits start from.</summary>
	public class NotificationTimeInterval : TimeInterval {
		public static new TimeInterval Empty { get { return new TimeInterval(DateTime.MinValue, TimeSpan.Zero); } }
		public static TimeInterval FullRange { get { return new TimeInterval(DateTime.MinValue, DateTime.MaxValue); } }
	}
}

namespace DevExpress.XtraScheduler.Utils {
	public static class ReflectionUtils {
		/// <summary>An instance made by the type's parameterless constructor (public or not).</summary>
		public static object CreateInstance(Type type) { return Activator.CreateInstance(type, true); }
	}
}

namespace DevExpress.XtraScheduler.Internal {
	/// <summary>The Windows clipboard-change notifications of a window (user32); elsewhere they are refused.</summary>
	public static class NativeUtils {
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "AddClipboardFormatListener", SetLastError = true)]
		static extern bool AddClipboardFormatListenerCore(IntPtr hwnd);
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "RemoveClipboardFormatListener", SetLastError = true)]
		static extern bool RemoveClipboardFormatListenerCore(IntPtr hwnd);
		public static bool AddClipboardFormatListener(IntPtr hwnd) { return Call(() => AddClipboardFormatListenerCore(hwnd)); }
		public static bool RemoveClipboardFormatListener(IntPtr hwnd) { return Call(() => RemoveClipboardFormatListenerCore(hwnd)); }
		static bool Call(Func<bool> call) {
			try { return call(); } catch(DllNotFoundException) { return false; } catch(EntryPointNotFoundException) { return false; }
		}
	}
}
