using System;
using System.Collections.Generic;
using System.Globalization;

namespace MELRERO.Core
{
    /// <summary>
    /// Orders strings as Windows Explorer orders file names: case-insensitively, with runs of digits
    /// compared by their numeric value, so "Item 2" comes before "Item 10".
    /// </summary>
    public sealed class LogicalStringComparer : IComparer<string>
    {
        public static LogicalStringComparer Default { get; } = new LogicalStringComparer();

        /// <summary>
        /// Null sorts before every string, and two nulls compare equal.
        /// </summary>
        public int Compare(string x, string y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    // Digit runs are compared as text after their leading zeros are dropped, so a
                    // run of any length works without being parsed into an integer that could
                    // overflow. "10" beats "9" because it has more digits, and runs of equal
                    // length compare digit by digit. "007" and "7" count as equal.
                    string digitsX = x.Substring(startX, i - startX).TrimStart('0');
                    string digitsY = y.Substring(startY, j - startY).TrimStart('0');
                    int result = digitsX.Length != digitsY.Length
                        ? digitsX.Length.CompareTo(digitsY.Length)
                        : string.CompareOrdinal(digitsX, digitsY);
                    if (result != 0) return result;
                }
                else
                {
                    int result = string.Compare(x, i, y, j, 1, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
                    if (result != 0) return result;
                    i++;
                    j++;
                }
            }
            // Once one side runs out, the side with characters left sorts later. "a07" and "a7"
            // end level and return 0.
            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
