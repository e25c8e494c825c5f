// Stand-in for SQL Server under EF6: the column types of SQL Server that the tables use (int, bigint, bit, datetime,
// uniqueidentifier, varbinary, else text) as .NET values, their text in the data file, and comparison as the
// server's default collation compares (strings without regard to case or trailing spaces; NULL compares as unknown).
using System;
using System.Globalization;
using System.Linq;

namespace SqlServer.StandIn
{
    internal static class Values
    {
        internal static Type ClrTypeOf(string storeType)
        {
            string name = storeType.Split('(')[0].Trim().ToLowerInvariant();
            switch (name)
            {
                case "int": return typeof(int);
                case "bigint": return typeof(long);
                case "bit": return typeof(bool);
                // A DateTime is kept to the tick here; SQL Server's datetime rounds to steps of
                // .000, .003 and .007 seconds.
                case "datetime": return typeof(DateTime);
                case "uniqueidentifier": return typeof(Guid);
                case "varbinary": return typeof(byte[]);
                // Every other store type, such as nvarchar, decimal, float or smallint, is held as
                // text here, so two such numbers compare as text, 10 before 9, where SQL Server
                // compares them as numbers.
                default: return typeof(string);
            }
        }

        /// <summary>A value as a column of the given type holds it.</summary>
        internal static object Coerce(object value, Type type)
        {
            if (value == null || value is DBNull)
                return null;
            if (type.IsInstanceOfType(value))
                return value;
            if (value is string text && type != typeof(string))
                return FromText(text, type);
            if (value.GetType().IsEnum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            if (type == typeof(string))
                return ToText(value);
            if (type == typeof(Guid) || type == typeof(byte[]))
                return FromText(ToText(value), type);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        internal static string ToText(object value)
        {
            switch (value)
            {
                case string text: return text;
                case byte[] bytes: return Convert.ToBase64String(bytes);
                case bool flag: return flag ? "true" : "false";
                case DateTime time: return time.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        internal static object FromText(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(byte[])) return Convert.FromBase64String(text);
            if (type == typeof(Guid)) return Guid.Parse(text);
            if (type == typeof(DateTime)) return DateTime.SpecifyKind(DateTime.Parse(text, CultureInfo.InvariantCulture), DateTimeKind.Unspecified);
            if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The order of two values, or null where either is NULL.</summary>
        internal static int? Compare(object left, object right)
        {
            if (left == null || left is DBNull || right == null || right is DBNull)
                return null;
            if (left is string || right is string)
            {
                if (!(left is string) || !(right is string))
                    return Compare(Coerce(left, left is string ? right.GetType() : left.GetType()), Coerce(right, right is string ? left.GetType() : right.GetType()));
                // OrdinalIgnoreCase orders by character code after case folding, where SQL
                // Server's collations order by language rules.
                return string.Compare(((string)left).TrimEnd(' '), ((string)right).TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
            }
            if (IsNumber(left) && IsNumber(right))
                return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
            if (left is byte[] a && right is byte[] b)
            {
                for (int i = 0; i < Math.Min(a.Length, b.Length); i++)
                    if (a[i] != b[i])
                        return a[i].CompareTo(b[i]);
                return a.Length.CompareTo(b.Length);
            }
            return ((IComparable)left).CompareTo(Coerce(right, left.GetType()));
        }

        /// <summary>Equal by the server's comparison (keys and IN lists).</summary>
        internal static bool Same(object left, object right) =>
            (left == null && right == null) || Compare(left, right) == 0;

        private static bool IsNumber(object value) =>
            value is bool || value is Enum || value is byte || value is short || value is int || value is long;
    }
}
