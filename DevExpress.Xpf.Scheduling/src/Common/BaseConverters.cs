/*
 * Supplies XAML value converters and markup extensions for the scheduler UI. These cover picking
 * the larger of two values, building date and time span ranges, listing reminder intervals,
 * converting times to and from the scheduler's time zone, showing elements by recurrence type, and
 * turning reminder spans into text. Each markup extension builds a new converter or value, copying
 * its own properties onto it. HumanReadableTimeSpanHelperWpf keeps static localized abbreviation
 * tables, built once in its static constructor and rebuilt by Reset. Its ToString and Parse pass
 * those tables to HumanReadableTimeSpanHelper.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler.Native;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.Xpf.Scheduling.Common {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Markup;
	using DevExpress.Mvvm;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.Native;
	public class MathConverter : IMultiValueConverter {
		public enum OperationType {
			Max = 0
		}
		public OperationType? Type { get; set; }
		#region IMultiValueConverter Members
		/// <summary>
		/// Type must be set, or ArgumentNullException is thrown, and exactly two values are needed,
		/// or InvalidOperationException is thrown. Max is the only operation, so once Type is set
		/// its value is not read again.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter,
		   CultureInfo culture) {
			if (!Type.HasValue) {
				throw new ArgumentNullException(nameof(Type));
			}
			if (values.Count() != 2) {
				throw new InvalidOperationException();
			}
			return Max(values[0], values[1]);
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
		#endregion
		/// <summary>
		/// With dynamic arguments, the Math.Max overload is chosen at run time from the actual
		/// types. For example, 3 and 5.5 bind to the double overload and give 5.5. Types with no
		/// matching overload fail at run time.
		/// </summary>
		static object Max(dynamic value1, dynamic value2) {
			return Math.Max(value1, value2);
		}
	}
	public class MathConverterExtension : MarkupExtension {
		public MathConverter.OperationType? Type { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new MathConverter { Type = Type };
		}
	}
	public class DateTimeRangeExtension : MarkupExtension {
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new DateTimeRange(Start, End);
		}
	}
	public class TimeSpanRangeExtension : MarkupExtension {
		public TimeSpan Start { get; set; }
		public TimeSpan End { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new TimeSpanRange(Start, End);
		}
	}
	public class DefaultReminderSpansExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			// TimeSpan.MinValue goes first as the "no reminder" entry, which
			// TimeSpanToStringConverter shows as the localized none caption.
			List<TimeSpan> list = new List<TimeSpan>();
			list.Add(TimeSpan.MinValue);
			list.AddRange(ReminderTimeSpans.ReminderTimeSpanValues.ToList());
			return list;
		}
	}
	public class DateTimeToUtcConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			SchedulerMappingConverterParameter param = parameter as SchedulerMappingConverterParameter;
			// Without a scheduler in the parameter, the value passes through unchanged, so the
			// binding still works before a scheduler is attached.
			if (param == null || param.Scheduler == null)
				return value;
			// The cast sits outside the try block, so the value must be a DateTime once a
			// scheduler is given.
			DateTime result = (DateTime)value;
			try {
				// ConvertTimeToUtc throws for a time that does not exist in the zone, or for a
				// Kind that does not match the zone. Any such failure returns the original value
				// rather than breaking the binding.
				result = TimeZoneInfo.ConvertTimeToUtc(result, param.Scheduler.ActualTimeZone);
			} catch {
				return value;
			}
			return result;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			SchedulerMappingConverterParameter param = parameter as SchedulerMappingConverterParameter;
			if (param == null || param.Scheduler == null)
				return value;
			DateTime result = (DateTime)value;
			try {
				// This is the inverse direction, from UTC into the scheduler's zone, and it falls
				// back to the input value in the same way.
				result = TimeZoneInfo.ConvertTimeFromUtc(result, param.Scheduler.ActualTimeZone);
			} catch {
				return value;
			}
			return result;
		}
	}
	public class RecurrenceTypeToStringConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new RecurrenceTypeToStringConverter();
		}
	}
	public class RecurrenceTypeToVisibilityConverter : IValueConverter {
		public RecurrenceType? VisibleValue { get; set; }
		#region IValueConverter Members
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// The VisibleValue property takes precedence, and the parameter is used only when the
			// property is null. For example, with no property set, parameter Weekly and value
			// Weekly give Visible, while value Daily gives Collapsed. A missing or
			// non-RecurrenceType value also gives Collapsed.
			RecurrenceType? visibleValue = VisibleValue ?? parameter as RecurrenceType?;
			var val = value as RecurrenceType?;
			if (val == null || visibleValue == null)
				return Visibility.Collapsed;
			return (val.Value == visibleValue.Value) ? Visibility.Visible : Visibility.Collapsed;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
		#endregion
	}
	public class RecurrenceTypeToVisibilityConverterExtension : MarkupExtension {
		public RecurrenceType? VisibleValue { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new RecurrenceTypeToVisibilityConverter { VisibleValue = VisibleValue };
		}
	}
	public class TimeSpanToDateTimeConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new TimeSpanToDateTimeConverter();
		}
	}
	public class TimeSpanToStringConverter : IValueConverter {
		/// <summary>
		/// The caption is looked up on every access, so it follows the localizer's current strings.
		/// </summary>
		string NoneString { get { return SchedulerLocalizer.GetString(SchedulerStringId.Caption_NoneReminder); } }
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (!(value is TimeSpan))
				return NoneString;
			TimeSpan timeSpan = (TimeSpan)value;
			// MinValue is the "no reminder" sentinel added by DefaultReminderSpansExtension, and
			// it gets the same caption as a non-TimeSpan value.
			if (timeSpan == TimeSpan.MinValue)
				return NoneString;
			return HumanReadableTimeSpanHelperWpf.ToString(timeSpan);
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// The text is parsed against the helper's current abbreviation tables, and value must
			// be non-null.
			return HumanReadableTimeSpanHelperWpf.Parse(value.ToString());
		}
	}
	public class TimeSpanToStringConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new TimeSpanToStringConverter();
		}
	}
	class HumanReadableTimeSpanHelperWpf {
		/// <summary>
		/// ht is the lookup table that FillHT derives from abbrStrings, and only Parse uses it.
		/// abbrStrings serves both formatting and parsing.
		/// </summary>
		static Dictionary<string, int> ht;
		static Dictionary<Abbreviations, string> abbrStrings;
		static HumanReadableTimeSpanHelperWpf() {
			Reset();
		}
		/// <summary>
		/// Reset replaces both tables with the localizer's current strings, so call it after the
		/// localization changes. Until then, conversions keep using the old abbreviations.
		/// </summary>
		public static void Reset() {
			abbrStrings = new Dictionary<Abbreviations, string>();
			abbrStrings[Abbreviations.MinutesShort1] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_MinutesShort1);
			abbrStrings[Abbreviations.MinutesShort2] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_MinutesShort2);
			abbrStrings[Abbreviations.Minute] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Minute);
			abbrStrings[Abbreviations.Minutes] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Minutes);
			abbrStrings[Abbreviations.HoursShort] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_HoursShort);
			abbrStrings[Abbreviations.Hour] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Hour);
			abbrStrings[Abbreviations.Hours] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Hours);
			abbrStrings[Abbreviations.DaysShort] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_DaysShort);
			abbrStrings[Abbreviations.Day] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Day);
			abbrStrings[Abbreviations.Days] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Days);
			abbrStrings[Abbreviations.WeeksShort] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_WeeksShort);
			abbrStrings[Abbreviations.Week] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Week);
			abbrStrings[Abbreviations.Weeks] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Weeks);
			abbrStrings[Abbreviations.Month] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Month);
			abbrStrings[Abbreviations.Months] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Months);
			abbrStrings[Abbreviations.Year] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Year);
			abbrStrings[Abbreviations.Years] = SchedulerLocalizer.GetString(SchedulerStringId.Abbr_Years);
			// ht is built last because FillHT reads the abbrStrings dictionary filled just above.
			ht = HumanReadableTimeSpanHelper.FillHT(abbrStrings);
		}
		public static string ToString(TimeSpan val) {
			return HumanReadableTimeSpanHelper.ToStringInternal(val, abbrStrings);
		}
		public static TimeSpan Parse(string str) {
			return HumanReadableTimeSpanHelper.ParseInternal(str, ht, abbrStrings);
		}
	}
}
