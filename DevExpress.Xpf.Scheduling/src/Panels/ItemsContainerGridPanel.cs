/*
 * Lays out item containers on a grid of logical rows and columns, taking each item's cell from the
 * getPosition delegate, and virtualizes them along the vertical axis. Scroll offset, extent and
 * viewport are all counted in rows: the extent is the row count and the viewport is the height
 * divided by the scaled row height. When the offset or viewport moves, the top and bottom row
 * bounds shift, and the set of visible source indexes is updated step by step from two item
 * orderings, one by start row and one by end row. A change to that set rebinds existing children
 * to new indexes, hides the rest and queues new children in childrenToAdd, which the next measure
 * pass inserts. Each child's ChildInfo holds a wanted visibility and an actual one. With deferred
 * rendering, the actual flag is raised in shuffled batches from a background task, and when
 * scrolling is allowed, the remaining items get children in idle-priority batches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core.Native;
namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class ItemsContainerGridPanel<TChild> : ItemsScrollPanel<TChild>, IItemsContainerGridPanel where TChild : FrameworkElement {
		/// <summary>
		/// Attached to each child; holds the ChildInfo record that links a container to its source
		/// index, grid cell and two visibility flags.
		/// </summary>
		[IgnoreDependencyPropertiesConsistencyChecker]
		static readonly DependencyProperty InfoProperty;
		public static readonly DependencyProperty AllowScrollProperty;
		public static readonly DependencyProperty ItemMinSizeProperty;
		public static readonly DependencyProperty AutoSizeProperty;
		public static readonly DependencyProperty ScrollOffsetProperty;
		public static readonly DependencyProperty RowsCountProperty;
		public static readonly DependencyProperty AdditionalRowsCountProperty;
		public static readonly DependencyProperty ColumnsCountProperty;
		public static readonly DependencyProperty DeferredRenderingProperty;
		public static readonly DependencyProperty DeferredRenderingRangeProperty;
		public static readonly DependencyProperty DeferredChildGenerationRangeProperty;
		public static readonly DependencyProperty IsOpacityAnimationEnabledProperty;
		public static readonly DependencyProperty OpacityAnimationProperty;
		internal static ChildInfo GetInfo(FrameworkElement obj) {
			return (ChildInfo)obj.GetValue(InfoProperty);
		}
		static void SetInfo(FrameworkElement obj, ChildInfo value) {
			obj.SetValue(InfoProperty, value);
		}
		public bool AllowScroll {
			get { return (bool)GetValue(AllowScrollProperty); }
			set { SetValue(AllowScrollProperty, value); }
		}
		/// <summary>
		/// Whole-row scroll offset that the current row range was built for; OnOffsetChanged shifts
		/// topIndex and bottomIndex by the difference from it.
		/// </summary>
		int offset;
		double viewport;
		/// <summary>
		/// Row bounds of the visible range. An item spanning rows [Row, Row + RowSpan) counts as
		/// visible when it ends below topIndex and starts above bottomIndex.
		/// </summary>
		double topIndex;
		double bottomIndex;
		/// <summary>
		/// Set while OnItemsSourceChanged rebuilds the range, so OnVisibleIndexesChanged does
		/// nothing until the final range is known.
		/// </summary>
		bool lockVisibleIndexes;
		/// <summary>
		/// Makes one OnVisibleIndexesChanged pass run even when the set is unchanged, and makes
		/// that pass try ReuseChildren first.
		/// </summary>
		bool forceVisibleIndexes;
		/// <summary>
		/// Supplies the two sorted item orderings and their index lists from the current items
		/// source; CalculateExtent reads them.
		/// </summary>
		readonly ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager;
		readonly Func<object, ItemsContainerGridPanelData.Position> getPosition;
		public double ItemMinSize {
			get { return (double)GetValue(ItemMinSizeProperty); }
			set { SetValue(ItemMinSizeProperty, value); }
		}
		public bool AutoSize {
			get { return (bool)GetValue(AutoSizeProperty); }
			set { SetValue(AutoSizeProperty, value); }
		}
		public double ScrollOffset {
			get { return (double)GetValue(ScrollOffsetProperty); }
			set { SetValue(ScrollOffsetProperty, value); }
		}
		public double RowsCount {
			get { return (double)GetValue(RowsCountProperty); }
			set { SetValue(RowsCountProperty, value); }
		}
		public double AdditionalRowsCount {
			get { return (double)GetValue(AdditionalRowsCountProperty); }
			set { SetValue(AdditionalRowsCountProperty, value); }
		}
		public double ColumnsCount {
			get { return (double)GetValue(ColumnsCountProperty); }
			set { SetValue(ColumnsCountProperty, value); }
		}
		public bool DeferredRendering {
			get { return (bool)GetValue(DeferredRenderingProperty); }
			set { SetValue(DeferredRenderingProperty, value); }
		}
		public int DeferredRenderingRange {
			get { return (int)GetValue(DeferredRenderingRangeProperty); }
			set { SetValue(DeferredRenderingRangeProperty, value); }
		}
		public int DeferredChildGenerationRange {
			get { return (int)GetValue(DeferredChildGenerationRangeProperty); }
			set { SetValue(DeferredChildGenerationRangeProperty, value); }
		}
		public bool IsOpacityAnimationEnabled {
			get { return (bool)GetValue(IsOpacityAnimationEnabledProperty); }
			set { SetValue(IsOpacityAnimationEnabledProperty, value); }
		}
		/// <summary>
		/// Requires an animation as well as the flag, because OpacityAnimator clones
		/// OpacityAnimation in its constructor.
		/// </summary>
		bool ActualIsOpacityAnimationEnabled {
			get {
				return IsOpacityAnimationEnabled && OpacityAnimation != null;
			}
		}
		public DoubleAnimation OpacityAnimation {
			get { return (DoubleAnimation)GetValue(OpacityAnimationProperty); }
			set { SetValue(OpacityAnimationProperty, value); }
		}
		/// <summary>
		/// Applied by the animator and by measure. The derived panel decides how a child's opacity
		/// is actually set.
		/// </summary>
		protected abstract void SetOpacity(TChild child, double value);
		/// <summary>
		/// Changes to RowsCount and AdditionalRowsCount recompute the extent at once. ScrollOffset
		/// is pushed into VScrollInfo.Offset. ItemMinSize and AutoSize only invalidate measure.
		/// </summary>
		static ItemsContainerGridPanel() {
			var registrator = DependencyPropertyRegistrator<ItemsContainerGridPanel<TChild>>.New()
				.OverrideMetadata(RotatablePanelBase.OrientationProperty, DefaultValues.ItemsContainerGridPanel.Orientation, null, FrameworkPropertyMetadataOptions.None)
				.RegisterAttached((FrameworkElement child) => GetInfo(child), out InfoProperty, null)
				.Register(x => x.AllowScroll, out AllowScrollProperty, true)
				.Register(x => x.ItemMinSize, out ItemMinSizeProperty, DefaultValues.ItemsContainerGridPanel.ItemMinSize, FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.AutoSize, out AutoSizeProperty, DefaultValues.ItemsContainerGridPanel.AutoSize, FrameworkPropertyMetadataOptions.AffectsMeasure)
				.Register(x => x.ScrollOffset, out ScrollOffsetProperty, DefaultValues.ItemsContainerGridPanel.ScrollOffset, (x, oldValue, newValue) => x.OnScrollOffsetChanged(oldValue, newValue))
				.Register(x => x.RowsCount, out RowsCountProperty, DefaultValues.ItemsContainerGridPanel.RowsCount, x => x.CalculateExtentCore())
				.Register(x => x.AdditionalRowsCount, out AdditionalRowsCountProperty, 0.0, x => x.CalculateExtentCore())
				.Register(x => x.ColumnsCount, out ColumnsCountProperty, DefaultValues.ItemsContainerGridPanel.ColumnsCount, x => x.OnColumnsCountChanged())
				.Register(x => x.DeferredRendering, out DeferredRenderingProperty, DefaultValues.ItemsContainerGridPanel.DeferredRendering)
				.Register(x => x.DeferredRenderingRange, out DeferredRenderingRangeProperty, DefaultValues.ItemsContainerGridPanel.DeferredRenderingRange)
				.Register(x => x.DeferredChildGenerationRange, out DeferredChildGenerationRangeProperty, 20)
				.Register(x => x.IsOpacityAnimationEnabled, out IsOpacityAnimationEnabledProperty, DefaultValues.ItemsContainerGridPanel.IsOpacityAnimationEnabled)
				.Register(x => x.OpacityAnimation, out OpacityAnimationProperty, null);
		}
		/// <summary>
		/// getPosition maps an item to its grid cell and is called again whenever a child is bound
		/// to an index. A default manager is made when none is passed.
		/// </summary>
		protected ItemsContainerGridPanel(Func<object, ItemsContainerGridPanelData.Position> getPosition, ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager = null) {
			if(itemsSourceManager == null)
				itemsSourceManager = new ItemsContainerGridPanelData.ItemsSourceManager();
			this.getPosition = getPosition;
			this.itemsSourceManager = itemsSourceManager;
			VisibleIndexes = new SortedSet<int>();
			OrderByRow = new List<ItemsContainerGridPanelData.ItemInfo>();
			OrderByRowIndexes = new List<int>();
			OrderByRowPlusRowSpan = new List<ItemsContainerGridPanelData.ItemInfo>();
			OrderByRowPlusRowSpanIndexes = new List<int>();
		}
		protected override Orientation LogicalOrientation {
			get { return Orientation.Vertical; }
		}
		/// <summary>
		/// Row count plus AdditionalRowsCount; CalculateExtentCore writes it into
		/// VScrollInfo.Extent when it changes.
		/// </summary>
		protected double ActualRowsCount { get; private set; }
		protected double LastRowIndex { get; private set; }
		protected double MaxViewport { get; private set; }
		SortedSet<int> VisibleIndexes { get; set; }
		/// <summary>
		/// Items sorted by start row, with OrderByRowIndexes giving their source indexes in the
		/// same order. OrderByRowPlusRowSpan and its index list sort by end row. Downward scans use
		/// the first pair and upward scans the second, so each scan can stop at the first item past
		/// the range.
		/// </summary>
		List<ItemsContainerGridPanelData.ItemInfo> OrderByRow { get; set; }
		List<int> OrderByRowIndexes { get; set; }
		List<ItemsContainerGridPanelData.ItemInfo> OrderByRowPlusRowSpan { get; set; }
		List<int> OrderByRowPlusRowSpanIndexes { get; set; }
		protected virtual void OnColumnsCountChanged() {
			InvalidateMeasure();
		}
		/// <summary>
		/// With a size, MaxViewport becomes rows that fit; for example, 600 px height and a scaled
		/// ItemMinSize of 30 give 20. Without a size, the last MaxViewport is only clamped again to
		/// the new extent, and a NaN becomes 0.
		/// </summary>
		protected virtual void CalculateViewport(Size? size) {
			if(size != null)
				MaxViewport = size.Value.Height / RotatablePanelBase.StretchHelper.GetScaledSize(ItemMinSize);
			VScrollInfo.Viewport = Math.Min(double.IsNaN(MaxViewport) ? 0 : MaxViewport, VScrollInfo.Extent);
		}
		protected virtual void CalculateExtent() {
			// Reloads the orderings before recomputing the extent, because CalculateExtentCore
			// reads the last item of OrderByRowPlusRowSpan.
			List<ItemsContainerGridPanelData.ItemInfo> orderByRow, orderByRowPlusRowSpan; List<int> orderByRowIndexes, orderByRowPlusRowSpanIndexes;
			itemsSourceManager.GetItemsSourceInfo(this, out orderByRow, out orderByRowIndexes, out orderByRowPlusRowSpan, out orderByRowPlusRowSpanIndexes);
			OrderByRow = orderByRow;
			OrderByRowIndexes = orderByRowIndexes;
			OrderByRowPlusRowSpan = orderByRowPlusRowSpan;
			OrderByRowPlusRowSpanIndexes = orderByRowPlusRowSpanIndexes;
			CalculateExtentCore();
			CalculateViewport(null);
		}
		/// <summary>
		/// Stops any background show or generate work and allows background generation again for
		/// the new source.
		/// </summary>
		protected override void OnItemsSourceChanged(IList oldValue, IList newValue) {
			StopShowChildrenAsync();
			StopGenerateChildrenAsync();
			allowGenerateChildrenAsync = true;
			base.OnItemsSourceChanged(oldValue, newValue);
			itemsSourceManager.Init(this, getPosition, newValue);
			// Keeps the old whole-row offset, because Clear resets the row bounds to zero.
			this.offset = (int)VScrollInfo.Offset;
			// When one source replaces another, the containers are kept but detached, then the
			// range is rebuilt with notifications locked. A single forced pass afterwards lets
			// ReuseChildren match old children to new items. When a source is only set or only
			// cleared, all children are dropped.
			if(oldValue != null && newValue != null) {
				lockVisibleIndexes = true;
				Clear(false);
				// Starts from row 0. Because Clear set viewport to 0, bottomIndex becomes the
				// adjusted viewport; for example, 9.5 with scrolling allowed and extent 40 gives
				// 10.5.
				OnViewportChanged(VScrollInfo.Viewport, (int)VScrollInfo.Extent, 0);
				int offset = this.offset;
				// Zeroing offset makes OnOffsetChanged see the full distance. Going back to offset
				// 5 then shifts [0, 10.5) to [5, 15.5).
				this.offset = 0;
				OnOffsetChanged(offset, (int)VScrollInfo.Extent);
				lockVisibleIndexes = false;
				forceVisibleIndexes = true;
				OnVisibleIndexesChanged(new int[0], this.VisibleIndexes);
				forceVisibleIndexes = false;
			} else {
				Clear(true);
				int offset = this.offset;
				this.offset = 0;
				OnOffsetChanged(offset, (int)VScrollInfo.Extent);
			}
			InvalidateMeasure();
		}
		/// <summary>
		/// Item sources must be replaced as a whole; in-place collection changes throw.
		/// </summary>
		protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			throw new NotSupportedException();
		}
		protected override void OnOrientationChanged(Orientation oldValue, Orientation newValue) {
			base.OnOrientationChanged(oldValue, newValue);
			// Keeps the current offset and drops every child; later offset or viewport changes
			// rebuild the range.
			this.offset = (int)VScrollInfo.Offset;
			if(ItemsSource != null)
				Clear(true);
		}
		protected override void OnVOffsetChanged(double oldValue, double newValue) {
			base.OnVOffsetChanged(oldValue, newValue);
			// The cast truncates, so an offset of 3.7 builds the range from row 3. Arrange is also
			// invalidated because it shifts children by the fractional offset.
			OnOffsetChanged((int)newValue, (int)VScrollInfo.Extent);
			InvalidateMeasure();
			InvalidateArrange();
		}
		void OnScrollOffsetChanged(double oldValue, double newValue) {
			// One-way: only the scroll info is updated from the property.
			VScrollInfo.Offset = newValue;
		}
		/// <summary>
		/// Hook that keeps a child shown even after its index leaves the visible set;
		/// HideInvisibleChildren and the reconcile pass both check it.
		/// </summary>
		protected virtual bool CanSurvive(object data) {
			return false;
		}
		/// <summary>
		/// Hook used only in the forced pass after a source replacement, to bind a container built
		/// for an old item to a new item.
		/// </summary>
		protected virtual bool CanReuseOldItem(object oldItem, object newItem) {
			return false;
		}
		/// <summary>
		/// Animates its own AnimatedOpacity from 0 to 1 with a copy of the panel's
		/// OpacityAnimation, and each value change is copied to the registered children through
		/// SetOpacity. On completion, or when no children are left, Stop sets the value to 1 and
		/// releases every child.
		/// </summary>
		class OpacityAnimator : FrameworkContentElement {
			public static readonly DependencyProperty AnimatedOpacityProperty;
			ItemsContainerGridPanel<TChild> owner;
			Storyboard storyboard;
			DoubleAnimation animation;
			List<TChild> children;
			bool isAnimationStarted;
			static OpacityAnimator() {
				var dpRegistrator = DependencyPropertyRegistrator<OpacityAnimator>.New()
					.Register(x => x.AnimatedOpacity, out AnimatedOpacityProperty, 0.0, (x, oldValue, newValue) => x.OnAnimatedOpaticyChanged(oldValue, newValue));
			}
			public OpacityAnimator(ItemsContainerGridPanel<TChild> owner) {
				this.owner = owner;
				this.children = new List<TChild>();
				// Freezable.Clone gives a separate animation, so setting To and the storyboard
				// target leaves the panel's OpacityAnimation unchanged.
				this.animation = owner.OpacityAnimation.Clone();
				Storyboard.SetTarget(animation, this);
				Storyboard.SetTargetProperty(animation, new PropertyPath(AnimatedOpacityProperty));
				storyboard = new Storyboard();
				storyboard.Children.Add(animation);
				storyboard.Completed += OnStoryboardCompleted;
			}
			public double AnimatedOpacity {
				get { return (double)GetValue(AnimatedOpacityProperty); }
				set { SetValue(AnimatedOpacityProperty, value); }
			}
			public void AddChild(TChild child) {
				this.children.Add(child);
				// A child whose visibility changes mid-animation triggers an update, which resets
				// a collapsed child to full opacity and releases it.
				child.IsVisibleChanged += OnIsVisibleChanged;
			}
			public void Start() {
				// With nothing to fade, the animator ends at once instead of starting a
				// storyboard.
				if(children.Count == 0) {
					Stop();
					return;
				}
				this.AnimatedOpacity = 0;
				this.animation.To = 1;
				this.storyboard.Begin(this);
				isAnimationStarted = true;
			}
			void Stop() {
				if(storyboard != null) {
					storyboard.Completed -= OnStoryboardCompleted;
					if(isAnimationStarted)
						storyboard.Stop(this);
					this.animation = null;
					this.storyboard = null;
				}
				this.AnimatedOpacity = 1;
				// Iterates over a copy because RemoveChild removes from children.
				children.ToList().ForEach(x => RemoveChild(x));
			}
			/// <summary>
			/// Collapsed children are set fully opaque and dropped, so they do not keep a partly
			/// faded value for their next showing; the rest get the current animated value.
			/// </summary>
			void OnAnimatedOpaticyChanged(double oldValue, double newValue) {
				if(children.Count == 0) {
					this.Stop();
					return;
				}
				List<TChild> collapsed = children.Where(x => x.Visibility == Visibility.Collapsed).ToList();
				collapsed.ForEach(x => owner.SetOpacity(x, 1));
				collapsed.ForEach(x => RemoveChild(x));
				foreach(TChild child in children)
					owner.SetOpacity(child, newValue);
			}
			void OnStoryboardCompleted(object sender, EventArgs e) {
				isAnimationStarted = false;
				this.Stop();
			}
			void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
				OnAnimatedOpaticyChanged(AnimatedOpacity, AnimatedOpacity);
			}
			void RemoveChild(TChild child) {
				child.IsVisibleChanged -= OnIsVisibleChanged;
				children.Remove(child);
			}
		}
		/// <summary>
		/// Children are created outside measure and queued here; MeasureOverrideCore moves them
		/// into ChildrenCore. Scans that look at existing children include this queue, so queued
		/// children are not created twice.
		/// </summary>
		List<TChild> childrenToAdd = new List<TChild>();
		/// <summary>
		/// Pending children always force a new measure; otherwise measure runs again only if some
		/// shown child has left the visible set.
		/// </summary>
		protected override void InvalidateMeasureInternal() {
			if(childrenToAdd.Any()) {
				InvalidateMeasure();
				return;
			}
			if(HideInvisibleChildren(true))
				InvalidateMeasure();
		}
		protected override Size BeforeMeasureOverride(Size avSize) {
			// Clears the cached measured row height, so InitItemMinSize takes it again in this
			// pass.
			this.defaultItemMinSize = null;
			Size result = base.BeforeMeasureOverride(avSize);
			CalculateViewport(result);
			// Applies any viewport change from the new size to the row range before children are
			// measured.
			OnViewportChanged(VScrollInfo.Viewport, (int)VScrollInfo.Extent, this.offset);
			InvalidateScrollInfo();
			return result;
		}
		protected override Size MeasureOverrideCore(Size avSize) {
			foreach(TChild child in childrenToAdd) {
				InitChildProperties(child);
				ChildrenCore.Add(child);
			}
			childrenToAdd.Clear();
			// Keeps ChildrenCore in source order, so the arrange loop hands out rising z-indexes
			// in source order.
			SortChildrenCoreCollection(ChildrenCore.OrderBy(x => ItemData.GetItemData(x).SourceIndex).ToList());
			// A new animator is made on each pass. It only takes children that go from Collapsed
			// or Hidden to Visible, so children already shown do not fade again.
			var animator = ActualIsOpacityAnimationEnabled ? new OpacityAnimator(this) : null;
			int zIndex = int.MaxValue;
			foreach(TChild child in ChildrenCore) {
				ChildInfo info = GetInfo(child);
				// Children not actually shown stay in the panel as Hidden and get z-indexes
				// counting down from int.MaxValue.
				if(!info.actualVisible) {
					child.Visibility = Visibility.Hidden;
					Panel.SetZIndex(child, zIndex--);
					continue;
				}
				// Items without a usable cell are measured at an empty size and later parked at
				// the bottom-right corner.
				if(info.pos == ItemsContainerGridPanelData.Position.Empty || info.pos.ColumnSpan < 0 || info.pos.RowSpan < 0)
					MeasureChild(child, Size.Empty);
				else {
					if(animator == null) {
						SetOpacity(child, 1);
						child.Visibility = Visibility.Visible;
					}
					else {
						if(child.Visibility != Visibility.Visible) {
							SetOpacity(child, 0);
							child.Visibility = Visibility.Visible;
							animator.AddChild(child);
						}
					}
					info.data.Invalidate(ItemsSource);
					InitItemMinSize(child);
					// Width is floor(available / columns × span); 1000 px, 7 columns and span 2
					// give floor(285.7) = 285. A non-NaN ColumnsCount overrides the item's own
					// column count.
					double width = GetChildNormalizedCommonWidth(avSize.Width, info.pos.ColumnSpan,
						(!double.IsNaN(ColumnsCount) ? ColumnsCount : info.pos.ColumnsCount));
					// An item whose row count is NaN is sized against the panel's ActualRowsCount.
					double height = GetChildNormalizedCommonHeight(avSize.Height, info.pos.RowSpan, info.pos.RowsCountIsNaN ? ActualRowsCount : info.pos.RowsCount);
					MeasureChild(child, new Size(width, height));
				}
			}
			if(animator != null)
				animator.Start();
			// Desired height is rows × row height, capped to the space offered; 40 rows of 30 px
			// in 600 px give 600.
			double desiredHeight = GetItemMinSize() * ActualRowsCount;
			if(double.IsNaN(desiredHeight) || desiredHeight > avSize.Height)
				desiredHeight = avSize.Height;
			double desiredWidth = avSize.Width;
			// With unbounded width, the panel asks for enough width that each shown child fits its
			// columns; a child wanting 120 px in span 2 of 7 columns needs 420 px.
			if(double.IsPositiveInfinity(desiredWidth)) {
				double maxWidth = 0;
				foreach(TChild child in ChildrenCore) {
					ChildInfo info = GetInfo(child);
					if(!info.actualVisible || info.pos == ItemsContainerGridPanelData.Position.Empty) continue;
					double childWidth = GetDesiredSize(child, false).Width;
					double columnsCount = (!double.IsNaN(ColumnsCount) ? ColumnsCount : info.pos.ColumnsCount);
					maxWidth = Math.Max(maxWidth, childWidth * columnsCount / info.pos.ColumnSpan);
				}
				desiredWidth = maxWidth;
			}
			return new Size(desiredWidth, desiredHeight);
		}
		/// <summary>
		/// The left edge is the width of columns 0 to Column, and the top edge is the height of
		/// rows 0 to Row; the size comes from the span starting at that column and row.
		/// </summary>
		internal virtual Rect GetItemArrangeRect(ChildInfo info, Rect avRect, double logicalColumnsCount, double logicalRowsCount, double hPxOffset, double vPxOffset) {
			double x = GetChildNormalizedWidth(avRect.Width, 0, info.pos.Column, logicalColumnsCount);
			double y = GetChildNormalizedHeight(avRect.Height, 0, info.pos.Row, logicalRowsCount);
			double width = GetChildNormalizedWidth(avRect.Width, info.pos.Column, info.pos.ColumnSpan, logicalColumnsCount);
			double height = GetChildNormalizedHeight(avRect.Height, info.pos.Row, info.pos.RowSpan, logicalRowsCount);
			return new Rect(x + hPxOffset, y + vPxOffset, width, height);
		}
		protected override Rect ArrangeOverrideCore(Rect avRect) {
			int zIndex = 0;
			// Shifts by the full fractional offset in pixels: offset 3.5 with 30 px rows moves
			// everything up 105 px.
			double vPxOffset = -VScrollInfo.Offset * GetItemMinSize();
			foreach(TChild child in ChildrenCore) {
				ChildInfo info = GetInfo(child);
				if(!info.actualVisible) continue;
				if(info.pos == ItemsContainerGridPanelData.Position.Empty || info.pos.ColumnSpan < 0 || info.pos.RowSpan < 0) {
					// Items without a usable cell are placed at the bottom-right corner of the
					// panel at their desired size.
					ArrangeChild(child, new Rect(avRect.Right, avRect.Bottom, child.DesiredSize.Width, child.DesiredSize.Height));
					continue;
				}
				double logicalColumnsCount = (!double.IsNaN(ColumnsCount) ? ColumnsCount : info.pos.ColumnsCount);
				double logicalRowsCount = (info.pos.RowsCountIsNaN ? ActualRowsCount : info.pos.RowsCount);
				Panel.SetZIndex(child, zIndex++);
				info.data.Invalidate(ItemsSource);
				ArrangeChild(child, GetItemArrangeRect(info, avRect, logicalColumnsCount, logicalRowsCount, avRect.X, vPxOffset));
			}
			return avRect;
		}
		protected override Rect AfterArrangeOverride(Rect avRect) {
			// Set by InitItemMinSize when the sampled row height was zero; measuring again after
			// arrange gives the child another chance to report a height.
			if(remeasure) {
				InvalidateMeasure();
				remeasure = false;
			}
			return base.AfterArrangeOverride(avRect);
		}
		void ReMeasure() {
			remeasure = true;
		}
		bool remeasure;
		/// <summary>
		/// Row height measured from the first shown child when ItemMinSize is 0 and AutoSize is
		/// off; it lives for one measure pass.
		/// </summary>
		double? defaultItemMinSize;
		void InitItemMinSize(TChild child) {
			if(AutoSize || ItemMinSize != 0)
				return;
			if(defaultItemMinSize != null)
				return;
			// Measured without limits, so the sampled height is the child's natural height.
			child.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
			defaultItemMinSize = GetDesiredSize(child, false).Height;
			if(defaultItemMinSize == 0)
				ReMeasure();
		}
		/// <summary>
		/// The sampled row height wins over the scaled ItemMinSize when present.
		/// </summary>
		internal double GetItemMinSize() {
			return defaultItemMinSize ?? RotatablePanelBase.StretchHelper.GetScaledSize(ItemMinSize);
		}
		double GetChildNormalizedCommonWidth(double avWidth, double columnSpan, double columnsCount) {
			return Math.Floor((avWidth / columnsCount) * columnSpan);
		}
		/// <summary>
		/// Rows keep their minimum height unless AutoSize is on and the space exceeds rows × min
		/// height; then rows stretch evenly. With 600 px, 10 rows and a 40 px minimum, each row is
		/// 60, so span 2 gives 120. With a 70 px minimum, span 2 gives 140.
		/// </summary>
		double GetChildNormalizedCommonHeight(double avHeight, double rowSpan, double rowsCount) {
			double itemMinSize = GetItemMinSize();
			if(!AutoSize || avHeight <= rowsCount * itemMinSize)
				return Math.Floor(itemMinSize * rowSpan);
			return Math.Floor(avHeight / rowsCount * rowSpan);
		}
		internal double GetChildNormalizedWidth(double avWidth, double column, double columnSpan, double columnsCount) {
			return GetChildNormalizedSize(0, avWidth, column, columnSpan, columnsCount);
		}
		/// <summary>
		/// Same rule as the common height, but the stretched case sums per-row sizes from
		/// StretchHelper.
		/// </summary>
		internal double GetChildNormalizedHeight(double avHeight, double row, double rowSpan, double rowsCount) {
			double itemMinSize = GetItemMinSize();
			if(!AutoSize)
				return itemMinSize * rowSpan;
			if(avHeight <= rowsCount * itemMinSize)
				return itemMinSize * rowSpan;
			return GetChildNormalizedSize(itemMinSize, avHeight, row, rowSpan, rowsCount);
		}
		/// <summary>
		/// Sums one StretchHelper size for each row touched. A fractional span loops ceil(span)
		/// times and then trims the last row; span 2.5 over 50 px rows gives 150 − 25 = 125. Width
		/// callers pass 0 as the minimum.
		/// </summary>
		static double GetChildNormalizedSize(double itemMinSize, double avHeight, double row, double rowSpan, double rowsCount) {
			double result = 0, height = 0;
			for(int i = 0; i < rowSpan; i++) {
				height = RotatablePanelBase.StretchHelper.GetStretchedSize(itemMinSize, avHeight, rowsCount, row + i);
				result += height;
			}
			double residue = rowSpan % 1;
			if(residue > 0)
				result = result - height * (1 - residue);
			return result;
		}
		void CalculateExtentCore() {
			double cachedRowsCount = ActualRowsCount;
			ActualRowsCount = 0;
			// With RowsCount NaN, the row count is the end row of the last item in end-row order;
			// an item at row 11 with span 2 gives 13. An empty source gives 0.
			if(double.IsNaN(RowsCount)) {
				if(ItemsSource != null && ItemsSource.Count > 0) {
					var lastByRow = OrderByRowPlusRowSpan.Last();
					ActualRowsCount = lastByRow.Pos.Row + lastByRow.Pos.RowSpan;
				}
			}
			else
				ActualRowsCount = RowsCount;
			ActualRowsCount += AdditionalRowsCount;
			// Extent and the row range are only touched when the total actually changes.
			if(cachedRowsCount != ActualRowsCount) {
				VScrollInfo.Extent = ActualRowsCount;
				OnExtentChanged(cachedRowsCount, VScrollInfo.Extent);
			}
		}
		void OnExtentChanged(double oldValue, double newValue) {
			OnViewportChanged(VScrollInfo.Viewport, newValue, offset);
		}
		/// <summary>
		/// Without scrolling, the viewport is floored and clamped to [0, extent]. With scrolling,
		/// one extra row is added for a partly shown bottom row; 9.5 becomes 9 or 10.5. Only
		/// bottomIndex moves, by the change from the last viewport.
		/// </summary>
		void OnViewportChanged(double newViewport, double extent, int offset) {
			if(!AllowScroll)
				newViewport = Math.Max(0, Math.Min(extent, Math.Floor(newViewport)));
			else
				newViewport = Math.Min(extent, newViewport + 1);
			double oldBottomIndex = bottomIndex;
			bottomIndex += newViewport - viewport;
			OnViewportChanged(topIndex, oldBottomIndex, topIndex, bottomIndex);
			viewport = newViewport;
		}
		void OnOffsetChanged(int newOffset, double extent) {
			// An empty extent resets the offset and leaves the range alone.
			if(extent == 0) {
				this.offset = 0;
				return;
			}
			double oldTopIndex = topIndex, oldBottomIndex = bottomIndex;
			int offset = newOffset - this.offset;
			// An unchanged whole-row offset only hides children that already left the set.
			if(offset == 0) {
				if(HideInvisibleChildren(true))
					InvalidateMeasure();
				return;
			}
			// Both bounds shift by the same number of rows, e.g. from offset 5 to 8, [5, 15.5)
			// becomes [8, 18.5).
			topIndex += offset;
			bottomIndex += offset;
			OnViewportChanged(oldTopIndex, oldBottomIndex, topIndex, bottomIndex);
			this.offset = newOffset;
			InvalidateMeasure();
		}
		void OnViewportChanged(double oldTopIndex, double oldBottomIndex, double newTopIndex, double newBottomIndex) {
			var oldValue = VisibleIndexes.ToArray();
			// An empty set is filled by a full scan from one end. The midpoint of the new range
			// against half of LastRowIndex picks whether to scan down in start-row order or up in
			// end-row order.
			if(!VisibleIndexes.Any()) {
				if((newTopIndex + newBottomIndex) / 2 < LastRowIndex / 2) {
					for(int i = 0; i < OrderByRow.Count; i++) {
						ItemsContainerGridPanelData.ItemInfo el = OrderByRow[i];
						// In start-row order, items ending at or above the top are skipped, and
						// the first item starting at or below the bottom ends the scan.
						if(el.Pos.Row + el.Pos.RowSpan <= newTopIndex)
							continue;
						if(el.Pos.Row >= newBottomIndex)
							break;
						VisibleIndexes.Add(el.Index);
					}
				}
				else {
					// In end-row order, scanned backwards, items starting at or below the bottom
					// are skipped, and the first item ending at or above the top ends the scan.
					for(int i = OrderByRowPlusRowSpan.Count - 1; i >= 0; i--) {
						ItemsContainerGridPanelData.ItemInfo el = OrderByRowPlusRowSpan[i];
						if(el.Pos.Row >= newBottomIndex)
							continue;
						if(el.Pos.Row + el.Pos.RowSpan <= newTopIndex)
							break;
						VisibleIndexes.Add(el.Index);
					}
				}
				OnVisibleIndexesChanged(oldValue, VisibleIndexes);
				return;
			}
			// The range grew downward: the scan continues in start-row order after the position of
			// the largest index in the set.
			if(oldBottomIndex < newBottomIndex) {
				var startIndex = OrderByRowIndexes.IndexOf(VisibleIndexes.Max) + 1;
				for(int i = startIndex; i < OrderByRow.Count; i++) {
					ItemsContainerGridPanelData.ItemInfo el = OrderByRow[i];
					if(el.Pos.Row >= newBottomIndex)
						break;
					VisibleIndexes.Add(el.Index);
				}
			}
			// The range grew upward: the scan continues backwards in end-row order before the
			// position of the smallest index.
			if(newTopIndex < oldTopIndex) {
				var startIndex = OrderByRowPlusRowSpanIndexes.IndexOf(VisibleIndexes.Min) - 1;
				for(int i = startIndex; i >= 0; i--) {
					ItemsContainerGridPanelData.ItemInfo el = OrderByRowPlusRowSpan[i];
					if(el.Pos.Row + el.Pos.RowSpan <= newTopIndex)
						break;
					VisibleIndexes.Add(el.Index);
				}
			}
			// Drops every index whose item no longer overlaps; with range [8, 18.5), an item at
			// row 6 with span 2 ends at 8 and is removed.
			foreach(int index in VisibleIndexes.ToArray()) {
				object item = ItemsSource[index];
				ItemsContainerGridPanelData.Position pos = getPosition(item);
				if(pos.Row + pos.RowSpan <= newTopIndex || pos.Row >= newBottomIndex)
					VisibleIndexes.Remove(index);
			}
			OnVisibleIndexesChanged(oldValue, VisibleIndexes);
		}
		/// <summary>
		/// Reconciles children with the new set. Children already holding a wanted index keep it,
		/// and that index is struck from the pending list. Detached children and children whose
		/// index left the set are hidden unless CanSurvive keeps them. Pending indexes are then
		/// handed first to detached children, then to other leftovers, and new children are created
		/// for whatever remains.
		/// </summary>
		void OnVisibleIndexesChanged(IEnumerable<int> oldValue, SortedSet<int> newValue) {
			if(lockVisibleIndexes) return;
			var oldValueList = oldValue.ToList();
			var newValueList = newValue.ToList();
			if(!forceVisibleIndexes && oldValueList.SequenceEqual(newValueList)) return;
			List<ChildInfo> children = ChildrenCore.Concat(childrenToAdd).Select(x => GetInfo(x)).ToList();
			List<ChildInfo> childrenToHide = new List<ChildInfo>();
			if(forceVisibleIndexes)
				ReuseChildren(newValueList, children);
			for(int c = children.Count - 1; c >= 0; c--) {
				ChildInfo child = children[c];
				if(child.data.SourceIndex == -1) {
					child.visible = false;
					childrenToHide.Add(child);
					children.RemoveAt(c);
				}
				else if(child.data.SourceIndex > newValue.Max || child.data.SourceIndex < newValue.Min) {
					child.visible = false;
					if(CanSurvive(child.data.Data))
						child.visible = true;
				}
				else if(newValueList.Contains(child.data.SourceIndex)) {
					child.visible = true;
					newValueList.Remove(child.data.SourceIndex);
					children.RemoveAt(c);
				}
				else {
					child.visible = false;
					if(CanSurvive(child.data.Data))
						child.visible = true;
				}
			}
			UseChildren(newValueList, childrenToHide, false);
			UseChildren(newValueList, children, false);
			// Detached children that got no index are invalidated against no source.
			childrenToHide.ForEach(x => x.data.Invalidate(null));
			// New children are only actually shown at once without deferred rendering; otherwise
			// ShowChildren reveals them.
			GenerateChildren(newValueList.ToArray(), true, !DeferredRendering);
			ShowChildren();
		}
		/// <summary>
		/// Binds each new index to the first old child whose data CanReuseOldItem accepts; a child
		/// is used at most once. The index stays in the list, and the reconcile loop then finds the
		/// child holding it and strikes the index there.
		/// </summary>
		void ReuseChildren(List<int> sourceIndexes, List<ChildInfo> children) {
			List<ChildInfo> childrenList = new List<ChildInfo>(children.Where(x => x.data.Data != null));
			foreach(int sourceIndex in sourceIndexes) {
				object newItem = ItemsSource[sourceIndex];
				int index = childrenList.FindIndex(x => CanReuseOldItem(x.data.Data, newItem));
				if(index != -1) {
					var info = childrenList[index];
					childrenList.RemoveAt(index);
					info.data.SourceIndex = sourceIndex;
					info.data.Invalidate(ItemsSource);
					info.pos = getPosition(newItem);
					info.visible = info.actualVisible = true;
				}
			}
		}
		/// <summary>
		/// Pairs from the ends: the last child gets the last index, until either list runs out;
		/// both lists shrink. Only background generation passes true, which shows the rebound child
		/// at once.
		/// </summary>
		void UseChildren(List<int> sourceIndexes, List<ChildInfo> children, bool actualVisible) {
			for(int c = children.Count - 1; c >= 0; c--) {
				if(sourceIndexes.Count == 0)
					break;
				int sourceIndex = sourceIndexes.Last();
				object item = ItemsSource[sourceIndex];
				ChildInfo child = children[c];
				child.data.SourceIndex = sourceIndex;
				child.pos = getPosition(item);
				child.visible = true;
				if(actualVisible)
					child.actualVisible = true;
				children.RemoveAt(c);
				sourceIndexes.RemoveAt(sourceIndexes.Count - 1);
			}
		}
		/// <summary>
		/// With removeChildren, every child is cleared and discarded. Otherwise the containers stay
		/// but are detached (index −1, hidden) for later reuse.
		/// </summary>
		void Clear(bool removeChildren) {
			if(ChildrenCore == null)
				return;
			if(removeChildren) {
				foreach(TChild child in ChildrenCore)
					ClearChild(child);
				ChildrenCore.Clear();
			} else {
				List<ChildInfo> children = ChildrenCore.Select(x => GetInfo(x)).ToList();
				foreach(ChildInfo child in children) {
					child.data.SourceIndex = -1;
					child.data.SourceChanged();
					child.visible = child.actualVisible = false;
				}
			}
			childrenToAdd.Clear();
			VisibleIndexes.Clear();
			// The row state is reset after the extent is recomputed, so later viewport and offset
			// calls start from an empty range at row 0.
			CalculateExtent();
			viewport = 0;
			topIndex = 0;
			bottomIndex = 0;
		}
		/// <summary>
		/// Clears both flags on shown children whose index is no longer in the set and that
		/// CanSurvive does not keep; returns whether any changed.
		/// </summary>
		bool HideInvisibleChildren(bool includeChildrenToAdd) {
			var children = includeChildrenToAdd ? ChildrenCore.Concat(childrenToAdd) : ChildrenCore;
			List<ChildInfo> infos = children.Select(x => GetInfo(x)).Where(x => x.actualVisible && !CanSurvive(x.data.Data) && !VisibleIndexes.Contains(x.data.SourceIndex)).ToList();
			if(infos.Any()) {
				infos.ForEach(x => x.actualVisible = x.visible = false);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Creates item data and a child for each index, stores its ChildInfo and queues it; the
		/// children join ChildrenCore on the next measure.
		/// </summary>
		void GenerateChildren(IEnumerable<int> sourceIndexes, bool visible, bool actualVisible) {
			if(!sourceIndexes.Any())
				return;
			foreach(int sourceIndex in sourceIndexes) {
				IItemData itemData = CreateItemData();
				itemData.SourceIndex = sourceIndex;
				itemData.Invalidate(ItemsSource);
				TChild child = CreateChild(itemData);
				SetInfo(child, new ChildInfo() { pos = getPosition(ItemsSource[sourceIndex]), data = itemData, visible = visible, actualVisible = actualVisible });
				childrenToAdd.Add(child);
			}
			InvalidateMeasure();
		}
		/// <summary>
		/// Turned off once every item has a child or the source is null, and turned back on when
		/// the source changes.
		/// </summary>
		bool allowGenerateChildrenAsync = true;
		/// <summary>
		/// At idle priority on the UI thread, collects the indexes that have no child. If any are
		/// left, it starts the background loop and notes whether detached children exist for reuse.
		/// </summary>
		void GenerateChildrenAsync() {
			StopGenerateChildrenAsync();
			if(!allowGenerateChildrenAsync) return;
			generateChildren_startOp = Dispatcher.BeginInvoke(new Action(() => {
				if(ItemsSource == null) {
					allowGenerateChildrenAsync = false;
					return;
				}
				HashSet<int> children = new HashSet<int>();
				for(int i = 0; i < ItemsSource.Count; i++)
					children.Add(i);
				var childrenInfoList = ChildrenCore.Concat(childrenToAdd).Select(x => GetInfo(x)).ToList();
				List<ChildInfo> unusedChildrenInfo = new List<ChildInfo>();
				foreach(ChildInfo info in childrenInfoList) {
					int sourceIndex = info.data.SourceIndex;
					if(sourceIndex == -1)
						unusedChildrenInfo.Add(info);
					else
						children.Remove(sourceIndex);
				}
				if(children.Count == 0) {
					allowGenerateChildrenAsync = false;
					return;
				}
				StartGenerateChildrenAsync(children, unusedChildrenInfo.Count > 0);
			}), DispatcherPriority.ApplicationIdle);
		}
		void StartGenerateChildrenAsync(HashSet<int> children, bool useUnusedChildren) {
			generateChildren_cancellationTokenSource = new CancellationTokenSource();
			var token = generateChildren_cancellationTokenSource.Token;
			// The range is read here, so a change during a run has no effect until the next run.
			// The dedicated thread blocks on dispatcher operations.
			var range = DeferredChildGenerationRange;
			Task.Factory.StartNew(() => GenerateChildrenAsync(children, range, token, useUnusedChildren),
				CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
		}
		/// <summary>
		/// Aborts the pending dispatcher operations and cancels the token; the background loop
		/// checks the token between its steps.
		/// </summary>
		void StopGenerateChildrenAsync() {
			if(generateChildren_startOp != null) {
				generateChildren_startOp.Abort();
				generateChildren_startOp = null;
			}
			if(generateChildren_cancellationTokenSource == null)
				return;
			generateChildren_cancellationTokenSource.Cancel();
			if(generateChildren_op1 != null)
				generateChildren_op1.Abort();
			if(generateChildren_op2 != null)
				generateChildren_op2.Abort();
			generateChildren_op1 = null;
			generateChildren_op2 = null;
			generateChildren_cancellationTokenSource = null;
		}
		/// <summary>
		/// Takes up to range indexes per batch. On the UI thread at idle priority, it rebinds
		/// detached children first; UseChildren removes those indexes, so GenerateChildren creates
		/// children only for the rest. It waits for that batch, then for an empty Render-priority
		/// operation, so work already queued at that priority or higher runs before the next batch.
		/// </summary>
		void GenerateChildrenAsync(HashSet<int> children, int range, CancellationToken token, bool useUnusedChildren) {
			if(children.Count == 0)
				return;
			if(token.IsCancellationRequested) return;
			var childs = children.Take(range).ToList();
			childs.ForEach(x => children.Remove(x));
			if(token.IsCancellationRequested) return;
			var op1 = Dispatcher.BeginInvoke(new Action(() => {
				if(useUnusedChildren) {
					if(token.IsCancellationRequested) return;
					List<ChildInfo> unusedChildrenInfo = ChildrenCore.Concat(childrenToAdd).Select(x => GetInfo(x)).Where(x => x.data.SourceIndex == -1).ToList();
					if(unusedChildrenInfo.Count > 0) {
						UseChildren(childs, unusedChildrenInfo, true);
						InvalidateMeasure();
					}
				}
				if(token.IsCancellationRequested) return;
				GenerateChildren(childs, true, true);
			}), DispatcherPriority.ApplicationIdle);
			generateChildren_op1 = op1;
			if(token.IsCancellationRequested)
				op1.Abort();
			else
				op1.Wait();
			if(token.IsCancellationRequested)
				return;
			var op2 = Dispatcher.BeginInvoke(new Action(() => {
			}), DispatcherPriority.Render);
			generateChildren_op2 = op2;
			if(token.IsCancellationRequested)
				op2.Abort();
			else
				op2.Wait();
			GenerateChildrenAsync(children, range, token, useUnusedChildren);
		}
		/// <summary>
		/// Without deferred rendering, every child's actual visibility is set to its wanted one at
		/// once. With scrolling allowed, background generation then starts.
		/// </summary>
		void ShowChildren() {
			StopGenerateChildrenAsync();
			if(!DeferredRendering) {
				List<ChildInfo> children = ChildrenCore.Concat(childrenToAdd).Select(x => GetInfo(x)).ToList();
				children.ForEach(x => x.actualVisible = x.visible);
				if(AllowScroll)
					GenerateChildrenAsync();
			}
			else
				ShowChildrenAsync();
		}
		/// <summary>
		/// Children not wanted are hidden at once; wanted ones are revealed later in batches,
		/// starting at Background priority.
		/// </summary>
		void ShowChildrenAsync() {
			StopShowChildrenAsync();
			List<ChildInfo> children = ChildrenCore.Concat(childrenToAdd).Select(x => GetInfo(x)).ToList();
			var notactuals = children.Where(x => !x.visible).ToList();
			notactuals.ForEach(x => x.actualVisible = false);
			showChildren_startOp = Dispatcher.BeginInvoke(new Action(() => {
				StartShowChildrenAsync(children.Where(x => x.visible).ToList());
			}), DispatcherPriority.Background);
		}
		/// <summary>
		/// Fisher–Yates shuffle, so deferred batches reveal children in random order rather than
		/// top to bottom.
		/// </summary>
		static Random rng = new Random();
		static void Shuffle<T>(IList<T> list) {
			int n = list.Count;
			while(n > 1) {
				n--;
				int k = rng.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
		void StartShowChildrenAsync(List<ChildInfo> children) {
			Shuffle(children);
			showChildren_cancellationTokenSource = new CancellationTokenSource();
			var token = showChildren_cancellationTokenSource.Token;
			var range = DeferredRenderingRange;
			var task = Task.Factory.StartNew(() => ShowChildrenAsync(children, range, token),
				CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
			// Background generation of the remaining children follows the reveal loop, whether it
			// finished or stopped on cancellation.
			if(AllowScroll)
				task.ContinueWith(x => GenerateChildrenAsync());
		}
		void StopShowChildrenAsync() {
			if(showChildren_startOp != null) {
				showChildren_startOp.Abort();
				showChildren_startOp = null;
			}
			if(showChildren_cancellationTokenSource == null)
				return;
			showChildren_cancellationTokenSource.Cancel();
			if(showChildren_op1 != null)
				showChildren_op1.Abort();
			if(showChildren_op2 != null)
				showChildren_op2.Abort();
			showChildren_op1 = null;
			showChildren_op2 = null;
			showChildren_cancellationTokenSource = null;
		}
		/// <summary>
		/// Each batch marks up to range children as shown on the UI thread and invalidates measure,
		/// then waits for a Render-priority operation before recursing; 50 children with a range of
		/// 10 take five batches.
		/// </summary>
		void ShowChildrenAsync(List<ChildInfo> children, int range, CancellationToken token) {
			if(children.Count == 0)
				return;
			if(token.IsCancellationRequested) return;
			var childs = children.Take(range).ToList();
			childs.ForEach(x => children.Remove(x));
			if(token.IsCancellationRequested) return;
			var op1 = Dispatcher.BeginInvoke(new Action(() => {
				if(token.IsCancellationRequested) return;
				childs.ForEach(x => x.actualVisible = true);
				InvalidateMeasure();
			}), DispatcherPriority.Background);
			showChildren_op1 = op1;
			if(token.IsCancellationRequested)
				op1.Abort();
			else
				op1.Wait();
			if(token.IsCancellationRequested)
				return;
			var op2 = Dispatcher.BeginInvoke(new Action(() => {
			}), DispatcherPriority.Render);
			showChildren_op2 = op2;
			if(token.IsCancellationRequested)
				op2.Abort();
			else
				op2.Wait();
			ShowChildrenAsync(children, range, token);
		}
		/// <summary>
		/// Held so the Stop methods can cancel the loops and abort their queued dispatcher
		/// operations.
		/// </summary>
		CancellationTokenSource generateChildren_cancellationTokenSource, showChildren_cancellationTokenSource;
		DispatcherOperation generateChildren_op1, generateChildren_op2, showChildren_op1, showChildren_op2;
		DispatcherOperation generateChildren_startOp, showChildren_startOp;
		/// <summary>
		/// pos is the item's cell; visible is what the range logic wants; actualVisible decides
		/// whether measure shows the child; data carries the source index, which is −1 while
		/// detached.
		/// </summary>
		internal class ChildInfo {
			public ItemsContainerGridPanelData.Position pos;
			public bool visible;
			public IItemData data;
			public bool actualVisible;
		}
	}
}
