/*
 * WPF converter that shows only the time of a timestamp, whatever its date; ConvertBack parses
 * text back to a DateTime or throws.
 */
using System;
using System.Windows.Data;

namespace MELRERO.Core.Common
{
    public class MessengerShortDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dt = (DateTime)value;
            // tt follows a 24-hour clock, e.g. 09:30AM, and uses the current culture; the
            // converter's culture argument is ignored.
            return dt.ToString("HH:mmtt");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string datetime = value as string;
            DateTime date;

            if (DateTime.TryParse(datetime, out date))
            {
                return date;
            }

            throw new Exception("Unable to convert string to date time");
        }
    }
}
