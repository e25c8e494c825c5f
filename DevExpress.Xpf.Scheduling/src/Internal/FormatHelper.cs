/*
 * Builds .NET composite format strings such as "{0:...} - {1:...}" for the scheduler's appointment
 * intervals, date navigation panel, day and month view headers and timeline scales, all from the
 * current culture's date and time patterns. The static constructor reads the culture patterns once
 * and wraps them with WrapFormat and CreateRangeFormat. The date navigation formats come from
 * splitting the long date or year-month pattern into day, month and year tokens and dropping, in a
 * range, the parts both ends share. Timeline and header pattern lists are built lazily in a
 * per-thread, per-culture cache by removing year, month, day or seconds specifiers with StripCore.
 * The Coerce and Validate pairs turn bare patterns into placeholders and test them by formatting
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class FormatHelper {
		/// <summary>
		/// Reasons a pattern cannot be split into the variable date parts a grammar needs; None
		/// means the compact navigation formats can be built.
		/// </summary>
		public enum DateNavigationPanelFormatParseErrorType {
			None,
			EmptyPattern,
			EmptySimplePatterns,
			HasDualSeparators,
			HasPrefix,
			HasPostfix,
			IsNotVariable
		}
		/// <summary>
		/// An ordered set of partial grammars that a parsed pattern must match part by part; the
		/// constructor is private, so only the DayMonthYear and MonthYear instances exist.
		/// </summary>
		public class DatePatternGrammar {
			static readonly DatePatternGrammar dayMonthYear = new DatePatternGrammar { Grammars = new PartialDatePatternGrammar[] { PartialDatePatternGrammar.Day, PartialDatePatternGrammar.Month, PartialDatePatternGrammar.Year } };
			static readonly DatePatternGrammar monthYear = new DatePatternGrammar { Grammars = new PartialDatePatternGrammar[] { PartialDatePatternGrammar.Month, PartialDatePatternGrammar.Year } };
			IEnumerable<PartialDatePatternGrammar> grammars;
			/// <summary>
			/// Token separators for PopulateDatePatternTokens; ParseDateNavigationPanelFormats uses
			/// its own list, which also includes the space.
			/// </summary>
			readonly char[] ordinarySeparators = new char[] { ',', '.', '-', '/' };
			/// <summary>
			/// A quote or parenthesis anywhere in a pattern makes both parsers return
			/// HasDualSeparators instead of trying to split it.
			/// </summary>
			readonly char[] dualSeparators = new char[] { '\'', '(', ')' };
			DatePatternGrammar() {
			}
			public static DatePatternGrammar DayMonthYear { get { return dayMonthYear; } }
			public static DatePatternGrammar MonthYear { get { return monthYear; } }
			public IEnumerable<PartialDatePatternGrammar> Grammars {
				get { return grammars; }
				private set { grammars = value; }
			}
			public char[] OrdinarySeparators {
				get { return ordinarySeparators; }
			}
			public char[] DualSeparators {
				get { return dualSeparators; }
			}
			/// <summary>
			/// True when any part accepts the token exactly, so "MMM" matches Month while "ddd"
			/// matches nothing.
			/// </summary>
			public bool Contains(string token) {
				foreach(var grammar in grammars) {
					if(grammar.Contains(token))
						return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Exact-match list of the tokens that count as one date part; Day takes only "d" and "dd",
		/// so weekday names ("ddd", "dddd") are never taken as the day, and Year takes only "yyyy",
		/// so a "yy" pattern fails to parse.
		/// </summary>
		public class PartialDatePatternGrammar {
			static PartialDatePatternGrammar day = new PartialDatePatternGrammar { items = new string[] { "d", "dd" } };
			static PartialDatePatternGrammar month = new PartialDatePatternGrammar { items = new string[] { "MMMM", "MMM", "MM", "M" } };
			static PartialDatePatternGrammar year = new PartialDatePatternGrammar { items = new string[] { "yyyy" } };
			IEnumerable<string> items;
			PartialDatePatternGrammar() {
			}
			public static PartialDatePatternGrammar Day { get { return day; } }
			public static PartialDatePatternGrammar Month { get { return month; } }
			public static PartialDatePatternGrammar Year { get { return year; } }
			public IEnumerable<string> Items {
				get { return items; }
			}
			public bool Contains(string token) {
				foreach(var item in items) {
					if(item == token)
						return true;
				}
				return false;
			}
		}
		/// <summary>
		/// One date part found in a pattern; PatternPosition is its character offset, AllText* are
		/// set by CreateDatePatternTokenInfo and Text* by UpdateParsedDatePatternInfos.
		/// </summary>
		public class ParsedDatePatternInfo {
			public ParsedDatePatternInfo(int position, string pattern) {
				PatternPosition = position;
				Pattern = pattern;
			}
			public int PatternPosition { get; }
			public string Pattern { get; }
			public string AllTextBefore { get; set; }
			public string AllTextAfter { get; set; }
			public string TextBefore { get; set; }
			public string TextAfter { get; set; }
		}
		/// <summary>
		/// Result of CreateParsedDatePatternInfos; Infos stays null whenever Error is not None.
		/// </summary>
		public class ParsedDatePatternInfos {
			public static ParsedDatePatternInfos CreateError(DateNavigationPanelFormatParseErrorType error) {
				return new ParsedDatePatternInfos() { Error = error };
			}
			public static ParsedDatePatternInfos Create(IEnumerable<ParsedDatePatternInfo> infos) {
				return new ParsedDatePatternInfos() { Error = FormatHelper.DateNavigationPanelFormatParseErrorType.None, Infos = infos };
			}
			public IEnumerable<ParsedDatePatternInfo> Infos { get; private set; }
			public DateNavigationPanelFormatParseErrorType Error { get; private set; }
		}
		/// <summary>
		/// Per-culture holder for pattern lists; each list is null until its getter first computes
		/// it.
		/// </summary>
		class DisplayFormatInfo {
			public DisplayFormatInfo(CultureInfo culture) {
				Culture = culture;
			}
			public CultureInfo Culture { get; private set; }
			public List<string> FormatsWithoutYear { get; set; }
			public List<string> TimelineHours { get; set; }
			public List<string> TimelineMinutes { get; set; }
			public List<string> TimelineDayFormats { get; set; }
			public List<string> TimelineWeekFormats { get; set; }
			public List<string> TimelineMonthFormats { get; set; }
			public List<string> TimelineQuarterFormats { get; set; }
		}
		/// <summary>
		/// The only timeline scale that does not come from the culture.
		/// </summary>
		public static string[] TimelineYear = { "{0:yyyy}" };
		/// <summary>
		/// The pattern properties below are read from CultureInfo.CurrentCulture once, in the
		/// static constructor, so later culture changes do not update them, unlike the cached
		/// lists, which are keyed by culture.
		/// </summary>
		static string ShortTimePattern { get; set; }
		static string MonthDayPattern { get; set; }
		static string ShortMonthDayPattern { get; set; }
		static string ShortMonthDayTimePattern { get; set; }
		static string LongDatePattern { get; set; }
		static string YearMonthPattern { get; set; }
		public static string AppointmentIntervalStringFormat { get; private set; }
		public static string AppointmentIntervalStringFormat2 { get; private set; }
		public static string AppointmentIntervalStringFormat3 { get; private set; }
		public static string AppointmentFullIntervalStringFormat { get; private set; }
		public static string AppointmentLeftArrowTextStringFormat { get; private set; }
		public static string AppointmentRightArrowTextStringFormat { get; private set; }
		/// <summary>
		/// Set by the Init methods: true only when the culture pattern could be parsed into compact
		/// formats.
		/// </summary>
		public static bool ShouldUseDateNavigationPanelCompactDayModeFormat { get; set; }
		public static bool ShouldUseDateNavigationPanelCompactMonthModeFormat { get; set; }
		public static string DateNavigationPanelDayModeSameDayFormat { get; private set; }
		public static string DateNavigationPanelDayModeSameMonthFormat { get; private set; }
		public static string DateNavigationPanelDayModeSameYearFormat { get; private set; }
		public static string DateNavigationPanelDayModeFullFormat { get; private set; }
		public static string DateNavigationPanelMonthModeSameMonthFormat { get; private set; }
		public static string DateNavigationPanelMonthModeSameYearFormat { get; private set; }
		public static string DateNavigationPanelMonthModeFullFormat { get; private set; }
		public static IEnumerable<string> DayViewDateHeaderStringFormats { get; private set; }
		public static IEnumerable<string> MonthViewDateHeaderStringFormats { get; private set; }
		public static IEnumerable<string> DayViewDateHeaderStringFormats_Classic { get; private set; }
		public static IEnumerable<string> MonthViewDateHeaderStringFormats_Classic { get; private set; }
		/// <summary>
		/// Bare patterns are repeated for two dates joined by "-", so "HH:mm" becomes
		/// "{0:HH:mm}-{1:HH:mm}".
		/// </summary>
		public static string CoerceAppointmentIntervalStringFormat(string v) {
			return CoerceFormat(v, 2, "-");
		}
		/// <summary>
		/// Throws FormatException when v is malformed or refers to an index beyond {1}; the
		/// formatted text is discarded.
		/// </summary>
		public static void ValidateAppointmentIntervalStringFormat(string v) {
			ValidateFormat(v, 2);
		}
		public static string CoerceAppointmentIntervalStringFormat2(string v) {
			return CoerceFormat(v, 2, " to ");
		}
		public static void ValidateAppointmentIntervalStringFormat2(string v) {
			ValidateFormat(v, 2);
		}
		/// <summary>
		/// With a count of one the delimiter is never used, so null is passed.
		/// </summary>
		public static string CoerceAppointmentIntervalStringFormat3(string v) {
			return CoerceFormat(v, 1, null);
		}
		public static void ValidateAppointmentIntervalStringFormat3(string v) {
			ValidateFormat(v, 1);
		}
		public static string CoerceAppointmentFullIntervalStringFormat(string v) {
			return CoerceFormat(v, 2, "-");
		}
		public static void ValidateAppointmentFullIntervalStringFormat(string v) {
			ValidateFormat(v, 2);
		}
		public static string CoerceAppointmentLeftArrowTextStringFormat(string v) {
			return CoerceFormat(v, 1, null);
		}
		public static void ValidateAppointmentLeftArrowTextStringFormat(string v) {
			ValidateFormat(v, 1);
		}
		public static string CoerceAppointmentRightArrowTextStringFormat(string v) {
			return CoerceFormat(v, 1, null);
		}
		public static void ValidateAppointmentRightArrowTextStringFormat(string v) {
			ValidateFormat(v, 1);
		}
		public static string CoerceDateNavigationPanelDayModeSameDayFormat(string v) {
			return CoerceFormat(v, 1, null);
		}
		public static void ValidateDateNavigationPanelDayModeSameDayFormat(string v) {
			ValidateFormat(v, 1);
		}
		public static string CoerceDateNavigationPanelDayModeSameMonthFormat(string v) {
			return CoerceFormat(v, 2, " - ");
		}
		public static void ValidateDateNavigationPanelDayModeSameMonthFormat(string v) {
			ValidateFormat(v, 2);
		}
		public static string CoerceDateNavigationPanelDayModeSameYearFormat(string v) {
			return CoerceFormat(v, 2, " - ");
		}
		public static void ValidateDateNavigationPanelDayModeSameYearFormat(string v) {
			ValidateFormat(v, 2);
		}
		public static string CoerceDateNavigationPanelDayModeFullFormat(string v) {
			return CoerceFormat(v, 2, " - ");
		}
		public static void ValidateDateNavigationPanelDayModeFullFormat(string v) {
			ValidateFormat(v, 2);
		}
		public static string CoerceDateNavigationPanelMonthModeSameMonthFormat(string v) {
			return CoerceFormat(v, 1, null);
		}
		public static void ValidateDateNavigationPanelMonthModeSameMonthFormat(string v) {
			ValidateFormat(v, 1);
		}
		public static string CoerceDateNavigationPanelMonthModeSameYearFormat(string v) {
			return CoerceFormat(v, 2, " - ");
		}
		public static void ValidateDateNavigationPanelMonthModeSameYearFormat(string v) {
			ValidateFormat(v, 2);
		}
		public static string CoerceDateNavigationPanelMonthModeFullFormat(string v) {
			return CoerceFormat(v, 2, " - ");
		}
		public static void ValidateDateNavigationPanelMonthModeFullFormat(string v) {
			ValidateFormat(v, 2);
		}
		/// <summary>
		/// Returns null for a null or empty sequence; otherwise a materialized list in which each
		/// format that fails becomes null instead of throwing.
		/// </summary>
		public static IEnumerable<string> SafeStringFormat(this IEnumerable<string> formats, params object[] args) {
			if(formats == null || !formats.Any()) {
				return null;
			}
			return formats.Select(x => SafeStringFormat(x, args)).ToList();
		}
		/// <summary>
		/// Null for a null or empty format, and null for any exception from string.Format, such as
		/// a bad brace or an argument index beyond args.
		/// </summary>
		public static string SafeStringFormat(string format, params object[] args) {
			if(string.IsNullOrEmpty(format)) {
				return null;
			}
			try {
				return string.Format(format, args);
			} catch {
				return null;
			}
		}
		/// <summary>
		/// Runs once, at first use of the class. The pattern properties must be set before the two
		/// Init calls, because those parse LongDatePattern and YearMonthPattern rather than their
		/// culture argument.
		/// </summary>
		static FormatHelper() {
			string atLocalized = SchedulerLocalizer.GetString(SchedulerStringId.Interval_From);
			string toLocalized = SchedulerLocalizer.GetString(SchedulerStringId.Interval_To);
			// The lower-cased word goes between the two times, while the left and right arrow
			// texts use it as it is.
			string toLocalized_Lower = toLocalized.ToLower(CultureInfo.CurrentCulture);
			ShortTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			MonthDayPattern = CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
			// For example, a month-day pattern of "MMMM d" gives "MMM d", and with a short time of
			// "h:mm tt" the combined pattern is "MMM d h:mm tt".
			ShortMonthDayPattern = MonthDayPattern.Replace("MMMM", "MMM");
			ShortMonthDayTimePattern = ShortMonthDayPattern + " " + ShortTimePattern;
			LongDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
			YearMonthPattern = CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern;
			// With "h:mm tt" this is "{0:h:mm tt}-{1:h:mm tt}".
			AppointmentIntervalStringFormat = WrapFormat(0, ShortTimePattern) + "-" + WrapFormat(1, ShortTimePattern);
			AppointmentIntervalStringFormat2 = WrapFormat(0, ShortTimePattern) + " " + toLocalized_Lower + " " + WrapFormat(1, ShortTimePattern);
			AppointmentIntervalStringFormat3 = WrapFormat(0, ShortTimePattern);
			AppointmentFullIntervalStringFormat = WrapFormat(0, ShortMonthDayTimePattern) + "-" + WrapFormat(1, ShortMonthDayTimePattern);
			AppointmentLeftArrowTextStringFormat = atLocalized + " " + WrapFormat(0, ShortMonthDayPattern);
			AppointmentRightArrowTextStringFormat = toLocalized + " " + WrapFormat(0, ShortMonthDayPattern);
			InitDateNavigationPanelDayFormats(CultureInfo.CurrentCulture);
			InitDateNavigationPanelMonthFormats(CultureInfo.CurrentCulture);
			// "%d" keeps a lone d as the day-of-month custom specifier instead of the standard
			// short-date format.
			DayViewDateHeaderStringFormats = new string[] { "dddd, d", "ddd d", "%d" }.Select(x => WrapFormat(0, x));
			MonthViewDateHeaderStringFormats = new string[] { "dddd", "ddd" }.Select(x => WrapFormat(0, x));
			// Select is deferred, so these sequences rerun WrapFormat on each enumeration;
			// GetDayViewHeaderFormats itself runs now and fills the cache for this thread and
			// culture.
			DayViewDateHeaderStringFormats_Classic = GetDayViewHeaderFormats().Select(x => WrapFormat(0, x));
			MonthViewDateHeaderStringFormats_Classic = new string[] { "dddd", "ddd" }.Select(x => WrapFormat(0, x));
		}
		/// <summary>
		/// No escaping is done: WrapFormat(1, "d MMM") gives "{1:d MMM}".
		/// </summary>
		static string WrapFormat(int index, string format) {
			return "{" + index.ToString() + ":" + format + "}";
		}
		/// <summary>
		/// Any "{" marks the format as already composite, and it is returned unchanged whatever its
		/// indexes. Otherwise the bare pattern is wrapped once per parameter and joined by
		/// delimeter, so ("dd MMM", 2, " - ") gives "{0:dd MMM} - {1:dd MMM}". A null format throws
		/// on Contains.
		/// </summary>
		static string CoerceFormat(string format, int parametersCount, string delimeter) {
			if(format.Contains("{"))
				return format;
			string result = WrapFormat(0, format);
			for(var i = 1; i < parametersCount; i++) {
				result += delimeter + WrapFormat(i, format);
			}
			return result;
		}
		/// <summary>
		/// Boxes parametersCount copies of DateTime.MinValue and formats them. Only the exception
		/// matters, so a format using fewer placeholders passes, while "{2}" with a count of two
		/// throws.
		/// </summary>
		static void ValidateFormat(string format, int parametersCount) {
			object[] args = Enumerable.Repeat(DateTime.MinValue, parametersCount).OfType<object>().ToArray();
			string.Format(format, args);
		}
		#region timeline
		/// <summary>
		/// Wraps the given localized text in a new list on every call; nothing is cached.
		/// </summary>
		public static List<string> GetTimelineQuarterFormats(string localized_DisplayFormat_TimeScaleQuarter) {
			List<string> ret = new List<string>();
			ret.Add(localized_DisplayFormat_TimeScaleQuarter);
			return ret;
		}
		/// <summary>
		/// Removes the weekday and then the day number from the long date pattern, then the year,
		/// then shortens the month name; duplicates are skipped. For "dddd, MMMM d, yyyy" the steps
		/// give "MMMM, yyyy", "MMMM" and "MMM", wrapped as "{0:...}".
		/// </summary>
		public static List<string> GetTimelineMonthFormats() {
			DisplayFormatInfo displayFormatInfo = GetDisplayFormatInfo();
			if(displayFormatInfo.TimelineMonthFormats == null) {
				List<string> patterns = new List<string>();
				string pattern = displayFormatInfo.Culture.DateTimeFormat.LongDatePattern;
				pattern = StripDayOfWeek(pattern);
				pattern = StripDate(pattern);
				AddFormatPattern(patterns, pattern);
				pattern = StripYear(pattern);
				AddFormatPattern(patterns, pattern);
				pattern = pattern.Replace("MMMM", "MMM");
				AddFormatPattern(patterns, pattern);
				displayFormatInfo.TimelineMonthFormats = patterns.Select(x => string.Format("{{0:{0}}}", x)).ToList();
			}
			return displayFormatInfo.TimelineMonthFormats;
		}
		/// <summary>
		/// The full long date pattern comes first, followed by the day formats, each as a range
		/// "{0:p} - {1:p}".
		/// </summary>
		public static List<string> GetTimelineWeekFormats() {
			DisplayFormatInfo displayFormatInfo = GetDisplayFormatInfo();
			if(displayFormatInfo.TimelineWeekFormats == null) {
				List<string> formats = GetDayFormatsBase(displayFormatInfo);
				formats.Insert(0, displayFormatInfo.Culture.DateTimeFormat.LongDatePattern);
				displayFormatInfo.TimelineWeekFormats = formats.Select(x => string.Format("{{0:{0}}} - {{1:{0}}}", x)).ToList();
			}
			return displayFormatInfo.TimelineWeekFormats;
		}
		public static List<string> GetTimelineDayFormats() {
			DisplayFormatInfo displayFormatInfo = GetDisplayFormatInfo();
			if(displayFormatInfo.TimelineDayFormats == null) {
				displayFormatInfo.TimelineDayFormats = GetDayFormatsBase(displayFormatInfo).Select(x => string.Format("{{0:{0}}}", x)).ToList();
			}
			return displayFormatInfo.TimelineDayFormats;
		}
		/// <summary>
		/// Both the minute and hour scales use LongTimePattern without seconds. "h:mm:ss tt"
		/// becomes "h:mm tt", because StripCore puts a space between the letters the removal would
		/// join.
		/// </summary>
		public static List<string> GetTimelineMinuteFormats() {
			DisplayFormatInfo displayFormatInfo = GetDisplayFormatInfo();
			if(displayFormatInfo.TimelineMinutes == null) {
				string pattern = displayFormatInfo.Culture.DateTimeFormat.LongTimePattern;
				pattern = StripSeconds(pattern);
				List<string> patterns = new List<string>();
				AddFormatPattern(patterns, pattern);
				displayFormatInfo.TimelineMinutes = patterns.Select(x => string.Format("{{0:{0}}}", x)).ToList();
			}
			return displayFormatInfo.TimelineMinutes;
		}
		public static List<string> GetTimelineHourFormats() {
			DisplayFormatInfo displayFormatInfo = GetDisplayFormatInfo();
			if(displayFormatInfo.TimelineHours == null) {
				List<string> patterns = new List<string>();
				string pattern = displayFormatInfo.Culture.DateTimeFormat.LongTimePattern;
				pattern = StripSeconds(pattern);
				AddFormatPattern(patterns, pattern);
				displayFormatInfo.TimelineHours = patterns.Select(x => string.Format("{{0:{0}}}", x)).ToList();
			}
			return displayFormatInfo.TimelineHours;
		}
		/// <summary>
		/// Returns the day names themselves, full and abbreviated, not format strings.
		/// </summary>
		public static IEnumerable<string> GetMonthViewHeaders(DayOfWeek startDayOfWeek) {
			return new string[] { CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(startDayOfWeek), CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(startDayOfWeek) };
		}
		/// <summary>
		/// Deferred: the cached patterns are applied to start each time the result is enumerated.
		/// </summary>
		public static IEnumerable<string> GetDayViewHeaders(DateTime start) {
			return GetDayViewHeaderFormats().Select(x => start.ToString(x, CultureInfo.CurrentCulture));
		}
		public static IEnumerable<string> GetDayViewHeaderFormats() {
			DisplayFormatInfo displayFormatInfo = GetDisplayFormatInfo();
			if(displayFormatInfo.FormatsWithoutYear == null) {
				displayFormatInfo.FormatsWithoutYear = GenerateFormatsWithoutYear(displayFormatInfo.Culture.DateTimeFormat);
			}
			return displayFormatInfo.FormatsWithoutYear;
		}
		#endregion
		/// <summary>
		/// The first unquoted run of 'm', such as "mm" from "h:mm tt"; a single "m" becomes "%m",
		/// and "mm" is the fallback when there is none.
		/// </summary>
		internal static string GetMinutesString(string where) {
			string result = FixSimpleDaysPattern(GetContinuousString(where, 'm'));
			if(result.Length != 0)
				return result;
			return "mm";
		}
		/// <summary>
		/// Variants run from longest to shortest: the long date without year, with a weekday added
		/// if it had none, then abbreviated weekday, abbreviated month, no month, and finally the
		/// short date without year and month. For an en-US culture: "dddd, MMMM d", "ddd, MMMM d",
		/// "ddd, MMM d", "ddd d", "%d".
		/// </summary>
		private static List<string> GetDayFormatsBase(DisplayFormatInfo formatInfo) {
			List<string> formats = new List<string>();
			string pattern = StripYear(formatInfo.Culture.DateTimeFormat.LongDatePattern);
			if(!pattern.Contains("ddd"))
				pattern = string.Format("dddd, {0}", pattern);
			AddFormatPattern(formats, pattern);
			string alternatePattern = pattern.Replace("dddd", "ddd");
			AddFormatPattern(formats, alternatePattern);
			alternatePattern = alternatePattern.Replace("MMMM", "MMM");
			AddFormatPattern(formats, alternatePattern);
			alternatePattern = StripMonth(alternatePattern);
			AddFormatPattern(formats, alternatePattern);
			alternatePattern = StripYear(formatInfo.Culture.DateTimeFormat.ShortDatePattern);
			alternatePattern = StripMonth(alternatePattern);
			AddFormatPattern(formats, alternatePattern);
			return formats;
		}
		/// <summary>
		/// Finds the first run of ch outside quotes, using the same quote handling as StripCore;
		/// empty when there is none.
		/// </summary>
		static string GetContinuousString(string where, char ch) {
			int beginIndex = FindBeginOfSequence(where, 0, new string(ch, 1), true);
			if(beginIndex < 0)
				return String.Empty;
			int endIndex = FindEndOfSequence(where, beginIndex, ch);
			if(endIndex >= where.Length)
				return where.Substring(beginIndex);
			return where.Substring(beginIndex, endIndex - beginIndex);
		}
		/// <summary>
		/// The initializer runs only on the thread that runs the static constructor, and other
		/// threads start with null, which is why GetDisplayFormatInfo creates the dictionary on
		/// demand.
		/// </summary>
		[ThreadStatic]
		static Dictionary<CultureInfo, DisplayFormatInfo> formatCache = new Dictionary<CultureInfo, DisplayFormatInfo>();
		private static DisplayFormatInfo GetDisplayFormatInfo() {
			if(formatCache == null)
				formatCache = new Dictionary<CultureInfo, DisplayFormatInfo>();
			// Keyed by the current culture, so each culture on each thread gets its own lazily
			// filled lists.
			return formatCache.GetOrAdd(CultureInfo.CurrentCulture, () => new DisplayFormatInfo(CultureInfo.CurrentCulture));
		}
		/// <summary>
		/// Like GetDayFormatsBase but in a different order, and it keeps the short date with month.
		/// For en-US: "dddd, MMMM d", "dddd, MMM d", "ddd, MMMM d", "ddd, MMM d", "M/d", "%d".
		/// </summary>
		static List<string> GenerateFormatsWithoutYear(DateTimeFormatInfo dtfi) {
			List<string> formats = new List<string>();
			string pattern = StripYear(dtfi.LongDatePattern);
			if(!pattern.Contains("ddd"))
				pattern = string.Format("dddd, {0}", pattern);
			AddFormatPattern(formats, pattern);
			string alternatePattern = pattern.Replace("MMMM", "MMM");
			AddFormatPattern(formats, alternatePattern);
			alternatePattern = pattern.Replace("dddd", "ddd");
			AddFormatPattern(formats, alternatePattern);
			alternatePattern = alternatePattern.Replace("MMMM", "MMM");
			AddFormatPattern(formats, alternatePattern);
			alternatePattern = StripYear(dtfi.ShortDatePattern);
			AddFormatPattern(formats, alternatePattern);
			alternatePattern = StripMonth(alternatePattern);
			AddFormatPattern(formats, alternatePattern);
			return formats;
		}
		/// <summary>
		/// The strip helpers swallow any exception and return the input unchanged.
		/// </summary>
		static string StripYear(string pattern) {
			try {
				return Strip(pattern, 'y');
			} catch {
				return pattern;
			}
		}
		static string StripMonth(string pattern) {
			try {
				return Strip(pattern, 'M');
			} catch {
				return pattern;
			}
		}
		/// <summary>
		/// Removes a one-letter and then a two-letter day run, leaving "ddd" and "dddd" in place; a
		/// pattern that is only "d" is kept.
		/// </summary>
		static string StripDate(string pattern) {
			try {
				if(pattern == "d") {
					return pattern;
				}
				pattern = StripCore(pattern, 'd', 1);
				return StripCore(pattern, 'd', 2);
			} catch {
				return pattern;
			}
		}
		/// <summary>
		/// Removes a four-letter and then a three-letter weekday run; the catch still applies the
		/// "%" fix.
		/// </summary>
		static string StripDayOfWeek(string pattern) {
			try {
				pattern = StripCore(pattern, 'd', 4);
				pattern = StripCore(pattern, 'd', 3);
				return FixSimpleDaysPattern(pattern);
			} catch {
				return FixSimpleDaysPattern(pattern);
			}
		}
		static string StripMinutes(string pattern) {
			try {
				return Strip(pattern, 'm');
			} catch {
				return pattern;
			}
		}
		static string StripSeconds(string pattern) {
			try {
				return Strip(pattern, 's');
			} catch {
				return pattern;
			}
		}
		/// <summary>
		/// FormatTerminators holds the letters that begin a custom date or time specifier, and
		/// Separators the punctuation; StripCore uses them to decide how much text around a removed
		/// run goes with it.
		/// </summary>
		static string FormatTerminators = "ydfghHmMstz";
		static string Separators = ".,:/-";
		/// <summary>
		/// A length of -1 removes the first run of formatChar, whatever its length.
		/// </summary>
		static string Strip(string pattern, char formatChar) {
			return FixSimpleDaysPattern(StripCore(pattern, formatChar, -1));
		}
		/// <summary>
		/// A one-letter format is read by .NET as a standard format specifier, so "%" is added to
		/// force the custom meaning, for example "d" as the day number.
		/// </summary>
		static string FixSimpleDaysPattern(string pattern) {
			if(pattern == "h")
				pattern = "%h";
			if(pattern == "H")
				pattern = "%H";
			if(pattern == "t")
				pattern = "%t";
			if(pattern == "m")
				pattern = "%m";
			if(pattern == "M")
				pattern = "%M";
			if(pattern == "d")
				pattern = "%d";
			if(pattern == "y")
				pattern = "%y";
			if(pattern == "s")
				pattern = "%s";
			return pattern;
		}
		/// <summary>
		/// Removes the first run of formatChar outside quotes that is exactly length long (any
		/// length for -1), together with the text that joins it to its neighbours. Null or empty
		/// input is returned as it is, and otherwise the pattern is trimmed.
		/// </summary>
		static string StripCore(string pattern, char formatChar, int length) {
			if(pattern == null || pattern.Length == 0)
				return pattern;
			string fitstSeparators = FormatTerminators + Separators;
			pattern = pattern.Trim();
			int from = -1;
			int beginIndex;
			int endIndex;
			// Each pass moves from past the previous run; when no run of the wanted length exists,
			// the trimmed pattern is returned unchanged.
			do {
				beginIndex = FindBeginOfSequence(pattern, from + 1, new String(formatChar, 1), true);
				if(beginIndex < 0)
					return pattern;
				endIndex = FindEndOfSequence(pattern, beginIndex, formatChar);
				from = endIndex;
			} while(length != -1 && length != endIndex - beginIndex);
			// A run at the start is dropped along with everything up to the next format letter, so
			// removing the month from "M/d" leaves "d".
			if(beginIndex == 0) {
				int nextCharIndex = FindBeginOfSequence(pattern, endIndex, FormatTerminators, true);
				if(nextCharIndex < 0)
					pattern = pattern.Substring(0, beginIndex);
				else
					pattern = pattern.Substring(0, beginIndex) + pattern.Substring(nextCharIndex);
			} else {
				// A run at the end is cut back to the last format letter before it, so removing
				// the year from "dddd, MMMM d, yyyy" gives "dddd, MMMM d".
				if(endIndex >= pattern.Length) {
					int prevCharIndex = FindBeginOfSequence(pattern, beginIndex - 1, FormatTerminators, false);
					if(prevCharIndex < 0)
						pattern = pattern.Substring(beginIndex);
					else
						pattern = pattern.Substring(0, prevCharIndex + 1) + pattern.Substring(endIndex);
				} else {
					// For a run in the middle, the run and the text up to the next separator or
					// format letter are cut first. Then the text back to the previous format
					// letter is cut. A space goes in where two format letters would otherwise
					// touch.
					int nextCharIndex = FindBeginOfSequence(pattern, endIndex, fitstSeparators, true);
					int prevCharIndex = FindBeginOfSequence(pattern, beginIndex - 1, FormatTerminators, false);
					string additionSeparator = string.Empty;
					if(prevCharIndex >= 0 && nextCharIndex >= 0) {
						char prevChar = prevCharIndex > 0 ? pattern[prevCharIndex - 1] : FormatTerminators[0];
						char nextChar = pattern[nextCharIndex];
						if(FormatTerminators.IndexOf(prevChar) >= 0 && FormatTerminators.IndexOf(nextChar) >= 0) {
							additionSeparator = " ";
						}
					}
					if(nextCharIndex < 0)
						pattern = pattern.Substring(0, beginIndex);
					else
						pattern = pattern.Substring(0, beginIndex) + pattern.Substring(nextCharIndex);
					// Tracing "h:mm:ss tt" for 's': the first cut gives "h:mm:tt", beginIndex now
					// points at 't', and 'm' and 't' are both letters, so the second cut gives
					// "h:mm tt".
					if(prevCharIndex < 0)
						pattern = pattern.Substring(beginIndex);
					else {
						int count = pattern.Length;
						if(prevCharIndex < count && beginIndex < count) {
							char prevChar = pattern[prevCharIndex];
							char nextChar = pattern[beginIndex];
							if(FormatTerminators.IndexOf(prevChar) >= 0 && FormatTerminators.IndexOf(nextChar) >= 0) {
								additionSeparator = " ";
							}
						}
						pattern = pattern.Substring(0, prevCharIndex + 1) + additionSeparator + pattern.Substring(beginIndex);
					}
				}
			}
			return pattern.Trim();
		}
		/// <summary>
		/// Walks forward or backward from `from`, toggling an in-quote flag at each apostrophe. It
		/// returns the first index outside quotes whose character is in sequenceChars, or -1. A
		/// backward scan judges quoting relative to its own start point.
		/// </summary>
		static int FindBeginOfSequence(string str, int from, string sequenceChars, bool forward) {
			bool duplicated = false;
			int length = str.Length;
			int step = forward ? 1 : -1;
			int currIndex = from;
			while(currIndex >= 0 && currIndex < length) {
				char ch = str[currIndex];
				if(ch == '\'')
					duplicated = !duplicated;
				else if(!duplicated && sequenceChars.IndexOf(ch) >= 0)
					return currIndex;
				currIndex += step;
			}
			return -1;
		}
		/// <summary>
		/// Returns the index just past the run, which equals from when str[from] is not
		/// sequenceChar.
		/// </summary>
		static int FindEndOfSequence(string str, int from, char sequenceChar) {
			int end = str.Length;
			int index = from;
			while(index < end && str[index] == sequenceChar) {
				index++;
			}
			return index;
		}
		/// <summary>
		/// Keeps first-seen order and skips repeats, so a list shrinks when a strip step changes
		/// nothing.
		/// </summary>
		static void AddFormatPattern(List<string> formats, string pattern) {
			if(!formats.Contains(pattern))
				formats.Add(pattern);
		}
		/// <summary>
		/// When compact mode is off, the full range format gets both dates as they are. Otherwise
		/// days counts whole days from the start's midnight, plus one when the end falls mid-day or
		/// at the same moment. A range from 00:00 of day 3 to 00:00 of day 5 counts 2 days and
		/// shows days 3 to 4, while 09:00 to 17:00 of one day counts 1 and shows a single date.
		/// </summary>
		public static string CreateDateNavigationPanelDisplayDayText(DateTimeRange range, string fullFormat, string yearReducedFormat,
			string monthYearReducedFormat, string dateFormat) {
			if(!ShouldUseDateNavigationPanelCompactDayModeFormat)
				return string.Format(fullFormat, range.Start.Date, range.End.Date);

			DateTime startDate = range.Start.Date;
			DateTime endDate = range.End;
			TimeSpan ticksFromStartDate = endDate - startDate;
			int days = (endDate - startDate).Days;
			if(days == 0 || ticksFromStartDate.Ticks % TimeSpan.FromDays(1).Ticks != 0)
				days++;
			if(days == 1)
				return CreateDateFormat(dateFormat, startDate, endDate);
			// The end shown is the last whole day covered, so an end that falls exactly at
			// midnight is not shown as a day of its own.
			endDate = startDate + TimeSpan.FromDays(days - 1);

			// Years differ: full format. Only months differ: the year-reduced format. Same month:
			// the format without repeated month and year.
			if(HasYearDifferences(startDate, endDate))
				return string.Format(fullFormat, startDate, endDate);
			else if(HasMonthDifferences(startDate, endDate))
				return string.Format(yearReducedFormat, startDate, endDate);
			else
				return string.Format(monthYearReducedFormat, startDate, endDate);
		}

		/// <summary>
		/// weeks is the whole number of weeks in range.Duration. Ranges under a week or over five
		/// weeks, and ranges this method does not match below, are labelled by whether their ends
		/// differ in year or month. The other cases label the range by dates a week on from the
		/// start, where the first or last week crosses into another month.
		/// </summary>
		public static string CreateDateNavigationPanelDisplayMonthText(DateTimeRange range, string fullFormat, string yearReducedFormat, string dateFormat) {
			if (!ShouldUseDateNavigationPanelCompactMonthModeFormat)
				return string.Format(fullFormat, range.Start.Date, range.End.Date);
			DateTime start = range.Start.Date;
			DateTime end = range.End.Date;
			int weeks = range.Duration.Days / 7;
			TimeSpan delta = TimeSpan.FromDays(7);
			if(weeks == 0 || weeks > 5)
				return CreateDateNavigationPanelDisplayMonthTextCore(start, end, fullFormat, yearReducedFormat, dateFormat);

			// A one-week range whose end is the first day of a month (start and end in different
			// months) is shown with the single-date format.
			if(weeks == 1) {
				if(HasMonthRange(start, end) && IsLastDayOfMonth(end))
					return CreateDateFormat(dateFormat, start, end);
				return CreateDateNavigationPanelDisplayMonthTextCore(start, end, fullFormat, yearReducedFormat, dateFormat);
			}
			// IsLastDayOfMonth is true when the day before lies in another month or year. Here the
			// first week runs into another month and start+7 is not that month's first day, so the
			// label uses the dates shifted a week forward.
			if(HasMonthRange(start, start + delta) && !IsLastDayOfMonth(start + delta))
				return CreateDateFormat(dateFormat, start + delta, end + delta);
			// endDate is the first day of the last week, start plus 7 × (weeks − 1) days.
			DateTime endDate = start + TimeSpan.FromDays(delta.Days * (weeks - 1));
			if(HasMonthRange(endDate, endDate + delta))
				return CreateDateFormat(dateFormat, start + delta, end + delta);

			// For five weeks, a month boundary that falls exactly at the start of the last week
			// also selects the shifted dates.
			if(weeks == 5) {
				if(HasMonthRange(endDate - delta, endDate) && IsLastDayOfMonth(endDate))
					return CreateDateFormat(dateFormat, start + delta, end + delta);
			}
			return CreateDateNavigationPanelDisplayMonthTextCore(start, end, fullFormat, yearReducedFormat, dateFormat);
		}

		static bool IsLastDayOfMonth(DateTime date) {
			return HasMonthRange(date.AddDays(-1), date);
		}
		static bool HasMonthDifferences(DateTime start, DateTime end) {
			return start.Month != end.Month;
		}
		static bool HasYearDifferences(DateTime start, DateTime end) {
			return start.Year != end.Year;
		}
		static bool HasMonthRange(DateTime start, DateTime end) {
			return HasMonthDifferences(start, end) || HasYearDifferences(start, end);
		}
		/// <summary>
		/// Same year-then-month choice as the day text, with the single-date format when both ends
		/// fall in one month.
		/// </summary>
		static string CreateDateNavigationPanelDisplayMonthTextCore(DateTime start, DateTime end, string fullFormat, string yearReducedFormat,
			string dateFormat) {
			if(HasYearDifferences(start, end))
				return string.Format(fullFormat, start, end);
			else if(HasMonthDifferences(start, end))
				return string.Format(yearReducedFormat, start, end);
			return CreateDateFormat(dateFormat, start, end);
		}
		/// <summary>
		/// Both dates are passed only when dateFormat contains " - ", which CreateRangeFormat
		/// inserts. A format that uses {1} without that text gets one argument, and string.Format
		/// throws.
		/// </summary>
		static string CreateDateFormat(string dateFormat, DateTime start, DateTime end) {
			if(dateFormat.Contains(" - "))
				return string.Format(dateFormat, start, end);
			return string.Format(dateFormat, start);
		}
		/// <summary>
		/// On success, formats holds [0] the full range, [1] the range without the first date's
		/// year, [2] the range also without the second date's month, and [3] a single date. For
		/// "dddd, MMMM d, yyyy" the weekday is dropped, giving "{0:MMMM d} - {1:MMMM d, yyyy}",
		/// "{0:MMMM d} - {1:d, yyyy}" and "{0:MMMM d, yyyy}". If parsing fails, all four formats
		/// are the plain full range and compact mode is turned off.
		/// </summary>
		internal static DateNavigationPanelFormatParseErrorType InitDateNavigationPanelDayFormats(CultureInfo culture) {
			string[] simplePatterns, separators;
			var error = ParseDateNavigationPanelFormats(LongDatePattern, DatePatternGrammar.DayMonthYear, out simplePatterns, out separators);
			if(error == DateNavigationPanelFormatParseErrorType.None) {
				var formats = CreateDateNavigationPanelFormats(simplePatterns, separators, " - ", new string[] { "yyyy", "MMMM" });
				DateNavigationPanelDayModeSameDayFormat = formats[3];
				DateNavigationPanelDayModeSameMonthFormat = formats[2];
				DateNavigationPanelDayModeSameYearFormat = formats[1];
				DateNavigationPanelDayModeFullFormat = formats[0];
				ShouldUseDateNavigationPanelCompactDayModeFormat = true;
			} else {
				var commonFormat = CreateRangeFormat(LongDatePattern, LongDatePattern, " - ");
				DateNavigationPanelDayModeSameDayFormat = commonFormat;
				DateNavigationPanelDayModeSameMonthFormat = commonFormat;
				DateNavigationPanelDayModeSameYearFormat = commonFormat;
				DateNavigationPanelDayModeFullFormat = commonFormat;
				ShouldUseDateNavigationPanelCompactDayModeFormat = false;
			}
			return error;
		}
		/// <summary>
		/// For "MMMM yyyy", the formats are [0] "{0:MMMM yyyy} - {1:MMMM yyyy}", [1] "{0:MMMM} -
		/// {1:MMMM yyyy}" and [2] "{0:MMMM yyyy}".
		/// </summary>
		internal static DateNavigationPanelFormatParseErrorType InitDateNavigationPanelMonthFormats(CultureInfo culture) {
			string[] simplePatterns, separators;
			var error = ParseDateNavigationPanelFormats(YearMonthPattern, DatePatternGrammar.MonthYear, out simplePatterns, out separators);
			if(error == DateNavigationPanelFormatParseErrorType.None) {
				var formats = CreateDateNavigationPanelFormats(simplePatterns, separators, " - ", new string[] { "yyyy" });
				DateNavigationPanelMonthModeSameMonthFormat = formats[2];
				DateNavigationPanelMonthModeSameYearFormat = formats[1];
				DateNavigationPanelMonthModeFullFormat = formats[0];
				ShouldUseDateNavigationPanelCompactMonthModeFormat = true;
			} else {
				var commonFormat = CreateRangeFormat(YearMonthPattern, YearMonthPattern, " - ");
				DateNavigationPanelMonthModeSameMonthFormat = commonFormat;
				DateNavigationPanelMonthModeSameYearFormat = commonFormat;
				DateNavigationPanelMonthModeFullFormat = commonFormat;
				ShouldUseDateNavigationPanelCompactMonthModeFormat = false;
			}
			return error;
		}
		/// <summary>
		/// Rejects an empty pattern, any quote or parenthesis, text before the first token,
		/// trailing text other than a single '.', and patterns whose accepted tokens do not match
		/// the grammar's part count.
		/// </summary>
		static DateNavigationPanelFormatParseErrorType ParseDateNavigationPanelFormats(string pattern, DatePatternGrammar initGrammar, out string[] newSimplePatterns, out string[] newSeparators) {
			newSimplePatterns = null;
			newSeparators = null;
			if(string.IsNullOrEmpty(pattern))
				return DateNavigationPanelFormatParseErrorType.EmptyPattern;

			foreach(var dualSeparator in initGrammar.DualSeparators) {
				if(pattern.Contains(dualSeparator))
					return DateNavigationPanelFormatParseErrorType.HasDualSeparators;
			}
			char[] ordinarySeparators = new char[] { ' ', ',', '.', '-', '/' };
			var simplePatterns = pattern.Split(ordinarySeparators, StringSplitOptions.RemoveEmptyEntries);
			if(simplePatterns == null || simplePatterns.Length == 0)
				return DateNavigationPanelFormatParseErrorType.EmptySimplePatterns;
			// The first token must start the pattern, so a leading separator or space gives
			// HasPrefix.
			var index = pattern.IndexOf(simplePatterns[0]);
			if(index != 0)
				return DateNavigationPanelFormatParseErrorType.HasPrefix;
			var lastSimplePattern = simplePatterns[simplePatterns.Length - 1];
			var lastSimplePatternIndex = pattern.LastIndexOf(lastSimplePattern);
			// count is the number of characters after the last token; only 0, or a single trailing
			// '.' that is then removed, is allowed.
			var count = pattern.Length - lastSimplePatternIndex - lastSimplePattern.Length;
			switch(count) {
				case 1:
					if(pattern[pattern.Length - 1] == '.') {
						pattern = pattern.Remove(pattern.Length - 1, 1);
						goto case 0;
					}
					return DateNavigationPanelFormatParseErrorType.HasPostfix;
				case 0:
					newSimplePatterns = CreateValidSimplePatterns(simplePatterns, pattern, initGrammar, out newSeparators);
					// Tokens outside the grammar, such as "dddd", are dropped first. A missing
					// part, a "yy" year or a repeated month then makes the count differ from the
					// grammar's, which gives IsNotVariable.
					if(newSimplePatterns.Length != initGrammar.Grammars.Count())
						return DateNavigationPanelFormatParseErrorType.IsNotVariable;
					return DateNavigationPanelFormatParseErrorType.None;
				default:
					return DateNavigationPanelFormatParseErrorType.HasPostfix;
			}
		}
		/// <summary>
		/// Splits the pattern on the tokens themselves to get the text between them, then keeps
		/// each token the grammar accepts together with the separator at the same index. For "dddd,
		/// MMMM d, yyyy" the separators are ", ", " ", ", ", and the result is ["MMMM", "d",
		/// "yyyy"] with [" ", ", "]. The last token gets no separator once i reaches
		/// separators.Length.
		/// </summary>
		internal static string[] CreateValidSimplePatterns(string[] simplePatterns, string pattern, DatePatternGrammar initGrammar, out string[] validSeparators) {
			var separators = pattern.Split(simplePatterns, StringSplitOptions.RemoveEmptyEntries);
			int count = simplePatterns.Length;
			List<string> validSimplePatterns = new List<string>(count);
			List<string> validSeparatorsList = new List<string>();
			for(int i = 0; i < count; i++) {
				var simplePattern = simplePatterns[i];
				if(initGrammar.Contains(simplePattern)) {
					validSimplePatterns.Add(simplePattern);
					if(i < separators.Length) {
						validSeparatorsList.Add(separators[i]);
					}
				}
			}
			validSeparators = validSeparatorsList.ToArray();
			return validSimplePatterns.ToArray();
		}
		/// <summary>
		/// Returns reducedPatterns.Length + 2 formats: [0] the full range, the last entry a single
		/// date, and in between progressively shorter ranges. For each reduced token in turn, it is
		/// dropped from the first date if it is that date's last token and from the second date if
		/// it is that date's first token. The drops add up from one entry to the next.
		/// </summary>
		public static string[] CreateDateNavigationPanelFormats(string[] simplePatterns, string[] separators, string delimeter, string[] reducedPatterns) {
			var result = new string[reducedPatterns.Length + 2];
			var fullDateFormat = FixSimpleDaysPattern(CreatePattern(simplePatterns, separators));
			result[0] = CreateRangeFormat(fullDateFormat, fullDateFormat, delimeter);
			result[result.Length - 1] = WrapFormat(0, fullDateFormat);

			var initSimplePatterns = simplePatterns;
			var initSeparators = separators;
			var leftPatterns = simplePatterns;
			var leftSeparators = separators;
			var firstPattern = fullDateFormat;
			var secondPattern = fullDateFormat;
			for(int i = 0; i < reducedPatterns.Length; i++) {
				var reducedPattern = reducedPatterns[i];
				if(initSimplePatterns[initSimplePatterns.Length - 1] == reducedPattern) {
					string[] newSimplePatterns, newSeparators;
					CreateRightReducedSimplePatterns(initSimplePatterns, initSeparators, out newSimplePatterns, out newSeparators);
					initSimplePatterns = newSimplePatterns;
					initSeparators = newSeparators;
					firstPattern = FixSimpleDaysPattern(CreatePattern(initSimplePatterns, initSeparators));
				}
				if(leftPatterns[0] == reducedPattern) {
					string[] newSimplePatterns, newSeparators;
					CreateLeftReducedInfoSimplePatterns(leftPatterns, leftSeparators, out newSimplePatterns, out newSeparators);
					leftPatterns = newSimplePatterns;
					leftSeparators = newSeparators;
					secondPattern = FixSimpleDaysPattern(CreatePattern(leftPatterns, leftSeparators));
				}
				result[i + 1] = CreateRangeFormat(firstPattern, secondPattern, delimeter);
			}
			return result;
		}
		/// <summary>
		/// Joins tokens with the separators between them; separators needs at least one entry fewer
		/// than the tokens, and no tokens gives "".
		/// </summary>
		internal static string CreatePattern(string[] simplePatterns, string[] separators) {
			var builder = string.Empty;
			var lastSimplePatternIndex = simplePatterns.Length - 1;
			for(int i = 0; i < lastSimplePatternIndex; i++) {
				builder += simplePatterns[i] + separators[i];
			}
			if(lastSimplePatternIndex >= 0) {
				builder += simplePatterns[lastSimplePatternIndex];
			}
			return builder;
		}
		/// <summary>
		/// For example, ("MMMM", "MMMM yyyy", " - ") gives "{0:MMMM} - {1:MMMM yyyy}".
		/// </summary>
		internal static string CreateRangeFormat(string firstPattern, string secondPattern, string delimeter) {
			return WrapFormat(0, firstPattern) + delimeter + WrapFormat(1, secondPattern);
		}
		/// <summary>
		/// Drops the first token and the separator after it. It expects at least two tokens,
		/// because the separator array is sized one below the new token count.
		/// </summary>
		static void CreateLeftReducedInfoSimplePatterns(string[] oldSimplePatterns, string[] oldSeparators, out string[] newSimplePatterns, out string[] newSeparators) {
			var newCount = oldSimplePatterns.Length - 1;
			newSimplePatterns = new string[newCount];
			var newSeparatorsCount = newCount - 1;
			newSeparators = new string[newSeparatorsCount];
			for(int i = 0; i < newCount; i++) {
				newSimplePatterns[i] = oldSimplePatterns[i + 1];
				if(i < newSeparatorsCount)
					newSeparators[i] = oldSeparators[i + 1];
			}
		}
		/// <summary>
		/// Drops the last token and the separator before it, keeping the order of the rest.
		/// </summary>
		static void CreateRightReducedSimplePatterns(string[] oldSimplePatterns, string[] oldSeparators, out string[] newSimplePatterns, out string[] newSeparators) {
			var newCount = oldSimplePatterns.Length - 1;
			newSimplePatterns = new string[newCount];
			var newSeparatorsCount = newCount - 1;
			newSeparators = new string[newSeparatorsCount];
			for(int i = 0; i < newCount; i++) {
				newSimplePatterns[i] = oldSimplePatterns[i];
				if(i < newSeparatorsCount)
					newSeparators[i] = oldSeparators[i];
			}
		}
		/// <summary>
		/// Splits the pattern into a list whose token lengths add up to the pattern length. A run
		/// of pattern letters is one token, a run of spaces is one token, and each ordinary
		/// separator character is a token of its own. "dd.MM.yyyy" gives "dd", ".", "MM", ".",
		/// "yyyy". A quote or parenthesis stops at once with HasDualSeparators, leaving tokens
		/// partly filled.
		/// </summary>
		internal static DateNavigationPanelFormatParseErrorType PopulateDatePatternTokens(List<string> tokens, string pattern, char[] ordinarySeparators, char[] dualSeparators) {
			string token = string.Empty;
			bool isSpacePrev = false;
			bool isOrdinarySeparatorPrev = false;
			bool isPatternPrev = false;

			foreach(var c in pattern) {
				if(dualSeparators.Contains(c)) {
					return DateNavigationPanelFormatParseErrorType.HasDualSeparators;
				}
				bool isOrdinarySeparator = ordinarySeparators.Contains(c);
				bool isSpace = c == ' ';
				bool isPattern = !isOrdinarySeparator && !isSpace;
				if(isSpacePrev) {
					if(isSpace) {
						token += " ";
						isSpacePrev = true;
						isOrdinarySeparatorPrev = isOrdinarySeparator;
						isPatternPrev = isPattern;
					} else if(isOrdinarySeparator || isPattern) {
						if(!string.IsNullOrEmpty(token))
							tokens.Add(token);
						token = c.ToString();
						isSpacePrev = isSpace;
						isOrdinarySeparatorPrev = isOrdinarySeparator;
						isPatternPrev = isPattern;
					} else {
						return DateNavigationPanelFormatParseErrorType.EmptySimplePatterns;
					}
				} else if(isOrdinarySeparatorPrev) {
					tokens.Add(token);
					token = c.ToString();
					isSpacePrev = isSpace;
					isOrdinarySeparatorPrev = isOrdinarySeparator;
					isPatternPrev = isPattern;
				} else if(isPatternPrev) {
					if(isSpace || isOrdinarySeparator) {
						tokens.Add(token);
						token = c.ToString();
						isSpacePrev = isSpace;
						isOrdinarySeparatorPrev = isOrdinarySeparator;
						isPatternPrev = isPattern;
					} else if(isPattern) {
						token += c.ToString();
						isSpacePrev = isSpace;
						isOrdinarySeparatorPrev = isOrdinarySeparator;
						isPatternPrev = isPattern;
					} else {
						return DateNavigationPanelFormatParseErrorType.EmptySimplePatterns;
					}
				} else {
					token = c.ToString();
					isSpacePrev = isSpace;
					isOrdinarySeparatorPrev = isOrdinarySeparator;
					isPatternPrev = isPattern;
				}
			}
			if(!string.IsNullOrEmpty(token))
				tokens.Add(token);
			if(tokens.Count == 0)
				return DateNavigationPanelFormatParseErrorType.EmptySimplePatterns;
			return DateNavigationPanelFormatParseErrorType.None;
		}

		/// <summary>
		/// Each grammar part, in grammar order, takes the first token it accepts, so the infos
		/// follow day, month, year order and not pattern order. A part with no match gives
		/// IsNotVariable.
		/// </summary>
		internal static ParsedDatePatternInfos CreateParsedDatePatternInfos(string pattern, DatePatternGrammar initGrammar) {
			if(string.IsNullOrEmpty(pattern))
				return ParsedDatePatternInfos.CreateError(DateNavigationPanelFormatParseErrorType.EmptyPattern);
			List<string> tokens = new List<string>();
			var error = PopulateDatePatternTokens(tokens, pattern, initGrammar.OrdinarySeparators, initGrammar.DualSeparators);
			if(error != DateNavigationPanelFormatParseErrorType.None)
				return ParsedDatePatternInfos.CreateError(error);

			List<ParsedDatePatternInfo> infos = new List<ParsedDatePatternInfo>();
			foreach(var grammar in initGrammar.Grammars) {
				ParsedDatePatternInfo info = CreateDatePatternTokenInfo(pattern, grammar, tokens);
				if(info == null)
					return ParsedDatePatternInfos.CreateError(DateNavigationPanelFormatParseErrorType.IsNotVariable);
				infos.Add(info);
			}
			UpdateParsedDatePatternInfos(infos);
			return ParsedDatePatternInfos.Create(infos);
		}
		/// <summary>
		/// currentPosition adds up the lengths of the earlier tokens, which is the token's
		/// character offset because the tokens cover the whole pattern.
		/// </summary>
		internal static ParsedDatePatternInfo CreateDatePatternTokenInfo(string pattern, PartialDatePatternGrammar grammar, IEnumerable<string> splittedPatterns) {
			int currentPosition = 0;
			foreach(var token in splittedPatterns) {
				if(grammar.Contains(token))
					return CreateDatePatternTokenInfo(currentPosition, pattern, token);
				currentPosition += token.Length;
			}
			return null;
		}
		/// <summary>
		/// Narrows each info's after-text to the text between it and the next info by removing the
		/// next info's pattern and everything after it. For "d MMMM yyyy", the day's after-text "
		/// MMMM yyyy" loses "MMMM yyyy", leaving " ". When the next info does not follow in the
		/// pattern, Replace removes nothing. Fewer than two infos are left as they are.
		/// </summary>
		internal static void UpdateParsedDatePatternInfos(List<ParsedDatePatternInfo> infos) {
			if(infos == null || infos.Count < 2)
				return;
			infos[0].TextBefore = infos[0].AllTextBefore;
			infos[0].TextAfter = infos[0].AllTextAfter.Replace(infos[1].Pattern + infos[1].AllTextAfter, string.Empty);
			var count = infos.Count - 1;
			for(int i = 1; i < count; i++) {
				infos[1].TextBefore = infos[i - 1].TextAfter;
				infos[i].TextAfter = infos[i].AllTextAfter.Replace(infos[i + 1].Pattern + infos[i + 1].AllTextAfter, string.Empty);
			}
			// The last info takes its before-text from the previous info's after-text and keeps
			// all of its own after-text.
			var lastInfo = infos[count];
			lastInfo.TextBefore = infos[count - 1].TextAfter;
			lastInfo.TextAfter = lastInfo.AllTextAfter;
		}
		/// <summary>
		/// The two texts split the pattern around the token: for "MMMM" at offset 2 in "d MMMM
		/// yyyy" they are "d " and " yyyy".
		/// </summary>
		static ParsedDatePatternInfo CreateDatePatternTokenInfo(int tokenPosition, string pattern, string partialPattern) {
			ParsedDatePatternInfo token = new ParsedDatePatternInfo(tokenPosition, partialPattern);
			token.AllTextBefore = pattern.Substring(0, tokenPosition);
			int nextTokenValueStarts = tokenPosition + partialPattern.Length;
			token.AllTextAfter = pattern.Substring(nextTokenValueStarts, pattern.Length - nextTokenValueStarts);
			return token;
		}
	}
}
