/*
 * Computes XML syntax highlighting for a rich-edit control. Execute tokenizes the editor's whole
 * text with the DevExpress XML parser and picks a colour set for each token category. It converts
 * the parser's line and offset positions into document offsets. Whole-word, case-sensitive matches
 * of the custom keywords then replace any tokens they overlap, and the merged, sorted list is
 * applied in one call. The colour sets are built once in the constructor from the default look and
 * feel; ForceExecute simply reruns Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.CodeParser;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Services;
using DevExpress.XtraRichEdit.API.Native;
using SYVIRIO.Forms;

namespace SYVIRIO.UserControls
{
	internal sealed class XmlSyntaxHighlightService : ISyntaxHighlightService
	{
		/// <summary>
		/// Enumerated on every Execute, so it must not be null.
		/// </summary>
		private readonly IReadOnlyList<string> _customKeywords;

		private readonly RichEditControl _syntaxEditor;

		/// <summary>
		/// These seven colour sets are assigned once by SetSyntaxColors during construction and
		/// reflect the look and feel at that time.
		/// </summary>
		private SyntaxHighlightProperties _commentProperties;

		private SyntaxHighlightProperties _customProperties;

		private SyntaxHighlightProperties _keywordProperties;

		private SyntaxHighlightProperties _stringProperties;

		private SyntaxHighlightProperties _textProperties;

		private SyntaxHighlightProperties _xmlAttributeProperties;

		private SyntaxHighlightProperties _xmlCommentProperties;

		internal XmlSyntaxHighlightService(RichEditControl syntaxEditor, IReadOnlyList<string> customKeywords)
		{
			_syntaxEditor = syntaxEditor;
			_customKeywords = customKeywords;
			SetSyntaxColors();
		}

		public void Execute()
		{
			TokenCollection tokenCollection = DevExpress.CodeParser.TokenCategoryHelperFactory.CreateHelper(ParserLanguageID.Xml).GetTokens(_syntaxEditor.Text);
			// A null token collection becomes an empty array, so custom keywords are still
			// highlighted.
			Token[] allTokens = tokenCollection?.Cast<Token>().ToArray() ?? Array.Empty<Token>();
			// SetTokenColor can return null for a token past the last paragraph, so null entries
			// are dropped from this list.
			List<SyntaxHighlightToken> tokens = allTokens.Cast<CategorizedToken>().Select(GetHighlightedToken).Where((SyntaxHighlightToken token) => token != null).ToList();
			// Keywords are applied in the same pass as the XML tokens; a keyword's colour replaces
			// the token colours for the same text.
			List<SyntaxHighlightToken> keywordTokens = ParseCustomTokens();
			// Ranges are half-open, so two of them intersect when each starts before the other
			// ends: keyword 10–15 removes token 12–20 (10<20, 12<15) but keeps token 15–20. A
			// removed token's part outside the keyword is left without a token.
			tokens.RemoveAll((SyntaxHighlightToken token) => keywordTokens.Any((SyntaxHighlightToken keyword) => keyword.Start < token.End && token.Start < keyword.End));
			tokens.AddRange(keywordTokens);
			ApplyTokenHighlighting(tokens);
		}

		public void ForceExecute()
		{
			Execute();
		}

		private void ApplyTokenHighlighting(List<SyntaxHighlightToken> tokens)
		{
			// Tokens reach ApplySyntaxHighlight ordered by start offset, with XML tokens and
			// keywords interleaved.
			tokens.Sort(new SyntaxHighlightTokenComparer());
			try
			{
				_syntaxEditor.Document.ApplySyntaxHighlight(tokens);
			}
			catch (NullReferenceException)
			{
			}
		}

		private SyntaxHighlightToken GetHighlightedToken(CategorizedToken token)
		{
			// Colours are chosen by category, not by name: HtmlOperator takes the comment colour,
			// HtmlServerSideScript the attribute colour, and any category not listed takes the
			// plain text colour.
			switch (token.Category)
			{
			case TokenCategory.Comment:
			case TokenCategory.HtmlOperator:
				return SetTokenColor(token, _commentProperties);
			case TokenCategory.Keyword:
			case TokenCategory.HtmlComment:
			case TokenCategory.HtmlEntity:
			case TokenCategory.Unknown:
				return SetTokenColor(token, _keywordProperties);
			case TokenCategory.String:
				return SetTokenColor(token, _stringProperties);
			case TokenCategory.XmlComment:
				return SetTokenColor(token, _xmlCommentProperties);
			case TokenCategory.HtmlServerSideScript:
				return SetTokenColor(token, _xmlAttributeProperties);
			default:
				return SetTokenColor(token, _textProperties);
			}
		}

		private static bool IsRangeInTokens(DocumentRange range, IEnumerable<SyntaxHighlightToken> tokens)
		{
			// This tests containment, not overlap: a range counts only when it lies wholly inside
			// an existing token.
			return tokens.Any((SyntaxHighlightToken token) => range.Start.ToInt() >= token.Start && range.End.ToInt() <= token.End);
		}

		private List<SyntaxHighlightToken> ParseCustomTokens()
		{
			Document document = _syntaxEditor.Document;
			List<SyntaxHighlightToken> keywordTokens = new List<SyntaxHighlightToken>();
			// Matches come in keyword order, not document order; the sort at the end restores
			// document order.
			using (IEnumerator<DocumentRange> enumerator = _customKeywords.SelectMany((string keyword) => document.FindAll(keyword, SearchOptions.CaseSensitive | SearchOptions.WholeWord)).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DocumentRange current = enumerator.Current;
					// A match wholly inside one already kept is skipped; a keyword listed twice
					// yields the same range twice, and only the first is kept. Partially
					// overlapping matches are both kept.
					if (!IsRangeInTokens(current, keywordTokens))
					{
						keywordTokens.Add(new SyntaxHighlightToken(current.Start.ToInt(), current.Length, _customProperties));
					}
				}
			}
			keywordTokens.Sort(new SyntaxHighlightTokenComparer());
			return keywordTokens;
		}

		private void SetSyntaxColors()
		{
			// Only the custom keyword set has its own background; every other set shares the
			// common background colour.
			XmlSyntaxColors xmlSyntaxColors = new XmlSyntaxColors(DevExpress.LookAndFeel.UserLookAndFeel.Default);
			_commentProperties = new SyntaxHighlightProperties
			{
				BackColor = xmlSyntaxColors.BackColor,
				ForeColor = xmlSyntaxColors.CommentColor
			};
			_customProperties = new SyntaxHighlightProperties
			{
				BackColor = xmlSyntaxColors.CustomKeywordBackColor,
				ForeColor = xmlSyntaxColors.CustomKeywordForeColor
			};
			_keywordProperties = new SyntaxHighlightProperties
			{
				BackColor = xmlSyntaxColors.BackColor,
				ForeColor = xmlSyntaxColors.KeywordColor
			};
			_stringProperties = new SyntaxHighlightProperties
			{
				BackColor = xmlSyntaxColors.BackColor,
				ForeColor = xmlSyntaxColors.StringColor
			};
			_xmlCommentProperties = new SyntaxHighlightProperties
			{
				BackColor = xmlSyntaxColors.BackColor,
				ForeColor = xmlSyntaxColors.XmlCommentColor
			};
			_textProperties = new SyntaxHighlightProperties
			{
				BackColor = xmlSyntaxColors.BackColor,
				ForeColor = xmlSyntaxColors.TextColor
			};
			_xmlAttributeProperties = new SyntaxHighlightProperties
			{
				BackColor = xmlSyntaxColors.BackColor,
				ForeColor = xmlSyntaxColors.XmlAttributeColor
			};
		}

		private SyntaxHighlightToken SetTokenColor(Token token, SyntaxHighlightProperties foreColor)
		{
			// Parser lines are 1-based, so a token whose start line exceeds the paragraph count
			// has no paragraph and yields null.
			if (_syntaxEditor.Document.Paragraphs.Count < token.Range.Start.Line)
			{
				return null;
			}
			int paragraphStart = DocumentHelper.GetParagraphStart(_syntaxEditor.Document.Paragraphs[token.Range.Start.Line - 1]);
			int start = paragraphStart + token.Range.Start.Offset - 1;
			if (token.Range.End.Line != token.Range.Start.Line)
			{
				paragraphStart = DocumentHelper.GetParagraphStart(_syntaxEditor.Document.Paragraphs[token.Range.End.Line - 1]);
			}
			int end = paragraphStart + token.Range.End.Offset - 1;
			return new SyntaxHighlightToken(start, end - start, foreColor);
		}
	}
}
