using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Common {
	/// <summary>
	/// A recurrence type as its localized name (Daily, Weekly...).
	/// </summary>
	public class RecurrenceTypeToStringConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(!(value is RecurrenceType))
				return string.Empty;
			switch((RecurrenceType)value) {
				case RecurrenceType.Daily: return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeDaily);
				case RecurrenceType.Weekly: return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeWeekly);
				case RecurrenceType.Monthly: return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeMonthly);
				case RecurrenceType.Yearly: return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeYearly);
				case RecurrenceType.Minutely: return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeMinutely);
				default: return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeHourly);
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
	/// <summary>
	/// A time of day as a date and time on today's date, for time editors, and back.
	/// </summary>
	public class TimeSpanToDateTimeConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return value is TimeSpan ? DateTime.Today.Add((TimeSpan)value) : DependencyProperty.UnsetValue;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return value is DateTime ? ((DateTime)value).TimeOfDay : DependencyProperty.UnsetValue;
		}
	}
	/// <summary>
	/// True when the value is of the type given as the parameter.
	/// </summary>
	public class TypeComparationConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			Type type = parameter as Type;
			return type != null && type.IsInstanceOfType(value);
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}
