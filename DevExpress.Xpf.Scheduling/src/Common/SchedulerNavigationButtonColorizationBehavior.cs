/*
 * Shares the colorization plumbing for scheduler elements and applies it to navigation buttons.
 * Once attached, the base class watches the scheduler's ActualBrushProvider and the element's
 * DataContext, and calls the subclass's Update on any change and once immediately. Update reads
 * brushes for the element's resource and writes them through SetAssociatedObjectValue, which
 * replaces only values that come from defaults, default styles or inheritance.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Common {
    public abstract class SchedulerColorizationBehaviorBase<T> : Mvvm.UI.Interactivity.Behavior<T> where T : FrameworkElement, INotifyDependencyPropertyChanged {
        /// <summary>
        /// Created in OnAttached and disposed in OnDetaching; holds the one-way binding to
        /// ActualBrushProvider.
        /// </summary>
        SchedulerProvider<T> schedulerProvider;

        protected IBrushProvider BrushProvider {
            // Null when the behavior is not attached or the element has no scheduler; subclasses
            // return early in that case.
            get { return AssociatedObject != null ? SchedulerControl.GetScheduler(AssociatedObject)?.ActualBrushProvider : null; }
        }

        protected override void OnAttached() {
            base.OnAttached();
            // The binder callback ignores the new value and just calls Update, which reads
            // BrushProvider again.
            schedulerProvider = new SchedulerProvider<T>(AssociatedObject, binder => binder.BindOneWay(null, new[] { SchedulerControl.ActualBrushProviderProperty.Name }, (x, v) => Update()));
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            // Covers the state at attach time, before any binding or DataContext change fires.
            Update();
        }
        protected override void OnDetaching() {
            base.OnDetaching();
            schedulerProvider.Dispose();
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
        }

        protected abstract void Update();
        protected virtual void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            Update();
        }
        protected void SetAssociatedObjectValue(DependencyProperty property, object value) {
            ValueSource source = DependencyPropertyHelper.GetValueSource(AssociatedObject, property);
            bool isBound = System.Windows.Data.BindingOperations.IsDataBound(AssociatedObject, property);
            // Any other source, such as a local value, an explicit style setter or a template, is
            // kept.
            bool shouldSetValue = source.BaseValueSource == BaseValueSource.Default || source.BaseValueSource == BaseValueSource.DefaultStyle || source.BaseValueSource == BaseValueSource.DefaultStyleTrigger || source.BaseValueSource == BaseValueSource.Inherited;            
            // SetCurrentValue changes the value without replacing its source, so a later style or
            // binding still takes effect.
            if(shouldSetValue && !isBound)
                AssociatedObject.SetCurrentValue(property, value);
        }
    }



    public class SchedulerNavigationButtonColorizationBehavior : SchedulerColorizationBehaviorBase<SchedulerButton> {
        protected override void Update() {
            if(AssociatedObject == null)
                return;
            IBrushProvider brushProvider = BrushProvider;
            if(AssociatedObject == null || brushProvider == null)
                return;
            // A DataContext that is not an IIntervalResource gives a null resource.
            ResourceItem resource = (AssociatedObject.DataContext as IIntervalResource)?.Resource;
            // Eleven brushes: normal, hover and pressed each get foreground, background and
            // border; disabled gets background and border.
            SetAssociatedObjectValue(Control.ForegroundProperty, brushProvider.GetNavigationButtonNormalForeground(resource, AssociatedObject));
            SetAssociatedObjectValue(Control.BackgroundProperty, brushProvider.GetNavigationButtonNormalBackground(resource, AssociatedObject));
            SetAssociatedObjectValue(Control.BorderBrushProperty, brushProvider.GetNavigationButtonNormalBorderBrush(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.HoverForegroundProperty, brushProvider.GetNavigationButtonHoverForeground(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.HoverBackgroundProperty, brushProvider.GetNavigationButtonHoverBackground(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.HoverBorderBrushProperty, brushProvider.GetNavigationButtonHoverBorderBrush(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.PressedForegroundProperty, brushProvider.GetNavigationButtonPressedForeground(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.PressedBackgroundProperty, brushProvider.GetNavigationButtonPressedBackground(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.PressedBorderBrushProperty, brushProvider.GetNavigationButtonPressedBorderBrush(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.DisabledBackgroundProperty, brushProvider.GetNavigationButtonDisabledBackground(resource, AssociatedObject));
            SetAssociatedObjectValue(SchedulerButton.DisabledBorderBrushProperty, brushProvider.GetNavigationButtonDisabledBorderBrush(resource, AssociatedObject));
        }
    }
}
