/*
 * Base panel that lets one layout algorithm serve both orientations. Derived classes measure and
 * arrange in a logical horizontal frame, and this class swaps width with height, and X with Y, on
 * the way in and out whenever Orientation differs from the logical one. Children are measured and
 * arranged through the same swap, and the size getters return child sizes in the logical frame. A
 * nested helper snaps lengths to device pixels and spreads leftover pixels across items.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class RotatablePanelBase : Panel {
		public static readonly DependencyProperty OrientationProperty;
		static RotatablePanelBase() {
			// Clipping is on by default, and an Orientation change invalidates measure and
			// refreshes the cached swap flag.
			DependencyPropertyRegistrator<RotatablePanelBase>.New()
				.OverrideMetadata(ClipToBoundsProperty, true)
				.Register(x => x.Orientation, out OrientationProperty, Orientation.Horizontal,
						(RotatablePanelBase x, Orientation oldValue, Orientation newValue) => { x.OnOrientationChanged(oldValue, newValue); }, FrameworkPropertyMetadataOptions.AffectsMeasure);
		}
		protected abstract Size MeasureOverrideCore(Size avSize);
		protected abstract Rect ArrangeOverrideCore(Rect avRect);
		protected static Orientation InvertOrientation(Orientation orientation) {
			return orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
		}
		/// <summary>
		/// Sets the cached swap flag here because a property-changed callback does not run for the
		/// default value.
		/// </summary>
		protected RotatablePanelBase() {
			OrientationEqualsLogicalOrientation = Orientation == LogicalOrientation;
		}
		public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
		private SizeHelperBase OrientationHelper { get { return SizeHelperBase.GetDefineSizeHelper(OrientationEqualsLogicalOrientation ? Orientation.Horizontal : Orientation.Vertical); } }
		/// <summary>
		/// While HasLogicalOrientation is true the logical frame is horizontal, so only a vertical
		/// panel swaps axes.
		/// </summary>
		protected override Orientation LogicalOrientation { get { return HasLogicalOrientation ? Orientation.Horizontal : Orientation; } }
		protected bool OrientationEqualsLogicalOrientation { get; private set; }
		protected override bool HasLogicalOrientation { get { return true; } }
		protected virtual void OnOrientationChanged(Orientation oldValue, Orientation newValue) {
			if(!HasLogicalOrientation) {
				throw new InvalidOperationException();
			}
			OrientationEqualsLogicalOrientation = Orientation == LogicalOrientation;
		}
		protected override Size MeasureOverride(Size avSize) {
			avSize = CorrectSize(avSize);
			avSize = BeforeMeasureOverride(avSize);
			// Example: a vertical panel offered 100 wide by 300 high passes 300 by 100 to the
			// core, and a core result of 250 by 80 is reported as 80 by 250.
			Size measuredSize = MeasureOverrideCore(avSize);
			measuredSize = AfterMeasureOverride(measuredSize);
			measuredSize = CorrectSize(measuredSize);
			return measuredSize;
		}
		protected override Size ArrangeOverride(Size avSize) {
			var avRect = CorrectRect(new Rect(new Point(), avSize));
			avRect = BeforeArrangeOverride(avRect);
			var arrangedRect = ArrangeOverrideCore(avRect);
			arrangedRect = AfterArrangeOverride(arrangedRect);
			arrangedRect = CorrectRect(arrangedRect);
			return arrangedRect.Size;
		}
		protected virtual Size BeforeMeasureOverride(Size avSize) { return avSize; }
		protected virtual Size AfterMeasureOverride(Size avSize) { return avSize; }
		protected virtual Rect BeforeArrangeOverride(Rect avRect) { return avRect; }
		protected virtual Rect AfterArrangeOverride(Rect avRect) { return avRect; }
		protected virtual void MeasureChild(FrameworkElement child, Size size) {
			// The swap is its own inverse, so a logical size turns back into a physical one before
			// the child sees it.
			child.Measure(CorrectSize(size));
		}
		protected virtual void ArrangeChild(FrameworkElement child, Rect rect) {
			child.Arrange(CorrectRect(rect));
		}
		protected Size GetSize(FrameworkElement child, bool includeMargin = false) {
			// Margins are added in physical terms before the swap, so the returned size stays in
			// the logical frame.
			return CorrectSizeAndThickness(new Size(child.Width, child.Height), includeMargin, child.Margin);
		}
		protected Size GetMinSize(FrameworkElement child, bool includeMargin = false) {
			return CorrectSizeAndThickness(new Size(child.MinWidth, child.MinHeight), includeMargin, child.Margin);
		}
		protected Size GetMaxSize(FrameworkElement child, bool includeMargin = false) {
			return CorrectSizeAndThickness(new Size(child.MaxWidth, child.MaxHeight), includeMargin, child.Margin);
		}
		protected Size GetActualSize(FrameworkElement child, bool includeMargin = false) {
			return CorrectSizeAndThickness(new Size(child.ActualWidth, child.ActualHeight), includeMargin, child.Margin);
		}
		protected Size GetDesiredSize(FrameworkElement child, bool includeMargin = false) {
			return CorrectSizeAndThickness(child.DesiredSize, includeMargin, child.Margin);
		}
		protected Size GetRenderSize(FrameworkElement child) {
			return CorrectSize(child.RenderSize);
		}
		protected Size CorrectSize(Size size) {
			// Size.Empty holds negative infinities, which the Size constructor rejects, so it maps
			// to a zero size instead.
			if(size.IsEmpty) {
				return new Size();
			}
			return OrientationEqualsLogicalOrientation ? size : new Size(size.Height, size.Width);
		}
		protected Rect CorrectRect(Rect rect) {
			if(rect.IsEmpty) {
				return new Rect();
			}
			return OrientationEqualsLogicalOrientation ? rect : new Rect(rect.Y, rect.X, rect.Height, rect.Width);
		}
		private Size CorrectSizeAndThickness(Size size, bool includeThickness, Thickness thickness) {
			var resultSize = new Size(size.Width, size.Height);
			if(includeThickness) {
				resultSize.Width += thickness.Left + thickness.Right;
				resultSize.Height += thickness.Top + thickness.Bottom;
			}
			return CorrectSize(resultSize);
		}
		/// <summary>
		/// Replaces NaN or infinite sides with 0 and returns the input untouched when both are
		/// finite; for example, infinity by 50 becomes 0 by 50.
		/// </summary>
		internal static Size ValidateMeasureSize(Size size) {
			double width = size.Width;
			double height = size.Height;
			var isFixedSize = true;
			if(Double.IsNaN(width) || Double.IsInfinity(width)) {
				width = 0.0;
				isFixedSize = false;
			}
			if(Double.IsNaN(height) || Double.IsInfinity(height)) {
				height = 0.0;
				isFixedSize = false;
			}
			return isFixedSize ? size : new Size(width, height);
		}
		#region StretchItemsHelper
		public static class StretchHelper {
			static double? scaleX;
			/// <summary>
			/// Device scale factor, which tests can override; the snapping below works in device
			/// pixels.
			/// </summary>
			public static double ScaleX { get { return scaleX ?? ScreenHelper.ScaleX; } }
			internal static void SetScaleXInTests(double value) { scaleX = value; }
			internal static void ClearScaleXInTests() { scaleX = null; }
			public static Size GetScaledSize(Size sz) {
				return new Size(GetScaledSize(sz.Width), GetScaledSize(sz.Height));
			}
			public static Size GetScaledCeilingSize(Size sz) {
				return new Size(GetScaledCeilingSize(sz.Width), GetScaledCeilingSize(sz.Height));
			}
			/// <summary>
			/// Rounds a length to the nearest device pixel: with ScaleX 1.25, 10.3 is 12.875
			/// pixels, rounded to 13, giving 10.4.
			/// </summary>
			public static double GetScaledSize(double w) {
				double val = w * ScaleX;
				w -= (val - Math.Round(val)) / ScaleX;
				return w;
			}
			public static double GetScaledCeilingSize(double w) {
				double val = w * ScaleX;
				w -= (val - Math.Ceiling(val)) / ScaleX;
				return w;
			}
			/// <summary>
			/// Adds the item's share of spare device pixels, converted back to logical units, to
			/// the snapped item length.
			/// </summary>
			public static double GetStretchedSize(double itemW, double avW, double count, double index) {
				double stretchCoef = GetStretchCoef(itemW * count * ScaleX, avW * ScaleX, count, index);
				stretchCoef /= ScaleX;
				return GetScaledSize(itemW) + stretchCoef;
			}
			static double GetStretchCoef(double allW, double avW, double count, double index) {
				if(allW >= avW)
					return 0.0;
				// Wraps the index into 0..count-1, negative values included. Example: 3 items
				// needing 10 pixels in total with 23 available leave 13 spare; each item gets 4,
				// and the 1 remaining pixel goes to index 0, so the items grow by 5, 4 and 4.
				index -= count * Math.Floor(index / count);
				var freeW = avW - allW;
				var stretchW = Math.Floor(freeW / count);
				var remain = freeW - stretchW * count;
				index++;
				return remain >= index ? stretchW + 1 : stretchW;
			}
		}
		#endregion StretchItemsHelper
	}
}
