/*
 * AutoMapper converter that parses date strings into DateTimeOffset values.
 */
using AutoMapper;
using MILATEC.Client.Api.Properties;
using System;
using System.Globalization;

namespace MILATEC.Client.Api.Mappers
{
    public class StringToDateTimeOffsetConverter : ITypeConverter<string, DateTimeOffset>
    {
        public DateTimeOffset Convert(string source, DateTimeOffset destination, ResolutionContext context)
        {
            // Null or empty input yields the default value, year 1 with zero offset, rather than
            // an error.
            if (string.IsNullOrEmpty(source))
            {
                return new DateTimeOffset();
            }

            // Parsing uses invariant culture formats; a string without an offset takes the local
            // offset, and text that fails to parse throws ArgumentException.
            if (DateTimeOffset.TryParse(source, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out var date))
            {
                return date;
            }
            throw new ArgumentException(Resources.InvalidDateTimeFormat);
        }
    }
}
