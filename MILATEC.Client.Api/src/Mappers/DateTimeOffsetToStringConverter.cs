namespace MILATEC.Client.Api.Mappers
{
    using AutoMapper;
    using System;
    using System.Globalization;

    /// <summary>
    /// Defines the <see cref="DateTimeOffsetToStringConverter" />.
    /// </summary>
    public class DateTimeOffsetToStringConverter
        : ITypeConverter<DateTimeOffset, string>
    {
        /// <summary>
        /// The Convert.
        /// </summary>
        /// <param name="source">The source<see cref="DateTimeOffset"/>.</param>
        /// <param name="destination">The destination<see cref="string"/>.</param>
        /// <param name="context">The context<see cref="ResolutionContext"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string Convert(DateTimeOffset source, string destination, ResolutionContext context)
        {
            // The output is month/day/year with 24-hour local time and the offset; e.g. 14:05:09
            // at +02:00 ends "14:05:09 +02:00". The sign is taken from the whole offset, and
            // the hours and minutes are written without a sign of their own.
            return string.Format(CultureInfo.InvariantCulture, "{0:D2}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} {6}{7:D2}:{8:D2}", source.Date.Month, source.Date.Day, source.Date.Year, source.DateTime.Hour, source.DateTime.Minute, source.DateTime.Second, source.Offset < TimeSpan.Zero ? "-" : "+", Math.Abs(source.Offset.Hours), Math.Abs(source.Offset.Minutes));
        }
    }
}
