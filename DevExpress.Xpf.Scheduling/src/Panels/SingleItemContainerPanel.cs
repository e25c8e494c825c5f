/*
 * Lays out one child inside a vertically scrolled strip of cells, placing it at a fractional cell
 * position and hiding it when that position leaves the scrolled range. The constructor creates the
 * single child, and items sources are rejected. Before each measure, the extent is set to
 * CellsCount and the viewport to the available height divided by CellMinSize. Arrange sums cell
 * sizes from the scroll offset to PositionInCells to find where to center the child.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class SingleItemContainerPanel<TChild> : ItemsScrollPanel<TChild>, ISingleItemContainerPanel where TChild : FrameworkElement {
		public static readonly DependencyProperty CellsCountProperty;
		public static readonly DependencyProperty CellMinSizeProperty;
		public static readonly DependencyProperty CellsAutoSizeProperty;
		public static readonly DependencyProperty PositionInCellsProperty;
		public static readonly DependencyProperty ScrollOffsetProperty;
		public static readonly DependencyProperty IsChildVisibleProperty;
		public double CellsCount {
			get { return (double)GetValue(CellsCountProperty); }
			set { SetValue(CellsCountProperty, value); }
		}
		public double CellMinSize {
			get { return (double)GetValue(CellMinSizeProperty); }
			set { SetValue(CellMinSizeProperty, value); }
		}
		public bool CellsAutoSize {
			get { return (bool)GetValue(CellsAutoSizeProperty); }
			set { SetValue(CellsAutoSizeProperty, value); }
		}
		public double PositionInCells {
			get { return (double)GetValue(PositionInCellsProperty); }
			set { SetValue(PositionInCellsProperty, value); }
		}
		public double ScrollOffset {
			get { return (double)GetValue(ScrollOffsetProperty); }
			set { SetValue(ScrollOffsetProperty, value); }
		}
		public bool IsChildVisible {
			get { return (bool)GetValue(IsChildVisibleProperty); }
			set { SetValue(IsChildVisibleProperty, value); }
		}
		/// <summary>
		/// The layout properties affect measure. ScrollOffset instead writes straight into
		/// VScrollInfo.Offset through its callback.
		/// </summary>
		static SingleItemContainerPanel() {
			DependencyPropertyRegistrator<SingleItemContainerPanel<TChild>>.New()
				.OverrideMetadata(OrientationProperty, DefaultValues.SingleItemContainerPanel.Orientation)
				.Register(x => x.CellsCount, out CellsCountProperty, DefaultValues.SingleItemContainerPanel.CellsCount, FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.CellMinSize, out CellMinSizeProperty, DefaultValues.SingleItemContainerPanel.CellMinSize, FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.PositionInCells, out PositionInCellsProperty, DefaultValues.SingleItemContainerPanel.PositionInCells, FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.CellsAutoSize, out CellsAutoSizeProperty, DefaultValues.SingleItemContainerPanel.CellsAutoSize, FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.ScrollOffset, out ScrollOffsetProperty, DefaultValues.SingleItemContainerPanel.ScrollOffset, (x, oldValue, newValue) => {
					x.OnScrollOffsetChanged(oldValue, newValue);
				})
				.Register(x => x.IsChildVisible, out IsChildVisibleProperty, DefaultValues.SingleItemContainerPanel.IsChildVisible, FrameworkPropertyMetadataOptions.AffectsMeasure);
		}
		/// <summary>
		/// The child is created once, with a null argument, and added to the children collection.
		/// Child keeps it for measure and arrange.
		/// </summary>
		protected SingleItemContainerPanel() {
			Child = CreateChild(null);
			ChildrenCore.Add(Child);
		}
		/// <summary>
		/// Scrolling is always vertical here, whatever the Orientation property holds.
		/// </summary>
		protected override Orientation LogicalOrientation {
			get { return Orientation.Vertical; }
		}
		protected TChild Child { get; private set; }
		/// <summary>
		/// Assigning an items source throws, and collection change notifications are ignored. The
		/// panel hosts only the child made in the constructor.
		/// </summary>
		protected override void OnItemsSourceChanged(IList oldValue, IList newValue) {
			throw new NotSupportedException();
		}
		protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { }
		protected override void OnOrientationChanged(Orientation oldValue, Orientation newValue) {
			base.OnOrientationChanged(oldValue, newValue);
			this.InvalidateMeasure();
			this.InvalidateArrange();
		}
		protected override void OnVOffsetChanged(double oldValue, double newValue) {
			base.OnVOffsetChanged(oldValue, newValue);
			this.InvalidateMeasure();
			this.InvalidateArrange();
		}
		/// <summary>
		/// Computes how many cells fit at minimum size: a height of 200 with CellMinSize 40 gives
		/// 5. A 0/0 result becomes 0. The value is then clamped to the extent, so CalculateExtent
		/// must run first. An infinite height is cut to CellsCount by the clamp.
		/// </summary>
		void CalculateViewport(Size size) {
			double viewport = size.Height / CellMinSize;
			VScrollInfo.Viewport = double.IsNaN(viewport) ? 0 : viewport;
			VScrollInfo.Viewport = Math.Min(VScrollInfo.Viewport, VScrollInfo.Extent);
		}
		void CalculateExtent() {
			VScrollInfo.Extent = CellsCount;
		}
		void OnScrollOffsetChanged(double oldValue, double newValue) {
			VScrollInfo.Offset = newValue;
		}
		protected override void InvalidateMeasureInternal() { }
		/// <summary>
		/// Extent comes before viewport because the viewport is clamped against it.
		/// </summary>
		protected override Size BeforeMeasureOverride(Size avSize) {
			var avSize1 = base.BeforeMeasureOverride(avSize);
			CalculateExtent();
			CalculateViewport(avSize1);
			InvalidateScrollInfo();
			return avSize1;
		}
		protected override Size MeasureOverrideCore(Size avSize) {
			if(!IsChildVisible) {
				Child.Visibility = Visibility.Collapsed;
				return new Size();
			}
			// The range starts at the whole part of the offset and spans Extent cells. With Offset
			// 3.7 and Extent 10, the child shows for positions 3 to 13, so a position of 2.5
			// collapses it.
			double startOffset = (int)VScrollInfo.Offset;
			double finishOffset = startOffset + VScrollInfo.Extent;
			if(PositionInCells < startOffset || PositionInCells > finishOffset) {
				Child.Visibility = Visibility.Collapsed;
			} else {
				Child.Visibility = Visibility.Visible;
				MeasureChild(Child, new Size(avSize.Width, double.PositiveInfinity));
			}
			var desiredChildSize = GetDesiredSize(Child);
			var desiredSize = new Size(desiredChildSize.Width, avSize.Height);
			// The panel takes all available height unless that height is infinite; in that case it
			// falls back to the child's height.
			if(double.IsPositiveInfinity(desiredSize.Height)) {
				desiredSize.Height = desiredChildSize.Height;
			}
			return desiredSize;
		}
		protected override Rect ArrangeOverrideCore(Rect avRect) {
			if(Child.Visibility == Visibility.Collapsed) {
				return avRect;
			}
			double offset = avRect.Top;
			int i = (int)VScrollInfo.Offset;
			// Adds the full size of each cell from the whole part of the offset up to the cell
			// before the whole part of PositionInCells.
			while(i < (int)PositionInCells) {
				offset += GetNormalizedSize(CellMinSize, avRect.Height, CellsCount, i, CellsAutoSize);
				i++;
			}
			// A fractional position adds that fraction of the following cell's size. Example, if
			// every normalized size came to 20: Offset 2.25 and position 4.5 sum cells 2 and 3 to
			// 40 and add 10. They then subtract 0.25 × 20 = 5, then half the child's height, so a
			// 20-high child lands at Top + 35, centered.
			int index = (PositionInCells % 1 == 0) ? (int)PositionInCells : (int)PositionInCells + 1;
			double normalizedSize = GetNormalizedSize(CellMinSize, avRect.Height, CellsCount, index, CellsAutoSize);
			offset += normalizedSize * (PositionInCells % 1);
			var desiredChildSize = GetDesiredSize(Child);
			var commonNormalizedSize = GetNormalizedCommonSize(avRect.Height, VScrollInfo.Viewport, CellMinSize, CellsAutoSize);
			offset -= ((VScrollInfo.Offset % 1) * commonNormalizedSize);
			offset -= desiredChildSize.Height / 2;
			ArrangeChild(Child, new Rect(new Point(0, offset), new Size(avRect.Width, desiredChildSize.Height)));
			return avRect;
		}
	}
}
