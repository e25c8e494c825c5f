/*
 * Draws a header's background and up to four border lines, using values copied from the
 * HeaderControl that owns it. SetOwner subscribes to the owner's DependencyPropertyChanged.
 * Changes to the brush, thickness or vertical size refresh the cached settings; changes to the
 * Show*Border flags refresh the flags. In both cases the pens are rebuilt afterwards, because
 * UpdatePens reads the brush, thickness and flag fields. OnRender draws only from these fields, so
 * nothing is drawn from the owner directly.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class HeaderBorder : FrameworkElement {
		/// <summary>
		/// Cached copies of owner properties; they are refreshed only through SetOwner and the
		/// owner change handler.
		/// </summary>
		HeaderControl owner;
		Brush background;
		Thickness borderThickness;
		Brush borderBrush;
		bool showLeftBorder;
		bool showTopBorder;
		bool showRightBorder;
		bool showBottomBorder;
		double leftBorderThickness;
		double rightBorderThickness;
		double topBorderThickness;
		double bottomBorderThickness;
		GridLength verticalBorderSize;
		/// <summary>
		/// A null pen means that side is not drawn.
		/// </summary>
		Pen leftPen;
		Pen rightPen;
		Pen topPen;
		Pen bottomPen;
		/// <summary>
		/// Detaching from the previous owner first stops its property changes from reaching this
		/// element. The three updates run in this order because UpdatePens depends on values set by
		/// the first two.
		/// </summary>
		internal void SetOwner(HeaderControl owner) {
			if(this.owner != null)
				this.owner.DependencyPropertyChanged -= OnOwnerDependencyPropertyChanged;
			this.owner = owner;
			if(owner != null) {
				owner.DependencyPropertyChanged += OnOwnerDependencyPropertyChanged;
				IItemData itemData = ItemData.GetItemData(owner);
				UpdateBorderSettingsChanged();
				UpdateShowBorders();
				UpdatePens();
			}
		}
		/// <summary>
		/// Each line is offset by half its thickness, so the stroke lies inside the bounds.
		/// Example: width 100 with a right thickness of 2 puts the right line at x = 99.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext) {
			base.OnRender(drawingContext);
			if(background != null)
				drawingContext.DrawRectangle(background, null, new Rect(new Point(), RenderSize));
			if(leftPen != null) {
				double x = leftBorderThickness / 2.0;
				// Vertical borders run from the bottom up by GetVerticalBorderSize, so they can
				// cover only the lower part of the header.
				double y = RenderSize.Height - GetVerticalBorderSize(RenderSize);
				drawingContext.DrawLine(leftPen, new Point(x, y), new Point(x, RenderSize.Height));
			}
			if(rightPen != null) {
				double x = RenderSize.Width - rightBorderThickness / 2.0;
				double y = RenderSize.Height - GetVerticalBorderSize(RenderSize);
				drawingContext.DrawLine(rightPen, new Point(x, y), new Point(x, RenderSize.Height));
			}
			if(topPen != null) {
				double y = topBorderThickness / 2.0;
				drawingContext.DrawLine(topPen, new Point(0.0, y), new Point(RenderSize.Width, y));
			}
			if(bottomPen != null) {
				double y = RenderSize.Height - bottomBorderThickness / 2.0;
				drawingContext.DrawLine(bottomPen, new Point(0.0, y), new Point(RenderSize.Width, y));
			}
		}
		/// <summary>
		/// Auto gives the full height. Absolute gives the value in units. Star gives a fraction of
		/// the height, so 0.5* on a 40-unit header yields 20 and the line spans y = 20 to 40.
		/// </summary>
		double GetVerticalBorderSize(Size renderSize) {
			if(verticalBorderSize.IsAuto)
				return renderSize.Height;
			if(verticalBorderSize.IsAbsolute)
				return verticalBorderSize.Value;
			if(verticalBorderSize.IsStar)
				return renderSize.Height * verticalBorderSize.Value;
			return 0.0;
		}
		/// <summary>
		/// Only the listed owner properties cause work; every other change is ignored.
		/// </summary>
		void OnOwnerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if(e.Property == Control.BackgroundProperty || e.Property == Control.BorderBrushProperty || e.Property == Control.BorderThicknessProperty || e.Property == HeaderControl.VerticalBorderSizeProperty) {
				UpdateBorderSettingsChanged();
				UpdatePens();
				return;
			}
			if(e.Property == HeaderControl.ShowLeftBorderProperty || e.Property == HeaderControl.ShowRightBorderProperty || e.Property == HeaderControl.ShowTopBorderProperty || e.Property == HeaderControl.ShowBottomBorderProperty) {
				UpdateShowBorders();
				UpdatePens();
			}
		}
		void UpdateBorderSettingsChanged() {
			if(owner == null)
				return;
			background = owner.Background;
			borderBrush = owner.BorderBrush;
			borderThickness = owner.BorderThickness;
			verticalBorderSize = owner.VerticalBorderSize;
			InvalidateVisual();
		}
		void UpdateShowBorders() {
			if(owner == null)
				return;
			showTopBorder = owner.ShowTopBorder;
			showLeftBorder = owner.ShowLeftBorder;
			showRightBorder = owner.ShowRightBorder;
			showBottomBorder = owner.ShowBottomBorder;
		}
		/// <summary>
		/// With no border brush, every pen is cleared and no border is drawn, whatever the Show*
		/// flags say.
		/// </summary>
		void UpdatePens() {
			if(borderBrush == null) {
				leftPen = null;
				rightPen = null;
				topPen = null;
				bottomPen = null;
				return;
			}
			// Thicknesses are scaled by the DPI correction, and these scaled values are also the
			// half-offsets OnRender uses.
			leftBorderThickness = borderThickness.Left * ScreenHelper.DpiThicknessCorrection;
			rightBorderThickness = borderThickness.Right * ScreenHelper.DpiThicknessCorrection;
			topBorderThickness = borderThickness.Top * ScreenHelper.DpiThicknessCorrection;
			bottomBorderThickness = borderThickness.Bottom * ScreenHelper.DpiThicknessCorrection;
			leftPen = showLeftBorder ? new Pen(borderBrush, leftBorderThickness) : null;
			rightPen = showRightBorder ? new Pen(borderBrush, rightBorderThickness) : null;
			topPen = showTopBorder ? new Pen(borderBrush, topBorderThickness) : null;
			bottomPen = showBottomBorder ? new Pen(borderBrush, bottomBorderThickness) : null;
			InvalidateVisual();
		}
	}
}
