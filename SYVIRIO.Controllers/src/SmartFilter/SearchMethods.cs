/*
 * Filter predicates that decide whether a value matches a search string under a named operator:
 * Contains, DoesNotContain, StartsWith, EndsWith, Is, IsNot, GreaterThan, LessThan and
 * WithinThePastDays. There are overloads for int, long, their nullable forms, string, DateTime,
 * CultureInfo, Version and BytesToUnitSymbol. Most non-string overloads turn the value into text
 * with the current culture and pass it to the string overloads, which compare case-insensitively
 * under the current culture. Many overloads share a convention: a missing value matches an empty
 * search for the positive operators, while the negative operators are false when both sides are
 * empty. No state is shared, but results depend on the current culture and the local time zone.
 */
using System;
using System.Globalization;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.SmartFilter
{
    public static class SearchMethods
    {
        #region Int Search Methods
        /// <summary>
        /// An empty search is rejected here. A non-empty one is a substring test on the digits,
        /// e.g. 1234 with "23" is true because "1234" contains "23".
        /// </summary>
        public static bool Contains(int instance, string search)
        {
            return !string.IsNullOrEmpty(search)
                   && Contains(instance.ToString(CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// A null value matches only an empty search. A present value is tested as a plain int.
        /// </summary>
        public static bool Contains(int? instance, string search)
        {
            if (!instance.HasValue)
                return string.IsNullOrEmpty(search);
            return Contains(instance.Value, search);
        }
        public static bool Contains(long instance, string search)
        {
            return !string.IsNullOrEmpty(search)
                   && Contains(instance.ToString(CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// An empty search excludes nothing, so it returns true. Otherwise the call is the negation
        /// of the string substring test on the number's text.
        /// </summary>
        public static bool DoesNotContain(int instance, string search)
        {
            return string.IsNullOrEmpty(search)
                   || DoesNotContain(instance.ToString(CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// Truth table: null with empty search is false, and exactly one side missing is true. With
        /// both present, the call delegates, e.g. 50 with "5" is false because "50" contains "5".
        /// </summary>
        public static bool DoesNotContain(int? instance, string search)
        {
            return ((instance.HasValue || !string.IsNullOrEmpty(search))
                    && (!instance.HasValue || string.IsNullOrEmpty(search) || DoesNotContain(instance.Value, search)));
        }
        public static bool DoesNotContain(long instance, string search)
        {
            return string.IsNullOrEmpty(search)
                   || DoesNotContain(instance.ToString(CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// Same truth table as the int? overload, written with an early return for the both-empty
        /// case.
        /// </summary>
        public static bool DoesNotContain(long? instance, string search)
        {
            if (!instance.HasValue && string.IsNullOrEmpty(search))
                return false;
            return !instance.HasValue || string.IsNullOrEmpty(search) || DoesNotContain(instance.Value, search);
        }
        /// <summary>
        /// The search goes through unchanged. The number's text is never empty, so an empty or null
        /// search gives false in the string overload.
        /// </summary>
        public static bool EndsWith(int instance, string search)
        {
            return EndsWith(instance.ToString(CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// Null with empty search matches. Otherwise both sides must be present and the number's
        /// text must end with the search, e.g. 1205 with "05" is true.
        /// </summary>
        public static bool EndsWith(int? instance, string search)
        {
            if (!instance.HasValue && string.IsNullOrEmpty(search))
                return true;
            return (instance.HasValue && !string.IsNullOrEmpty(search)
                    && EndsWith(instance.Value, search));
        }
        public static bool EndsWith(long instance, string search)
        {
            return EndsWith(instance.ToString(CultureInfo.CurrentCulture), search);
        }
        public static bool EndsWith(long? instance, string search)
        {
            if (!instance.HasValue && string.IsNullOrEmpty(search))
                return true;
            return (instance.HasValue && !string.IsNullOrEmpty(search) && EndsWith(instance.Value, search));
        }
        /// <summary>
        /// A search that does not parse as an int becomes 0, whether it is null, empty, non-numeric
        /// or out of range. So 5 with "abc" is true, and -1 with "abc" is false.
        /// </summary>
        public static bool GreaterThan(int instance, string search)
        {
            int result;
            if (!Int32.TryParse(search, out result))
                result = 0;
            return instance > result;
        }
        /// <summary>
        /// A null value is never greater. An empty search accepts every present value instead of
        /// comparing against 0.
        /// </summary>
        public static bool GreaterThan(int? instance, string search)
        {
            if (!instance.HasValue)
                return false;
            return (string.IsNullOrEmpty(search) || GreaterThan(instance.Value, search));
        }
        public static bool GreaterThan(long instance, string search)
        {
            long result;
            if (!Int64.TryParse(search, out result))
                result = 0;
            return instance > result;
        }
        /// <summary>
        /// Same rule as the int? overload: null is false, and an empty search accepts any present
        /// value.
        /// </summary>
        public static bool GreaterThan(long? instance, string search)
        {
            return (instance.HasValue
                   && (string.IsNullOrEmpty(search) || GreaterThan(instance.Value, search)));
        }
        /// <summary>
        /// An unparsable search becomes 0, so the value 0 "is" any non-numeric text, e.g. 0 with
        /// "x" is true.
        /// </summary>
        public static bool Is(int instance, string search)
        {
            int result;
            if (!Int32.TryParse(search, out result))
                result = 0;
            return instance == result;
        }
        /// <summary>
        /// Null matches only an empty search. A present value never matches an empty search, and
        /// otherwise both sides are compared after parsing.
        /// </summary>
        public static bool Is(int? instance, string search)
        {
            if (!instance.HasValue && string.IsNullOrEmpty(search))
                return true;
            return instance.HasValue && !string.IsNullOrEmpty(search) && (!string.IsNullOrEmpty(search) && Is(instance.Value, search));
        }
        public static bool Is(long instance, string search)
        {
            long result;
            if (!Int64.TryParse(search, out result))
                result = 0;
            return instance == result;
        }
        public static bool Is(long? instance, string search)
        {
            return ((!instance.HasValue && string.IsNullOrEmpty(search))
                   || (instance.HasValue && !string.IsNullOrEmpty(search) && Is(instance.Value, search)));
        }
        /// <summary>
        /// An unparsable search becomes 0, so 0 with "x" is false and 7 with "x" is true.
        /// </summary>
        public static bool IsNot(int instance, string search)
        {
            int result;
            if (!Int32.TryParse(search, out result))
                result = 0;
            return instance != result;
        }
        /// <summary>
        /// Both missing is false and exactly one missing is true. With both present, the result is
        /// the parsed inequality.
        /// </summary>
        public static bool IsNot(int? instance, string search)
        {
            return ((instance.HasValue || !string.IsNullOrEmpty(search))
                    && (!instance.HasValue || string.IsNullOrEmpty(search) || IsNot(instance.Value, search)));
        }
        public static bool IsNot(long instance, string search)
        {
            long result;
            if (!Int64.TryParse(search, out result))
                result = 0;
            return instance != result;
        }
        public static bool IsNot(long? instance, string search)
        {
            return ((instance.HasValue || !string.IsNullOrEmpty(search))
                    && (!instance.HasValue || string.IsNullOrEmpty(search) || IsNot(instance.Value, search)));
        }
        /// <summary>
        /// An unparsable search becomes 0, so -3 with "abc" is true.
        /// </summary>
        public static bool LessThan(int instance, string search)
        {
            int result;
            if (!Int32.TryParse(search, out result))
                result = 0;
            return instance < result;
        }
        /// <summary>
        /// A null value sorts below any non-empty search, so it is true then, and false with an
        /// empty search. A present value always delegates, so an empty search compares it with 0: 5
        /// with "" is false and -3 with "" is true.
        /// </summary>
        public static bool LessThan(int? instance, string search)
        {
            if (instance.HasValue || !string.IsNullOrEmpty(search))
            {
                if (!instance.HasValue)
                    return !string.IsNullOrEmpty(search);
                return LessThan(instance.Value, search);
            }
            return false;
        }
        /// <summary>
        /// Unlike the int? overload, an empty search is false even for negative values. A null
        /// value with a non-empty search is true. An unparsable search becomes 0.
        /// </summary>
        public static bool LessThan(long? instance, string search)
        {
            if (string.IsNullOrEmpty(search))
                return false;
            long result;
            if (!Int64.TryParse(search, out result))
                result = 0;
            return !instance.HasValue || instance.Value < result;
        }
        public static bool StartsWith(int instance, string search)
        {
            return StartsWith(instance.ToString(CultureInfo.CurrentCulture), search);
        }
        public static bool StartsWith(int? instance, string search)
        {
            // A null value is passed on as an empty string, so it matches only an empty search. A
            // present value with an empty search is false.
            return StartsWith((instance.HasValue ? instance.Value.ToString(CultureInfo.CurrentCulture) : ((string)null) ?? string.Empty), search);
        }
        public static bool StartsWith(long? instance, string search)
        {
            return StartsWith((instance.HasValue ? instance.Value.ToString(CultureInfo.CurrentCulture) : ((string)null) ?? string.Empty), search);
        }
        #endregion

        #region DateTime Search Methods
        /// <summary>
        /// ConvertToLocalIfNecessary always yields a Local-kind value, so SelectFormat picks the
        /// short date pattern "d". The result carries no time of day.
        /// </summary>
        public static string ToLocalFormatted(this DateTime instance)
        {
            var localValue = ConvertToLocalIfNecessary(instance);
            return localValue.ToString(SelectFormat(localValue), DateTimeFormatInfo.CurrentInfo);
        }
        /// <summary>
        /// The converted value has Local kind, so SelectFormatVerbose chooses "G" and the text
        /// includes the time. Contains and DoesNotContain use this so a search can match time text.
        /// </summary>
        public static string ToLocalFormattedVerbose(this DateTime instance)
        {
            var localValue = ConvertToLocalIfNecessary(instance);
            return localValue.ToString(SelectFormatVerbose(localValue), DateTimeFormatInfo.CurrentInfo);
        }
        /// <summary>
        /// Integer values never satisfy this operator; every call returns false.
        /// </summary>
        public static bool WithinThePastDays(int instance, string search)
        {
            return false;
        }
        public static bool WithinThePastDays(int? instance, string search)
        {
            return false;
        }
        public static bool WithinThePastDays(long instance, string search)
        {
            return false;
        }

        public static bool WithinThePastDays(long? instance, string search)
        {
            return false;
        }

        /// <summary>
        /// Local values are returned as they are. A non-local value at exactly midnight is
        /// relabelled Local with the same date rather than shifted by the zone offset, so a
        /// date-only value keeps its calendar day. Either way the result has Local kind.
        /// </summary>
        private static DateTime ConvertToLocalIfNecessary(DateTime instance)
        {
            if (instance.Kind == DateTimeKind.Local)
                return instance;
            // if it's midnight and the kind is unknown, then date has preference over instant (time)
            if (instance.TimeOfDay == TimeSpan.Zero)
                return new DateTime(instance.Year, instance.Month, instance.Day, 0, 0, 0, DateTimeKind.Local);
            // ToLocalTime treats Unspecified as UTC, so Unspecified and Utc values are both
            // shifted by the local offset.
            return instance.ToLocalTime();
        }
        /// <summary>
        /// A value counts as local when it already has Local kind or when its time of day is
        /// exactly midnight, which is taken as a date-only value.
        /// </summary>
        private static bool IsDateTimeEffectivelyLocal(DateTime instance)
        {
            return instance.Kind == DateTimeKind.Local || instance.TimeOfDay == TimeSpan.Zero;
        }
        /// <summary>
        /// A null format makes DateTime.ToString use its general pattern, date plus time. "d" gives
        /// the short date only.
        /// </summary>
        private static string SelectFormat(DateTime instance)
        {
            if (!IsDateTimeEffectivelyLocal(instance))
                return null;
            return "d";
        }
        /// <summary>
        /// A non-local value with a non-zero time prints date and time. A non-local midnight prints
        /// only the date. Local values always get "G".
        /// </summary>
        private static string SelectFormatVerbose(DateTime instance)
        {
            if (instance.Kind != DateTimeKind.Local)
            {
                if (instance.TimeOfDay != TimeSpan.Zero)
                    return "G";
                return "d";
            }
            return "G";
        }
        #endregion

        #region Version Search Methods

        /// <summary>
        /// The Version constructor throws for text with fewer than two components, for negative or
        /// non-numeric parts, and for parts too large for an int. These throws become a false
        /// return with a null version, e.g. "1.2" parses and "7" does not.
        /// </summary>
        private static bool TryParseAndEat(string rawVersion, out Version version)
        {
            if (string.IsNullOrEmpty(rawVersion))
            {
                version = null;
                return false;
            }
            try
            {
                version = new Version(rawVersion);
                return true;
            }
            catch (ArgumentException) { version = null; }
            catch (FormatException) { version = null; }
            catch (OverflowException) { version = null; }
            return false;
        }

        #endregion

        /// <summary>
        /// The comparison runs search against instance, so a negative result means the value sorts
        /// after the search, e.g. "beta" with "Alpha" is true. An empty value is never greater. A
        /// null search sorts below any string, so every non-empty value is greater.
        /// </summary>
        public static bool GreaterThan(string instance, string search)
        {
            if (string.IsNullOrEmpty(instance)) return false;
            return (string.Compare(search, instance, StringComparison.CurrentCultureIgnoreCase) < 0);
        }
        /// <summary>
        /// An empty search is always false. An empty value with a non-empty search is true.
        /// Otherwise the value must sort before the search, ignoring case.
        /// </summary>
        public static bool LessThan(string instance, string search)
        {
            if (string.IsNullOrEmpty(search)) return false;
            var result = string.Compare(search, instance, StringComparison.CurrentCultureIgnoreCase);
            return string.IsNullOrEmpty(instance) || result > 0;
        }
        /// <summary>
        /// Null and empty are treated alike: both missing matches and one missing does not.
        /// Otherwise the two strings are compared for equality with current-culture rules, ignoring
        /// case.
        /// </summary>
        public static bool Is(string instance, string search)
        {
            if (string.IsNullOrEmpty(instance) && string.IsNullOrEmpty(search))
                return true;
            return (!string.IsNullOrEmpty(instance) && !string.IsNullOrEmpty(search)
                    && string.Equals(instance ?? string.Empty,
                                     search ?? string.Empty, StringComparison.CurrentCultureIgnoreCase));
        }
        /// <summary>
        /// Both empty is false and exactly one empty is true. Otherwise the result is the negation
        /// of Is.
        /// </summary>
        public static bool IsNot(string instance, string search)
        {
            return ((!string.IsNullOrEmpty(instance) || !string.IsNullOrEmpty(search))
                    && (string.IsNullOrEmpty(instance) || string.IsNullOrEmpty(search) || !Is(instance, search)));
        }
        /// <summary>
        /// Both empty matches. Otherwise both must be present and the search must occur anywhere in
        /// the value, ignoring case, e.g. "Windows Server" with "SERVER" is true.
        /// </summary>
        public static bool Contains(string instance, string search)
        {
            if (string.IsNullOrEmpty(instance) && string.IsNullOrEmpty(search))
                return true;
            return !string.IsNullOrEmpty(instance) && !string.IsNullOrEmpty(search)
                   && instance.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
        /// <summary>
        /// Both empty is false and one empty is true. Otherwise the result is the negation of
        /// Contains.
        /// </summary>
        public static bool DoesNotContain(string instance, string search)
        {
            return ((!string.IsNullOrEmpty(instance) || !string.IsNullOrEmpty(search))
                    && (string.IsNullOrEmpty(instance) || string.IsNullOrEmpty(search) || !(Contains(instance, search))));
        }
        /// <summary>
        /// Both empty matches and one empty does not. Otherwise the prefix is compared ignoring
        /// case.
        /// </summary>
        public static bool StartsWith(string instance, string search)
        {
            if (string.IsNullOrEmpty(instance) && string.IsNullOrEmpty(search))
                return true;
            if (string.IsNullOrEmpty(instance) || string.IsNullOrEmpty(search))
                return false;
            return instance.StartsWith(search, StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// Same empty rules as StartsWith, applied to the suffix.
        /// </summary>
        public static bool EndsWith(string instance, string search)
        {
            if (string.IsNullOrEmpty(instance) && string.IsNullOrEmpty(search))
                return true;
            if (string.IsNullOrEmpty(instance) || string.IsNullOrEmpty(search))
                return false;
            return instance.EndsWith(search, StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// The text is parsed with the current culture. Text that does not parse never matches, and
        /// a parsed value is judged by the DateTime overload.
        /// </summary>
        public static bool WithinThePastDays(string instance, string search)
        {
            DateTime toLocal;
            if (!DateTime.TryParse(instance, out toLocal))
                return false;
            return WithinThePastDays(toLocal, search);
        }

        /// <summary>
        /// The search is parsed as local time. When the value is Unspecified or Utc,
        /// AdjustToUniversal turns the parsed search into UTC too, so both sides are on the same
        /// basis before the tick comparison.
        /// </summary>
        public static bool GreaterThan(System.DateTime instance, string search)
        {
            var styles = DateTimeStyles.AssumeLocal;
            if (instance.Kind == DateTimeKind.Unspecified || instance.Kind == DateTimeKind.Utc)
                styles |= DateTimeStyles.AdjustToUniversal;
            DateTime toCompare;
            if (DateTime.TryParse(search, DateTimeFormatInfo.CurrentInfo, styles, out toCompare))
                return instance > toCompare;
            // The search is normalised to a non-null string so the length check cannot throw.
            search = search ?? string.Empty;
            int year;
            // When a four-digit search did not parse as a date, it is read as a year, and the
            // value must be later than midnight on January 1 of that year.
            if (search.Length == 4 && Int32.TryParse(search, out year))
            {
                toCompare = new DateTime(year, 1, 1);
                return instance > toCompare;
            }
            // Otherwise the short-date text is compared with the search as a string, which orders
            // the text, not the calendar.
            return GreaterThan(instance.ToLocalFormatted(), search);
        }
        /// <summary>
        /// A null value is never greater. An empty search accepts every present value.
        /// </summary>
        public static bool GreaterThan(System.DateTime? instance, string search)
        {
            if (!instance.HasValue)
                return false;
            return (string.IsNullOrEmpty(search) || GreaterThan(instance.Value, search));
        }
        /// <summary>
        /// Unlike GreaterThan, the search is parsed with no style flags, so the parsed value is not
        /// converted to the value's kind before the tick comparison.
        /// </summary>
        public static bool LessThan(System.DateTime instance, string search)
        {
            DateTime toCompare;
            if (DateTime.TryParse(search, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out toCompare))
                return instance < toCompare;
            search = search ?? string.Empty;
            int year;
            if (search.Length == 4 && Int32.TryParse(search, out year))
            {
                toCompare = new DateTime(year, 1, 1);
                return instance < toCompare;
            }
            // An empty search reaches this fallback and the string LessThan returns false for it,
            // so a present value with an empty search never matches.
            return LessThan(instance.ToLocalFormatted(), search);
        }
        public static bool LessThan(System.DateTime? instance, string search)
        {
            // A null value is less than any non-empty search and is false for an empty one.
            return (!instance.HasValue ? !string.IsNullOrEmpty(search) : LessThan(instance.Value, search));
        }
        /// <summary>
        /// The value is first brought to local time so that it is compared on the user's calendar.
        /// </summary>
        public static bool Is(System.DateTime instance, string search)
        {
            var testLocalTime = ConvertToLocalIfNecessary(instance);
            // An empty search matches only values whose local date converts to the same instant as
            // DateTime.MinValue. That minimum stands for an empty date.
            if(string.IsNullOrEmpty(search))
            {
                var internalEmptyDate = testLocalTime.Date.ToUniversalTime();
                return internalEmptyDate == DateTime.MinValue.ToUniversalTime();
            }
            DateTime toCompare;
            // The search is parsed as local time. Text that does not parse never matches.
            if (!DateTime.TryParse(search, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AssumeLocal, out toCompare))
                return false;
            // A parsed search with no time part, or with an explicit midnight, compares dates
            // only, so any time on that day matches.
            if (toCompare.TimeOfDay == TimeSpan.Zero)
                return testLocalTime.Date == toCompare.Date;
            TimeSpan toCompareTimeSpan;
            // A search that is also a valid TimeSpan of at most a day, such as "14:30", is a
            // time-only search. It matches hour 14, minute 30, second 0 on any date.
            if (TimeSpan.TryParse(search, out toCompareTimeSpan) && toCompareTimeSpan.TotalDays <= 1)
                return HoursMinutesAndSecondsEqual(testLocalTime, toCompareTimeSpan);
            // Otherwise both the date and the hour, minute and second must agree. Milliseconds are
            // ignored.
            return testLocalTime.Date == toCompare.Date
                   && HoursMinutesAndSecondsEqual(testLocalTime, toCompare);
        }
        /// <summary>
        /// Compares only the hour, minute and second components of the time against the clock time
        /// of the value.
        /// </summary>
        private static bool HoursMinutesAndSecondsEqual(DateTime localInstance, TimeSpan timeOnly)
        {
            return localInstance.Hour == timeOnly.Hours
                   && localInstance.Minute == timeOnly.Minutes
                   && localInstance.Second == timeOnly.Seconds;
        }
        /// <summary>
        /// Compares clock time to the second and ignores the date and milliseconds of both values.
        /// </summary>
        private static bool HoursMinutesAndSecondsEqual(DateTime instance, DateTime searchDate)
        {
            return instance.Hour == searchDate.Hour
                   && instance.Minute == searchDate.Minute
                   && instance.Second == searchDate.Second;
        }

        /// <summary>
        /// A null value matches only an empty search.
        /// </summary>
        public static bool Is(System.DateTime? instance, string search)
        {
            if (!instance.HasValue)
                return string.IsNullOrEmpty(search);
            return Is(instance.Value, search);
        }
        /// <summary>
        /// This is a plain negation, so an empty search is true for every value except those that
        /// match the empty date.
        /// </summary>
        public static bool IsNot(System.DateTime instance, string search)
        {
            return !Is(instance, search);
        }
        /// <summary>
        /// A null value differs from any non-empty search and equals an empty one.
        /// </summary>
        public static bool IsNot(System.DateTime? instance, string search)
        {
            return ((!instance.HasValue) ? !string.IsNullOrEmpty(search) : IsNot(instance.Value, search));
        }
        /// <summary>
        /// The verbose text includes the time, so a search can match either date or time text. An
        /// empty search is rejected.
        /// </summary>
        public static bool Contains(System.DateTime instance, string search)
        {
            return !string.IsNullOrEmpty(search)
                   && Contains(instance.ToLocalFormattedVerbose(), search);
        }
        /// <summary>
        /// A null value contains only an empty search.
        /// </summary>
        public static bool Contains(System.DateTime? instance, string search)
        {
            return (!instance.HasValue) ? string.IsNullOrEmpty(search) : Contains(instance.Value, search);
        }
        /// <summary>
        /// The verbose text is never empty, so an empty search makes the string overload return
        /// true.
        /// </summary>
        public static bool DoesNotContain(System.DateTime instance, string search)
        {
            return DoesNotContain(instance.ToLocalFormattedVerbose(), search);
        }
        /// <summary>
        /// A null value fails to contain every non-empty search and is false for an empty one.
        /// </summary>
        public static bool DoesNotContain(System.DateTime? instance, string search)
        {
            return (instance.HasValue) ? DoesNotContain(instance.Value, search) : !string.IsNullOrEmpty(search);
        }
        /// <summary>
        /// Only the short date text is checked, so a search for time text never matches.
        /// </summary>
        public static bool StartsWith(System.DateTime instance, string search)
        {
            return StartsWith(instance.ToLocalFormatted(), search);
        }
        /// <summary>
        /// A null value becomes an empty string, so it matches only an empty search.
        /// </summary>
        public static bool StartsWith(System.DateTime? instance, string search)
        {
            return (!instance.HasValue) ? StartsWith(string.Empty, search) : StartsWith(instance.Value, search);
        }
        public static bool EndsWith(System.DateTime instance, string search)
        {
            return EndsWith(instance.ToLocalFormatted(), search);
        }
        /// <summary>
        /// A null value becomes an empty string, so it matches only an empty search.
        /// </summary>
        public static bool EndsWith(System.DateTime? instance, string search)
        {
            return (!instance.HasValue) ? EndsWith(string.Empty, search) : EndsWith(instance.Value, search);
        }
        /// <summary>
        /// A non-numeric search never matches. A count of 1 or less, including 0 and negatives,
        /// starts from local midnight today; a larger count starts that many days earlier, e.g. "7"
        /// accepts values from midnight seven days before today. Later values, including future
        /// ones, also match.
        /// </summary>
        public static bool WithinThePastDays(System.DateTime instance, string search)
        {
            int days;
            if (Int32.TryParse(search, out days))
            {
                var dtLocal = ConvertToLocalIfNecessary(instance);
                var start = (days <= 1) ? DateTime.Today : DateTime.Today.AddDays(-1*days);
                return dtLocal >= start;
            }
            return false;
        }
        /// <summary>
        /// A null value never matches.
        /// </summary>
        public static bool WithinThePastDays(System.DateTime? instance, string search)
        {
            return (instance.HasValue && WithinThePastDays(instance.Value, search));
        }
        
        #region CultureInfo Search Methods
        /// <summary>
        /// The culture's ToString text is compared as a string. A null culture becomes an empty
        /// string and is never greater.
        /// </summary>
        public static bool GreaterThan(CultureInfo instance, string search)
        {
            return ((instance != null) ? GreaterThan(instance.ToString(), search) : GreaterThan(string.Empty, search));
        }
        /// <summary>
        /// A null culture becomes an empty string, so it is less than any non-empty search.
        /// </summary>
        public static bool LessThan(CultureInfo instance, string search)
        {
            return ((instance != null) ? LessThan(instance.ToString(), search) : LessThan(string.Empty, search));
        }
        /// <summary>
        /// Convert.ToString turns a null culture into an empty string. The invariant culture also
        /// prints as empty, so both match only an empty search.
        /// </summary>
        public static bool Is(CultureInfo instance, string search)
        {
            return Is(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        public static bool IsNot(CultureInfo instance, string search)
        {
            return IsNot(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// An empty search is rejected here, even for a null culture.
        /// </summary>
        public static bool Contains(CultureInfo instance, string search)
        {
            return (!string.IsNullOrEmpty(search) && Contains(Convert.ToString(instance, CultureInfo.CurrentCulture), search));
        }
        /// <summary>
        /// An empty search is treated as excluding nothing and returns true.
        /// </summary>
        public static bool DoesNotContain(CultureInfo instance, string search)
        {
            return (string.IsNullOrEmpty(search) || DoesNotContain(Convert.ToString(instance, CultureInfo.CurrentCulture), search));
        }
        public static bool StartsWith(CultureInfo instance, string search)
        {
            return StartsWith(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        public static bool EndsWith(CultureInfo instance, string search)
        {
            return EndsWith(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// Cultures never satisfy this operator.
        /// </summary>
        public static bool WithinThePastDays(CultureInfo instance, string search)
        {
            return false;
        }
        #endregion

        #region Version Search Methods
        /// <summary>
        /// When the search parses as a version, components are compared as numbers, so "1.10" is
        /// greater than "1.9", although as text it sorts lower. A null value is then never greater.
        /// Search text that does not parse falls back to string ordering.
        /// </summary>
        public static bool GreaterThan(Version instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return false;
            Version versionToCompare;
            if (TryParseAndEat(search, out versionToCompare))
                return instance != null && instance > versionToCompare;
            return GreaterThan((instance != null) ? instance.ToString() : string.Empty, search);
        }
        /// <summary>
        /// With a parsed version search, a null value is less than any version. Otherwise the
        /// comparison falls back to string ordering.
        /// </summary>
        public static bool LessThan(Version instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return false;
            Version versionToCompare;
            if (TryParseAndEat(search, out versionToCompare))
                return instance == null || instance < versionToCompare;
            return LessThan((instance != null) ? instance.ToString() : string.Empty, search);
        }
        /// <summary>
        /// A parsed search uses Version equality, which also counts unset components, so "1.0" does
        /// not equal "1.0.0". A null value never equals a parsed version. Unparsable text is
        /// compared as a string, ignoring case.
        /// </summary>
        public static bool Is(Version instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return true;
            Version versionToCompare;
            if (TryParseAndEat(search, out versionToCompare))
                return instance == versionToCompare;
            return Is(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// Both missing is false. A parsed search gives Version inequality, so null differs from
        /// any version. Otherwise the string IsNot decides.
        /// </summary>
        public static bool IsNot(Version instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return false;
            Version versionToCompare;
            if (TryParseAndEat(search, out versionToCompare))
                return instance != versionToCompare;
            return IsNot(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// Both missing matches and one missing does not. Otherwise this is a substring test on the
        /// version text, e.g. "10.0.1" contains "0.1".
        /// </summary>
        public static bool Contains(Version instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return true;
            if (instance == null || string.IsNullOrEmpty(search))
                return false;
            return (!string.IsNullOrEmpty(search)
                    && Contains(Convert.ToString(instance, CultureInfo.CurrentCulture), search));
        }
        /// <summary>
        /// Both missing is false and an empty search alone is true. A null value with a non-empty
        /// search becomes an empty string, which the string overload treats as not containing it.
        /// </summary>
        public static bool DoesNotContain(Version instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return false;
            return (string.IsNullOrEmpty(search) || DoesNotContain(Convert.ToString(instance, CultureInfo.CurrentCulture), search));
        }
        /// <summary>
        /// A null version becomes an empty string, so it matches only an empty search.
        /// </summary>
        public static bool StartsWith(Version instance, string search)
        {
            return StartsWith(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        public static bool EndsWith(Version instance, string search)
        {
            return EndsWith(Convert.ToString(instance, CultureInfo.CurrentCulture), search);
        }
        /// <summary>
        /// Versions never satisfy this operator.
        /// </summary>
        public static bool WithinThePastDays(Version instance, string search)
        {
            return false;
        }

        #endregion

        #region BytesToUnitSymbol Search Methods
        /// <summary>
        /// An unparsable search becomes 0. The comparison uses the type's own less-than operator
        /// against a long.
        /// </summary>
        public static bool LessThan(BytesToUnitSymbol instance, string search)
        {
            long size;
            if (!Int64.TryParse(search, out size))
                size = 0;
            return instance < size;
        }
        
        /// <summary>
        /// An unparsable search becomes 0 before the type's greater-than operator is applied.
        /// </summary>
        public static bool GreaterThan(BytesToUnitSymbol instance, string search)
        {
            long size;
            if (!Int64.TryParse(search, out size))
                size = 0;
            return instance > size;
        }

        /// <summary>
        /// Both missing matches and one missing does not. Otherwise the Size member is compared
        /// through the matching Is overload above.
        /// </summary>
        public static bool Is(BytesToUnitSymbol instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return true;
            if (instance == null || string.IsNullOrEmpty(search))
                return false;
            return Is(instance.Size, search);
        }

        /// <summary>
        /// Both missing is false and one missing is true. Otherwise IsNot is applied to the Size
        /// member.
        /// </summary>
        public static bool IsNot(BytesToUnitSymbol instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return false;
            return (instance == null || string.IsNullOrEmpty(search) || IsNot(instance.Size, search));
        }

        /// <summary>
        /// Both missing matches and one missing does not. Otherwise the Size member is checked with
        /// Contains.
        /// </summary>
        public static bool Contains(BytesToUnitSymbol instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return true;
            if (instance == null || string.IsNullOrEmpty(search))
                return false;
            return Contains(instance.Size, search);
        }

        /// <summary>
        /// Both missing is false and one missing is true. Otherwise DoesNotContain is applied to
        /// the Size member.
        /// </summary>
        public static bool DoesNotContain(BytesToUnitSymbol instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return false;
            return (instance == null || string.IsNullOrEmpty(search) || DoesNotContain(instance.Size, search));
        }

        /// <summary>
        /// A null instance never matches, even with an empty search.
        /// </summary>
        public static bool StartsWith(BytesToUnitSymbol instance, string search)
        {
            return (instance != null && StartsWith(instance.Size, search));
        }

        /// <summary>
        /// Both missing matches. Otherwise both must be present and the Size text must end with the
        /// search.
        /// </summary>
        public static bool EndsWith(BytesToUnitSymbol instance, string search)
        {
            if (instance == null && string.IsNullOrEmpty(search))
                return true;
            return (instance != null && !string.IsNullOrEmpty(search) && EndsWith(instance.Size, search));
        }

        /// <summary>
        /// Sizes never satisfy this operator.
        /// </summary>
        public static bool WithinThePastDays(BytesToUnitSymbol instance, string search)
        {
            return false;
        }

        #endregion
    }
}
