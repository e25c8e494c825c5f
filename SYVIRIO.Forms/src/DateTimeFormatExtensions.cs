using System;
using System.Globalization;

namespace SYVIRIO.Forms;

public static class DateTimeFormatExtensions
{
    /// <summary>
    /// Converts the associated <see cref="DateTime"/> object to a string representation appropriate for the user's 
    /// current culture using the short date/time pattern for the culture. This is typically the default time amd date
    /// format used for the current culture of the SCCM console.
    /// </summary>
    /// <param name="value">The <see cref="DateTime"/> value to convert.</param>
    /// <returns>A string representing the associated <see cref="DateTime"/> object converted to the user's current culture.</returns>
    public static string ToGeneralShortDateString(this DateTime value)
    {
        // "g" gives the culture's short date plus short time without seconds, e.g. 3/4/2024 2:05
        // PM under en-US; DateTimeKind is not converted.
        return value.ToString("g", DateTimeFormatInfo.CurrentInfo);
    }
}
