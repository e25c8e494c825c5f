/*
 * Sets a month cell's Foreground from the scheduler's brush provider, using the Resource of an
 * ISelectableInterval DataContext, and re-applies it whenever the cell reports a Foreground
 * change.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Common {
    public class SchedulerMonthCellColorizationBehavior : SchedulerColorizationBehaviorBase<CellControl> {
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.Do(x => x.DependencyPropertyChanged += OnDependencyPropertyChanged);
        }
        protected override void OnDetaching() {
            base.OnDetaching();
            AssociatedObject.Do(x => x.DependencyPropertyChanged -= OnDependencyPropertyChanged);
        }

        protected override void Update() {
            if(AssociatedObject == null)
                return;
            IBrushProvider brushProvider = BrushProvider;
            if(brushProvider == null)
                return;
            // The resource is null when the DataContext is not an ISelectableInterval.
            ResourceItem resource = (AssociatedObject.DataContext as ISelectableInterval)?.Resource;
            SetAssociatedObjectValue(TextBlock.ForegroundProperty, brushProvider.GetCellForegroundBrush(resource, AssociatedObject));
        }

        void OnDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // SetAssociatedObjectValue skips the write when the new Foreground is local or bound,
            // so only a change back to a default or inherited source gets the provider brush
            // again.
            if(e.Property == TextBlock.ForegroundProperty)
                Update();
        }
    }
}
