/*
 * Three abstract generic panels keep item-container settings as dependency properties on the outer
 * panel and copy them onto child panels of type TChild. Each registered property has a change
 * callback that calls UpdateChildProperties with a lambda assigning the new value to the matching
 * child member. InitChildProperties copies the current values onto a child, and each override runs
 * alongside its base override, so settings build up along the chain ItemsContainersPanelBase,
 * ItemsContainersPanel, CellItemsContainerPanel. ItemsContainersPanel also publishes a read-only
 * item size that it computes after each arrange pass.
 */
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// Root of the three panels. It forwards item style, content template, template selector and
	/// the two scroll allowance flags to children. It also supplies the binder that pushes each
	/// child's items list into the child's ItemsSource.
	/// </summary>
	public abstract class ItemsContainersPanelBase<TChild> : BaseItemsContainersPanelBase<TChild>, IItemsContainersPanelBase where TChild : FrameworkElement, IItemsScrollPanel, IScrollPanel {
		/// <summary>
		/// These static fields are assigned only through the out parameters of the registration
		/// chain in the static constructor, which is why they carry no initializers.
		/// </summary>
		public static readonly DependencyProperty ItemContainerItemStyleProperty;
		public static readonly DependencyProperty ItemContainerItemContentTemplateProperty;
		public static readonly DependencyProperty ItemContainerItemContentTemplateSelectorProperty;
		public static readonly DependencyProperty ItemContainerAllowVScrollProperty;
		public static readonly DependencyProperty ItemContainerAllowHScrollProperty;
		public Style ItemContainerItemStyle {
			get { return (Style)GetValue(ItemContainerItemStyleProperty); }
			set { SetValue(ItemContainerItemStyleProperty, value); }
		}
		public DataTemplate ItemContainerItemContentTemplate {
			get { return (DataTemplate)GetValue(ItemContainerItemContentTemplateProperty); }
			set { SetValue(ItemContainerItemContentTemplateProperty, value); }
		}
		public DataTemplateSelector ItemContainerItemContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(ItemContainerItemContentTemplateSelectorProperty); }
			set { SetValue(ItemContainerItemContentTemplateSelectorProperty, value); }
		}
		public bool ItemContainerAllowVScroll {
			get { return (bool)GetValue(ItemContainerAllowVScrollProperty); }
			set { SetValue(ItemContainerAllowVScrollProperty, value); }
		}
		public bool ItemContainerAllowHScroll {
			get { return (bool)GetValue(ItemContainerAllowHScrollProperty); }
			set { SetValue(ItemContainerAllowHScrollProperty, value); }
		}
		/// <summary>
		/// Each Register call takes a property expression, the out field to fill, a default value
		/// and a callback that receives the panel instance with the old and new values. Style,
		/// template and selector default to null, and both scroll flags default to true. Callbacks
		/// only run when a value changes. A new property therefore needs both a callback here and
		/// an assignment in InitChildProperties, or children would receive the value on only one of
		/// the two paths.
		/// </summary>
		static ItemsContainersPanelBase() {
			DependencyPropertyRegistrator<ItemsContainersPanelBase<TChild>>.New()
				.Register(x => x.ItemContainerItemStyle, out ItemContainerItemStyleProperty, null, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.ItemStyle = newValue))
				.Register(x => x.ItemContainerItemContentTemplate, out ItemContainerItemContentTemplateProperty, null, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.ItemContentTemplate = newValue))
				.Register(x => x.ItemContainerItemContentTemplateSelector, out ItemContainerItemContentTemplateSelectorProperty, null, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.ItemContentTemplateSelector = newValue))
				.Register(x => x.ItemContainerAllowVScroll, out ItemContainerAllowVScrollProperty, true, (x, oldValue, newValue) => x.UpdateChildProperties(child => ScrollPanelAggregator.SetAllowVScroll(child, newValue)))
				.Register(x => x.ItemContainerAllowHScroll, out ItemContainerAllowHScrollProperty, true, (x, oldValue, newValue) => x.UpdateChildProperties(child => ScrollPanelAggregator.SetAllowHScroll(child, newValue)));
		}
		/// <summary>
		/// Both arguments are passed unchanged to the base constructor; this class neither reads
		/// nor stores them.
		/// </summary>
		protected ItemsContainersPanelBase(System.Func<object, IList> getItemsSource, Expression<System.Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
		}
		/// <summary>
		/// The two scroll flags are set before the base override runs, so anything the base does
		/// with the child already sees the panel's scroll settings. Style and templates are
		/// assigned after it. Keep this order when adding properties unless the base behaviour has
		/// been checked.
		/// </summary>
		protected override void InitChildProperties(TChild child) {
			ScrollPanelAggregator.SetAllowVScroll(child, ItemContainerAllowVScroll);
			ScrollPanelAggregator.SetAllowHScroll(child, ItemContainerAllowHScroll);
			base.InitChildProperties(child);
			child.ItemStyle = ItemContainerItemStyle;
			child.ItemContentTemplate = ItemContainerItemContentTemplate;
			child.ItemContentTemplateSelector = ItemContainerItemContentTemplateSelector;
		}
		/// <summary>
		/// The setter lambda receives the child as object and casts it to IItemsScrollPanel to
		/// assign the items list. The cast holds because TChild is constrained to implement that
		/// interface. The final false argument is passed to ItemContainerDataBinder as is.
		/// </summary>
		protected override ItemContainerDataBinder CreateItemDataBinderCore(TChild child, IItemsContainerData data) {
			return new ItemContainerDataBinder(child, data, (x, v) => ((IItemsScrollPanel)x).ItemsSource = v, false);
		}
	}
	/// <summary>
	/// Adds vertical and horizontal border thicknesses for children that also implement
	/// ICellDecorationContainerPanel. It derives from ItemsContainersPanel, so it inherits the full
	/// orientation, sizing and grouping set as well.
	/// </summary>
	public abstract class CellItemsContainerPanel<TChild> : ItemsContainersPanel<TChild> where TChild : FrameworkElement, IItemsContainerPanel, IItemsScrollPanel, IScrollPanel, ICellDecorationContainerPanel {
		public static readonly DependencyProperty ItemContainerVerticalBorderThicknessProperty;
		public static readonly DependencyProperty ItemContainerHorizontalBorderThicknessProperty;
		public double ItemContainerVerticalBorderThickness {
			get { return (double)GetValue(ItemContainerVerticalBorderThicknessProperty); }
			set { SetValue(ItemContainerVerticalBorderThicknessProperty, value); }
		}
		public double ItemContainerHorizontalBorderThickness {
			get { return (double)GetValue(ItemContainerHorizontalBorderThicknessProperty); }
			set { SetValue(ItemContainerHorizontalBorderThicknessProperty, value); }
		}
		/// <summary>
		/// Both thicknesses default to 1.0. Each change callback copies the new double to the
		/// matching Item*BorderThickness member of every child.
		/// </summary>
		static CellItemsContainerPanel() {
			DependencyPropertyRegistrator<CellItemsContainerPanel<TChild>>.New()
				.Register(x => x.ItemContainerVerticalBorderThickness, out ItemContainerVerticalBorderThicknessProperty, 1.0, (d, oldValue, newValue) => d.UpdateChildProperties(x => x.ItemVerticalBorderThickness = newValue))
				.Register(x => x.ItemContainerHorizontalBorderThickness, out ItemContainerHorizontalBorderThicknessProperty, 1.0, (d, oldValue, newValue) => d.UpdateChildProperties(x => x.ItemHorizontalBorderThickness = newValue));
		}
		protected CellItemsContainerPanel(System.Func<object, IList> getItemsSource, Expression<System.Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
		}
		/// <summary>
		/// The base chain runs first, so a child receives all inherited settings before its border
		/// thicknesses are set.
		/// </summary>
		protected override void InitChildProperties(TChild child) {
			base.InitChildProperties(child);
			child.ItemVerticalBorderThickness = ItemContainerVerticalBorderThickness;
			child.ItemHorizontalBorderThickness = ItemContainerHorizontalBorderThickness;
		}
	}
	/// <summary>
	/// Adds layout settings: orientation, minimum and auto item size, scroll offset and grouping
	/// with separators. It also exposes ItemContainerItemActualSize, a read-only value derived from
	/// the arranged layout.
	/// </summary>
	public abstract class ItemsContainersPanel<TChild> : ItemsContainersPanelBase<TChild>, IItemsContainersPanel where TChild : FrameworkElement, IItemsContainerPanel, IItemsScrollPanel, IScrollPanel {
		public static readonly DependencyProperty ItemContainerOrientationProperty;
		public static readonly DependencyProperty ItemContainerItemMinSizeProperty;
		public static readonly DependencyProperty ItemContainerAllowDifferentItemSizeProperty;
		public static readonly DependencyProperty ItemContainerAutoSizeProperty;
		public static readonly DependencyProperty ItemContainerAutoSizeMaxViewportProperty;
		public static readonly DependencyProperty ItemContainerScrollOffsetProperty;
		public static readonly DependencyProperty ItemContainerItemActualSizeProperty;
		/// <summary>
		/// The key is private, so only this class can write ItemContainerItemActualSize; outside
		/// code sees only the public read-only property.
		/// </summary>
		static readonly DependencyPropertyKey ItemContainerItemActualSizePropertyKey;
		public static readonly DependencyProperty ItemContainerItemsCountInGroupProperty;
		public static readonly DependencyProperty ItemContainerShowGroupSeparatorsProperty;
		public static readonly DependencyProperty ItemContainerGroupSeparatorSizeProperty;
		public static readonly DependencyProperty ItemContainerGroupSeparatorTemplateProperty;
		public System.Windows.Controls.Orientation ItemContainerOrientation {
			get { return (System.Windows.Controls.Orientation)GetValue(ItemContainerOrientationProperty); }
			set { SetValue(ItemContainerOrientationProperty, value); }
		}
		public double ItemContainerItemMinSize {
			get { return (double)GetValue(ItemContainerItemMinSizeProperty); }
			set { SetValue(ItemContainerItemMinSizeProperty, value); }
		}
		public bool ItemContainerAllowDifferentItemSize {
			get { return (bool)GetValue(ItemContainerAllowDifferentItemSizeProperty); }
			set { SetValue(ItemContainerAllowDifferentItemSizeProperty, value); }
		}
		public bool ItemContainerAutoSize {
			get { return (bool)GetValue(ItemContainerAutoSizeProperty); }
			set { SetValue(ItemContainerAutoSizeProperty, value); }
		}
		public double ItemContainerAutoSizeMaxViewport {
			get { return (double)GetValue(ItemContainerAutoSizeMaxViewportProperty); }
			set { SetValue(ItemContainerAutoSizeMaxViewportProperty, value); }
		}
		public double ItemContainerScrollOffset {
			get { return (double)GetValue(ItemContainerScrollOffsetProperty); }
			set { SetValue(ItemContainerScrollOffsetProperty, value); }
		}
		/// <summary>
		/// The private setter writes through the key, because a read-only dependency property
		/// cannot be set through its public identifier.
		/// </summary>
		public double ItemContainerItemActualSize {
			get { return (double)GetValue(ItemContainerItemActualSizeProperty); }
			private set { SetValue(ItemContainerItemActualSizePropertyKey, value); }
		}
		/// <summary>
		/// Forwarded to each child's ItemsCountInGroup. Grouping and separator display are left to
		/// the child.
		/// </summary>
		public int ItemContainerItemsCountInGroup {
			get { return (int)GetValue(ItemContainerItemsCountInGroupProperty); }
			set { SetValue(ItemContainerItemsCountInGroupProperty, value); }
		}
		public bool ItemContainerShowGroupSeparators {
			get { return (bool)GetValue(ItemContainerShowGroupSeparatorsProperty); }
			set { SetValue(ItemContainerShowGroupSeparatorsProperty, value); }
		}
		public double ItemContainerGroupSeparatorSize {
			get { return (double)GetValue(ItemContainerGroupSeparatorSizeProperty); }
			set { SetValue(ItemContainerGroupSeparatorSizeProperty, value); }
		}
		public DataTemplate ItemContainerGroupSeparatorTemplate {
			get { return (DataTemplate)GetValue(ItemContainerGroupSeparatorTemplateProperty); }
			set { SetValue(ItemContainerGroupSeparatorTemplateProperty, value); }
		}
		/// <summary>
		/// Most defaults come from DefaultValues.ItemsContainerPanel. The exceptions are
		/// AllowDifferentItemSize, which defaults to false, and GroupSeparatorTemplate, which
		/// defaults to null. RegisterReadOnly takes no change callback, because the actual size is
		/// produced here and not forwarded to children. Its default of double.NaN marks it as not
		/// yet computed.
		/// </summary>
		static ItemsContainersPanel() {
			DependencyPropertyRegistrator<ItemsContainersPanel<TChild>>.New()
				.Register(x => x.ItemContainerOrientation, out ItemContainerOrientationProperty, DefaultValues.ItemsContainerPanel.Orientation, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.Orientation = newValue))
				.Register(x => x.ItemContainerItemMinSize, out ItemContainerItemMinSizeProperty, DefaultValues.ItemsContainerPanel.ItemMinSize, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.ItemMinSize = newValue))
				.Register(x => x.ItemContainerAllowDifferentItemSize, out ItemContainerAllowDifferentItemSizeProperty, false, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.AllowDifferentItemSize = newValue))
				.Register(x => x.ItemContainerAutoSize, out ItemContainerAutoSizeProperty, DefaultValues.ItemsContainerPanel.AutoSize, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.AutoSize = newValue))
				.Register(x => x.ItemContainerAutoSizeMaxViewport, out ItemContainerAutoSizeMaxViewportProperty, DefaultValues.ItemsContainerPanel.AutoSizeMaxViewport, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.AutoSizeMaxViewport = newValue))
				.Register(x => x.ItemContainerScrollOffset, out ItemContainerScrollOffsetProperty, DefaultValues.ItemsContainerPanel.ScrollOffset, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.ScrollOffset = newValue))
				.RegisterReadOnly(x => x.ItemContainerItemActualSize, out ItemContainerItemActualSizePropertyKey, out ItemContainerItemActualSizeProperty, double.NaN)
				.Register(x => x.ItemContainerItemsCountInGroup, out ItemContainerItemsCountInGroupProperty, DefaultValues.ItemsContainerPanel.ItemsCountInGroup, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.ItemsCountInGroup = newValue))
				.Register(x => x.ItemContainerShowGroupSeparators, out ItemContainerShowGroupSeparatorsProperty, DefaultValues.ItemsContainerPanel.ShowGroupSeparators, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.ShowGroupSeparators = newValue))
				.Register(x => x.ItemContainerGroupSeparatorSize, out ItemContainerGroupSeparatorSizeProperty, DefaultValues.ItemsContainerPanel.GroupSeparatorSize, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.GroupSeparatorSize = newValue))
				.Register(x => x.ItemContainerGroupSeparatorTemplate, out ItemContainerGroupSeparatorTemplateProperty, null, (x, oldValue, newValue) => x.UpdateChildProperties(child => child.GroupSeparatorTemplate = newValue));
		}
		protected ItemsContainersPanel(System.Func<object, IList> getItemsSource, Expression<System.Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
		}
		protected override Rect AfterArrangeOverride(Rect avRect) {
			// Runs after arrangement so the reported item size reflects the final layout. It is
			// computed from the arranged height, the vertical scroll viewport, the minimum item
			// size and the auto-size flag. The value is then published before the base method
			// continues. Until the first arrangement the property keeps its default of NaN, so
			// consumers must treat NaN as "not yet measured".
			ItemContainerItemActualSize = ItemsScrollPanel<TChild>.GetNormalizedCommonSize(avRect.Height, VScrollInfo.Viewport, ItemContainerItemMinSize, ItemContainerAutoSize);
			return base.AfterArrangeOverride(avRect);
		}
		/// <summary>
		/// The base override runs first, so scroll flags, style and templates are already on the
		/// child. The orientation, sizing, scroll offset and grouping values below are then copied
		/// in the same order the properties are registered.
		/// </summary>
		protected override void InitChildProperties(TChild child) {
			base.InitChildProperties(child);
			child.Orientation = ItemContainerOrientation;
			child.ItemMinSize = ItemContainerItemMinSize;
			child.AllowDifferentItemSize = ItemContainerAllowDifferentItemSize;
			// AutoSize and AutoSizeMaxViewport are set together so the child has both values.
			child.AutoSize = ItemContainerAutoSize;
			child.AutoSizeMaxViewport = ItemContainerAutoSizeMaxViewport;
			child.ScrollOffset = ItemContainerScrollOffset;
			child.ItemsCountInGroup = ItemContainerItemsCountInGroup;
			child.ShowGroupSeparators = ItemContainerShowGroupSeparators;
			child.GroupSeparatorSize = ItemContainerGroupSeparatorSize;
			// Group separator template defaults to null, in which case the child receives null
			// here.
			child.GroupSeparatorTemplate = ItemContainerGroupSeparatorTemplate;
		}
	}
}
