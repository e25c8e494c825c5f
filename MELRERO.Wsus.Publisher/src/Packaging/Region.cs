/*
 * Maps region abbreviations such as "fr" or "pt-br" to a numeric ID, a file-name suffix and a
 * standard code, and maps separate numeric region codes to the same IDs.
 * InitializeAbbreviationToId builds all four tables once during static initialization, and nothing
 * writes to them afterwards. Unknown input falls back rather than failing: it gets ID 0, the
 * "_ALL" suffix or "ALLLANGUAGES", which are the values of "all". String keys use the default
 * case-sensitive comparer, so only StandardCode accepts upper-case input.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Wsus.Publisher.Packaging
{
	internal static class Region
	{
		/// <summary>
		/// This initializer also creates and fills the three tables below, so those fields must not
		/// get initializers of their own. Static initializers run in textual order, and an
		/// initializer on a later field would replace its filled table with an empty one.
		/// </summary>
		private static readonly Dictionary<string, int> _abbreviationToId = InitializeAbbreviationToId();

		private static Dictionary<string, string> _abbreviationToFileSuffix;

		private static Dictionary<string, string> _abbreviationToSTD;

		/// <summary>
		/// Keyed by region code, not ID; codes 26 and 34 are not registered.
		/// </summary>
		private static Dictionary<int, int> _codeToId;

		/// <summary>
		/// Builds a new array on each call from every standard code except the one for "all",
		/// giving 35 entries without "ALLLANGUAGES".
		/// </summary>
		public static ReadOnlyCollection<string> StdCodes
		{
			get
			{
				return
					Array.AsReadOnly(
						_abbreviationToSTD.Keys.Where(abbreviation => !String.Equals(abbreviation, "all", StringComparison.OrdinalIgnoreCase))
						                                .Select(abbreviation => _abbreviationToSTD[abbreviation])
						                                .ToArray());
			}
		}

		/// <summary>
		/// Returns the file suffix for the given region abbreviation.
		/// </summary>
		/// <param name="abbreviation">The region abbreviation.</param>
		/// <returns>The file suffix for the given region abbreviation.</returns>
		public static string FileSuffix(string abbreviation)
		{
			// Case-sensitive: FileSuffix("fr") returns "_FRA", while "FR", null or whitespace
			// return "_ALL".
			return (String.IsNullOrWhiteSpace(abbreviation) || !_abbreviationToFileSuffix.ContainsKey(abbreviation))
				       ? _abbreviationToFileSuffix["all"]
				       : _abbreviationToFileSuffix[abbreviation];
		}

		/// <summary>
		/// Returns the region ID for the given region's code.
		/// </summary>
		/// <param name="regionCode">The region code.</param>
		/// <returns>The region's ID for the given region's code.</returns>
		/// <remarks>Will return 0 for null regionCodes.</remarks>
		public static int RegionId(int? regionCode)
		{
			// A null or unregistered code yields 0, the same ID as "all": RegionId(2) returns
			// 1036, RegionId(26) returns 0.
			return regionCode == null || !_codeToId.ContainsKey(regionCode.Value) ? 0 : _codeToId[regionCode.Value];
		}

		/// <summary>
		/// Returns the region ID for the given region abbreviation.
		/// </summary>
		/// <param name="abbreviation">The region abbreviation.</param>
		/// <returns>The region ID for the given region abbreviation.</returns>
		public static int RegionId(string abbreviation)
		{
			// Blank input returns 0 without logging; only a non-blank unknown abbreviation is
			// traced.
			if (string.IsNullOrWhiteSpace(abbreviation))
			{
				return 0;
			}

			// Case-sensitive: "de" gives 1031, but "DE" is logged and gives 0.
			if (!_abbreviationToId.ContainsKey(abbreviation))
			{
				Trace.Out().Error(String.Format(CultureInfo.InvariantCulture, "Unrecognized region {0}", abbreviation));
				return 0;
			}

			return _abbreviationToId[abbreviation];
		}

		/// <summary>
		/// Returns the standard name for the given region abbreviation.
		/// </summary>
		/// <param name="abbreviation">The region abbreviation.</param>
		/// <returns>The standard name for the given region abbreviation.</returns>
		public static string StandardCode(string abbreviation)
		{
			// Lowercases first, so "PT-BR" finds "PTBRSTD". The abbreviation must not be null,
			// because ToLowerInvariant is called on it directly.
			if (!_abbreviationToSTD.ContainsKey(abbreviation.ToLowerInvariant()))
			{
				Trace.Out().Error(String.Format(CultureInfo.InvariantCulture, "Unrecognized region {0}", abbreviation));
				return "ALLLANGUAGES";
			}

			return _abbreviationToSTD[abbreviation.ToLowerInvariant()];
		}

		/// <summary>
		/// Writes the ID into the passed table because _abbreviationToId stays null until its
		/// initializer returns. Dictionary.Add throws on a duplicate abbreviation or code, which
		/// would fail static initialization of the type.
		/// </summary>
		private static void AddRegion(string abbreviation, IDictionary<string, int> abbreviationToId, int code, int id, string std,
										string fileSuffix)
		{
			abbreviationToId.Add(abbreviation, id);
			_codeToId.Add(code, id);
			_abbreviationToFileSuffix.Add(abbreviation, fileSuffix);
			_abbreviationToSTD.Add(abbreviation, std);
		}

		private static Dictionary<string, int> InitializeAbbreviationToId()
		{
			Dictionary<string, int> abbreviationToId = new Dictionary<string, int>();

			// These must exist before the first AddRegion call, which writes into them.
			_codeToId = new Dictionary<int, int>();
			_abbreviationToSTD = new Dictionary<string, string>();
			_abbreviationToFileSuffix = new Dictionary<string, string>();

			AddRegion("all", abbreviationToId, 0, 0, "ALLLANGUAGES", "_ALL");
			AddRegion("en", abbreviationToId, 1, 1033, "ENSTD", "");
			AddRegion("fr", abbreviationToId, 2, 1036, "FRSTD", "_FRA");
			AddRegion("de", abbreviationToId, 3, 1031, "DESTD", "_GER");
			AddRegion("ja", abbreviationToId, 4, 1041, "JASTD", "_JPN");
			AddRegion("it", abbreviationToId, 5, 1040, "ITSTD", "_ITA");
			AddRegion("es", abbreviationToId, 6, 3082, "SPSTD", "_ESN");
			AddRegion("pt-br", abbreviationToId, 7, 1046, "PTBRSTD", "_PT-BR");
			AddRegion("pt-pt", abbreviationToId, 8, 2070, "PTSTD", "_PT");
			AddRegion("no", abbreviationToId, 9, 1044, "NOSTD", "_NO");
			AddRegion("sv", abbreviationToId, 10, 1053, "SVSTD", "_SV");
			AddRegion("nl", abbreviationToId, 11, 1043, "NLSTD", "_NL");
			AddRegion("fi", abbreviationToId, 12, 1035, "FISTD", "_FI");
			AddRegion("da", abbreviationToId, 13, 1030, "DASTD", "_DA");
			AddRegion("cs", abbreviationToId, 14, 1029, "CSYSTD", "_CSY");
			AddRegion("hu", abbreviationToId, 15, 1038, "HUNSTD", "_HUN");
			AddRegion("pl", abbreviationToId, 16, 1045, "PLKSTD", "_PLK");
			AddRegion("ru", abbreviationToId, 17, 1049, "RUSSTD", "_RUS");
			AddRegion("zh-cn", abbreviationToId, 18, 4100, "CHSSTD", "_CHS");
			AddRegion("ko", abbreviationToId, 19, 1042, "KORSTD", "_KOR");
			AddRegion("zh-tw", abbreviationToId, 20, 1028, "CHTSTD", "_CHT");
			AddRegion("tr", abbreviationToId, 21, 1055, "TRKSTD", "_TRK");
			AddRegion("th", abbreviationToId, 22, 1054, "THASTD", "_THA");
			AddRegion("el", abbreviationToId, 23, 1032, "ELLSTD", "_ELL");
			AddRegion("he", abbreviationToId, 24, 1037, "HEBSTD", "_HEB");
			AddRegion("ar", abbreviationToId, 25, 5121, "ARASTD", "_ARA");
			AddRegion("zh-hk", abbreviationToId, 27, 3076, "CHHKSTD", "_ZHH");
			AddRegion("et", abbreviationToId, 28, 1061, "ETSTD", "_ET");
			AddRegion("bg", abbreviationToId, 29, 1026, "BGSTD", "_BG");
			AddRegion("hr", abbreviationToId, 30, 1050, "HRSTD", "_HR");
			AddRegion("lv", abbreviationToId, 31, 1062, "LVSTD", "_LV");
			AddRegion("lt", abbreviationToId, 32, 1063, "LTSTD", "_LT");
			AddRegion("ro", abbreviationToId, 33, 1048, "ROSTD", "_RO");
			AddRegion("sk", abbreviationToId, 35, 1051, "SKSTD", "_SK");
			AddRegion("sl", abbreviationToId, 36, 1060, "SLSTD", "_SL");
			AddRegion("uk", abbreviationToId, 37, 1058, "UKSTD", "_UK");

			return abbreviationToId;
		}
	}
}
