/*
 * Lays out an agenda appointment's parts as one horizontal first line of up to seven elements,
 * with an optional description below it. Callers assign children through the eight properties,
 * which keep the panel's Children in step. MeasureOverride first runs BeforeMeasure to refresh the
 * visibility flags and reset the cached sizes. It then measures the first-line parts left to
 * right, each getting only the width its predecessors left over, and measures the description
 * last, under the first line. ArrangeOverride reuses the desired sizes and firstLineDHeight cached
 * by the latest measure pass, so it depends on measure having run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace DevExpress.Xpf.Scheduling.Visual {
	[ContentProperty]
	public class AgendaAppointmentContentPanel : Panel {
		FrameworkElement status;
		FrameworkElement interval;
		FrameworkElement label;
		FrameworkElement images;
		FrameworkElement subject;
		FrameworkElement location;
		FrameworkElement description;
		FrameworkElement resource;
		/// <summary>
		/// Visibility flags computed in BeforeMeasure; measure and arrange consult these instead of
		/// re-reading each child's Visibility.
		/// </summary>
		bool showStatus;
		bool showInterval;
		bool showLabel;
		bool showImages;
		bool showSubject;
		bool showLocation;
		bool showDescription;
		bool showResource;
		/// <summary>
		/// Desired sizes from the latest measure pass; a hidden part keeps its reset zero size, so
		/// it adds nothing to the width sums below.
		/// </summary>
		Size statusDSize;
		Size intervalDSize;
		Size labelDSize;
		Size imagesDSize;
		Size subjectDSize;
		Size locationDSize;
		Size descriptionDSize;
		Size resourceDSize;
		/// <summary>
		/// Height of the tallest first-line part, never below MinHeight; the description is placed
		/// starting at this Y.
		/// </summary>
		double firstLineDHeight;
		public FrameworkElement Status { get { return status; } set { SetChild(ref status, value, 0); } }
		public FrameworkElement Interval { get { return interval; } set { SetChild(ref interval, value, 0); } }
		public FrameworkElement Label { get { return label; } set { SetChild(ref label, value, 0); } }
		public FrameworkElement Images { get { return images; } set { SetChild(ref images, value, 0); } }
		public FrameworkElement Subject { get { return subject; } set { SetChild(ref subject, value, 0); } }
		public FrameworkElement Location { get { return location; } set { SetChild(ref location, value, 0); } }
		public FrameworkElement Description { get { return description; } set { SetChild(ref description, value, 0); } }
		public FrameworkElement Resource { get { return resource; } set { SetChild(ref resource, value, 0); } }
		/// <summary>
		/// Replaces the child in one slot: the old element leaves Children before the new one
		/// joins, and assigning the same instance again does nothing. Passing null just empties the
		/// slot. Every caller shown passes z-index 0.
		/// </summary>
		void SetChild(ref FrameworkElement storage, FrameworkElement value, int zIndex) {
			if(storage == value)
				return;
			if(storage != null)
				Children.Remove(storage);
			storage = value;
			if(storage != null) {
				Panel.SetZIndex(storage, zIndex);
				Children.Add(storage);
			}
		}
		void BeforeMeasure(Size avSize) {
			Func<FrameworkElement, bool> isVisible = x => x != null && x.Visibility == Visibility.Visible;
			// Gives a child a zero-size constraint; used only on the too-narrow path below.
			Action<FrameworkElement> measure = x => { if(x != null) x.Measure(new Size()); };
			showStatus = isVisible(Status);
			showInterval = isVisible(Interval);
			showLabel = isVisible(Label);
			showImages = isVisible(Images);
			showSubject = isVisible(Subject);
			showLocation = isVisible(Location);
			showDescription = isVisible(Description);
			showResource = isVisible(Resource);
			statusDSize = new Size();
			intervalDSize = new Size();
			labelDSize = new Size();
			imagesDSize = new Size();
			subjectDSize = new Size();
			locationDSize = new Size();
			descriptionDSize = new Size();
			resourceDSize = new Size();
			firstLineDHeight = 0;
			// At 3 or less of available width nothing is shown: all flags are cleared, every
			// assigned child is still measured against a zero size, and the method returns before
			// the FastTextBlock step. With all cached sizes zero, MeasureOverride then reports a
			// width of 0 and a height of MinHeight capped at the available height.
			if(avSize.Width <= 3) {
				showStatus = false;
				showInterval = false;
				showLabel = false;
				showImages = false;
				showSubject = false;
				showLocation = false;
				showDescription = false;
				showResource = false;
				measure(Status);
				measure(Interval);
				measure(Label);
				measure(Images);
				measure(Subject);
				measure(Location);
				measure(Description);
				measure(Resource);
				return;
			}
			// Each FastTextBlock child gets InvalidateBeforeMeasure before this pass measures it.
			foreach(FrameworkElement child in Children) {
				var item = child as FastTextBlock;
				if(item != null)
					item.InvalidateBeforeMeasure();
			}
		}
		/// <summary>
		/// Clamps a negative leftover to zero: a 200-wide status in a 150-wide panel offers the
		/// interval 0 width, not -50.
		/// </summary>
		Size SafeMeasure(FrameworkElement child, double w, double h) {
			child.Measure(new Size(Math.Max(0, w), Math.Max(0, h)));
			return child.DesiredSize;
		}
		void SafeArrange(FrameworkElement child, Point pt, double w, double h) {
			child.Arrange(new Rect(pt, new Size(Math.Max(0, w), Math.Max(0, h))));
		}
		protected override Size MeasureOverride(Size avSize) {
			BeforeMeasure(avSize);
			if(showStatus) {
				statusDSize = SafeMeasure(Status, avSize.Width, avSize.Height);
			}
			if(showInterval) {
				intervalDSize = SafeMeasure(Interval, avSize.Width - statusDSize.Width, avSize.Height);
			}
			if(showLabel) {
				labelDSize = SafeMeasure(Label, avSize.Width - statusDSize.Width - intervalDSize.Width, avSize.Height);
			}
			if(showImages) {
				imagesDSize = SafeMeasure(Images, avSize.Width - statusDSize.Width - intervalDSize.Width - labelDSize.Width, avSize.Height);
			}
			// Resource is measured before subject and is offered half of what remains after
			// status, interval, label and images. Example: width 300 with status 10, interval 80,
			// no label and images 20 leaves 190, so resource is offered 95; if it wants 60,
			// subject is offered 130, and if subject takes 100, location is offered 30.
			if(showResource) {
				resourceDSize = SafeMeasure(Resource, (avSize.Width - statusDSize.Width - intervalDSize.Width - labelDSize.Width - imagesDSize.Width) / 2, avSize.Height);
			}
			if(showSubject) {
				subjectDSize = SafeMeasure(Subject, avSize.Width - statusDSize.Width - intervalDSize.Width - labelDSize.Width - imagesDSize.Width - resourceDSize.Width, avSize.Height);
			}
			if(showLocation) {
				locationDSize = SafeMeasure(Location, avSize.Width - statusDSize.Width - intervalDSize.Width - labelDSize.Width - imagesDSize.Width - subjectDSize.Width - resourceDSize.Width, avSize.Height);
			}
			// MinHeight is a floor for the first line, even when every part is hidden.
			firstLineDHeight = Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(statusDSize.Height, intervalDSize.Height), labelDSize.Height), imagesDSize.Height), subjectDSize.Height), locationDSize.Height), resourceDSize.Height), this.MinHeight);
			if(showDescription) {
				// The description starts at the same X as images, so it is offered the width after
				// status, interval and label, and only the height left below the first line.
				descriptionDSize = SafeMeasure(Description, avSize.Width - statusDSize.Width - intervalDSize.Width - labelDSize.Width, avSize.Height - firstLineDHeight);
			}
			// Description width is not part of this sum; both totals are then capped at the
			// available size.
			double measureWidth = statusDSize.Width + intervalDSize.Width + labelDSize.Width + imagesDSize.Width + subjectDSize.Width + locationDSize.Width + resourceDSize.Width;
			double measureHeight = firstLineDHeight + descriptionDSize.Height;
			if(measureWidth > avSize.Width)
				measureWidth = avSize.Width;
			if(measureHeight > avSize.Height)
				measureHeight = avSize.Height;
			return new Size(measureWidth, measureHeight);
		}
		protected override Size ArrangeOverride(Size avSize) {
			// lx is the running left edge; each shown part is placed at it and then advances it by
			// its measured width.
			double lx = 0;
			if(showStatus) {
				// Status spans the full arranged height, unlike the other parts, which are
				// centered within the first line.
				SafeArrange(Status, new Point(lx, 0), statusDSize.Width, avSize.Height);
				lx += statusDSize.Width;
			}
			if(showInterval) {
				double intervalY = Math.Floor((firstLineDHeight - intervalDSize.Height) / 2);
				intervalY = Panels.RotatablePanelBase.StretchHelper.GetScaledSize(intervalY);
				SafeArrange(Interval, new Point(lx, intervalY), intervalDSize.Width, intervalDSize.Height);
				lx += intervalDSize.Width;
			}
			if(showLabel) {
				double labelY = Math.Floor((firstLineDHeight - labelDSize.Height) / 2);
				labelY = Panels.RotatablePanelBase.StretchHelper.GetScaledSize(labelY);
				SafeArrange(Label, new Point(lx, labelY), labelDSize.Width, labelDSize.Height);
				lx += labelDSize.Width;
			}
			if(showImages) {
				double imagesY = Math.Floor((firstLineDHeight - imagesDSize.Height) / 2);
				imagesY = Panels.RotatablePanelBase.StretchHelper.GetScaledSize(imagesY);
				SafeArrange(Images, new Point(lx, imagesY), imagesDSize.Width, imagesDSize.Height);
				lx += imagesDSize.Width;
			}
			if(showSubject) {
				double subjectY = Math.Floor((firstLineDHeight - subjectDSize.Height) / 2);
				subjectY = Panels.RotatablePanelBase.StretchHelper.GetScaledSize(subjectY);
				SafeArrange(Subject, new Point(lx, subjectY), subjectDSize.Width, subjectDSize.Height);
				lx += subjectDSize.Width;
			}
			if(showLocation) {
				double locationY = Math.Floor((firstLineDHeight - locationDSize.Height) / 2);
				locationY = Panels.RotatablePanelBase.StretchHelper.GetScaledSize(locationY);
				SafeArrange(Location, new Point(lx, locationY), locationDSize.Width, locationDSize.Height);
				lx += locationDSize.Width;
			}
			if(showResource) {
				double resourceY = Math.Floor((firstLineDHeight - resourceDSize.Height) / 2);
				resourceY = Panels.RotatablePanelBase.StretchHelper.GetScaledSize(resourceY);
				// Resource is pinned to the right edge of the arranged width and does not advance
				// lx.
				SafeArrange(Resource, new Point(avSize.Width - resourceDSize.Width, resourceY), resourceDSize.Width, resourceDSize.Height);
			}
			if(showDescription) {
				// Lines the description up under images, after status, interval and label.
				double descriptionX = statusDSize.Width + intervalDSize.Width + labelDSize.Width;
				double descriptionY = firstLineDHeight;
				SafeArrange(Description, new Point(descriptionX, descriptionY), descriptionDSize.Width, descriptionDSize.Height);
			}
			// Claims the whole offered size, whatever width the parts actually used.
			return avSize;
		}
	}
}
