/*
 * Stacks its children top to bottom. Measure reports the widest child and the sum of their
 * heights. Arrange stretches every child by one factor so the stack fills the final height, but it
 * never shrinks the stack below its desired total.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeScaleItemsPanel: Panel {
		protected override Size MeasureOverride(Size availableSize) {
			return Children.Cast<UIElement>().Aggregate(new Size(), (size, child) => {
				child.Measure(availableSize);
				return new Size(Math.Max(size.Width, child.DesiredSize.Width), size.Height + child.DesiredSize.Height);
			});
		}
		protected override Size ArrangeOverride(Size finalSize) {
			var uiElements = this.Children.Cast<UIElement>();
			var totalHeight = uiElements.Sum(x => x.DesiredSize.Height);
			var maxHeight = Math.Max(totalHeight, finalSize.Height);
			// If every child has zero height, scale is 0. All children but the last then get zero
			// height, and the last gets the whole height.
			var scale = totalHeight > double.Epsilon ? maxHeight / totalHeight : 0;
			return new Size(finalSize.Width, Children.Cast<UIElement>().Aggregate(new { Height = 0.0, Index = 0 }, (aggregate, child) => {
				// Each child's scaled height is snapped to pixels, and the last child takes the
				// remainder so the heights sum exactly to maxHeight. For example, children of 20
				// and 30 in a height of 100 get 40 and 60.
				var childHeight = aggregate.Index == (Children.Count - 1) ? maxHeight - aggregate.Height : (child.DesiredSize.Height * scale).RoundToDpi();
				child.Arrange(new Rect(0, aggregate.Height, finalSize.Width, childHeight));
				return new {
					Height = aggregate.Height + childHeight,
					Index = aggregate.Index + 1
				};
			}).Height);
		}
	}
}
