/*
 * Shows reminder and recurrence icons for one appointment, plus an optional template-built image
 * box, in a panel that places its children from right to left. Appointment data (its type and
 * whether it has a reminder) comes from the view-model provider. Display switches, icon sources
 * and the background come from the appointment control provider. Both paths end in Update, which
 * merges them with any custom sources set by subclasses, sets each icon's source and visibility,
 * and then hides the whole panel when nothing is shown. Foreground changes recolor the icons, and
 * OnRender paints the cached background behind them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Bars;
using System.Linq.Expressions;
using DevExpress.Mvvm;
using static DevExpress.Xpf.Scheduling.SR;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class AppointmentImagesPresenter : RotatablePanelBase, INotifyDependencyPropertyChanged {
		readonly AppointmentViewModelProvider<AppointmentImagesPresenter> vmProvider;
		readonly AppointmentControlProvider<AppointmentImagesPresenter> acProvider;
		AppointmentType aptType;
		bool aptHasReminder;
		bool acShowRecurrenceImage;
		bool acShowReminderImage;
		ImageSource acReminderImageSource;
		ImageSource acRecurrenceImageSource;
		ImageSource acChangedRecurrenceImageSource;
		ImageSource customReminderImageSource;
		ImageSource customRecurrenceImageSource;
		ImageSource customChangedRecurrenceImageSource;
		Image ReminderImage { get; set; }
		Image RecurrenceImage { get; set; }
		Image ChangedRecurrenceImage { get; set; }
		Brush acActualBackground;
		FrameworkElement ImageBox { get; set; }
		public AppointmentImagesPresenter() {
			// Update dereferences the three Image properties, so they must exist before any
			// binding or control callback can run.
			CreateImages();
			vmProvider = new AppointmentViewModelProvider<AppointmentImagesPresenter>(this, binder => {
				// The defaults Normal and false are the values the cached fields hold when no
				// appointment value is available; a non-null Reminder counts as having a reminder.
				binder.BindOneWay(null, new[] { AppointmentViewModel.Appointment, "Type" }, (x, v) => {
					x.aptType = (AppointmentType)v;
					x.Update();
				}, AppointmentType.Normal);
				binder.BindOneWay(null, new[] { AppointmentViewModel.Appointment, "Reminder" }, (x, v) => {
					x.aptHasReminder = v != null;
					x.Update();
				}, false);
			});
			// The first delegate refreshes both the cached control settings and the image box. The
			// second filters property changes: only the image-related settings and the background
			// rerun Update, and only a new ImageBoxTemplate rebuilds the box.
			acProvider = new AppointmentControlProvider<AppointmentImagesPresenter>(this, x => {
				Update(x);
				UpdateImageBox(x);
			}, (x, e) => {
				if(e.Property == AppointmentControlBase.ActualShowRecurrenceImageProperty || e.Property == AppointmentControlBase.ActualShowReminderImageProperty || e.Property == AppointmentControlBase.ReminderImageSourceProperty || e.Property == AppointmentControlBase.RecurrenceImageSourceProperty || e.Property == AppointmentControlBase.ChangedRecurrenceImageSourceProperty || e.Property == AppointmentControl.ActualBackgroundProperty)
					Update(x);
				else if(e.Property == AppointmentControl.ImageBoxTemplateProperty)
					UpdateImageBox(x);
			});
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// Every property change is forwarded to DependencyPropertyChanged subscribers before
			// the foreground check.
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
			if(e.Property == TextBlock.ForegroundProperty)
				OnForegroundChanged();
		}
		protected override void OnRender(DrawingContext drawingContext) {
			// The rectangle covers the full render size and is drawn before the base rendering.
			if(acActualBackground != null)
				drawingContext.DrawRectangle(acActualBackground, null, new Rect(RenderSize));
			base.OnRender(drawingContext);
		}
		protected override Size MeasureOverrideCore(Size avSize) {
			double desiredSizeWidth = 0.0;
			double desiredSizeHeigth = 0.0;
			// Width is the sum of the visible children's widths and height is the tallest of them.
			// For example, children of 16x16 and 15x17 give 31x17. Collapsed children are neither
			// measured nor counted.
			foreach(FrameworkElement element in Children) {
				if(element.Visibility != Visibility.Collapsed) {
					MeasureChild(element, avSize);
					Size size = GetDesiredSize(element, false);
					desiredSizeWidth += size.Width;
					desiredSizeHeigth = Math.Max(desiredSizeHeigth, size.Height);
				}
			}
			return new Size(desiredSizeWidth, desiredSizeHeigth);
		}
		protected override Rect ArrangeOverrideCore(Rect avRect) {
			double right = avRect.Right;
			double bottom = avRect.Bottom;
			// Walks the children backwards, subtracting each width from the right edge. Each child
			// is bottom-aligned by its own height. With Right=100 and two visible 16-wide
			// children, the last child lands at x=84 and the one before it at x=68. The whole
			// rectangle is returned regardless of how much was used.
			for(int i = Children.Count - 1; i >= 0; i--) {
				FrameworkElement fe = (FrameworkElement)Children[i];
				if(fe.Visibility == Visibility.Collapsed)
					continue;
				Size feSize = GetDesiredSize(fe, false);
				right -= feSize.Width;
				bottom = avRect.Bottom - feSize.Height;
				ArrangeChild(fe, new Rect(new Point(right, bottom), feSize));
			}
			return avRect;
		}
		/// <summary>
		/// A non-null custom source takes precedence over the control's source in Update, and
		/// setting null falls back to it again. The same holds for the two setters below.
		/// </summary>
		protected void SetCustomReminderImageSource(ImageSource source) {
			this.customReminderImageSource = source;
			Update();
		}
		protected void SetCustomRecurrenceImageSource(ImageSource source) {
			this.customRecurrenceImageSource = source;
			Update();
		}
		protected void SetCustomChangedRecurrenceImageSource(ImageSource source) {
			this.customChangedRecurrenceImageSource = source;
			Update();
		}
		/// <summary>
		/// Caches the control's settings so that Update can also run from view-model callbacks,
		/// when no control is passed in.
		/// </summary>
		void Update(AppointmentControlBase ac) {
			acShowRecurrenceImage = ac.ActualShowRecurrenceImage;
			acShowReminderImage = ac.ActualShowReminderImage;
			acReminderImageSource = ac.ReminderImageSource;
			acRecurrenceImageSource = ac.RecurrenceImageSource;
			acChangedRecurrenceImageSource = ac.ChangedRecurrenceImageSource;
			if(ac is AppointmentControl)
				acActualBackground = ((AppointmentControl)ac).ActualBackground;
			Update();
			// Icon visibility changes the desired width, so measure is invalidated; the background
			// may have changed, so a redraw is requested too.
			this.InvalidateMeasure();
			this.InvalidateVisual();
		}
		void Update() {
			// For each icon, the custom source wins when set, otherwise the source cached from the
			// control is used.
			ImageSource reminderImageSource = customReminderImageSource != null ? customReminderImageSource : acReminderImageSource;
			ImageSource recurrenceImageSource = customRecurrenceImageSource != null ? customRecurrenceImageSource : acRecurrenceImageSource;
			ImageSource changedRecurrenceImageSource = customChangedRecurrenceImageSource != null ? customChangedRecurrenceImageSource : acChangedRecurrenceImageSource;
			// The reminder icon needs a source, a reminder on the appointment and the control's
			// show-reminder switch all at once.
			Visibility reminderImageVisibility = (reminderImageSource != null && aptHasReminder && acShowReminderImage) ? Visibility.Visible : Visibility.Collapsed;
			Visibility recurrenceImageVisibility = (recurrenceImageSource != null && aptType == AppointmentType.Pattern || aptType == AppointmentType.Occurrence && acShowRecurrenceImage) ? Visibility.Visible : Visibility.Collapsed;
			// The changed-recurrence icon appears only for a ChangedOccurrence appointment with a
			// source and the recurrence switch on.
			Visibility changedRecurrenceImageVisibility = (changedRecurrenceImageSource != null && aptType == AppointmentType.ChangedOccurrence && acShowRecurrenceImage) ? Visibility.Visible : Visibility.Collapsed;
			ReminderImage.Visibility = reminderImageVisibility;
			RecurrenceImage.Visibility = recurrenceImageVisibility;
			ChangedRecurrenceImage.Visibility = changedRecurrenceImageVisibility;
			ReminderImage.Source = reminderImageSource;
			RecurrenceImage.Source = recurrenceImageSource;
			ChangedRecurrenceImage.Source = changedRecurrenceImageSource;
			// The panel-level visibility depends on the icon visibilities just set, so this call
			// has to come last.
			UpdateVisibility();
		}
		void UpdateImageBox(AppointmentControlBase ac) {
			// Any previous box is removed from Children before a new one is loaded from the
			// template.
			if(ImageBox != null)
				Children.Remove(ImageBox);
			if(ac is AppointmentControl && ((AppointmentControl)ac).ImageBoxTemplate != null) {
				// Each call builds a fresh instance from the template rather than reusing the old
				// box.
				ImageBox = (FrameworkElement)((AppointmentControl)ac).ImageBoxTemplate.LoadContent();
				if(ImageBox != null)
					Children.Add(ImageBox);
			}
			UpdateVisibility();
		}
		void UpdateVisibility() {
			// Hidden rather than Collapsed keeps the panel taking part in layout while nothing is
			// shown.
			if(ReminderImage.Visibility == Visibility.Collapsed && RecurrenceImage.Visibility == Visibility.Collapsed && ChangedRecurrenceImage.Visibility == Visibility.Collapsed && ImageBox == null)
				Visibility = Visibility.Hidden;
			else
				Visibility = Visibility.Visible;
		}
		void OnForegroundChanged() {
			Brush foreground = TextBlock.GetForeground(this);
			// Black is used when the foreground is not a SolidColorBrush, including when it is
			// null.
			Color color = Colors.Black;
			if(foreground is SolidColorBrush)
				color = ((SolidColorBrush)foreground).Color;
			ImageColorizer.SetColor(ReminderImage, color);
			ImageColorizer.SetColor(RecurrenceImage, color);
			ImageColorizer.SetColor(ChangedRecurrenceImage, color);
		}
		void CreateImages() {
			// The icons start Hidden until Update decides their visibility. Their negative right
			// and bottom margins let neighbouring 16x16 icons overlap slightly.
			ReminderImage = new Image {
				Width = 16d,
				Height = 16d,
				Stretch = Stretch.None,
				Visibility = Visibility.Hidden,
				Margin = new Thickness(0d, 0d, -2d, -1d)
			};
			RecurrenceImage = new Image {
				Width = 16d,
				Height = 16d,
				Stretch = Stretch.None,
				Visibility = Visibility.Hidden,
				Margin = new Thickness(0d, 0d, -1d, 0d)
			};
			ChangedRecurrenceImage = new Image {
				Width = 16d,
				Height = 16d,
				Stretch = Stretch.None,
				Visibility = Visibility.Hidden,
				Margin = new Thickness(0d, 0d, -1d, 0d)
			};
			// Nearest-neighbour scaling keeps the small icons crisp instead of blurred.
			RenderOptions.SetBitmapScalingMode(ReminderImage, BitmapScalingMode.NearestNeighbor);
			RenderOptions.SetBitmapScalingMode(RecurrenceImage, BitmapScalingMode.NearestNeighbor);
			RenderOptions.SetBitmapScalingMode(ChangedRecurrenceImage, BitmapScalingMode.NearestNeighbor);
			// Colorizing is enabled here so that OnForegroundChanged can tint the icons later.
			ImageColorizer.SetIsEnabled(ReminderImage, true);
			ImageColorizer.SetIsEnabled(RecurrenceImage, true);
			ImageColorizer.SetIsEnabled(ChangedRecurrenceImage, true);
			// The order of Children sets the on-screen order, since arranging starts from the last
			// child at the right edge. The reminder icon sits rightmost among the icons, and a
			// later-added image box goes to its right.
			Children.Add(RecurrenceImage);
			Children.Add(ChangedRecurrenceImage);
			Children.Add(ReminderImage);
		}
	}
}
