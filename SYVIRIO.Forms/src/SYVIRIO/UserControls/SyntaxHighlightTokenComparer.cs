/*
 * Orders highlight tokens by ascending start offset so they can be sorted before being applied;
 * either token being null is rejected.
 */
using System.Collections.Generic;
using DevExpress.XtraRichEdit.API.Native;
using MELRERO.Core;

namespace SYVIRIO.UserControls
{
	internal sealed class SyntaxHighlightTokenComparer : IComparer<SyntaxHighlightToken>
	{
		public int Compare(SyntaxHighlightToken x, SyntaxHighlightToken y)
		{
			Argument.NotNull(x, "x");
			Argument.NotNull(y, "y");
			return x.Start - y.Start;
		}
	}
}
