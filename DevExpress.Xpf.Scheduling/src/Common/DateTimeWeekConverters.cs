/*
 * Value converters that turn a DateTime or a DateTimeRange into scroll tip text, each with a
 * markup extension that returns a new converter instance for use directly in XAML bindings. A
 * string converter parameter, when given, is used as the format string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Mvvm;
using DevExpress.Utils;

namespace DevExpress.Xpf.Scheduling.Common {
	public class DateTimeToScrollTipStringConverter : IValueConverter {
		/// <summary>
		/// Uses "MMM, yyyy" (month and year) when no string parameter is given. The value must be a
		/// DateTime or the cast throws. The culture argument is not used, so DateTime.ToString
		/// applies the current thread culture.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			string format = parameter as string;
			if(format == null)
				format = "MMM, yyyy";
			return ((DateTime)value).ToString(format);
		}
		/// <summary>
		/// Conversion back is not performed; the value is passed through unchanged.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return value;
		}
	}
	public class DateTimeToScrollTipStringConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new DateTimeToScrollTipStringConverter();
		}
	}

	public class DateTimeRangeToScrollTipStringConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			string format = parameter as string;
			if(format == null)
				format = "d";
			DateTimeRange dateTimeRange = (DateTimeRange)value;
			// Both ends use the same format, "d" (short date) by default, joined with " - ".
			return string.Format("{0} - {1}", dateTimeRange.Start.ToString(format), dateTimeRange.End.ToString(format));
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return value;
		}
	}
	public class DateTimeRangeToScrollTipStringConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new DateTimeRangeToScrollTipStringConverter();
		}
	}
}
