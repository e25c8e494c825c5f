/*
 * Fills the panel with one child per item of ItemsSource and rebuilds all of them whenever the
 * source or its contents change. Each child's data carries the item's index and the list that
 * getItemsSource reads from that item, and the binder from CreateItemDataBinderCore passes that
 * list to the child. Measure gives every child an equal share of the width, and arrange places the
 * children left to right in equal slices. Children entering or leaving the visual tree are
 * registered with the aggregator. The panel exposes the aggregator as its own scroll state, so one
 * offset moves every child.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// A panel of item containers: one child container per item of ItemsSource, each given that item's own list
	/// (getItemsSource), laid side by side along the orientation in equal parts. The children scroll together
	/// through one ScrollPanelAggregatorManager.
	/// </summary>
	public abstract class BaseItemsContainersPanelBase<TChild> : ItemsScrollPanel<TChild>, IScrollPanel where TChild : FrameworkElement, IScrollPanel {
		readonly Func<object, IList> getItemsSource;
		readonly string itemsSourcePropertyName;
		protected readonly ScrollPanelAggregatorManager aggregator;
		protected BaseItemsContainersPanelBase(Func<object, IList> getItemsSource, Expression<Func<object, IList>> itemsSourcePropertyName) {
			this.getItemsSource = getItemsSource;
			// The name lets ItemsContainerData reread an item's list only when PropertyChanged
			// names this property or names none.
			this.itemsSourcePropertyName = GetPropertyName(itemsSourcePropertyName);
			aggregator = CreateScrollPanelAggregatorManager();
		}
		static string GetPropertyName(LambdaExpression expression) {
			// A lambda that returns a property whose type differs from IList may be wrapped in a
			// conversion node, so the operand is unwrapped to reach the member access. A null
			// expression or a body that is not a member access gives a null name.
			System.Linq.Expressions.Expression body = expression?.Body is UnaryExpression unary ? unary.Operand : expression?.Body;
			return (body as MemberExpression)?.Member.Name;
		}
		protected virtual ScrollPanelAggregatorManager CreateScrollPanelAggregatorManager() {
			// Passing false makes the aggregator take its extent and viewport from its first panel
			// rather than the largest and smallest across all panels.
			return new ScrollPanelAggregatorManager(false);
		}
		protected abstract ItemContainerDataBinder CreateItemDataBinderCore(TChild child, IItemsContainerData data);
		protected override IItemData CreateItemData() {
			return new ItemsContainerData(getItemsSource, itemsSourcePropertyName);
		}
		protected override ItemDataBinder CreateItemDataBinder(TChild child, IItemData data) {
			// The cast holds because CreateItemData always builds an ItemsContainerData.
			return CreateItemDataBinderCore(child, (IItemsContainerData)data);
		}

		protected override void OnItemsSourceChanged(IList oldValue, IList newValue) {
			base.OnItemsSourceChanged(oldValue, newValue);
			GenerateChildren();
		}
		protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Any change, even one added item, rebuilds every child rather than patching the
			// affected one.
			GenerateChildren();
		}
		protected override void InvalidateMeasureInternal() {
			InvalidateMeasure();
			foreach(TChild child in ChildrenCore.ToList()) {
				// Nested item panels get their own deeper invalidation; other children only
				// remeasure.
				if(child is IItemsScrollPanel panel) panel.InvalidateMeasureInternal();
				else child.InvalidateMeasure();
			}
		}
		/// <summary>Remakes the children: one per item, its data pointing at the item's index in ItemsSource.</summary>
		void GenerateChildren() {
			foreach(TChild child in ChildrenCore.ToList())
				ClearChild(child);
			Children.Clear();
			IList items = ItemsSource;
			if(items == null) return;
			for(int i = 0; i < items.Count; i++) {
				IItemData data = CreateItemData();
				// For three items this yields three children with indexes 0, 1 and 2. Each index
				// is set before the child is created and added, and the data is invalidated
				// against the list afterwards.
				data.SourceIndex = i;
				TChild child = CreateChild(data);
				Children.Add(child);
				data.Invalidate(items);
			}
			InvalidateMeasure();
		}

		protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved) {
			base.OnVisualChildrenChanged(visualAdded, visualRemoved);
			// Children.Clear in GenerateChildren lands here for each removed child, keeping the
			// aggregator's panel list equal to the visual children.
			if(visualRemoved is IScrollPanel removed) aggregator.RemoveScrollPanel(removed);
			if(visualAdded is IScrollPanel added) aggregator.AddScrollPanel(added);
		}
		protected override Size MeasureOverrideCore(Size avSize) {
			int count = ChildrenCore.Count;
			if(count == 0) return new Size();
			// With a width of 900 and three children, each child is measured with 300. An infinite
			// width is passed to each child unchanged.
			double share = double.IsInfinity(avSize.Width) ? double.PositiveInfinity : avSize.Width / count;
			double width = 0, height = 0;
			foreach(TChild child in ChildrenCore) {
				MeasureChild(child, new Size(share, avSize.Height));
				Size desired = GetDesiredSize(child, true);
				width += desired.Width;
				height = Math.Max(height, desired.Height);
			}
			// Runs after every child is measured, so the aggregator reads their updated extents.
			aggregator.Refresh();
			// A finite dimension returns the whole available size. An infinite one returns the
			// summed widths or the tallest height.
			return new Size(double.IsInfinity(avSize.Width) ? width : avSize.Width, double.IsInfinity(avSize.Height) ? height : avSize.Height);
		}
		protected override Rect ArrangeOverrideCore(Rect avRect) {
			int count = ChildrenCore.Count;
			// With no children the share is 0, and the loop does not run.
			double share = count == 0 ? 0 : avRect.Width / count;
			int index = 0;
			foreach(TChild child in ChildrenCore)
				ArrangeChild(child, new Rect(avRect.X + share * index++, avRect.Y, share, avRect.Height));
			return avRect;
		}

		/// <summary>
		/// A scroll viewer over this panel reads and sets the aggregator's combined state. Offsets
		/// set there reach the children through the aggregator's OffsetChanged handlers.
		/// </summary>
		ScrollInfo IScrollPanel.PrivateHScrollInfo { get { return ((IScrollPanel)aggregator).PrivateHScrollInfo; } }
		ScrollInfo IScrollPanel.PrivateVScrollInfo { get { return ((IScrollPanel)aggregator).PrivateVScrollInfo; } }
		ScrollInfo IScrollPanel.HScrollInfo { get { return ((IScrollPanel)aggregator).HScrollInfo; } }
		ScrollInfo IScrollPanel.VScrollInfo { get { return ((IScrollPanel)aggregator).VScrollInfo; } }
		public event EventHandler RequireInvalidateScrollViewer {
			// Handlers attach to the aggregator directly, so they fire when any child asks for its
			// scroll viewer to be invalidated.
			add { aggregator.RequireInvalidateScrollViewer += value; }
			remove { aggregator.RequireInvalidateScrollViewer -= value; }
		}
		/// <summary>
		/// Hides the base member. It invalidates this panel's layout, then refreshes the aggregator
		/// and raises its event.
		/// </summary>
		public new void InvalidateScrollViewer() {
			InvalidateMeasure();
			InvalidateArrange();
			aggregator.InvalidateScrollViewer();
		}
	}
}
