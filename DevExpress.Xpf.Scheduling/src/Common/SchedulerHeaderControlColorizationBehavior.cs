/*
 * Colors a scheduler header from the scheduler's brush provider. It chooses the "today" brush set
 * when the header is a DateHeaderControl whose IsToday is true, and the normal set otherwise. Date
 * headers also re-run Update when IsToday changes; other headers update only through the base
 * class triggers.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Common {
    public class SchedulerHeaderControlColorizationBehavior : SchedulerColorizationBehaviorBase<HeaderControl> {
        protected override void OnAttached() {
            base.OnAttached();
            // Only DateHeaderControl exposes IsToday, so only it gets the change hook; OnDetaching
            // removes the hook under the same test.
            if(AssociatedObject is DateHeaderControl)
                ((DateHeaderControl)AssociatedObject).DependencyPropertyChanged += OnDependencyPropertyChanged;
        }
        protected override void OnDetaching() {
            base.OnDetaching();
            if(AssociatedObject is DateHeaderControl)
                ((DateHeaderControl)AssociatedObject).DependencyPropertyChanged -= OnDependencyPropertyChanged;
        }

        protected override void Update() {
            if(AssociatedObject == null)
                return;
            IBrushProvider brushProvider = BrushProvider;
            if(AssociatedObject == null || brushProvider == null)
                return;
            // Null when the DataContext is not an IIntervalResource; null is then passed to every
            // brush getter.
            ResourceItem resource = (AssociatedObject.DataContext as IIntervalResource)?.Resource;
            // Comparing with true turns the null from a non-date header into false.
            bool today = (AssociatedObject as DateHeaderControl)?.IsToday == true;
            // Each brush goes through SetAssociatedObjectValue, so a value that is set locally or
            // bound stays.
            SetAssociatedObjectValue(Control.ForegroundProperty, today ? brushProvider.GetHeaderTodayForeground(resource, AssociatedObject) : brushProvider.GetHeaderForeground(resource, AssociatedObject));
            SetAssociatedObjectValue(Control.BackgroundProperty, today ? brushProvider.GetHeaderTodayBackground(resource, AssociatedObject) : brushProvider.GetHeaderBackground(resource, AssociatedObject));
            SetAssociatedObjectValue(Control.BorderBrushProperty, today ? brushProvider.GetHeaderTodayBorderBrush(resource, AssociatedObject) : brushProvider.GetHeaderBorderBrush(resource, AssociatedObject));
        }

        void OnDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if(e.Property == DateHeaderControl.IsTodayProperty)
                Update();
        }
    }
}
