using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Dalrotia.SoftwareUpdater.Core.Extensions
{
    /// <summary>
    ///     String and number helpers used across the updater
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        ///     True for null or empty
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        ///     True for an absolute http or https address
        /// </summary>
        public static bool IsUrl(this string value)
        {
            return Uri.TryCreate(value, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        ///     Equal texts, case aside
        /// </summary>
        public static bool IsEqualTo(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        public static string RemoveWhiteSpaces(this string value)
        {
            return value == null ? null : new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        /// <summary>
        ///     Replaces the characters that a path may not hold, and quotes, with the replacement
        /// </summary>
        public static string CleanPath(this string path, string replacement)
        {
            if (path == null)
            {
                return null;
            }
            var invalid = Path.GetInvalidPathChars().Concat(new[] { '"' }).ToArray();
            return string.Join(replacement, path.Split(invalid));
        }

        /// <summary>
        ///     The culture name of a Windows language id, null when the id is unknown
        /// </summary>
        public static string LcidToCultureInfo(this int lcid)
        {
            try
            {
                return new CultureInfo(lcid).Name;
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    
        /// <summary>
        ///     The object as JSON
        /// </summary>
        public static string ToJson<T>(this T value) => ServiceStack.Text.JsonSerializer.SerializeToString(value);
    }
}
