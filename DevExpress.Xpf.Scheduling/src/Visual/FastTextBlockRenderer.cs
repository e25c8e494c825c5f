/*
 * Measures and draws a string either through WPF FormattedText or through hand-built glyph runs.
 * Invalidate chooses the strategy from a global mode, the flow direction and the characters in the
 * text, keeps the strategy while that choice is unchanged, and loads it with the text and font.
 * Measure fits the text to an available size, and Render draws it. Calls must come in that order:
 * the glyph-run path builds its line layout in Measure and discards it on every Invalidate.
 * Typefaces are cached per thread, keyed by family, style, weight and stretch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Panels;
namespace DevExpress.Xpf.Scheduling.Visual {
	internal class FastTextBlockRenderer {
		interface IStrategy {
			Size Invalidate(Brush foreground, string text, bool wordWrap, double fontSize, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch,bool isRTL);
			Size Measure(Size avSize);
			void Render(DrawingContext context, Point pt, Size size);
		}
		#region FormattedText strategy
		class FormattedTextStrategy : IStrategy {
			FormattedText formattedText;
			bool wordWrap;
			bool isRTL;
			public Size Invalidate(Brush foreground, string text, bool wordWrap, double fontSize, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, bool isRTL) {
				this.isRTL = isRTL;
				this.wordWrap = wordWrap;
				// Null or empty text leaves formattedText null, so Measure returns a zero size and
				// Render draws nothing. With trimming off, text beyond the limits set in Measure
				// is cut rather than ended with an ellipsis.
				this.formattedText = string.IsNullOrEmpty(text) ? null : new FormattedText(text,
					System.Globalization.CultureInfo.CurrentCulture,
					isRTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
					GetTypeface(fontFamily, fontStyle, fontWeight, fontStretch),
					fontSize, foreground) {
						Trimming = TextTrimming.None
					};
				if (this.formattedText != null) {
					// The unconstrained size is rounded up to whole units, so text 37.2 wide
					// reports 38.
					double width = Math.Ceiling(formattedText.Width);
					double height = Math.Ceiling(formattedText.Height);
					return new Size(width, height);
				} else {
					return new Size();
				}
			}
			public Size Measure(Size avSize) {
				if(this.formattedText == null) {
					return new Size();
				}
				// Wrapping happens only when a finite width is given. Otherwise the text stays on
				// its hard lines.
				if(this.wordWrap && !double.IsPositiveInfinity(avSize.Width)) {
					this.formattedText.MaxTextWidth = avSize.Width;
				}
				this.formattedText.MaxTextHeight = avSize.Height;
				var width = Math.Ceiling(this.formattedText.Width);
				var height = Math.Ceiling(this.formattedText.Height);
				// The result is clamped to the available size: 120x18 text in a 100x40 space gives
				// 100x18.
				if(width > avSize.Width) {
					width = avSize.Width;
				}
				if(height > avSize.Height) {
					height = avSize.Height;
				}
				return new Size(width, height);
			}
			public void Render(DrawingContext drawingContext, Point pt, Size size) {
				if(this.formattedText == null) {
					return;
				}
				if(this.isRTL) {
					// The matrix maps x to MaxTextWidth - x, which mirrors the drawing
					// horizontally within a box MaxTextWidth wide.
					drawingContext.PushTransform(new MatrixTransform(-1, 0, 0, 1, this.formattedText.MaxTextWidth, 0));
					drawingContext.DrawText(this.formattedText, pt);
					drawingContext.Pop();
				} else {
					drawingContext.DrawText(this.formattedText, pt);
				}
			}
		}
		#endregion
		#region GlyphRun strategy
		class GlyphRunStrategy : IStrategy {
			GlyphTypeface typeface;
			Brush foreground;
			bool wordWrap;
			List<TextWord> words;
			TextBlock textBlock;
			public Size Invalidate(Brush foreground, string text, bool wordWrap, double fontSize, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, bool isRTL) {
				// The outer Invalidate selects FormattedText for RightToLeft text, so calls made
				// through it never reach this throw.
				if (isRTL)
					throw new NotImplementedException();
				this.foreground = foreground;
				// Any layout from an earlier Measure is dropped, so Render draws nothing until
				// Measure runs again.
				this.textBlock = null;
				this.wordWrap = wordWrap;
				this.typeface = string.IsNullOrEmpty(text) ? null : GetGlyphTypeface(fontFamily, fontStyle, fontWeight, fontStretch);
				this.words = GetWords(this.typeface, fontSize, text, wordWrap);
				// Empty text or a font with no glyph typeface gives null words and a zero size.
				// Measure then returns a zero size.
				if (this.words == null)
					return new Size();
				// The unwrapped size is all word widths side by side by the tallest word's height.
				// A non-null list is never empty, because non-empty text yields at least one word.
				return new Size(this.words.Sum(x => x.Width), this.words.Max(x => x.Height));
			}
			public Size Measure(Size avSize) {
				if(this.words == null || this.words.Count == 0) {
					return new Size();
				}
				// Without wrapping, an infinite width puts every word on a single line.
				this.textBlock = !wordWrap ? BuildTextBlock(this.words, Double.PositiveInfinity, avSize.Height) : BuildTextBlock(this.words, avSize.Width, avSize.Height);
				var sizeWidth = this.textBlock.Width;
				var sizeHeight = this.textBlock.Height;
				if(sizeWidth > avSize.Width) {
					sizeWidth = avSize.Width;
				}
				if(sizeHeight > avSize.Height) {
					sizeHeight = avSize.Height;
				}
				return new Size(sizeWidth, sizeHeight);
			}
			public void Render(DrawingContext context, Point pt, Size size) {
				if(this.textBlock == null || this.textBlock.Lines.Count() == 0) {
					return;
				}
				// Lines are drawn top down. The first line is drawn even when it is taller than
				// the size; each later line is drawn only if it fits completely.
				var height = 0.0;
				foreach(TextLine line in textBlock.Lines) {
					if(height > size.Height) {
						break;
					}
					var nextHeight = height + line.Height;
					if(height != 0 && nextHeight > size.Height) {
						break;
					}
					var width = 0.0;
					var words = line.Words.ToList();
					// A word that starts inside the width is drawn whole, even if it crosses the
					// right edge. Words after that point are skipped, and so are zero-width words
					// such as newline markers.
					foreach(TextWord word in words) {
						if(width > size.Width) {
							break;
						}
						if(word.Width == 0) {
							continue;
						}
						context.PushTransform(new TranslateTransform(width + pt.X, height + pt.Y));
						context.DrawGlyphRun(foreground, word.Run);
						context.Pop();
						width += Math.Ceiling(word.Width);
					}
					height = nextHeight;
				}
			}
		}
		#endregion
		#region TextBlock
		class TextBlock {
			public IEnumerable<TextLine> Lines { get; private set; }
			public double Width { get; private set; }
			public double Height { get; private set; }
			public TextBlock(List<TextLine> lines) {
				this.Lines = lines;
				if(!this.Lines.Any()) {
					this.Width = 0;
					this.Height = 0;
				} else {
					// The block is as wide as its widest line and as tall as all its lines
					// together.
					this.Width = Math.Ceiling(this.Lines.Max(x => x.Width));
					this.Height = Math.Ceiling(this.Lines.Sum(x => x.Height));
				}
			}
		}
		#endregion
		#region TextLine
		class TextLine {
			public IEnumerable<TextWord> Words { get; private set; }
			public double Width { get; private set; }
			public double Height { get; private set; }
			public TextLine(List<TextWord> words) {
				this.Words = words;
				if(!this.Words.Any()) {
					this.Width = 0;
					this.Height = 0;
				} else {
					// A line is as wide as its words side by side and as tall as its tallest word.
					this.Width = Math.Ceiling(this.Words.Sum(x => x.Width));
					this.Height = Math.Ceiling(this.Words.Max(x => x.Height));
				}
			}
		}
		#endregion
		#region TextWord
		class TextWord {
			public GlyphRun Run { get; private set; }
			public string Text { get; private set; }
			public double Width { get; private set; }
			public double Height { get; private set; }
			public TextWord(GlyphTypeface typeface, string text, double fontSize) {
				this.Text = text;
				var indices = new ushort[text.Length];
				var advanceWidths = new double[text.Length];
				var advanceWidth = 0.0;
				// A newline marker gets all-zero glyph indices and advances, which gives it width
				// 0, and Render skips it.
				if(text != Environment.NewLine) {
					for(var i = 0; i < text.Length; i++) {
						ushort glyphIndex;
						// A character missing from the font leaves glyphIndex at 0, because
						// TryGetValue sets the default when it fails.
						typeface.CharacterToGlyphMap.TryGetValue(text[i], out glyphIndex);
						indices[i] = glyphIndex;
						var d = typeface.AdvanceWidths[glyphIndex] * fontSize;
						advanceWidths[i] = d;
						advanceWidth += d;
					}
				}
				// The run's origin sits on the baseline, rounded, so glyphs hang below the word's
				// top-left corner. Height is ceil(typeface.Height * fontSize); for example 1.2 *
				// 12 = 14.4 gives 15.
				this.Run = new GlyphRun(typeface, 0, false, fontSize, indices,
					new Point(0, Math.Round(typeface.Baseline * fontSize)),
					advanceWidths,
					null, null, null, null, null, null);
				this.Width = Math.Ceiling(advanceWidth);
				this.Height = Math.Ceiling((typeface.Height * fontSize));
			}
		}
		#endregion
		/// <summary>
		/// Each hard line is cut into chunks of leading whitespace, a non-whitespace run and at
		/// most one trailing whitespace character, and a NewLine marker goes between hard lines.
		/// For example, "ab  cd" becomes "ab " and " cd". An empty hard line adds no chunk.
		/// </summary>
		static List<string> Split(string text) {
			var lines = new List<string>();
			string[] hardLines = text.Split(new string[] {Environment.NewLine}, StringSplitOptions.None);
			for(var h = 0; h < hardLines.Length; h++) {
				int pos = 0;
				int offset = 0;
				while(pos < hardLines[h].Length) {
					while(pos < hardLines[h].Length && Char.IsWhiteSpace(hardLines[h][pos]))
						pos++;
					while(pos < hardLines[h].Length && !Char.IsWhiteSpace(hardLines[h][pos]))
						pos++;
					if(pos < hardLines[h].Length)
						pos++;
					lines.Add(hardLines[h].Substring(offset, pos - offset));
					offset = pos;
				}
			   if(h < hardLines.Length - 1)
					lines.Add(Environment.NewLine);
			}
			return lines;
		}
		/// <summary>
		/// Returns null when the font has no glyph typeface. Without wrapping, the whole text,
		/// newlines included, becomes one word.
		/// </summary>
		static List<TextWord> GetWords(GlyphTypeface typeface, double fontSize, string text, bool wrap) {
			if(typeface == null)
				return null;
			var words = new List<TextWord>();
			if(!wrap) {
				words.Add(new TextWord(typeface, text, fontSize));
				return words;
			}
			foreach(string word in Split(text))
				words.Add(new TextWord(typeface, word, fontSize));
			return words;
		}
		/// <summary>
		/// Fills lines greedily. With avWidth 100, avHeight 40, line height 15 and words 60, 50,
		/// 50, the first line is reserved (25 left), 60 starts it, and 50 overflows onto a new line
		/// (10 left). The last 50 also overflows, but no height remains, so it stays on the second
		/// line.
		/// </summary>
		static TextBlock BuildTextBlock(List<TextWord> words, double avWidth, double avHeight) {
			if(double.IsPositiveInfinity(avWidth))
				return new TextBlock(new List<TextLine> { new TextLine(words) });
			var textLines = new List<List<TextWord>>(words.Count);
			textLines.Add(new List<TextWord>(words.Count));
			var totalWidth = 0.0;
			double lineHeight = words.Max(x => x.Height);
			avHeight -= lineHeight;
			for(int i = 0; i < words.Count; i++) {
				var word = words[i];
				// The first word on an empty line is always placed, even when it is wider than
				// avWidth. After a newline marker totalWidth is 0, so the next word joins the
				// marker's line.
				if(totalWidth == 0 && word.Text != Environment.NewLine) {
					textLines.Last().Add(word);
					totalWidth = word.Width;
				} else if(totalWidth + word.Width > avWidth && avHeight - lineHeight >= 0 || word.Text == Environment.NewLine) {
					textLines.Add(new List<TextWord>());
					textLines.Last().Add(word);
					totalWidth = word.Width;
					avHeight -= lineHeight;
				} else {
					textLines.Last().Add(word);
					totalWidth += word.Width;
				}
			}
			return new TextBlock(textLines.Select(x => new TextLine(x)).ToList());
		}
		#region TypefaceInfo
		class TypefaceInfo {
			public FontFamily FontFamily { get; private set; }
			public FontStyle FontStyle { get; private set; }
			public FontWeight FontWeight { get; private set; }
			public FontStretch FontStretch { get; private set; }
			public TypefaceInfo(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch) {
				FontFamily = fontFamily;
				FontStyle = fontStyle;
				FontWeight = fontWeight;
				FontStretch = fontStretch;
			}
			public override bool Equals(object obj) {
				var typefaceInfo = obj as TypefaceInfo;
				if(typefaceInfo == null)
					return false;
				// Two keys match when all four font properties are equal, so repeated requests for
				// the same font reuse one Typeface.
				return this.FontFamily == typefaceInfo.FontFamily && typefaceInfo.FontStyle == FontStyle && typefaceInfo.FontWeight == FontWeight && this.FontStretch == typefaceInfo.FontStretch;
			}
			public override int GetHashCode() {
				return FontFamily.GetHashCode() ^
					   FontStyle.GetHashCode() ^
					   FontWeight.GetHashCode() ^
					   FontStretch.GetHashCode();
			}
		}
		#endregion
		/// <summary>
		/// Because the field is ThreadStatic, each thread has its own cache. The getter creates it
		/// lazily, since a field initializer would run for only one thread.
		/// </summary>
		[ThreadStatic]
		static Dictionary<TypefaceInfo, Typeface> typefaces;
		static Dictionary<TypefaceInfo, Typeface> Typefaces { get { return typefaces ?? (typefaces = new Dictionary<TypefaceInfo, Typeface>()); } }
		static Typeface GetTypeface(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch) {
			var typefaceInfo = new TypefaceInfo(fontFamily, fontStyle, fontWeight, fontStretch);
			Typeface result;
			if(!Typefaces.TryGetValue(typefaceInfo, out result))
				Typefaces.Add(typefaceInfo, result = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch));
			return result;
		}
		static GlyphTypeface GetGlyphTypeface(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch) {
			var typeface = GetTypeface(fontFamily, fontStyle, fontWeight, fontStretch);
			GlyphTypeface glyphTypeface;
			// If no glyph typeface exists, the result is null, and the glyph-run path then reports
			// a zero size.
			typeface.TryGetGlyphTypeface(out glyphTypeface);
			return glyphTypeface;
		}
		/// <summary>
		/// Returns false for text longer than ushort.MaxValue, or for any character outside the
		/// code ranges [32,127) and [1040,1104). For example, a tab (code 9) forces the
		/// FormattedText path.
		/// </summary>
		static bool CheckText(string text) {
			if(string.IsNullOrEmpty(text))
				return true;
			if(text.Length > ushort.MaxValue)
				return false;
			foreach(char c in text)
				if(c < 32 || c >= 127)
					if(c < 1040 || c >= 1104)
						return false;
			return true;
		}
		static FastTextBlockRenderMode GetActualMode(FlowDirection flowDirection, string text) {
			return FastTextBlock.RenderMode == FastTextBlockRenderMode.FormattedText || flowDirection == FlowDirection.RightToLeft || !CheckText(text) ? FastTextBlockRenderMode.FormattedText : FastTextBlockRenderMode.GlyphRun;
		}
		IStrategy CreateStrategy() {
			return this.actualMode == FastTextBlockRenderMode.FormattedText ? (IStrategy)new FormattedTextStrategy() : new GlyphRunStrategy();
		}
		IStrategy strategy;
		FlowDirection flowDirection;
		FastTextBlockRenderMode actualMode;
		public Size Invalidate(Brush foreground, string text, bool wordWrap, double fontSize, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, FlowDirection flowDirection) {
			this.flowDirection = flowDirection;
			var newActualMode = GetActualMode(flowDirection, text);
			// A strategy is kept while the mode stays the same. Each Invalidate replaces the state
			// it holds.
			if(actualMode != newActualMode || strategy == null) {
				actualMode = newActualMode;
				strategy = CreateStrategy();
			}
			Size result = strategy.Invalidate(foreground, text, wordWrap, fontSize, fontFamily, fontStyle, fontWeight, fontStretch, this.flowDirection == FlowDirection.RightToLeft);
			result = RotatablePanelBase.StretchHelper.GetScaledSize(result);
			return result;
		}
		/// <summary>
		/// Invalidate must have run first; before that, strategy is null.
		/// </summary>
		public Size Measure(Size avSize) {
			Size size = strategy.Measure(avSize);
			size = RotatablePanelBase.StretchHelper.GetScaledCeilingSize(size);
			return size;
		}
		public void Render(DrawingContext context, Point pt, Size size) {
			strategy.Render(context, pt, size);
		}
	}
}
