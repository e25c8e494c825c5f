/*
 * Lists the two text rendering modes: glyph run or formatted text.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	public enum FastTextBlockRenderMode {
		GlyphRun,
		FormattedText
	}
}
