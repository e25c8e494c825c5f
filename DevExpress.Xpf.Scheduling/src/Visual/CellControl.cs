/*
 * Base for scheduler cells that paint their own background, the right and bottom grid lines and a
 * selection overlay in OnRender, and that host a popup in-place appointment editor.
 * CellViewModelProvider calls SetupBindings, which mirrors the view model's IsSelected and
 * EditorViewModel onto the control. Border thickness comes from the public dependency property
 * when that is set, otherwise from internal fallback values. Brushes come from the scheduler's
 * ActualBrushProvider through the abstract GetBrushes that subclasses implement. When the editor
 * view model becomes active, the popup is created if needed and opened over the cell. When the
 * popup closes, it is torn down.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Editors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling.Visual {
    public abstract class CellControl : ChromePresenterBase {
        /// <summary>
        /// Used as the default ContentTemplate, so the cell's content shows nothing through the
        /// template.
        /// </summary>
        static readonly DataTemplate EmptyDataTemplate;
        public static readonly DependencyProperty BackgroundProperty;
        public static readonly DependencyProperty SelectedBackgroundProperty;
        public static readonly DependencyProperty LeftBorderThicknessProperty;
        public static readonly DependencyProperty BottomBorderThicknessProperty;
        public static readonly DependencyProperty DrawDefaultBackgroundProperty;
        public static readonly DependencyProperty DrawDefaultDecorationProperty;
        public static readonly DependencyProperty IsSelectedProperty;
        static readonly DependencyPropertyKey IsSelectedPropertyKey;
        CellViewModelProvider<CellControl> vmProvider;
        AppointmentInplaceEditorViewModel editorViewModel;
        /// <summary>
        /// These fields cache the last brush and DPI-corrected thickness per direction, letting
        /// UpdatePens rebuild a Pen only when either one changes.
        /// </summary>
        double hBorderThickness;
        double vBorderThickness;
        Brush hBorderBrush;
        Brush vBorderBrush;
        Pen hPen;
        Pen vPen;
        /// <summary>
        /// Fallback thicknesses used when the public LeftBorderThickness or BottomBorderThickness
        /// has not been set; changing them re-evaluates the actual thickness.
        /// </summary>
        double leftBorderThicknessInternal = 1.0;
        double bottomBorderThicknessInternal = 1.0;
        protected abstract void GetBrushes(IBrushProvider brushProvider, ResourceItem resource, out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush);
        public Brush Background {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }
        public Brush SelectedBackground {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
        public double LeftBorderThickness {
            get { return (double)GetValue(LeftBorderThicknessProperty); }
            set { SetValue(LeftBorderThicknessProperty, value); }
        }
        public double BottomBorderThickness {
            get { return (double)GetValue(BottomBorderThicknessProperty); }
            set { SetValue(BottomBorderThicknessProperty, value); }
        }
        public bool DrawDefaultBackground {
            get { return (bool)GetValue(DrawDefaultBackgroundProperty); }
            set { SetValue(DrawDefaultBackgroundProperty, value); }
        }
        public bool DrawDefaultDecoration {
            get { return (bool)GetValue(DrawDefaultDecorationProperty); }
            set { SetValue(DrawDefaultDecorationProperty, value); }
        }
        public bool IsSelected {
            get { return (bool)GetValue(IsSelectedProperty); }
            private set { SetValue(IsSelectedPropertyKey, value); }
        }
        static CellControl() {
            EmptyDataTemplate = new DataTemplate();
            DependencyPropertyRegistrator<CellControl>.New()
                .OverrideMetadata(UIElement.ClipToBoundsProperty, true, null, FrameworkPropertyMetadataOptions.None)
                .OverrideMetadata(UIElement.FocusableProperty, true, null, FrameworkPropertyMetadataOptions.None)
                .OverrideMetadata(FrameworkElement.FocusVisualStyleProperty, (Action<CellControl>)null)
                .OverrideMetadata(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor, null, FrameworkPropertyMetadataOptions.None)
                .OverrideMetadata(ContentPresenter.ContentTemplateProperty, EmptyDataTemplate, null, FrameworkPropertyMetadataOptions.None)
                .OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.Cell, null, FrameworkPropertyMetadataOptions.None)
                .Register(c => c.Background, out BackgroundProperty, (Brush)null, FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(c => c.SelectedBackground, out SelectedBackgroundProperty, (Brush)null, FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(x => x.LeftBorderThickness, out LeftBorderThicknessProperty, 1.0, (d, e) => d.UpdateActualLeftBorderThickness())
                .Register(x => x.BottomBorderThickness, out BottomBorderThicknessProperty, 1.0, (d, e) => d.UpdateActualBottomBorderThickness())
                .Register(x => x.DrawDefaultBackground, out DrawDefaultBackgroundProperty, false, FrameworkPropertyMetadataOptions.AffectsRender)
                .Register(x => x.DrawDefaultDecoration, out DrawDefaultDecorationProperty, false, FrameworkPropertyMetadataOptions.AffectsRender)
                .RegisterReadOnly(x => x.IsSelected, out IsSelectedPropertyKey, out IsSelectedProperty, false, (CellControl x, bool oldValue, bool newValue) => {
                    // When a cell becomes selected while focus is inside the scheduler but not in
                    // this cell, the cell takes focus. A selection made while focus is outside the
                    // scheduler leaves focus where it is.
                    SchedulerControl scheduler = SchedulerControl.GetScheduler(x);
                    if(newValue && scheduler != null && scheduler.IsKeyboardFocusWithin && !x.IsKeyboardFocusWithin){
                        x.Focus();
                    }
                }, FrameworkPropertyMetadataOptions.AffectsRender);
        }
        protected CellControl() {
            this.vmProvider = new CellViewModelProvider<CellControl>(this, SetupBindings);
            // Computes the actual thicknesses once up front, because the property-changed
            // callbacks do not run for unchanged defaults.
            UpdateActualBottomBorderThickness();
            UpdateActualLeftBorderThickness();
        }
        /// <summary>
        /// The legacy compatibility flag forces both default background and default decoration on,
        /// whatever the properties say.
        /// </summary>
        protected internal bool ActualDrawDefaultBackground { get { return CompatibilitySettings.UseLegacySchedulerCellDecoration || DrawDefaultBackground; } }
        protected internal bool ActualDrawDefaultDecoration { get { return CompatibilitySettings.UseLegacySchedulerCellDecoration || DrawDefaultDecoration; } }
        protected internal double ActualLeftBorderThickness { get; private set; }
        protected internal double ActualBottomBorderThickness { get; private set; }
        internal double LeftBorderThicknessInternal {
            get { return leftBorderThicknessInternal; }
            set { SetPropertyHelper.Set(ref leftBorderThicknessInternal, value, UpdateActualLeftBorderThickness); }
        }
        internal double BottomBorderThicknessInternal {
            get { return bottomBorderThicknessInternal; }
            set { SetPropertyHelper.Set(ref bottomBorderThicknessInternal, value, UpdateActualBottomBorderThickness); }
        }
        Popup EditorPopup { get; set; }
        CellInplaceEditorControl Editor { get; set; }
        protected internal AppointmentInplaceEditorViewModel EditorViewModel {
            get { return editorViewModel; }
            internal set {
                // The reference check keeps the same view model from being unsubscribed and
                // subscribed again.
                if(editorViewModel == value)
                    return;
                AppointmentInplaceEditorViewModel prevValue = editorViewModel;
                editorViewModel = value;
                OnEditorViewModelChanged(prevValue, value);
            }
        }
        protected internal DevExpress.Xpf.Scheduling.VisualData.CellViewModel ViewModel { get { return vmProvider.CellViewModel; } }
        protected virtual void SetupBindings(IDataBinder<CellControl> binder) {
            binder.BindOneWay(null, new string[] { SR.CellViewModel.IsSelected }, (CellControl x, object v) => {
                x.IsSelected = (bool)v;
            }, false, true)
            .BindOneWay(null, new string[] { SR.CellViewModel.EditorViewModel }, (CellControl x, object v) => {
                x.EditorViewModel = (AppointmentInplaceEditorViewModel)v;
            }, null, true);
            // Rendering reads ViewModel, so a fresh view model needs a repaint.
            this.InvalidateVisual();
        }
        void UpdateActualLeftBorderThickness() {
            double length = LeftBorderThickness;
            // Example: if LeftBorderThickness stays at its default 1.0 with no style or binding,
            // LeftBorderThicknessInternal is used, and an internal 0 hides the line. Setting the
            // property to 2 differs from the default, so 2 wins.
            double actualThickness = IsValueSet(LeftBorderThicknessProperty, length) ? length : LeftBorderThicknessInternal;
            if(ActualLeftBorderThickness != actualThickness) {
                ActualLeftBorderThickness = actualThickness;
                this.InvalidateVisual();
            }
        }
        void UpdateActualBottomBorderThickness() {
            double length = BottomBorderThickness;
            double actualThickness = IsValueSet(BottomBorderThicknessProperty, length) ? length : BottomBorderThicknessInternal;
            if(ActualBottomBorderThickness != actualThickness) {
                ActualBottomBorderThickness = actualThickness;
                this.InvalidateVisual();
            }
        }
        /// <summary>
        /// Any value other than the registered default counts as set. A value equal to the default
        /// counts only if it comes from a non-default source such as a local value or an explicit
        /// style, or if the property is data-bound. Inherited values count as default.
        /// </summary>
        bool IsValueSet(DependencyProperty property, double currentValue) {
            if((double)property.DefaultMetadata.DefaultValue != currentValue)
                return true;
            ValueSource vs = DependencyPropertyHelper.GetValueSource(this, property);
            bool isDefaultValue = vs.BaseValueSource == BaseValueSource.Default
                || vs.BaseValueSource == BaseValueSource.DefaultStyle
                || vs.BaseValueSource == BaseValueSource.DefaultStyleTrigger
                || vs.BaseValueSource == BaseValueSource.Inherited;
            bool isBinding = BindingOperations.IsDataBound(this, property);
            return !isDefaultValue || isBinding;
        }
        void OnEditorViewModelChanged(AppointmentInplaceEditorViewModel oldValue, AppointmentInplaceEditorViewModel newValue) {
            if(oldValue != null)
                oldValue.IsActiveChanged -= OnEditorViewModelIsActiveChanged;
            if(newValue != null)
                newValue.IsActiveChanged += OnEditorViewModelIsActiveChanged;
            // Applies the new view model's current IsActive at once, so swapping view models opens
            // or closes the popup without waiting for an event.
            SetIsActive(newValue != null ? newValue.IsActive : false);
        }
        void OnEditorViewModelIsActiveChanged(object sender, ValueChangedEventArgs<bool> e) {
            SetIsActive(e.NewValue);
        }
        void SetIsActive(bool value) {
            // Cells that are not hit-test visible return here without opening or closing the
            // popup.
            if(!IsHitTestVisible)
                return;
            // Opening also needs the cell to be visible; an active editor on a hidden cell takes
            // the else branch and closes any existing popup.
            if(value && IsVisible) {
                if(EditorPopup == null)
                    CreateInplaceEditorPopup();
                // Size is refreshed on every open: the width matches the cell and the height is at
                // least the cell's, so the editor covers the cell.
                EditorPopup.Width = ActualWidth;
                EditorPopup.MinHeight = ActualHeight;
                Editor.Content = EditorViewModel;
                EditorPopup.IsOpen = true;
            } else if(EditorPopup != null) {
                EditorPopup.IsOpen = false;
            }
        }
        void CreateInplaceEditorPopup() {
            Editor = new CellInplaceEditorControl();
            EditorPopup = new Popup();
            EditorPopup.Child = Editor;
            // With StaysOpen false, a click outside closes the popup and raises Closed, which
            // tears it down.
            EditorPopup.StaysOpen = false;
            // Top placement against a zero-height rectangle on the cell's bottom edge puts the
            // popup's bottom on that edge, so it covers the cell and grows upward. The rectangle
            // uses ActualHeight at creation time and is not refreshed while the popup is reused.
            EditorPopup.Placement = PlacementMode.Top;
            EditorPopup.PlacementTarget = this;
            EditorPopup.PlacementRectangle = new Rect(new Point(0, ActualHeight), new Size(ActualWidth, 0));
            EditorPopup.Closed += OnEditorPopupClosed;
        }
        void OnEditorPopupClosed(object sender, EventArgs e) {
            // Releases the editor, its content and the placement target, and nulls EditorPopup, so
            // the next activation builds a new popup.
            Editor.Content = null;
            Editor = null;
            EditorPopup.Child = null;
            EditorPopup.PlacementTarget = null;
            EditorPopup.Closed -= OnEditorPopupClosed;
            EditorPopup = null;
        }
        void UpdatePens(Brush hBorderBrush, Brush vBorderBrush) {
            // Example: brush unchanged, old thickness 1.0, new 1.005: the difference is ≤ 0.01, so
            // the existing pen is kept. A null brush or a thickness ≤ 0.1 gives a null pen, and
            // that line is skipped.
            var hThickness = ActualBottomBorderThickness * ScreenHelper.DpiThicknessCorrection;
            if(!(ReferenceEquals(this.hBorderBrush, hBorderBrush) && Math.Abs(hBorderThickness - hThickness) <= 0.01))
                hPen = hBorderBrush != null && hThickness > 0.1 ? new Pen(hBorderBrush, hThickness) : null;
            hBorderThickness = hThickness;
            this.hBorderBrush = hBorderBrush;

            var vThickness = ActualLeftBorderThickness * ScreenHelper.DpiThicknessCorrection;
            if(!(ReferenceEquals(this.vBorderBrush, vBorderBrush) && Math.Abs(vBorderThickness - vThickness) <= 0.01))
                vPen = vBorderBrush != null && vThickness > 0.1 ? new Pen(vBorderBrush, vThickness) : null;
            vBorderThickness = vThickness;
            this.vBorderBrush = vBorderBrush;
        }
        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);
            // With neither default drawing flag active, or with no view model, only the Background
            // property is painted.
            if(!ActualDrawDefaultDecoration && !ActualDrawDefaultBackground || ViewModel == null) {
                if(Background != null)
                    drawingContext.DrawRectangle(Background, null, new Rect(new Point(), RenderSize));
                return;
            }
            Brush background;
            Brush leftBorderBrush;
            Brush bottomBorderBrush;
            GetBrushes(out background, out leftBorderBrush, out bottomBorderBrush);
            // Paint order is the provider background, then the Background property over it, then
            // the grid lines, then the selection overlay on top.
            if(ActualDrawDefaultBackground)
                drawingContext.DrawRectangle(background, null, new Rect(new Point(), RenderSize));
            if(Background != null)
                drawingContext.DrawRectangle(Background, null, new Rect(new Point(), RenderSize));

            if(ActualDrawDefaultDecoration) {
                UpdatePens(bottomBorderBrush, leftBorderBrush);
                if(hPen != null) {
                    // Inset by half the thickness so the whole line lies inside the clipped
                    // bounds. Example: height 20 and thickness 1 give y = 19.5, covering 19 to 20.
                    double y = RenderSize.Height - hBorderThickness / 2.0;
                    drawingContext.DrawLine(hPen, new Point(0, y), new Point(RenderSize.Width, y));
                }
                if(vPen != null) {
                    // The vertical line uses the left-border brush and thickness but is drawn at
                    // the right edge, inset by half its thickness.
                    double x = RenderSize.Width - vBorderThickness / 2.0;
                    drawingContext.DrawLine(vPen, new Point(x, 0), new Point(x, RenderSize.Height));
                }
                // The selection overlay is only drawn inside this decoration branch, so without
                // default decoration this render does not show IsSelected.
                if(IsSelected) {
                    Brush selectedBackground = GetBrush(SelectedBackgroundProperty, p => p.GetCellSelectionBrush(ViewModel.Resource, this));
                    if(selectedBackground != null)
                        drawingContext.DrawRectangle(selectedBackground, null, new Rect(new Point(), RenderSize));
                }
            }
        }
        /// <summary>
        /// Asks the provider only when the property has nothing beyond its registered default. Any
        /// local, style or bound value is returned as is, even null.
        /// </summary>
        internal Brush GetBrush(DependencyProperty prop, Func<IBrushProvider, Brush> getValueFromProvider) {
            ValueSource vs = DependencyPropertyHelper.GetValueSource(this, prop);
            Brush ret = null;
            if(vs.BaseValueSource == BaseValueSource.Default) {
                var p = GetBrushProvider();
                if(p != null)
                    ret = getValueFromProvider(p);
            } else {
                ret = (Brush)GetValue(prop);
            }
            return ret;
        }
        internal IBrushProvider GetBrushProvider() {
            var scheduler = SchedulerControl.GetScheduler(this);
            return scheduler?.ActualBrushProvider;
        }
        internal void GetBrushes(out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
            IBrushProvider brushProvider = GetBrushProvider();
            // With no view model or brush provider, all three brushes are null. OnRender then
            // fills with nothing and UpdatePens builds no pens.
            if(ViewModel == null || brushProvider == null) {
                background = leftBorderBrush = bottomBorderBrush = null;
                return;
            }
            GetBrushes(brushProvider, ViewModel.Resource, out background, out leftBorderBrush, out bottomBorderBrush);
        }
    }
}
