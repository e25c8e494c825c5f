/*
 * Holds a score as a fixed-point integer in thousandths and formats it with one or two truncated
 * decimals.
 */
using System;
using System.Globalization;

namespace MELRERO.Engines.Metadata
{
	public sealed class SecurityScore
	{
		public const Int32 Precision = 1000;
		private readonly Int32 _score;

		public SecurityScore(Int32 score)
		{
			_score = score;
		}

		public Int32 Score => _score;

		public String ToString(SecurityScoreKind kind)
		{
			var quotient = Math.DivRem(_score, Precision, out var remainder);
			// For example, score 7543 under Cvss gives 543/100=5 and prints 7.5; any other kind
			// gives 54 and prints 7.54.
			remainder /= kind == SecurityScoreKind.Cvss ? 100 : 10;
			var format = String.Format(CultureInfo.InvariantCulture, "{{0}}.{{1:{0}}}", kind == SecurityScoreKind.Cvss ? "0" : "00");
			return String.Format(CultureInfo.InvariantCulture, format, quotient, remainder);
		}
	}
}
