/*
 * Draws a single text value with a shared FastTextBlockRenderer instead of a full TextBlock. Any
 * change to the text, format, wrap or font properties calls InvalidateText. That only raises a
 * flag and requests a new measure and render. The next MeasureOverride rebuilds the formatted text
 * once through renderer.Invalidate and stores the full text size in MostDesiredSize, which also
 * re-measures the parent. OnRender then draws the text and, when trimming is on, sets an opacity
 * mask that fades text wider than the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.UI.Native;
using System.Windows.Controls;
using System.Linq.Expressions;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class FastTextBlock : FrameworkElement {
		public static readonly DependencyProperty TextProperty;
		public string Text {
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
		public static readonly DependencyProperty ObjectToStringProperty;
		public object ObjectToString {
			get { return GetValue(ObjectToStringProperty); }
			set { SetValue(ObjectToStringProperty, value); }
		}
		public static readonly DependencyProperty StringFormatProperty;
		public string StringFormat {
			get { return (string)GetValue(StringFormatProperty); }
			set { SetValue(StringFormatProperty, value); }
		}
		public static readonly DependencyProperty WordWrapProperty;
		public bool WordWrap {
			get { return (bool)GetValue(WordWrapProperty); }
			set { SetValue(WordWrapProperty, value); }
		}
		public static readonly DependencyProperty TrimmingModeProperty;
		public TrimmingMode TrimmingMode {
			get { return (TrimmingMode)GetValue(TrimmingModeProperty); }
			set { SetValue(TrimmingModeProperty, value); }
		}
		public static readonly DependencyProperty FontFamilyProperty;
		public FontFamily FontFamily {
			get { return (FontFamily)GetValue(FontFamilyProperty); }
			set { SetValue(FontFamilyProperty, value); }
		}
		public static readonly DependencyProperty FontStyleProperty;
		public FontStyle FontStyle {
			get { return (FontStyle)GetValue(FontStyleProperty); }
			set { SetValue(FontStyleProperty, value); }
		}
		public static readonly DependencyProperty FontWeightProperty;
		public FontWeight FontWeight {
			get { return (FontWeight)GetValue(FontWeightProperty); }
			set { SetValue(FontWeightProperty, value); }
		}
		public static readonly DependencyProperty FontStretchProperty;
		public FontStretch FontStretch {
			get { return (FontStretch)GetValue(FontStretchProperty); }
			set { SetValue(FontStretchProperty, value); }
		}
		public static readonly DependencyProperty FontSizeProperty;
		public double FontSize {
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}
		public static readonly DependencyProperty ForegroundProperty;
		public Brush Foreground {
			get { return (Brush)GetValue(ForegroundProperty); }
			set { SetValue(ForegroundProperty, value); }
		}
		public static readonly DependencyProperty MostDesiredSizeProperty;
		static readonly DependencyPropertyKey MostDesiredSizePropertyKey;
		/// <summary>
		/// Full, untrimmed text size from the renderer, or null while the text awaits rebuilding.
		/// </summary>
		public Size? MostDesiredSize { get { return (Size?)GetValue(MostDesiredSizeProperty); } private set { SetValue(MostDesiredSizePropertyKey, value); } }
		static FastTextBlock() {
			// Font properties take their defaults from TextElement's metadata. FlowDirection also
			// rebuilds the text. Nearest-neighbor scaling, aliased edges and ClipToBounds are
			// forced, so overflowing text is cut at the element's edge.
			DependencyPropertyRegistrator<FastTextBlock>.New()
				.AddOwner(x => x.Text, out TextProperty, TextBlock.TextProperty, null, x => x.OnTextChanged())
				.Register(x => x.ObjectToString, out ObjectToStringProperty, null, x => x.InvalidateText())
				.Register(x => x.StringFormat, out StringFormatProperty, null, x => x.InvalidateText())
				.Register(x => x.WordWrap, out WordWrapProperty, false, x => x.InvalidateText())
				.Register(x => x.TrimmingMode, out TrimmingModeProperty, TrimmingMode.None, x => x.UpdateOpacityMask())
				.AddOwner(x => x.FontFamily, out FontFamilyProperty, TextElement.FontFamilyProperty, (FontFamily)TextElement.FontFamilyProperty.DefaultMetadata.DefaultValue, x => x.InvalidateText())
				.AddOwner(x => x.FontStyle, out FontStyleProperty, TextElement.FontStyleProperty, (FontStyle)TextElement.FontStyleProperty.DefaultMetadata.DefaultValue, x => x.InvalidateText())
				.AddOwner(x => x.FontWeight, out FontWeightProperty, TextElement.FontWeightProperty, (FontWeight)TextElement.FontWeightProperty.DefaultMetadata.DefaultValue, x => x.InvalidateText())
				.AddOwner(x => x.FontStretch, out FontStretchProperty, TextElement.FontStretchProperty, (FontStretch)TextElement.FontStretchProperty.DefaultMetadata.DefaultValue, x => x.InvalidateText())
				.AddOwner(x => x.FontSize, out FontSizeProperty, TextElement.FontSizeProperty, (double)TextElement.FontSizeProperty.DefaultMetadata.DefaultValue, x => x.InvalidateText())
				.AddOwner(x => x.Foreground, out ForegroundProperty, TextElement.ForegroundProperty, (Brush)TextElement.ForegroundProperty.DefaultMetadata.DefaultValue, x => x.InvalidateText())
				.RegisterReadOnly(x => x.MostDesiredSize, out MostDesiredSizePropertyKey, out MostDesiredSizeProperty, null, FrameworkPropertyMetadataOptions.AffectsParentMeasure)

				.OverrideMetadata(FlowDirectionProperty, x => x.InvalidateText())

				.OverrideMetadata(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor)
				.OverrideMetadata(RenderOptions.EdgeModeProperty, EdgeMode.Aliased)
				.OverrideMetadata(ClipToBoundsProperty, true);
		}
		public static FastTextBlockRenderMode RenderMode { get; set; }
		FastTextBlockRenderer renderer;
		bool requireInvalidateFormattedText;
		public FastTextBlock() {
			this.renderer = new FastTextBlockRenderer();
			// Starts dirty so the first measure builds the formatted text.
			this.requireInvalidateFormattedText = true;
		}
		protected virtual void OnTextChanged() {
			InvalidateText();
		}
		internal void InvalidateBeforeMeasure() {
			// Skipped when nothing changed since the last rebuild, so repeated measures reuse the
			// renderer's formatted text.
			if(requireInvalidateFormattedText)
				MostDesiredSize = renderer.Invalidate(Foreground, GetText(), WordWrap, FontSize, FontFamily, FontStyle, FontWeight, FontStretch, FlowDirection);
			requireInvalidateFormattedText = false;
		}
		void InvalidateText() {
			requireInvalidateFormattedText = true;
			// Cleared at once so CreateOpacityBrush cannot use a size from the old text before the
			// next measure.
			MostDesiredSize = null;
			InvalidateMeasure();
			InvalidateVisual();
		}
		string GetText() {
			// Text wins over ObjectToString, and an empty Text falls through to it. StringFormat
			// is a composite format, so "Due {0}" with Text "5" gives "Due 5". With neither value
			// set, null is passed to the renderer.
			if(!string.IsNullOrEmpty(Text))
				return string.IsNullOrEmpty(StringFormat)
					? Text
					: string.Format(CultureInfo.CurrentUICulture, StringFormat, Text);
			if(ObjectToString != null)
				return string.IsNullOrEmpty(StringFormat)
					? ObjectToString.ToString()
					: string.Format(CultureInfo.CurrentUICulture, StringFormat, ObjectToString);
			return null;
		}
		protected override Size MeasureOverride(Size avSize) {
			// Runs before the size checks so MostDesiredSize stays current even when a zero size
			// is returned.
			InvalidateBeforeMeasure();
			// A collapsed element, or one offered 1 unit or less in either direction, takes no
			// space.
			return Visibility == Visibility.Collapsed || avSize.Width <= 1 || avSize.Height <= 1
				? default(Size)
				: renderer.Measure(avSize);
		}
		protected override void OnRender(DrawingContext context) {
			if(Visibility == Visibility.Collapsed || this.ActualWidth <= 1)
				return;
			renderer.Render(context, new Point(), this.RenderSize);
			// Recomputed on every render because the fade depends on ActualWidth, which can change
			// without the text changing.
			UpdateOpacityMask();
		}
		void UpdateOpacityMask() {
			if(TrimmingMode == TrimmingMode.None) {
				// Only writes when a mask exists, avoiding a needless property change.
				if(this.OpacityMask != null)
					this.OpacityMask = null;
				return;
			}
			// Fading the right edge only fits single-line text.
			if(WordWrap)
				throw new InvalidOperationException(@"FastTextBlock does not support text trimming when word wrapping is enabled.");
			this.OpacityMask = CreateOpacityBrush();
		}
		Brush CreateOpacityBrush() {
			if(Visibility == Visibility.Collapsed || this.ActualWidth <= 1.0)
				return null;
			if(!MostDesiredSize.HasValue)
				return null;
			// Text that fits within 1 unit of the width gets no mask.
			if(this.ActualWidth - MostDesiredSize.Value.Width >= -1)
				return null;
			var brush = new LinearGradientBrush() { StartPoint = new Point(0, 0.5), EndPoint = new Point(1, 0.5) };
			brush.GradientStops.Add(new GradientStop(Colors.Black, 0));
			// Offsets are fractions of the full text width. With ActualWidth 100 and desired width
			// 200, text is opaque up to 85/200 = 0.425 and fully transparent from 100/200 = 0.5.
			// The last 15 visible units therefore fade out.
			brush.GradientStops.Add(new GradientStop(Colors.Black, (ActualWidth - 15) / MostDesiredSize.Value.Width));
			brush.GradientStops.Add(new GradientStop(Colors.Transparent, ActualWidth / MostDesiredSize.Value.Width));
			brush.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));
			// Freezing makes the brush unmodifiable, which lets WPF skip change tracking for it.
			brush.Freeze();
			return brush;
		}
	}
}
