/*
 * WPF converter that labels a timestamp Today when its date is the local current day, and
 * otherwise shows day/month/year with two-digit day and month.
 */
using System;
using System.Windows.Data;

namespace MELRERO.Core.Common
{
    public class MessengerLongDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dt = (DateTime)value;
            if (dt.Date == DateTime.Today.Date)
            {
                return "Today";
            }
            return dt.ToString("dd/MM/yyyy");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string datetime = value as string;
            DateTime date;

            // A non-string value becomes null through as, TryParse then fails, and the converter
            // throws rather than returning an unset value.
            if (DateTime.TryParse(datetime, out date))
            {
                return date;
            }

            throw new Exception("Unable to convert string to date time");
        }
    }
}
