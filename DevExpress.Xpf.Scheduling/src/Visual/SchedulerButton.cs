/*
 * Draws a button whose template supplies four Border parts, one each for the normal, hover,
 * pressed and disabled looks, and keeps their brushes, thicknesses and corner radii in step with
 * matching dependency properties. Each property's change callback pushes its values to its border,
 * and OnApplyTemplate pushes all of them once the parts are found; before that, or when a part is
 * absent, the update methods return without doing anything. Foreground is swapped for
 * HoverForeground or PressedForeground as IsMouseOver and IsPressed change, while
 * originalForeground remembers the brush to restore. A lock flag keeps these swaps from being
 * recorded as the original.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Linq.Expressions;
    using DevExpress.Mvvm.Native;
    using DevExpress.Mvvm.UI.Native;
    
	/// <summary>
	/// Implements INotifyDependencyPropertyChanged by raising DependencyPropertyChanged from
	/// OnPropertyChanged for every property change.
	/// </summary>
	public class SchedulerButton : Button, INotifyDependencyPropertyChanged {
        public static readonly DependencyProperty CornerRadiusProperty;
        public static readonly DependencyProperty HoverForegroundProperty;
        public static readonly DependencyProperty HoverBackgroundProperty;
        public static readonly DependencyProperty HoverBorderBrushProperty;
        public static readonly DependencyProperty HoverBorderThicknessProperty;
        public static readonly DependencyProperty HoverCornerRadiusProperty;
        public static readonly DependencyProperty PressedForegroundProperty;
        public static readonly DependencyProperty PressedBackgroundProperty;
        public static readonly DependencyProperty PressedBorderBrushProperty;
        public static readonly DependencyProperty PressedBorderThicknessProperty;
        public static readonly DependencyProperty PressedCornerRadiusProperty;
        public static readonly DependencyProperty DisabledBackgroundProperty;
        public static readonly DependencyProperty DisabledBorderBrushProperty;

        /// <summary>
        /// Last Foreground not written by UpdateForeground; it is restored when neither the pressed
        /// nor the hover brush applies.
        /// </summary>
        Brush originalForeground;
        /// <summary>
        /// True only while UpdateForeground writes Foreground, so OnForegroundChanged skips that
        /// write.
        /// </summary>
        bool lockOnForegroundChanged;

        public CornerRadius CornerRadius {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        public Brush HoverForeground {
            get { return (Brush)GetValue(HoverForegroundProperty); }
            set { SetValue(HoverForegroundProperty, value); }
        }
        public Brush HoverBackground {
            get { return (Brush)GetValue(HoverBackgroundProperty); }
            set { SetValue(HoverBackgroundProperty, value); }
        }
        public Brush HoverBorderBrush {
            get { return (Brush)GetValue(HoverBorderBrushProperty); }
            set { SetValue(HoverBorderBrushProperty, value); }
        }
        public Thickness HoverBorderThickness {
            get { return (Thickness)GetValue(HoverBorderThicknessProperty); }
            set { SetValue(HoverBorderThicknessProperty, value); }
        }
        public CornerRadius HoverCornerRadius {
            get { return (CornerRadius)GetValue(HoverCornerRadiusProperty); }
            set { SetValue(HoverCornerRadiusProperty, value); }
        }
        public Brush PressedForeground {
            get { return (Brush)GetValue(PressedForegroundProperty); }
            set { SetValue(PressedForegroundProperty, value); }
        }
        public Brush PressedBackground {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }
        public Brush PressedBorderBrush {
            get { return (Brush)GetValue(PressedBorderBrushProperty); }
            set { SetValue(PressedBorderBrushProperty, value); }
        }
        public Thickness PressedBorderThickness {
            get { return (Thickness)GetValue(PressedBorderThicknessProperty); }
            set { SetValue(PressedBorderThicknessProperty, value); }
        }
        public CornerRadius PressedCornerRadius {
            get { return (CornerRadius)GetValue(PressedCornerRadiusProperty); }
            set { SetValue(PressedCornerRadiusProperty, value); }
        }
        public Brush DisabledBackground {
            get { return (Brush)GetValue(DisabledBackgroundProperty); }
            set { SetValue(DisabledBackgroundProperty, value); }
        }
        public Brush DisabledBorderBrush {
            get { return (Brush)GetValue(DisabledBorderBrushProperty); }
            set { SetValue(DisabledBorderBrushProperty, value); }
        }

        /// <summary>
        /// BorderThickness and CornerRadius feed both the normal and the disabled borders, because
        /// the disabled border has no thickness or radius of its own. The hover and pressed
        /// foreground brushes rerun UpdateForeground rather than a border update.
        /// </summary>
        static SchedulerButton() {
            DependencyPropertyRegistrator<SchedulerButton>.New()
                .OverrideDefaultStyleKey()
                .OverrideMetadata(ForegroundProperty, x => x.OnForegroundChanged())
                .OverrideMetadata(BackgroundProperty, x => x.UpdateNormalState())
                .OverrideMetadata(BorderBrushProperty, x => x.UpdateNormalState())
                .OverrideMetadata(BorderThicknessProperty, x => {
                    x.UpdateNormalState();
                    x.UpdateDisabledState();
                })
                .Register(x => x.CornerRadius, out CornerRadiusProperty, new CornerRadius(), x => {
                    x.UpdateNormalState();
                    x.UpdateDisabledState();
                })
                .Register(x => x.HoverForeground, out HoverForegroundProperty, null, x => x.UpdateForeground())
                .Register(x => x.HoverBackground, out HoverBackgroundProperty, null, x => x.UpdateHoverState())
                .Register(x => x.HoverBorderBrush, out HoverBorderBrushProperty, null, x => x.UpdateHoverState())
                .Register(x => x.HoverBorderThickness, out HoverBorderThicknessProperty, new Thickness(), x => x.UpdateHoverState())
                .Register(x => x.HoverCornerRadius, out HoverCornerRadiusProperty, new CornerRadius(), x => x.UpdateHoverState())
                .Register(x => x.PressedForeground, out PressedForegroundProperty, null, x => x.UpdateForeground())
                .Register(x => x.PressedBackground, out PressedBackgroundProperty, null, x => x.UpdatePressedState())
                .Register(x => x.PressedBorderBrush, out PressedBorderBrushProperty, null, x => x.UpdatePressedState())
                .Register(x => x.PressedBorderThickness, out PressedBorderThicknessProperty, new Thickness(), x => x.UpdatePressedState())
                .Register(x => x.PressedCornerRadius, out PressedCornerRadiusProperty, new CornerRadius(), x => x.UpdatePressedState())
                .Register(x => x.DisabledBackground, out DisabledBackgroundProperty, null, x => x.UpdateDisabledState())
                .Register(x => x.DisabledBorderBrush, out DisabledBorderBrushProperty, null, x => x.UpdateDisabledState());
        }

        /// <summary>
        /// Template parts; they stay null until OnApplyTemplate finds them, or for good when the
        /// template lacks them.
        /// </summary>
        Border PART_Normal { get; set; }
        Border PART_Hover { get; set; }
        Border PART_Pressed { get; set; }
        Border PART_Disabled { get; set; }

        public SchedulerButton() {
        }

        #region INotifyDependencyPropertyChanged
        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        /// <summary>
        /// Parts are fetched before any update runs, so values set earlier, whose callbacks found
        /// null parts, are applied now. A part that is present but is not a Border makes its cast
        /// throw.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            PART_Normal = (Border)GetTemplateChild("PART_Normal");
            PART_Hover = (Border)GetTemplateChild("PART_Hover");
            PART_Pressed = (Border)GetTemplateChild("PART_Pressed");
            PART_Disabled = (Border)GetTemplateChild("PART_Disabled");
            UpdateNormalState();
            UpdateHoverState();
            UpdatePressedState();
            UpdateDisabledState();
        }
        /// <summary>
        /// Besides raising DependencyPropertyChanged, any change of IsMouseOver or IsPressed
        /// reselects the foreground brush.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if(DependencyPropertyChanged != null)
                DependencyPropertyChanged(this, e);

            if(e.Property == IsMouseOverProperty || e.Property == IsPressedProperty)
                UpdateForeground();
        }
        /// <summary>
        /// Mirrors the button's own Background, BorderBrush, BorderThickness and CornerRadius onto
        /// the normal border.
        /// </summary>
        void UpdateNormalState() {
            if(PART_Normal == null) return;
            PART_Normal.Background = Background;
            PART_Normal.BorderBrush = BorderBrush;
            PART_Normal.BorderThickness = BorderThickness;
            PART_Normal.CornerRadius = CornerRadius;
        }
        /// <summary>
        /// The hover border takes only the Hover values; left unset, they give it null brushes,
        /// zero thickness and square corners.
        /// </summary>
        void UpdateHoverState() {
            if(PART_Hover == null) return;
            PART_Hover.Background = HoverBackground;
            PART_Hover.BorderBrush = HoverBorderBrush;
            PART_Hover.BorderThickness = HoverBorderThickness;
            PART_Hover.CornerRadius = HoverCornerRadius;
        }
        void UpdatePressedState() {
            if(PART_Pressed == null) return;
            PART_Pressed.Background = PressedBackground;
            PART_Pressed.BorderBrush = PressedBorderBrush;
            PART_Pressed.BorderThickness = PressedBorderThickness;
            PART_Pressed.CornerRadius = PressedCornerRadius;
        }
        /// <summary>
        /// Uses the normal BorderThickness and CornerRadius together with the disabled-only
        /// brushes.
        /// </summary>
        void UpdateDisabledState() {
            if(PART_Disabled == null) return;
            PART_Disabled.Background = DisabledBackground;
            PART_Disabled.BorderBrush = DisabledBorderBrush;
            PART_Disabled.BorderThickness = BorderThickness;
            PART_Disabled.CornerRadius = CornerRadius;
        }
        #endregion

        /// <summary>
        /// Any Foreground change made outside UpdateForeground, such as from a style or a local
        /// value, becomes the brush to restore.
        /// </summary>
        void OnForegroundChanged() {
            if(lockOnForegroundChanged) return;
            originalForeground = Foreground;
        }
        /// <summary>
        /// Pressed wins over hover, and a null state brush falls through to the next choice.
        /// Pressed and hovered with PressedForeground null gives HoverForeground, and with both
        /// null gives originalForeground. SetCurrentValue changes the value without replacing its
        /// source, so a binding or local value on Foreground stays in place. The lock is set around
        /// each write so that OnForegroundChanged, raised by the write, leaves originalForeground
        /// alone.
        /// </summary>
        void UpdateForeground() {
            if(IsPressed && PressedForeground != null) {
                lockOnForegroundChanged = true;
                SetCurrentValue(ForegroundProperty, PressedForeground);
                lockOnForegroundChanged = false;
            } else if(IsMouseOver && HoverForeground != null) {
                lockOnForegroundChanged = true;
                SetCurrentValue(ForegroundProperty, HoverForeground);
                lockOnForegroundChanged = false;
            } else {
                lockOnForegroundChanged = true;
                SetCurrentValue(ForegroundProperty, originalForeground);
                lockOnForegroundChanged = false;
            }
        }
    }
}
