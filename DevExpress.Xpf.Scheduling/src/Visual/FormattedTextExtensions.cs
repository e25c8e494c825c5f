/*
 * Extension setters for FormattedText that write alignment, maximum height or maximum width only
 * when the new value differs. Heights and widths count as equal within 0.00001.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Visual {
	internal static class FormattedTextExtensions {
		const double doubleEqualityPrecision = 0.00001;
		public static void SetTextAlignment(this FormattedText formattedText, TextAlignment textAlignment) {
			if (formattedText.TextAlignment != textAlignment)
				formattedText.TextAlignment = textAlignment;
		}
		/// <summary>
		/// For example, 10.000004 and 10.000009 differ by 0.000005, so they count as equal and no
		/// write happens.
		/// </summary>
		static bool EqualDoubles(double value1, double value2) {
			return Math.Abs(value1 - value2) <= doubleEqualityPrecision;
		}
		public static void SetMaxTextHeight(this FormattedText formattedText, double maxTextHeight) {
			if (!EqualDoubles(formattedText.MaxTextHeight, maxTextHeight))
				formattedText.MaxTextHeight = maxTextHeight;
		}
		public static void SetMaxTextWidth(this FormattedText formattedText, double maxTextWidth) {
			if (!EqualDoubles(formattedText.MaxTextWidth, maxTextWidth))
				formattedText.MaxTextWidth = maxTextWidth;
		}
	}
}
