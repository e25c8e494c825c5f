/*
 * Day-view time-slot cell that copies IsWorkTime and IsHourBoundary from its DayCellViewModel when
 * bindings are set up and exposes them as read-only, render-affecting properties. Its brush
 * selection uses the dark cell set for non-working time when the active day view highlights
 * non-working hours, and the light set otherwise.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling.Visual
{
    public class DayCellControl : CellControl
    {
        public static readonly DependencyProperty IsWorkTimeProperty;
        public static readonly DependencyProperty IsHourBoundaryProperty;
        static readonly DependencyPropertyKey IsWorkTimePropertyKey;
        static readonly DependencyPropertyKey IsHourBoundaryPropertyKey;
        public bool IsWorkTime {
            get { return (bool)GetValue(IsWorkTimeProperty); }
            private set { SetValue(IsWorkTimePropertyKey, value); }
        }
        public bool IsHourBoundary {
            get { return (bool)GetValue(IsHourBoundaryProperty); }
            private set { SetValue(IsHourBoundaryPropertyKey, value); }
        }
        static DayCellControl()
        {
            DependencyPropertyRegistrator<DayCellControl>.New()
                .OverrideDefaultStyleKey()
                .RegisterReadOnly(cell => cell.IsWorkTime, out IsWorkTimePropertyKey, out IsWorkTimeProperty, false, FrameworkPropertyMetadataOptions.AffectsRender)
                .RegisterReadOnly(cell => cell.IsHourBoundary, out IsHourBoundaryPropertyKey, out IsHourBoundaryProperty, false, FrameworkPropertyMetadataOptions.AffectsRender);
        }
        protected override void SetupBindings(IDataBinder<CellControl> binder) {
            base.SetupBindings(binder);
            if(ViewModel != null) {
                // The flags are copied once, not bound, so they change only when SetupBindings
                // runs again. The cast throws if the view model is not a DayCellViewModel.
                IsWorkTime = ((DevExpress.Xpf.Scheduling.VisualData.DayCellViewModel)ViewModel).IsWorkTime;
                IsHourBoundary = ((DevExpress.Xpf.Scheduling.VisualData.DayCellViewModel)ViewModel).IsHourBoundary;
            }
            else {
                IsWorkTime = false;
                IsHourBoundary = false;
            }
        }
        protected override void GetBrushes(Common.IBrushProvider brushProvider, ResourceItem resource, out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
            SchedulerControl scheduler = SchedulerControl.GetScheduler(this);
            DayViewBase dv = scheduler?.ActiveView?.DayViewBase;
            // A missing scheduler, active view or day view makes dv null, and the comparison with
            // true then picks the light brushes.
            if(!IsWorkTime && dv?.HighlightNonworkingHours == true) {
                background = brushProvider.GetDarkCellBackground(resource, this);
                leftBorderBrush = brushProvider.GetDarkCellDarkBorderBrush(resource, this);
                // On an hour boundary the bottom line reuses the dark border brush of the vertical
                // line; other slots get the light border brush.
                bottomBorderBrush = IsHourBoundary ? leftBorderBrush : brushProvider.GetDarkCellLightBorderBrush(resource, this);
            }
            else {
                background = brushProvider.GetLightCellBackground(resource, this);
                leftBorderBrush = brushProvider.GetLightCellDarkBorderBrush(resource, this);
                // Same rule as the dark branch, applied to the light brush set.
                bottomBorderBrush = IsHourBoundary ? leftBorderBrush : brushProvider.GetLightCellLightBorderBrush(resource, this);
            }
        }
    }
}
