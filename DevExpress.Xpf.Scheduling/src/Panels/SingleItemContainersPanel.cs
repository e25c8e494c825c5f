/*
 * An abstract items panel that owns six layout settings for its child containers and keeps every
 * child in step with them. Each setting is a dependency property whose default comes from
 * DefaultValues.SingleItemContainerPanel. A child receives all six current values when the base
 * class initialises it through InitChildProperties. When a setting changes later, its callback
 * pushes the new value to the existing children through UpdateChildProperties. Children therefore
 * match the panel whether they were created before or after a change. The item data binder it
 * creates takes an action that does nothing.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// The constraint lets the code assign Orientation, CellsCount and the other settings directly
	/// on each child, and lets the base class treat children as FrameworkElements.
	/// </summary>
	public abstract class SingleItemContainersPanel<TChild>: ItemsContainersPanelBase<TChild>, ISingleItemContainersPanel where TChild:FrameworkElement, ISingleItemContainerPanel {
		/// <summary>
		/// Each of the six properties feeds the child property with the same name minus the
		/// ItemContainer prefix.
		/// </summary>
		public static readonly DependencyProperty ItemContainerOrientationProperty;
		public static readonly DependencyProperty ItemContainerCellsCountProperty;
		public static readonly DependencyProperty ItemContainerCellMinSizeProperty;
		public static readonly DependencyProperty ItemContainerCellsAutoSizeProperty;
		public static readonly DependencyProperty ItemContainerPositionInCellsProperty;
		public static readonly DependencyProperty ItemContainerScrollOffsetProperty;
		public Orientation ItemContainerOrientation {
			get { return (Orientation)GetValue(ItemContainerOrientationProperty); }
			set { SetValue(ItemContainerOrientationProperty, value); }
		}
		/// <summary>
		/// The count is a double, and it is passed to children as is, with no rounding.
		/// </summary>
		public double ItemContainerCellsCount {
			get { return (double)GetValue(ItemContainerCellsCountProperty); }
			set { SetValue(ItemContainerCellsCountProperty, value); }
		}
		public double ItemContainerCellMinSize {
			get { return (double)GetValue(ItemContainerCellMinSizeProperty); }
			set { SetValue(ItemContainerCellMinSizeProperty, value); }
		}
		public bool ItemContainerCellsAutoSize {
			get { return (bool)GetValue(ItemContainerCellsAutoSizeProperty); }
			set { SetValue(ItemContainerCellsAutoSizeProperty, value); }
		}
		public double ItemContainerPositionInCells {
			get { return (double)GetValue(ItemContainerPositionInCellsProperty); }
			set { SetValue(ItemContainerPositionInCellsProperty, value); }
		}
		public double ItemContainerScrollOffset {
			get { return (double)GetValue(ItemContainerScrollOffsetProperty); }
			set { SetValue(ItemContainerScrollOffsetProperty, value); }
		}
		/// <summary>
		/// Static fields in a generic class exist once per closed type, so this constructor runs
		/// and registers a separate set of properties for each TChild used.
		/// </summary>
		static SingleItemContainersPanel() {
			DependencyPropertyRegistrator<SingleItemContainersPanel<TChild>>.New()
				.Register(x => x.ItemContainerOrientation, out ItemContainerOrientationProperty, DefaultValues.SingleItemContainerPanel.Orientation, (x, oldValue, newValue) => {
					// The old value is ignored; only the new value is written to the children,
					// through UpdateChildProperties.
					x.UpdateChildProperties(child => child.Orientation = newValue);
				})
				.Register(x => x.ItemContainerCellsCount, out ItemContainerCellsCountProperty, DefaultValues.SingleItemContainerPanel.CellsCount, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.CellsCount = newValue);
				})
				.Register(x => x.ItemContainerCellMinSize, out ItemContainerCellMinSizeProperty, DefaultValues.SingleItemContainerPanel.CellMinSize, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.CellMinSize = newValue);
				})
				.Register(x => x.ItemContainerCellsAutoSize, out ItemContainerCellsAutoSizeProperty, DefaultValues.SingleItemContainerPanel.CellsAutoSize, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.CellsAutoSize = newValue);
				})
				.Register(x => x.ItemContainerPositionInCells, out ItemContainerPositionInCellsProperty, DefaultValues.SingleItemContainerPanel.PositionInCells, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.PositionInCells = newValue);
				})
				.Register(x => x.ItemContainerScrollOffset, out ItemContainerScrollOffsetProperty, DefaultValues.SingleItemContainerPanel.ScrollOffset, (x, oldValue, newValue) => {
					x.UpdateChildProperties(child => child.ScrollOffset = newValue);
				});
		}
		/// <summary>
		/// Both arguments go straight to the base class, which uses them to locate the items
		/// source.
		/// </summary>
		protected SingleItemContainersPanel(Func<object, IList> getItemsSource, Expression<Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
		}
		protected override void InitChildProperties(TChild child) {
			// The base initialisation runs first, then the panel's current values are copied, so a
			// new child never waits for a property-change callback to get them.
			base.InitChildProperties(child);
			child.Orientation = ItemContainerOrientation;
			child.CellsCount = ItemContainerCellsCount;
			child.CellMinSize = ItemContainerCellMinSize;
			child.CellsAutoSize = ItemContainerCellsAutoSize;
			child.PositionInCells = ItemContainerPositionInCells;
			child.ScrollOffset = ItemContainerScrollOffset;
		}
		protected override ItemContainerDataBinder CreateItemDataBinderCore(TChild child, IItemsContainerData data) {
			// The lambda ignores both of its arguments, and the flag is passed as true; child and
			// data go to the binder unchanged.
			return new ItemContainerDataBinder(child, data, (x, v) => { }, true);
		}
	}
}
