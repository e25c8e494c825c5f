/*
 * A panel that lays out a left arrow image, a text block and a right arrow image in a row to show
 * an appointment's time span. The view-model provider supplies the appointment's Interval and its
 * visible interval. The control provider copies the show flags, arrow images, all-day text and
 * format strings from the appointment control. Every change runs Update, which either collapses
 * the panel or refreshes the arrows and then the text. The text chosen depends on which arrows
 * ended up visible, so UpdateArrows must run first. Measure and arrange then place the three
 * children left to right with Space between them.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Scheduling.Internal;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Visual {
    [ContentProperty]
    public class AppointmentIntervalPresenter : Panel, INotifyDependencyPropertyChanged {
        public static readonly DependencyProperty SpaceProperty;

        /// <summary>
        /// The font and foreground properties are added as owners of the TextElement properties, so
        /// they share those properties' identity and default values.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty;
        public static readonly DependencyProperty FontStyleProperty;
        public static readonly DependencyProperty FontWeightProperty;
        public static readonly DependencyProperty FontStretchProperty;
        public static readonly DependencyProperty FontSizeProperty;
        public static readonly DependencyProperty ForegroundProperty;

        /// <summary>
        /// Extra width added to the measured size after all children; arrange does not use it.
        /// </summary>
        const double rightMargin = 2d;

        readonly AppointmentViewModelProvider<AppointmentIntervalPresenter> vmProvider;
        readonly AppointmentControlProvider<AppointmentIntervalPresenter> acProvider;
        /// <summary>
        /// The full appointment interval is compared with the part of it the view shows, to decide
        /// which arrows appear and which text format applies.
        /// </summary>
        DateTimeRange aptInterval;
        DateTimeRange aptVisibleInterval;
        bool acShowInterval;
        bool acShowArrows;
        ImageSource acLeftArrowImageSource;
        ImageSource acRightArrowImageSource;
        /// <summary>
        /// Updated only when the control is an AgendaAppointmentControl; otherwise it keeps its
        /// previous value, which starts as null.
        /// </summary>
        string acAllDayText;
        string acIntervalStringFormat;
        string acFullIntervalStringFormat;
        Image leftImage;
        Image rightImage;
        FastTextBlock text;

        public double Space {
            get { return (double)GetValue(SpaceProperty); }
            set { SetValue(SpaceProperty, value); }
        }
        public FontFamily FontFamily {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }
        public FontStyle FontStyle {
            get { return (FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }
        public FontWeight FontWeight {
            get { return (FontWeight)GetValue(FontWeightProperty); }
            set { SetValue(FontWeightProperty, value); }
        }
        public FontStretch FontStretch {
            get { return (FontStretch)GetValue(FontStretchProperty); }
            set { SetValue(FontStretchProperty, value); }
        }
        public double FontSize {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        public Brush Foreground {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// Space defaults to 3 and affects measure, so changing it re-measures the panel. A
        /// Foreground change also recolors the left arrow.
        /// </summary>
        static AppointmentIntervalPresenter() {
            DependencyPropertyRegistrator<AppointmentIntervalPresenter>.New()
                .Register(x => x.Space, out SpaceProperty, 3d, FrameworkPropertyMetadataOptions.AffectsMeasure)
                .AddOwner(x => x.FontFamily, out FontFamilyProperty, TextElement.FontFamilyProperty, (FontFamily)TextElement.FontFamilyProperty.DefaultMetadata.DefaultValue)
                .AddOwner(x => x.FontStyle, out FontStyleProperty, TextElement.FontStyleProperty, (FontStyle)TextElement.FontStyleProperty.DefaultMetadata.DefaultValue)
                .AddOwner(x => x.FontWeight, out FontWeightProperty, TextElement.FontWeightProperty, (FontWeight)TextElement.FontWeightProperty.DefaultMetadata.DefaultValue)
                .AddOwner(x => x.FontStretch, out FontStretchProperty, TextElement.FontStretchProperty, (FontStretch)TextElement.FontStretchProperty.DefaultMetadata.DefaultValue)
                .AddOwner(x => x.FontSize, out FontSizeProperty, TextElement.FontSizeProperty, (double)TextElement.FontSizeProperty.DefaultMetadata.DefaultValue)
                .AddOwner(x => x.Foreground, out ForegroundProperty, TextElement.ForegroundProperty, (Brush)TextElement.ForegroundProperty.DefaultMetadata.DefaultValue, x => x.OnForegroundChanged());
        }
        /// <summary>
        /// The images and the text are created before the providers, so every field Update touches
        /// already exists when a provider callback runs.
        /// </summary>
        public AppointmentIntervalPresenter() {
            InitImages();
            InitText();
            vmProvider = new AppointmentViewModelProvider<AppointmentIntervalPresenter>(this, binder => {
                // Both intervals default to DateTimeRange.Empty. Each binding stores its value and
                // then recomputes everything through Update.
                binder
                    .BindOneWay((string)null, new string[] { SR.AppointmentViewModel.Appointment, "Interval" },
                        (x, v) => { x.aptInterval = (DateTimeRange)v; Update(); }, DateTimeRange.Empty, true)
                    .BindOneWay((string)null, new string[] { SR.AppointmentViewModel.VisibleInterval },
                        (x, v) => { aptVisibleInterval = (DateTimeRange)v; Update(); }, DateTimeRange.Empty, true);
            }, null);
            acProvider = new AppointmentControlProvider<AppointmentIntervalPresenter>(this, x => Update(x),
                (x, e) => {
                    // Only these seven control properties trigger a refresh; changes to any other
                    // property are ignored.
                    if ((e.Property == AppointmentControlBase.ActualShowIntervalProperty) ||
                        (e.Property == AppointmentControlBase.ActualShowArrowImagesProperty) ||
                        (e.Property == AppointmentControlBase.LeftArrowImageSourceProperty) ||
                        (e.Property == AppointmentControlBase.RightArrowImageSourceProperty) ||
                        (e.Property == AgendaAppointmentControl.ActualAllDayTextProperty) ||
                        (e.Property == AppointmentControlBase.ActualIntervalStringFormatProperty) ||
                        (e.Property == AppointmentControlBase.ActualFullIntervalStringFormatProperty)) Update(x);
                });
        }

        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (DependencyPropertyChanged != null) DependencyPropertyChanged(this, e);
        }

        void Update(AppointmentControlBase ac) {
            acShowInterval = ac.ActualShowInterval;
            acShowArrows = ac.ActualShowArrowImages;
            acLeftArrowImageSource = ac.LeftArrowImageSource;
            acRightArrowImageSource = ac.RightArrowImageSource;
            if (ac is AgendaAppointmentControl)
                acAllDayText = ((AgendaAppointmentControl)ac).ActualAllDayText;
            acIntervalStringFormat = ac.ActualIntervalStringFormat;
            acFullIntervalStringFormat = ac.ActualFullIntervalStringFormat;
            Update();
        }
        void Update() {
            // While the interval is hidden, the arrows and text are not touched and keep their
            // last state until Update runs again with the flag on.
            if (!acShowInterval) {
                Visibility = Visibility.Collapsed;
                return;
            }
            Visibility = Visibility.Visible;
            UpdateArrows();
            UpdateText();
        }
        void UpdateArrows() {
            if (!acShowArrows) {
                leftImage.Visibility = Visibility.Collapsed;
                rightImage.Visibility = Visibility.Collapsed;
                return;
            }
            leftImage.Source = acLeftArrowImageSource;
            rightImage.Source = acRightArrowImageSource;
            // An arrow appears on each side where the appointment extends past the visible range.
            // For example, an appointment from 9:00 to 11:00 in a visible range from 10:00 to
            // 12:00 shows the left arrow only.
            leftImage.Visibility = (aptInterval.Start < aptVisibleInterval.Start) ? Visibility.Visible : Visibility.Collapsed;
            rightImage.Visibility = (aptInterval.End > aptVisibleInterval.End) ? Visibility.Visible : Visibility.Collapsed;
        }
        void UpdateText() {
            // An appointment that covers the whole visible range, including an exact match, shows
            // the all-day text. The text is collapsed when that text is empty.
            if (aptInterval.Start <= aptVisibleInterval.Start && aptInterval.End >= aptVisibleInterval.End) {
                text.Visibility = string.IsNullOrEmpty(acAllDayText) ? Visibility.Collapsed : Visibility.Visible;
                text.Text = acAllDayText;
                return;
            }
            // When only the start is cut off, the text shows the end time through the interval
            // format. When arrows are turned off, both images are collapsed, so a clipped
            // appointment falls through to the full format below.
            if (leftImage.Visibility == Visibility.Visible) {
                text.Visibility = string.IsNullOrEmpty(acIntervalStringFormat) ? Visibility.Collapsed : Visibility.Visible;
                text.Text = FormatHelper.SafeStringFormat(acIntervalStringFormat, aptInterval.End);
                return;
            }
            // When the end is cut off but the start is not, the text shows the start time.
            if (rightImage.Visibility == Visibility.Visible) {
                text.Visibility = string.IsNullOrEmpty(acIntervalStringFormat) ? Visibility.Collapsed : Visibility.Visible;
                text.Text = FormatHelper.SafeStringFormat(acIntervalStringFormat, aptInterval.Start);
                return;
            }
            // An appointment lying fully inside the visible range passes both its start and its
            // end to the full format.
            text.Visibility = string.IsNullOrEmpty(acFullIntervalStringFormat) ? Visibility.Collapsed : Visibility.Visible;
            text.Text = FormatHelper.SafeStringFormat(acFullIntervalStringFormat, aptInterval.Start, aptInterval.End);
        }

        void InitImages() {
            // Fixed 16 by 16 images with no stretching and nearest-neighbor scaling.
            leftImage = new Image() { Width = 16d, Height = 16d, Stretch = Stretch.None };
            rightImage = new Image() { Width = 16d, Height = 16d, Stretch = Stretch.None };
            RenderOptions.SetBitmapScalingMode(leftImage, BitmapScalingMode.NearestNeighbor);
            RenderOptions.SetBitmapScalingMode(rightImage, BitmapScalingMode.NearestNeighbor);
            Children.Add(leftImage);
            Children.Add(rightImage);
        }
        void InitText() {
            text = new FastTextBlock();
            Children.Add(text);
        }
        /// <summary>
        /// Tints the left arrow with the foreground color. A brush that is not a SolidColorBrush
        /// falls back to black.
        /// </summary>
        void OnForegroundChanged() {
            Brush brush = TextBlock.GetForeground(this);
            Color color = Colors.Black;
            if (brush is SolidColorBrush)
                color = ((SolidColorBrush)brush).Color;
            ImageColorizer.SetColor(leftImage, color);
        }

        /// <summary>
        /// Both images are measured first, and the text gets whatever width they leave. For
        /// example, with an available width of 100, two visible 16-wide images and text measuring
        /// 40, the result is 16 + 16 + 40 + 3 + 3 + 2 = 80. A collapsed image measures 0 and adds
        /// no Space. Both dimensions are clamped to the available size.
        /// </summary>
        protected override Size MeasureOverride(Size avSize) {
            leftImage.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            rightImage.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double width = Math.Max(0d, avSize.Width - leftImage.DesiredSize.Width - rightImage.DesiredSize.Width);
            text.Measure(new Size(width, avSize.Height));
            double totalW = leftImage.DesiredSize.Width + rightImage.DesiredSize.Width + text.DesiredSize.Width;
            if (leftImage.Visibility == Visibility.Visible)
                totalW += Space;
            if (rightImage.Visibility == Visibility.Visible)
                totalW += Space;
            totalW += rightMargin;
            double totalH = Math.Max(Math.Max(leftImage.DesiredSize.Height, rightImage.DesiredSize.Height), text.DesiredSize.Height);
            if (totalW > avSize.Width) totalW = avSize.Width;
            if (totalH > avSize.Height) totalH = avSize.Height;
            return new Size(totalW, totalH);
        }
        protected override Size ArrangeOverride(Size finalSize) {
            // Each child is centered vertically, with the offset floored to a whole pixel and
            // never negative.
            double verticalOffsetLeftImage = Math.Max(0, Math.Floor((finalSize.Height - leftImage.DesiredSize.Height) / 2));
            double verticalOffsetRightImage = Math.Max(0, Math.Floor((finalSize.Height - rightImage.DesiredSize.Height) / 2));
            double verticalOffsetText = Math.Max(0, Math.Floor((finalSize.Height - text.DesiredSize.Height) / 2));
            double leftImageOffset = 0d;
            // The text starts after the left image plus Space, or at 0 when that image has no
            // width. The right image follows the text plus Space; with a 16-wide left image, Space
            // 3 and text 40, the text sits at 19 and the right image at 62.
            double textOffset = leftImage.DesiredSize.Width > 0d ? leftImage.DesiredSize.Width + Space : 0d;
            double rightImageOffset = textOffset + text.DesiredSize.Width > 0d ? textOffset + text.DesiredSize.Width + Space : 0d;
            leftImage.Arrange(new Rect(new Point(leftImageOffset, verticalOffsetLeftImage), leftImage.DesiredSize));
            rightImage.Arrange(new Rect(new Point(rightImageOffset, verticalOffsetRightImage), rightImage.DesiredSize));
            text.Arrange(new Rect(new Point(textOffset, verticalOffsetText), text.DesiredSize));
            return finalSize;
        }
    }
}
