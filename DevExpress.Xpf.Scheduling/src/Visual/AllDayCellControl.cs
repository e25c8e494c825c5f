/*
 * Cell for the all-day area. It draws the default background and decoration, and it reports hit
 * tests as the all-day area. Its bottom border stays one unit thicker than the active view's
 * all-day separator, and its brushes come from the provider's light-cell set.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Visual;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class AllDayCellControl : CellControl {
        static AllDayCellControl() {
            DependencyPropertyRegistrator<AllDayCellControl>.New()
                .OverrideDefaultStyleKey()
                .OverrideMetadata(DrawDefaultBackgroundProperty, true, null)
                .OverrideMetadata(DrawDefaultDecorationProperty, true, null)
                .OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.AllDayArea);
        }
        public AllDayCellControl() {
            // The path starts at the ActiveView attached property read from this control itself,
            // then walks DayViewBase.AllDaySeparatorSize.
            PropertyPath path = new PropertyPath("(0).DayViewBase.AllDaySeparatorSize", SchedulerControl.ActiveViewProperty);
            // Example: a separator size of 2 passes through the converter and gives a bottom
            // border thickness of 3.
            Binding bindingWithOffset = new Binding() {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Path = path,
                Converter = DelegateConverterFactory.CreateValueConverter<double, double>(new System.Func<double, double>(x => x + 1), null)
            };
            SetBinding(BottomBorderThicknessProperty, bindingWithOffset);
        }
        protected override void GetBrushes(IBrushProvider brushProvider, ResourceItem resource, out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
            background = brushProvider.GetLightCellBackground(resource, this);
            leftBorderBrush = brushProvider.GetLightCellDarkBorderBrush(resource, this);
            // The bottom border reuses the dark border brush, so the left and bottom edges always
            // match.
            bottomBorderBrush = leftBorderBrush;
        }
    }
}
