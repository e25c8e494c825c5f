using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MELRERO.Core
{
    public static class StringExtensions
    {
        /// <summary>
        /// The string cut to at most <paramref name="maximumLength"/> characters.
        /// </summary>
        public static string Chop(this string value, int maximumLength)
        {
            Argument.Nonnegative(maximumLength, nameof(maximumLength));
            return value == null || value.Length <= maximumLength ? value : value.Substring(0, maximumLength);
        }

        /// <summary>
        /// The lines of the text, without their line breaks.
        /// </summary>
        public static List<string> ToLines(this string value)
        {
            Argument.NotNull(value, nameof(value));
            var lines = new List<string>();
            using (var reader = new StringReader(value))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// Joins the values that hold more than white space, with <paramref name="separator"/> between them.
        /// </summary>
        public static string JoinNotNullOrWhiteSpace(this IEnumerable<string> values, string separator)
        {
            Argument.NotNull(values, nameof(values));
            return string.Join(separator, values.Where(value => !string.IsNullOrWhiteSpace(value)));
        }
    }
}
