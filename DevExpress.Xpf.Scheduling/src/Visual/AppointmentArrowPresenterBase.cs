/*
 * Shows an arrow image, with optional text, at one edge of an appointment to signal that the
 * appointment runs past the visible interval on that side. The constructor creates an Image child
 * and a FastTextBlock child and hooks two providers. Their callbacks copy the appointment
 * intervals and the appointment-control settings into fields, and each copy ends with Update,
 * which sets visibility, text and image source from those fields. Subclasses choose the side
 * through ImageAlignment, which must be Left or Right. Layout places the image on that edge and
 * the text beside it, and drops the text when it does not fit.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Markup;
    using System.Linq.Expressions;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Mvvm.Native;
    using DevExpress.Xpf.Scheduling.Internal;
    using DevExpress.Xpf.Bars;

	[ContentProperty]
	public abstract class AppointmentArrowPresenterBase : Panel, INotifyDependencyPropertyChanged {
        public static readonly DependencyProperty SpaceProperty;

        static AppointmentArrowPresenterBase() {
            // Space defaults to 3 pixels and re-measures the panel when it changes; Foreground is
            // watched through TextBlock.ForegroundProperty so the image can be tinted to match.
            DependencyPropertyRegistrator<AppointmentArrowPresenterBase>.New()
                .Register(x => x.Space, out SpaceProperty, 3.0, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .OverrideMetadata(TextBlock.ForegroundProperty, x => x.OnForegroundChanged());
        }
        protected AppointmentArrowPresenterBase() {
            InitImage();
            InitText();
            // Each binding stores the value it receives and reruns Update, so a change to the
            // visible interval or to the appointment's Interval refreshes visibility and text.
            vmProvider = new AppointmentViewModelProvider<AppointmentArrowPresenterBase>(this, binder => {
            	binder.BindOneWay(null, new string[] { SR.AppointmentViewModel.VisibleInterval }, (x, v) => { aptVisibleInterval = (DateTimeRange)v; Update(); }, DateTimeRange.Empty, true)
                .BindOneWay(null, new string[] { SR.AppointmentViewModel.Appointment, "Interval" }, (x, v) => { aptInterval = (DateTimeRange)v; Update(); }, DateTimeRange.Empty, true);
			});
            // The first callback copies all control settings; the second re-copies them only for
            // the properties Update reads and ignores every other control property change.
            acProvider = new AppointmentControlProvider<AppointmentArrowPresenterBase>(this, x => { Update(x); }, (x, e) => {
                if (e.Property == AppointmentControlBase.ActualShowArrowImagesProperty ||
                	e.Property == AppointmentControlBase.LeftArrowImageSourceProperty ||
                	e.Property == AppointmentControlBase.RightArrowImageSourceProperty ||
                	e.Property == AppointmentControl.ActualLeftArrowTextStringFormatProperty ||
                	e.Property == AppointmentControl.ActualRightArrowTextStringFormatProperty ||
                    e.Property == AppointmentControlBase.ActualShowIntervalProperty) {
                    Update(x);
                }
            });
        }

        #region INotifyDependencyPropertyChanged
        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        /// <summary>
        /// Raises DependencyPropertyChanged after the base handling, for every property change on
        /// the panel.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if(DependencyPropertyChanged != null)
                DependencyPropertyChanged(this, e);
        }
        #endregion

        public double Space {
            get { return (double)GetValue(SpaceProperty); }
            set { SetValue(SpaceProperty, value); }
        }
        protected abstract HorizontalAlignment ImageAlignment { get; }

        /// <summary>
        /// Text is shown only if the room left after the image and the Space gap is at least the
        /// text's MostDesiredSize width; otherwise it is measured at zero and takes no space.
        /// Example: width 100, image 16 and Space 3 leave 81; text needing 90 is dropped and the
        /// result is 16 wide, while text needing 60 is measured against 81 and adds its width plus
        /// 3.
        /// </summary>
        protected override Size MeasureOverride(Size avSize) {
            image.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            text.InvalidateBeforeMeasure();
            var imageOffset = Math.Max(0, avSize.Width - image.DesiredSize.Width - Space);
            double textWidth = 0;
            if(imageOffset == 0 || imageOffset < text.MostDesiredSize.Value.Width)
                text.Measure(new Size());
            else {
                text.Measure(new Size(imageOffset, avSize.Height));
                textWidth = text.DesiredSize.Width + Space;
            }
            // The result is clamped to any finite available size, so the panel never asks for more
            // than it was offered.
            var result = new Size(image.DesiredSize.Width + textWidth, Math.Max(image.DesiredSize.Height, text.DesiredSize.Height));
            if(!double.IsPositiveInfinity(avSize.Width) && result.Width > avSize.Width)
                result.Width = avSize.Width;
            if(!double.IsPositiveInfinity(avSize.Height) && result.Height > avSize.Height)
                result.Height = avSize.Height;
            return result;
        }
        protected override Size ArrangeOverride(Size avSize) {
            // Only the two edge alignments have a layout; Center or Stretch throw here.
            if(ImageAlignment != HorizontalAlignment.Left && ImageAlignment != HorizontalAlignment.Right)
                throw new NotSupportedException();
            // Image and text are each centred vertically and floored to whole pixels.
            var imageY = Math.Floor((avSize.Height - image.DesiredSize.Height) / 2.0);
            if(ImageAlignment == HorizontalAlignment.Left)
                image.Arrange(new Rect(new Point(0, imageY), image.DesiredSize));
            else
                image.Arrange(new Rect(new Point(avSize.Width - image.DesiredSize.Width, imageY), image.DesiredSize));
            // Text sits on the inner side of the image with Space between them; when measure
            // dropped the text, it is arranged into an empty rect.
            if(text.DesiredSize.Width > 0) {
                var textY = Math.Floor((avSize.Height - text.DesiredSize.Height) / 2.0);
                if(ImageAlignment == HorizontalAlignment.Left)
                    text.Arrange(new Rect(new Point(image.DesiredSize.Width + Space, textY), text.DesiredSize));
                else
                    text.Arrange(new Rect(new Point(avSize.Width - image.DesiredSize.Width - text.DesiredSize.Width - Space, textY), text.DesiredSize));
            } else text.Arrange(new Rect());
            return avSize;
        }

        readonly AppointmentViewModelProvider<AppointmentArrowPresenterBase> vmProvider;
        readonly AppointmentControlProvider<AppointmentArrowPresenterBase> acProvider;
        DateTimeRange aptInterval;
        DateTimeRange aptVisibleInterval;
        bool acShowInterval;
        bool acShowArrows;
        ImageSource acLeftArrowImageSource;
        ImageSource acRightArrowImageSource;
        string acLeftArrowTextStringFormat;
        string acRightArrowTextStringFormat;

        /// <summary>
        /// Copies the control settings; string formats are taken only from an AppointmentControl,
        /// so for other control types the previous formats remain.
        /// </summary>
        void Update(AppointmentControlBase ac) {
            acShowArrows = ac.ActualShowArrowImages;
            acShowInterval = ac.ActualShowInterval;
            acLeftArrowImageSource = ac.LeftArrowImageSource;
            acRightArrowImageSource = ac.RightArrowImageSource;
            if(ac is AppointmentControl) {
                acLeftArrowTextStringFormat = ((AppointmentControl)ac).ActualLeftArrowTextStringFormat;
                acRightArrowTextStringFormat = ((AppointmentControl)ac).ActualRightArrowTextStringFormat;
            }
            Update();
        }
        /// <summary>
        /// Turning arrows off collapses the panel whatever the intervals are. Otherwise the panel
        /// shows only when the appointment extends past the visible interval on its own side, and
        /// the text stays null while the control shows the interval itself.
        /// </summary>
        void Update() {
            if(!acShowArrows) {
                Visibility = Visibility.Collapsed;
                return;
            }
            if(ImageAlignment == HorizontalAlignment.Left) {
                Visibility = aptInterval.Start < aptVisibleInterval.Start ? Visibility.Visible : Visibility.Collapsed;
                text.Text = acShowInterval ? null : FormatHelper.SafeStringFormat(acLeftArrowTextStringFormat, aptInterval.Start);
                image.Source = acLeftArrowImageSource;
            } else {
                Visibility = aptInterval.End > aptVisibleInterval.End ? Visibility.Visible : Visibility.Collapsed;
                // For an all-day appointment the end is moved back a day before formatting, so one
                // ending at midnight on the 11th is shown as the 10th.
                var allDay = vmProvider.AppointmentViewModel?.Appointment?.AllDay ?? false;
                text.Text = acShowInterval ? null : FormatHelper.SafeStringFormat(acRightArrowTextStringFormat, allDay ? aptInterval.End.AddDays(-1) : aptInterval.End);
                image.Source = acRightArrowImageSource;
            }
        }

        Image image;
        FastTextBlock text;

        /// <summary>
        /// The image is fixed at 16 by 16, unstretched, with nearest-neighbor scaling, and the
        /// panel's minimum size matches it.
        /// </summary>
        void InitImage() {
            image = new Image { Width = 16, Height = 16, Stretch = Stretch.None };
            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
            ImageColorizer.SetIsEnabled(image, true);
            Children.Add(image);
            MinWidth = 16;
            MinHeight = 16;
        }
        void InitText() {
            text = new FastTextBlock();
            Children.Add(text);
        }
        /// <summary>
        /// Tints the image with the foreground color; a brush that is not a SolidColorBrush, or a
        /// null brush, falls back to black.
        /// </summary>
        void OnForegroundChanged() {
            var brush = TextBlock.GetForeground(this);
            var color = Colors.Black;
            if(brush is SolidColorBrush)
                color = ((SolidColorBrush)brush).Color;
            ImageColorizer.SetColor(image, color);
        }
    }
}
