/*
 * Lays out the parts of an appointment: left and right arrows, the interval subject, location,
 * description and images. MeasureOverride decides which parts fit and where, and caches their
 * desired sizes and placement flags in fields. ArrangeOverride reads only those fields, so it
 * relies on the measure pass that came just before it. The first line holds the arrows, the
 * subject, inline images and possibly the location. The location may drop to a second line, and
 * the description fills whatever height is left below. A visible part that layout leaves out is
 * still measured and arranged, at zero size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Scheduling.Visual {
	[ContentProperty]
	public class AppointmentContentPanel : Panel {
		/// <summary>
		/// Each backing field is also a member of Children while it is non-null; SetChild keeps the
		/// two in step.
		/// </summary>
		FrameworkElement leftArrow;
		FrameworkElement rightArrow;
		FrameworkElement intervalSubject;
		FrameworkElement location;
		FrameworkElement description;
		FrameworkElement images;
		public FrameworkElement LeftArrow {
			get { return leftArrow; }
			set { SetChild(ref leftArrow, value, 3); }
		}
		public FrameworkElement RightArrow {
			get { return rightArrow; }
			set { SetChild(ref rightArrow, value, 3); }
		}
		public FrameworkElement IntervalSubject {
			get { return intervalSubject; }
			set { SetChild(ref intervalSubject, value, 1); }
		}
		public FrameworkElement Location {
			get { return location; }
			set { SetChild(ref location, value, 1); }
		}
		public FrameworkElement Description {
			get { return description; }
			set { SetChild(ref description, value, 1); }
		}
		public FrameworkElement Images {
			get { return images; }
			set { SetChild(ref images, value, 2); }
		}
		/// <summary>
		/// Swaps the old element out of Children for the new one. Assigning the same instance does
		/// nothing, and null only removes. The z-index puts arrows (3) above images (2) above text
		/// parts (1).
		/// </summary>
		void SetChild(ref FrameworkElement storage, FrameworkElement value, int zIndex) {
			if(object.ReferenceEquals(storage, value))
				return;
			if(storage != null) {
				Children.Remove(storage);
			}
			storage = value;
			if(storage != null) {
				Panel.SetZIndex(storage, zIndex);
				Children.Add(storage);
			}
		}
		/// <summary>
		/// Recomputed at the start of every measure from the visibility of each part. Measure may
		/// switch a flag off later when space runs out.
		/// </summary>
		bool showLeftArrow;
		bool showRightArrow;
		bool showIntervalSubject;
		bool showLocation;
		bool showDescription;
		bool showImages;
		/// <summary>
		/// Sizes from the last measure pass. The Most sizes are a part's natural, unconstrained
		/// size, and the others are its size within the width it was given.
		/// </summary>
		Size leftArrowDSize;
		Size rightArrowDSize;
		Size intervalSubjectMostDSize;
		Size intervalSubjectDSize;
		Size locationMostDSize;
		Size locationDSize;
		Size descriptionDSize;
		/// <summary>
		/// Height of the first line: the tallest of subject, arrows and inline images.
		/// </summary>
		double firstLineDHeight;
		/// <summary>
		/// Stays zero unless the images share the first line, so width sums can always include it.
		/// </summary>
		Size imagesInSubjectLineDSize;
		/// <summary>
		/// True when the subject's natural width exceeds the available width, so it is measured to
		/// wrap.
		/// </summary>
		bool intervalSubjectHasWrap;
		bool locationOnSecondLine;
		/// <summary>
		/// Resets all cached state. When the available width is 3 or less, it switches off every
		/// part but the images and measures the visible ones at zero size before returning.
		/// </summary>
		void BeforeMeasure(Size avSize) {
			showLeftArrow = LeftArrow != null && LeftArrow.Visibility == Visibility.Visible;
			showRightArrow = RightArrow != null && RightArrow.Visibility == Visibility.Visible;
			showIntervalSubject = IntervalSubject != null && IntervalSubject.Visibility == Visibility.Visible;
			showLocation = Location != null && Location.Visibility == Visibility.Visible;
			showDescription = Description != null && Description.Visibility == Visibility.Visible;
			showImages = Images != null && Images.Visibility == Visibility.Visible;
			leftArrowDSize = new Size();
			rightArrowDSize = new Size();
			intervalSubjectMostDSize = new Size();
			intervalSubjectDSize = new Size();
			locationMostDSize = new Size();
			locationDSize = new Size();
			descriptionDSize = new Size();
			intervalSubjectHasWrap = false;
			locationOnSecondLine = false;
			firstLineDHeight = 0.0d;
			imagesInSubjectLineDSize = new Size();
			if(avSize.Width <= 3) {
				showLeftArrow = false;
				showRightArrow = false;
				showIntervalSubject = false;
				showLocation = false;
				showDescription = false;
				if(LeftArrow != null && LeftArrow.Visibility == Visibility.Visible) {
					LeftArrow.Measure(new Size());
				}
				if(RightArrow != null && RightArrow.Visibility == Visibility.Visible) {
					RightArrow.Measure(new Size());
				}
				if(IntervalSubject != null && IntervalSubject.Visibility == Visibility.Visible) {
					IntervalSubject.Measure(new Size());
				}
				if(Location != null && Location.Visibility == Visibility.Visible) {
					Location.Measure(new Size());
				}
				if(Description != null && Description.Visibility == Visibility.Visible) {
					Description.Measure(new Size());
				}
				if(Images != null && Images.Visibility == Visibility.Visible) {
					Images.Measure(new Size());
				}
				return;
			}
			// Reached only when there is usable width.
			foreach(FrameworkElement child in Children) {
				if(child is FastTextBlock) {
					((FastTextBlock)child).InvalidateBeforeMeasure();
				} 
			}
		}
		/// <summary>
		/// Clamps to zero because the width and height subtractions below can go negative, and Size
		/// rejects negative values.
		/// </summary>
		private void SafeMeasure(FrameworkElement child, double w, double h) {
			child.Measure(new Size(Math.Max(0, w), Math.Max(0, h)));
		}
		private void SafeArrange(FrameworkElement child, Point pt, double w, double h) {
			child.Arrange(new Rect(pt, new Size(Math.Max(0, w), Math.Max(0, h))));
		}
		protected override Size MeasureOverride(Size avSize) {
			BeforeMeasure(avSize);
			// Each arrow gets a third of the width, or its MinWidth plus margins if that is
			// larger. For example, width 90 with MinWidth 40 and margins of 2 each gives 44.
			if(showLeftArrow || showRightArrow) {
				double maxWidth = avSize.Width;
				if(showLeftArrow && showRightArrow) {
					maxWidth = avSize.Width / 3.0;
					SafeMeasure(LeftArrow, Math.Max(LeftArrow.MinWidth + LeftArrow.Margin.Left + LeftArrow.Margin.Right, maxWidth), avSize.Height);
					SafeMeasure(RightArrow, Math.Max(RightArrow.MinWidth + RightArrow.Margin.Left + RightArrow.Margin.Right, maxWidth), avSize.Height);
					leftArrowDSize = LeftArrow.DesiredSize;
					rightArrowDSize = RightArrow.DesiredSize;
				}
				else if(showLeftArrow) {
					maxWidth = avSize.Width / 3.0;
					SafeMeasure(LeftArrow, Math.Max(LeftArrow.MinWidth + LeftArrow.Margin.Left + LeftArrow.Margin.Right, maxWidth), avSize.Height);
					leftArrowDSize = LeftArrow.DesiredSize;
				}
				else {
					maxWidth = avSize.Width / 3.0;
					SafeMeasure(RightArrow, Math.Max(RightArrow.MinWidth + RightArrow.Margin.Left + RightArrow.Margin.Right, maxWidth), avSize.Height);
					rightArrowDSize = RightArrow.DesiredSize;
				}
			}
			double arrowHeight = Math.Max(leftArrowDSize.Height, rightArrowDSize.Height);
			if(showImages) {
				if(showLeftArrow || showRightArrow) {
					// Images join the first line only when arrows exist and the height is at most
					// two arrow lines, for example height 30 with arrows 16 (14 <= 16). Otherwise
					// they get the full area and are later pinned to the bottom-right corner.
					if(avSize.Height - arrowHeight <= arrowHeight) {
						SafeMeasure(Images, avSize.Width - leftArrowDSize.Width - rightArrowDSize.Width, avSize.Height);
						imagesInSubjectLineDSize = Images.DesiredSize;
					}
					else {
						SafeMeasure(Images, avSize.Width, avSize.Height);
					}
				}
				else {
					SafeMeasure(Images, avSize.Width, avSize.Height);
				}
			}
			// A FastTextBlock reports its natural size without a measure call. Any other element
			// is measured at infinity instead.
			if(showIntervalSubject) {
				if(IntervalSubject is FastTextBlock) {
					intervalSubjectMostDSize = ((FastTextBlock)IntervalSubject).MostDesiredSize.Value;
				}
				else {
					SafeMeasure(IntervalSubject, double.PositiveInfinity, double.PositiveInfinity);
					intervalSubjectMostDSize = IntervalSubject.DesiredSize;
				}
				if(intervalSubjectMostDSize.Width > avSize.Width) {
					intervalSubjectHasWrap = true;
				}
				// A FastTextBlock is always measured into the width left beside the arrows and
				// images. Other elements are measured again only when they must wrap.
				if(intervalSubjectHasWrap || IntervalSubject is FastTextBlock) {
					SafeMeasure(IntervalSubject, avSize.Width - leftArrowDSize.Width - rightArrowDSize.Width - imagesInSubjectLineDSize.Width, avSize.Height);
				}
				intervalSubjectDSize = IntervalSubject.DesiredSize;
			}
			firstLineDHeight = Math.Max(Math.Max(Math.Max(intervalSubjectDSize.Height, leftArrowDSize.Height), rightArrowDSize.Height), imagesInSubjectLineDSize.Height);
			if(showLocation) {
				if(!intervalSubjectHasWrap && avSize.Height - firstLineDHeight < firstLineDHeight) {
					SafeMeasure(Location, avSize.Width - intervalSubjectDSize.Width - leftArrowDSize.Width - rightArrowDSize.Width - imagesInSubjectLineDSize.Width, avSize.Height);
					locationDSize = Location.DesiredSize;
				}
				else {
					// With room for more than two first lines and no description, the location
					// takes its own line.
					if(!intervalSubjectHasWrap && !showDescription && avSize.Height > firstLineDHeight * 2.0) {
						locationOnSecondLine = true;
					}
					if(!locationOnSecondLine && !intervalSubjectHasWrap) {
						if(Location is FastTextBlock) {
							locationMostDSize = ((FastTextBlock)Location).MostDesiredSize.Value;
						}
						else {
							SafeMeasure(Location, double.PositiveInfinity, double.PositiveInfinity);
							locationMostDSize = Location.DesiredSize;
						}
						// The location stays beside the subject only if its natural width fits
						// next to the subject's natural width and the arrows. Otherwise it moves
						// down.
						if(locationMostDSize.Width <= avSize.Width - intervalSubjectMostDSize.Width - leftArrowDSize.Width - rightArrowDSize.Width) {
							if(Location is FastTextBlock)
								SafeMeasure(Location, avSize.Width - intervalSubjectMostDSize.Width - leftArrowDSize.Width - rightArrowDSize.Width - imagesInSubjectLineDSize.Width, avSize.Height);
							locationDSize = Location.DesiredSize;
						}
						else {
							locationOnSecondLine = true;
						}
					}
					else {
						locationOnSecondLine = true;
					}
					if(locationOnSecondLine) {
						// The second line spans the full width, with the height below the first
						// line.
						SafeMeasure(Location, avSize.Width, avSize.Height - firstLineDHeight);
						locationDSize = Location.DesiredSize;
					}
				}
			}
			// The description is dropped, and measured at zero size, when the height left is less
			// than the subject's natural height. With no subject that height is 0, so the
			// description is kept.
			if(showDescription) {
				if(locationOnSecondLine) {
					if(avSize.Height - firstLineDHeight - locationDSize.Height < intervalSubjectMostDSize.Height) {
						showDescription = false;
						SafeMeasure(Description, 0.0, 0.0);
					}
				}
				else if(avSize.Height - firstLineDHeight < intervalSubjectMostDSize.Height) {
					showDescription = false;
					SafeMeasure(Description, 0.0, 0.0);
				}
			}
			if(showDescription) {
				double descHeight;
				if(locationOnSecondLine)
					descHeight = avSize.Height - firstLineDHeight - locationDSize.Height;
				else
					descHeight = avSize.Height - firstLineDHeight;
				SafeMeasure(Description, avSize.Width, descHeight);
				descriptionDSize = Description.DesiredSize;
			}
			// First-line parts add up across the width. A location on its own line competes by
			// maximum width and adds its height below. The description always adds its height.
			double totalWidth = intervalSubjectDSize.Width + leftArrowDSize.Width + rightArrowDSize.Width + imagesInSubjectLineDSize.Width;
			if(!locationOnSecondLine)
				totalWidth += locationDSize.Width;
			else totalWidth = Math.Max(totalWidth, locationDSize.Width);
			totalWidth = Math.Max(totalWidth, descriptionDSize.Width);
			double totalHeight = firstLineDHeight;
			if(!locationOnSecondLine)
				totalHeight = Math.Max(totalHeight, locationDSize.Height);
			else
				totalHeight += locationDSize.Height;
			totalHeight += descriptionDSize.Height;
			return new Size(totalWidth, totalHeight);
		}
		/// <summary>
		/// Places the parts from the sizes and flags cached by the last MeasureOverride. Vertical
		/// offsets are floored to whole units.
		/// </summary>
		protected override Size ArrangeOverride(Size avSize) {
			if(showLeftArrow) {
				double ptY = Math.Floor((firstLineDHeight - leftArrowDSize.Height) / 2.0);
				SafeArrange(LeftArrow, new Point(0, ptY), leftArrowDSize.Width, leftArrowDSize.Height);
			}
			else if(LeftArrow != null && LeftArrow.Visibility == Visibility.Visible) {
				SafeArrange(LeftArrow, new Point(), 0.0, 0.0);
			}
			if(showRightArrow) {
				double ptY = Math.Floor((firstLineDHeight - rightArrowDSize.Height) / 2.0);
				// The right arrow is flush with the right edge of the arranged width.
				SafeArrange(RightArrow, new Point(avSize.Width - rightArrowDSize.Width, ptY), rightArrowDSize.Width, rightArrowDSize.Height);
			}
			else if(RightArrow != null && RightArrow.Visibility == Visibility.Visible) {
				SafeArrange(RightArrow, new Point(), 0.0, 0.0);
			}
			// The first line is centered between the arrows only when an arrow shows, otherwise it
			// starts at 0. For example, width 200, arrows 20 each and subject 100 give (160 - 100)
			// / 2 = 30, so x = 50.
			double horzArrangeSpace = avSize.Width - leftArrowDSize.Width - rightArrowDSize.Width;
			double arrangedPtX = 0.0;
			if(showLeftArrow || showRightArrow) {
				if(showLocation && !locationOnSecondLine)
					arrangedPtX = leftArrowDSize.Width + Math.Max(0.0, Math.Floor((horzArrangeSpace - imagesInSubjectLineDSize.Width - intervalSubjectDSize.Width - locationDSize.Width) / 2.0));
				else
					arrangedPtX = leftArrowDSize.Width + Math.Max(0.0, Math.Floor((horzArrangeSpace - imagesInSubjectLineDSize.Width - intervalSubjectDSize.Width) / 2.0));
			}
			double ptX = arrangedPtX;
			// Inline images come first and push the subject right. Images that are not inline sit
			// in the bottom-right corner.
			if(showImages) {
				if(imagesInSubjectLineDSize.Width > 0.0) {
					double ptY = Math.Floor((firstLineDHeight - imagesInSubjectLineDSize.Height) / 2.0);
					SafeArrange(Images, new Point(ptX, ptY), Images.DesiredSize.Width, Images.DesiredSize.Height);
					ptX += Images.DesiredSize.Width;
				}
				else {
					SafeArrange(Images, new Point(avSize.Width - Images.DesiredSize.Width, avSize.Height - Images.DesiredSize.Height), Images.DesiredSize.Width, Images.DesiredSize.Height);
				}
			}
			else if(Images != null && Images.Visibility == Visibility.Visible) {
				SafeArrange(Images, new Point(), 0.0, 0.0);
			}
			if(showIntervalSubject) {
				double ptY = Math.Floor((firstLineDHeight - intervalSubjectDSize.Height) / 2.0);
				SafeArrange(IntervalSubject, new Point(ptX, ptY), intervalSubjectDSize.Width, intervalSubjectDSize.Height);
				ptX += intervalSubjectDSize.Width;
			}
			else if(IntervalSubject != null && IntervalSubject.Visibility == Visibility.Visible) {
				SafeArrange(IntervalSubject, new Point(), 0.0, 0.0);
			}
			if(showLocation) {
				if(!locationOnSecondLine) {
					// An inline location takes the subject's vertical offset, so both share one
					// top.
					double ptY = Math.Floor((firstLineDHeight - intervalSubjectDSize.Height) / 2.0);
					SafeArrange(Location, new Point(ptX, ptY), locationDSize.Width, locationDSize.Height);
					ptX += locationDSize.Width;
				}
				else {
					SafeArrange(Location, new Point(0, firstLineDHeight), avSize.Width, locationDSize.Height);
				}
			}
			else if(Location != null && Location.Visibility == Visibility.Visible) {
				SafeArrange(Location, new Point(), 0.0, 0.0);
			}
			// The description starts below the first line, and also below the location when the
			// location has its own line.
			if(showDescription) {
				double ptY = firstLineDHeight;
				if(locationOnSecondLine)
					ptY += locationDSize.Height;
				SafeArrange(Description, new Point(0, ptY), avSize.Width, descriptionDSize.Height);
			}
			else if(Description != null && Description.Visibility == Visibility.Visible) {
				SafeArrange(Description, new Point(), 0.0, 0.0);
			}
			return avSize;
		}
	}
}
