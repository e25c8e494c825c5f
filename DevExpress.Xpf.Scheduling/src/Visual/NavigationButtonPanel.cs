/*
 * Stacks children from top to bottom, collapses those that no longer fit in the available height,
 * and places each one horizontally according to the panel's HorizontalAlignment. Arrange moves the
 * vertical offset down only past visible children, so collapsed ones are placed at the current
 * offset without taking up space.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class NavigationButtonPanel : RotatablePanelBase {
		protected override Size MeasureOverrideCore(Size availableSize) {
			double resultWidth = 0;
			double resultHeight = 0;
			bool heightExceeded = false;
			 foreach(FrameworkElement element in Children) {
				// Every pass first makes children visible again, so children collapsed earlier get
				// another chance when space grows.
				element.Visibility = heightExceeded ? Visibility.Collapsed : Visibility.Visible;
				MeasureChild(element, availableSize);
				if(heightExceeded)
					continue;
				Size desiredSize = GetDesiredSize(element, false);
				resultWidth = Math.Max(resultWidth, desiredSize.Width);
				double nextHeight = resultHeight + desiredSize.Height;
				// With a height of 100 and children 40, 40 and 30, the third child would bring the
				// total to 110, so it and every later child are collapsed. A Path child is always
				// counted, even when it overflows.
				if(nextHeight < availableSize.Height || element is Path) {
					resultHeight = nextHeight;
				} else {
					heightExceeded = true;
					element.Visibility = Visibility.Collapsed;
					// The child is measured again after it is collapsed so that its desired size
					// drops to zero.
					MeasureChild(element, availableSize);
				}
			}
			return new Size(resultWidth, resultHeight);
		}
		protected override Rect ArrangeOverrideCore(Rect availableRect) {
			double offset = 0;
			foreach(FrameworkElement element in Children) {
				Size desiredSize = GetDesiredSize(element, false);
				double horizontalOffset = 0;
				// Center uses (W - w) / 2, Stretch widens the child to the full W, Right uses W -
				// w, and Left keeps 0.
				if(HorizontalAlignment == HorizontalAlignment.Center) {
					horizontalOffset = (availableRect.Width - desiredSize.Width) / 2;
				} else if(HorizontalAlignment == HorizontalAlignment.Stretch) {
					desiredSize = new Size(availableRect.Width, desiredSize.Height);
				} else if(HorizontalAlignment == HorizontalAlignment.Right) {
					horizontalOffset = availableRect.Width - desiredSize.Width;
				}
				Rect rect = new Rect(new Point(horizontalOffset, availableRect.Y + offset), desiredSize);
				ArrangeChild(element, rect);
				if(element.IsVisible)
					offset += rect.Height;
			}
			return new Rect(availableRect.Location, new Size(availableRect.Width, offset));
		}
	}
}
