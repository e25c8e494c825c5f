/*
 * Provides color and brush transforms that XAML can compose and apply. An HLS tuner adjusts hue,
 * lightness, saturation or alpha. A helper applies color transforms to solid and gradient brushes.
 * Small transform classes each wrap one helper call plus an optional alpha override. Color
 * transforms return a Color, while brush transforms turn their resulting color into a brush
 * through BrushesCache. GroupColorTransform chains color transforms in order, and each markup
 * extension builds a new transform, or, for the two Execute extensions, applies a given transform
 * to a given Color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;
using System.Windows.Markup;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Common {
	/// <summary>
	/// Converts a color to hue, lightness and saturation in [0,1] plus alpha in [0,255], nudges
	/// each one by a factor, then converts back.
	/// </summary>
	class HLSColorTuner {
		/// <summary>
		/// Each factor goes through TuneCoef on its own, and a factor of zero leaves that component
		/// as it was, so TuneHLS(c, 0, 0, 0, 0) returns c up to rounding in the round trip.
		/// </summary>
		internal static Color TuneHLS(Color c, double hFactor, double lFactor, double sFactor, double aFactor) {
		   double h, l, s, a;
			ToHLS(c, out h, out l, out s, out a);
			h = TuneCoef(h, 1, hFactor);
			l = TuneCoef(l, 1, lFactor);
			s = TuneCoef(s, 1, sFactor);
			a = TuneCoef(a, 255, aFactor);
			return FromHLS(h, l, s, a);
		}
		/// <summary>
		/// A positive factor moves x toward max by that fraction, and a negative one moves it
		/// toward zero; both are clamped to magnitude 1, so the result stays in [0,max] when x
		/// does. With x = 0.4 and max = 1, factor 0.5 gives 0.4 + 0.6 * 0.5 = 0.7, factor -0.5
		/// gives 0.4 - 0.2 = 0.2, and factor 3 is clamped to 1 and gives 1.
		/// </summary>
		static double TuneCoef(double x, double max, double factor) {
			if(factor == 0)
				return x;
			if(factor > 0) {
				factor = Math.Min(1, factor);
				return x + (max - x) * factor;
			}
			factor = Math.Max(-1, factor);
			return x + x * factor;
		}
		/// <summary>
		/// Channels are scaled to [0,1], and lightness is the midpoint of the largest and smallest
		/// channel. A near-zero spread means grey, with hue and saturation both zero.
		/// </summary>
		static void ToHLS(Color c, out double h, out double l, out double s, out double a) {
			double R = c.R / 255.0;
			double G = c.G / 255.0;
			double B = c.B / 255.0;
			double max = Math.Max(R, Math.Max(G, B));
			double min = Math.Min(R, Math.Min(G, B));
			double D = max - min;
			double summ = max + min;
			l = summ / 2;
			a = c.A;
			if(IsZero(D)) {
				h = 0;
				s = 0;
				return;
			}
			// The spread is divided by the sum or by its complement, depending on which half of
			// the lightness range the color falls in.
			s = l < 0.5 ? D / (summ) : D / (2 - summ);
			// Hue is measured from the dominant channel in sixths of the circle. For pure red
			// (255,0,0): D = 1 and gDelta = bDelta = 2/3, so h = 0, with l = 0.5 and s = 1.
			double rDelta = ((max - R) / 6 + D / 2) / D;
			double gDelta = ((max - G) / 6 + D / 2) / D;
			double bDelta = ((max - B) / 6 + D / 2) / D;
			if(IsZero(R - max))
				h = bDelta - gDelta;
			else if(IsZero(G - max))
				h = 1.0 / 3.0 + rDelta - bDelta;
			else if(IsZero(B - max))
				h = 2.0 / 3.0 + gDelta - rDelta;
			else
				h = 0;
			// Wraps hue back into [0,1]. A negative value arises when red dominates and green is
			// below blue, since then gDelta exceeds bDelta.
			if(h < 0) {
				h++;
				return;
			}
			if(h > 1)
				h--;
		}
		/// <summary>
		/// Inverse of ToHLS. Zero saturation gives three equal channels at the lightness; otherwise
		/// each channel is read from one curve shifted by a third of the hue circle, then scaled to
		/// 0–255 and rounded.
		/// </summary>
		static Color FromHLS(double h, double l, double s, double a) {
			double R;
			double G;
			double B;
			if(IsZero(s)) {
				R = l;
				G = l;
				B = l;
			}
			else {
				// q is the top and p the bottom of the channel range for this lightness and
				// saturation.
				double q = l < 0.5 ? l * (1 + s) : l + s - s * l;
				double p = 2 * l - q;
				R = HLSColorCalc(h + 0.333333333333333, p, q);
				G = HLSColorCalc(h, p, q);
				B = HLSColorCalc(h - 0.333333333333333, p, q);
			}
			R = System.Math.Round(R * 255);
			G = System.Math.Round(G * 255);
			B = System.Math.Round(B * 255);
			byte A = (byte)Math.Round(a);
			byte r = (byte)R;
			byte g = (byte)G;
			byte b = (byte)B;
			return Color.FromArgb(A, r, g, b);
		}
		/// <summary>
		/// Gives one channel for hue position c. After wrapping c once into [0,1], it rises
		/// linearly from p to q over the first sixth, holds q until one half, falls back to p by
		/// two thirds, and stays at p after that.
		/// </summary>
		private static double HLSColorCalc(double c, double p, double q) {
			if(c < 0)
				c += 1;
			else if(c > 1)
				c -= 1;
			if((c * 6) < 1)
				return p + (q - p) * 6 * c;
			if((c * 2) < 1)
				return q;
			if((c * 3) < 2)
				return p + (q - p) * ((2.0 / 3.0) - c) * 6;
			return p;
		}
		/// <summary>
		/// The 0.0001 tolerance keeps rounding noise from counting as a non-zero spread or
		/// saturation.
		/// </summary>
		static bool IsZero(double x) { return Math.Abs(x) < 0.0001; }
	}
	/// <summary>
	/// Applies brush transforms to each brush kind and wraps the single color operations used by
	/// the transform classes.
	/// </summary>
	static class ColorTransformHelper {
		/// <summary>
		/// Only a SolidColorBrush has a single color; any other brush yields white.
		/// </summary>
		static Color GetBrushColor(Brush brush) {
			if(brush is SolidColorBrush)
				return ((SolidColorBrush)brush).Color;
			return Colors.White;
		}
		static Brush ExecuteBrushTransform_SolidColorBrush(IBrushTransform transform, SolidColorBrush brush) {
			return transform.Transform(brush.Color);
		}
		/// <summary>
		/// Works on a CloneCurrentValue copy, so the caller's brush and its stops are left as they
		/// were. Each stop takes the color of the brush the transform returns, or white when that
		/// brush is not solid.
		/// </summary>
		static Brush ExecuteBrushTransform_GradientBrush(IBrushTransform transform, GradientBrush brush) {
			GradientBrush newBrush = brush.CloneCurrentValue();
			foreach(GradientStop x in newBrush.GradientStops)
				x.Color = GetBrushColor(transform.Transform(x.Color));
			return newBrush;
		}
		/// <summary>
		/// Brushes that are neither solid nor gradient come back unchanged, as the same instance.
		/// </summary>
		public static Brush ExecuteBrushTransform(IBrushTransform transform, Brush brush) {
			if(brush is SolidColorBrush)
				return ExecuteBrushTransform_SolidColorBrush(transform, (SolidColorBrush)brush);
			if(brush is GradientBrush)
				return ExecuteBrushTransform_GradientBrush(transform, (GradientBrush)brush);
			return brush;
		}
		/// <summary>
		/// Color is a struct, so the assignment changes only the local copy. A null overrideA keeps
		/// the input alpha.
		/// </summary>
		public static Color OverrideATransform(Color color, byte? overrideA) {
			if(overrideA.HasValue)
				color.A = overrideA.Value;
			return color;
		}
		/// <summary>
		/// Only lightness changes: positive brightness moves toward white and negative toward
		/// black, with the magnitude clamped to 1.
		/// </summary>
		public static Color BrightnessTransform(Color color, double brightness) {
			return HLSColorTuner.TuneHLS(color, 0, brightness, 0, 0);
		}
		/// <summary>
		/// WPF Color multiplication scales the alpha channel as well as red, green and blue.
		/// </summary>
		public static Color MultiplyTransform(Color color, float factor) {
			return color * factor;
		}
	}
	/// <summary>
	/// Subclasses implement the color step as a protected method, which is reachable only through
	/// the explicit IColorTransform implementation.
	/// </summary>
	public abstract class ColorTransformBase : IColorTransform {
		protected abstract Color Transform(Color color);
		#region IColorTransform
		Color IColorTransform.Transform(Color color) { return Transform(color); }
		#endregion
	}
	/// <summary>
	/// Same pattern as ColorTransformBase, but the interface returns a brush from BrushesCache for
	/// the transformed color.
	/// </summary>
	public abstract class BrushTransformBase : IBrushTransform {
		protected abstract Color Transform(Color color);
		#region IBrushTransform
		Brush IBrushTransform.Transform(Color color) { return BrushesCache.GetBrush(Transform(color)); }
		#endregion
	}
	/// <summary>
	/// ContentProperty lets child transforms be written directly inside the element in XAML.
	/// </summary>
	[ContentProperty("Children")]
	public class GroupColorTransform : IColorTransform {
		public List<IColorTransform> Children { get; private set; }
		public GroupColorTransform() {
			Children = new List<IColorTransform>();
		}
		#region IColorTransform
		/// <summary>
		/// Applies the children in list order, each receiving the previous result. With no
		/// children, the input comes back unchanged.
		/// </summary>
		Color IColorTransform.Transform(Color color) {
			Children.ForEach(x => color = x.Transform(color));
			return color;
		}
		#endregion
	}
	public class IdentityColorTransform : ColorTransformBase {
		public byte? OverrideA { get; set; }
		protected override Color Transform(Color color) {
			return ColorTransformHelper.OverrideATransform(color, OverrideA);
		}
	}
	public class IdentityBrushTransform : BrushTransformBase {
		public byte? OverrideA { get; set; }
		protected override Color Transform(Color color) {
			return ColorTransformHelper.OverrideATransform(color, OverrideA);
		}
	}
	public class BrightnessColorTransform : ColorTransformBase {
		public byte? OverrideA { get; set; }
		public double Brightness { get; set; }
		protected override Color Transform(Color color) {
			color = ColorTransformHelper.BrightnessTransform(color, Brightness);
			color = ColorTransformHelper.OverrideATransform(color, OverrideA);
			return color;
		}
	}
	public class BrightnessBrushTransform : BrushTransformBase {
		public byte? OverrideA { get; set; }
		public double Brightness { get; set; }
		protected override Color Transform(Color color) {
			color = ColorTransformHelper.BrightnessTransform(color, Brightness);
			color = ColorTransformHelper.OverrideATransform(color, OverrideA);
			return color;
		}
	}
	public class MultiplyColorTransform : ColorTransformBase {
		public byte? OverrideA { get; set; }
		public float Factor { get; set; }
		/// <summary>
		/// Defaults to 1, so an unset Factor multiplies by one.
		/// </summary>
		public MultiplyColorTransform() {
			Factor = 1f;
		}
		protected override Color Transform(Color color) {
			// Unlike MultiplyBrushTransform, this keeps the alpha scaled by the multiplication
			// unless OverrideA is set.
			color = ColorTransformHelper.MultiplyTransform(color, Factor);
			color = ColorTransformHelper.OverrideATransform(color, OverrideA);
			return color;
		}
	}
	public class MultiplyBrushTransform : BrushTransformBase {
		public byte? OverrideA { get; set; }
		public float Factor { get; set; }
		public MultiplyBrushTransform() {
			Factor = 1f;
		}
		protected override Color Transform(Color color) {
			// Alpha is saved before the multiplication and restored after it, so without OverrideA
			// only the color channels are scaled.
			byte currentA = color.A;
			color = ColorTransformHelper.MultiplyTransform(color, Factor);
			color = ColorTransformHelper.OverrideATransform(color, OverrideA ?? currentA);
			return color;
		}
	}
	public class OverrideColorTransform : IColorTransform {
		public Color OverrideColor { get; set; }
		#region IColorTransform
		Color IColorTransform.Transform(Color color) { return OverrideColor; }
		#endregion
	}
	public class OverrideBrushTransform : IBrushTransform {
		public Brush OverrideBrush { get; set; }
		#region IBrushTransform
		/// <summary>
		/// A null OverrideBrush falls back to a brush for the incoming color, so the transform then
		/// acts as identity.
		/// </summary>
		Brush IBrushTransform.Transform(Color color) { return OverrideBrush ?? BrushesCache.GetBrush(color); }
		#endregion
	}
	public class IdentityColorTransformExtension : MarkupExtension {
		public byte? OverrideA { get; set; }
		/// <summary>
		/// Every call returns a new transform, so separate uses in XAML never share one instance.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new IdentityColorTransform() { OverrideA = OverrideA };
		}
	}
	public class IdentityBrushTransformExtension : MarkupExtension {
		public byte? OverrideA { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new IdentityBrushTransform() { OverrideA = OverrideA };
		}
	}
	public class BrightnessColorTransformExtension : MarkupExtension {
		public byte? OverrideA { get; set; }
		public double Brightness { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new BrightnessColorTransform() { Brightness = Brightness, OverrideA = OverrideA };
		}
	}
	public class BrightnessBrushTransformExtension : MarkupExtension {
		public byte? OverrideA { get; set; }
		public double Brightness { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new BrightnessBrushTransform() { Brightness = Brightness, OverrideA = OverrideA };
		}
	}
	public class MultiplyColorTransformExtension : MarkupExtension {
		public byte? OverrideA { get; set; }
		public float Factor { get; set; }
		public MultiplyColorTransformExtension() {
			Factor = 1f;
		}
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new MultiplyColorTransform() { Factor = Factor, OverrideA = OverrideA };
		}
	}
	public class MultiplyBrushTransformExtension : MarkupExtension {
		public byte? OverrideA { get; set; }
		public float Factor { get; set; }
		public MultiplyBrushTransformExtension() {
			Factor = 1f;
		}
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new MultiplyBrushTransform() { Factor = Factor, OverrideA = OverrideA };
		}
	}
	public class OverrideColorTransformExtension : MarkupExtension {
		public Color OverrideColor { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new OverrideColorTransform() { OverrideColor = OverrideColor };
		}
	}
	public class OverrideBrushTransformExtension : MarkupExtension {
		public Brush OverrideBrush { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new OverrideBrushTransform() { OverrideBrush = OverrideBrush };
		}
	}
	public class ExecuteColorTransformExtension : MarkupExtension {
		public Color Color { get; set; }
		public IColorTransform Transform { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			// With no Transform, the Color itself is returned; otherwise its transformed value is
			// returned.
			return Transform != null ? Transform.Transform(Color) : Color;
		}
	}
	public class ExecuteBrushTransformExtension : MarkupExtension {
		public Color Color { get; set; }
		public IBrushTransform Transform { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			// With no Transform, the result is a BrushesCache brush for Color.
			return Transform != null ? Transform.Transform(Color) : BrushesCache.GetBrush(Color);
		}
	}
}
