/*
 * WPF converter that shows a timestamp as time only when it falls on the local current day, and
 * otherwise as full month name, day, year and time.
 */
using System;
using System.Windows.Data;

namespace MELRERO.Core.Common
{
    public class MessageDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dt = (DateTime)value;
            if (dt.Date == DateTime.Today.Date)
            {
                // HH is a 24-hour clock and tt adds the AM/PM designator, so 14:05 renders as
                // 14:05PM; formatting uses the current culture, not the culture argument.
                return dt.ToString("HH:mmtt");
            }
            return dt.ToString("MMMM, d, yyyy") + " at " + dt.ToString("HH:mmtt");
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
