/*
 * Serves as the base for panels whose children are grid containers that all draw from one shared
 * items source manager. Each ItemContainer* dependency property mirrors a property of the
 * children. A change callback hands UpdateChildProperties a setter that writes the new value to
 * the child, and InitChildProperties copies every current value onto a new child. The constructor
 * builds the shared GlobalItemsSourceManager, the sealed CreateChildCore passes it to the subclass
 * factory, and OnItemsSourceChanged keeps it fed with the current list.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// TChild must be a FrameworkElement that is also a grid panel and a scroll panel. That is what
	/// lets the property callbacks and InitChildProperties assign grid and scroll settings straight
	/// onto each child.
	/// </summary>
	public abstract class ItemsContainerGridsPanel<TChild> : ItemsContainersPanelBase<TChild>, IItemsContainerGridsPanel where TChild : FrameworkElement, IItemsContainerGridPanel, IItemsScrollPanel {
		public static readonly DependencyProperty ItemContainerAllowScrollProperty;
		public static readonly DependencyProperty ItemContainerOrientationProperty;
		public static readonly DependencyProperty ItemContainerItemMinSizeProperty;
		public static readonly DependencyProperty ItemContainerAutoSizeProperty;
		public static readonly DependencyProperty ItemContainerScrollOffsetProperty;
		public static readonly DependencyProperty ItemContainerRowsCountProperty;
		public static readonly DependencyProperty ItemContainerColumnsCountProperty;
		public static readonly DependencyProperty ItemContainerDeferredRenderingProperty;
		public static readonly DependencyProperty ItemContainerDeferredRenderingRangeProperty;
		public static readonly DependencyProperty ItemContainerIsOpacityAnimationEnabledProperty;
		public static readonly DependencyProperty ItemContainerOpacityAnimationProperty;
		/// <summary>
		/// Created once in the constructor and never replaced. Each child made through
		/// CreateChildCore receives this same instance, so the children read items through one
		/// shared manager.
		/// </summary>
		readonly ItemsContainerGridsPanelData.GlobalItemsSourceManager itemsSourceManager;
		/// <summary>
		/// Subclasses implement this overload to build a child bound to the given shared manager.
		/// The parameterless override below is sealed, so this is the only factory path.
		/// </summary>
		protected abstract TChild CreateChildCore(ItemsContainerGridPanelData.IItemsSourceManager itemsSourceManager);
		public bool ItemContainerAllowScroll {
			get { return (bool)GetValue(ItemContainerAllowScrollProperty); }
			set { SetValue(ItemContainerAllowScrollProperty, value); }
		}
		public Orientation ItemContainerOrientation {
			get { return (Orientation)GetValue(ItemContainerOrientationProperty); }
			set { SetValue(ItemContainerOrientationProperty, value); }
		}
		public double ItemContainerItemMinSize {
			get { return (double)GetValue(ItemContainerItemMinSizeProperty); }
			set { SetValue(ItemContainerItemMinSizeProperty, value); }
		}
		public bool ItemContainerAutoSize {
			get { return (bool)GetValue(ItemContainerAutoSizeProperty); }
			set { SetValue(ItemContainerAutoSizeProperty, value); }
		}
		public double ItemContainerScrollOffset {
			get { return (double)GetValue(ItemContainerScrollOffsetProperty); }
			set { SetValue(ItemContainerScrollOffsetProperty, value); }
		}
		public double ItemContainerRowsCount {
			get { return (double)GetValue(ItemContainerRowsCountProperty); }
			set { SetValue(ItemContainerRowsCountProperty, value); }
		}
		public double ItemContainerColumnsCount {
			get { return (double)GetValue(ItemContainerColumnsCountProperty); }
			set { SetValue(ItemContainerColumnsCountProperty, value); }
		}
		public bool ItemContainerDeferredRendering {
			get { return (bool)GetValue(ItemContainerDeferredRenderingProperty); }
			set { SetValue(ItemContainerDeferredRenderingProperty, value); }
		}
		public int ItemContainerDeferredRenderingRange {
			get { return (int)GetValue(ItemContainerDeferredRenderingRangeProperty); }
			set { SetValue(ItemContainerDeferredRenderingRangeProperty, value); }
		}
		public bool ItemContainerIsOpacityAnimationEnabled {
			get { return (bool)GetValue(ItemContainerIsOpacityAnimationEnabledProperty); }
			set { SetValue(ItemContainerIsOpacityAnimationEnabledProperty, value); }
		}
		public DoubleAnimation ItemContainerOpacityAnimation {
			get { return (DoubleAnimation)GetValue(ItemContainerOpacityAnimationProperty); }
			set { SetValue(ItemContainerOpacityAnimationProperty, value); }
		}
		/// <summary>
		/// Registers every ItemContainer* property with a default and a change callback. Each
		/// callback forwards only the new value to the children through UpdateChildProperties, and
		/// the old value is ignored. AllowScroll defaults to true and OpacityAnimation to null; the
		/// rest take their defaults from DefaultValues.ItemsContainerGridPanel. A child created
		/// before any value is set therefore still receives these defaults through
		/// InitChildProperties.
		/// </summary>
		static ItemsContainerGridsPanel() {
			DependencyPropertyRegistrator<ItemsContainerGridsPanel<TChild>>.New()
				.Register(x => x.ItemContainerAllowScroll, out ItemContainerAllowScrollProperty, true, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.AllowScroll = newValue);
				})
				.Register(x => x.ItemContainerOrientation, out ItemContainerOrientationProperty, DefaultValues.ItemsContainerGridPanel.Orientation, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.Orientation = newValue);
				})
				.Register(x => x.ItemContainerItemMinSize, out ItemContainerItemMinSizeProperty, DefaultValues.ItemsContainerGridPanel.ItemMinSize, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.ItemMinSize = newValue);
				})
				.Register(x => x.ItemContainerAutoSize, out ItemContainerAutoSizeProperty, DefaultValues.ItemsContainerGridPanel.AutoSize, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.AutoSize = newValue);
				})
				.Register(x => x.ItemContainerScrollOffset, out ItemContainerScrollOffsetProperty, DefaultValues.ItemsContainerGridPanel.ScrollOffset, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.ScrollOffset = newValue);
				})
				.Register(x => x.ItemContainerRowsCount, out ItemContainerRowsCountProperty, DefaultValues.ItemsContainerGridPanel.RowsCount, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.RowsCount = newValue);
				})
				.Register(x => x.ItemContainerColumnsCount, out ItemContainerColumnsCountProperty, DefaultValues.ItemsContainerGridPanel.ColumnsCount, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.ColumnsCount = newValue);
				})
				.Register(x => x.ItemContainerDeferredRendering, out ItemContainerDeferredRenderingProperty, DefaultValues.ItemsContainerGridPanel.DeferredRendering, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.DeferredRendering = newValue);
				})
				.Register(x => x.ItemContainerDeferredRenderingRange, out ItemContainerDeferredRenderingRangeProperty, DefaultValues.ItemsContainerGridPanel.DeferredRenderingRange, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.DeferredRenderingRange = newValue);
				})
				.Register(x => x.ItemContainerIsOpacityAnimationEnabled, out ItemContainerIsOpacityAnimationEnabledProperty, DefaultValues.ItemsContainerGridPanel.IsOpacityAnimationEnabled, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.IsOpacityAnimationEnabled = newValue);
				})
				.Register(x => x.ItemContainerOpacityAnimation, out ItemContainerOpacityAnimationProperty, (DoubleAnimation)null, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.OpacityAnimation = newValue);
				});
		}
		/// <summary>
		/// getItemsSource and the property expression go unchanged to the base class. The manager
		/// is given a selector that reaches each item's Data through ItemData.GetItemData rather
		/// than using the item itself.
		/// </summary>
		protected ItemsContainerGridsPanel(Func<object, IList> getItemsSource, Expression<Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
			itemsSourceManager = new ItemsContainerGridsPanelData.GlobalItemsSourceManager(x => ItemData.GetItemData(x).Data);
		}
		protected sealed override TChild CreateChildCore() {
			return CreateChildCore(itemsSourceManager);
		}
		/// <summary>
		/// The shared manager gets the new list first, so it already reflects that list when the
		/// base class handles the change. The old list is not passed to it.
		/// </summary>
		protected override void OnItemsSourceChanged(IList oldValue, IList newValue) {
			itemsSourceManager.OnItemsSourceChanged(newValue);
			base.OnItemsSourceChanged(oldValue, newValue);
		}
		/// <summary>
		/// Copies every ItemContainer* value onto a child. AllowScroll is set before the base
		/// initialization runs and the other values after it. As a result, the base step already
		/// sees the panel's AllowScroll on the child, and the remaining assignments come last.
		/// </summary>
		protected override void InitChildProperties(TChild child) {
			child.AllowScroll = ItemContainerAllowScroll;
			base.InitChildProperties(child);
			child.Orientation = ItemContainerOrientation;
			child.ItemMinSize = ItemContainerItemMinSize;
			child.AutoSize = ItemContainerAutoSize;
			child.ScrollOffset = ItemContainerScrollOffset;
			child.RowsCount = ItemContainerRowsCount;
			child.ColumnsCount = ItemContainerColumnsCount;
			child.DeferredRendering = ItemContainerDeferredRendering;
			child.DeferredRenderingRange = ItemContainerDeferredRenderingRange;
			child.IsOpacityAnimationEnabled = ItemContainerIsOpacityAnimationEnabled;
			child.OpacityAnimation = ItemContainerOpacityAnimation;
		}
	}
}
