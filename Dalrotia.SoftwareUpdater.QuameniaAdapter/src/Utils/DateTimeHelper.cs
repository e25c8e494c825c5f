using System;
using System.Globalization;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Utils
{
    /// <summary>Dates of the catalog as the metadata results carry them.</summary>
    public static class DateTimeHelper
    {
        /// <summary>Invariant-culture text, as the product dates are written; null when the catalog has no date.</summary>
        public static string CalvavexDateToString(DateTime? date)
        {
            return date?.ToString(CultureInfo.InvariantCulture);
        }
    }
}
