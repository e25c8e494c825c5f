/*
 * Generates a TimeScaleRulerControl container for each item, binds its View and VisibleRange to
 * the templated parent TimeScaleControl (VisibleRange two-way), binds its TimeScale to its own
 * DataContext, and removes those bindings when the container is cleared.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeScaleItemsControl : ItemsControl {
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			TimeScaleControl tsControl = this.TemplatedParent as TimeScaleControl;
			base.PrepareContainerForItemOverride(element, item);
			TimeScaleRulerControl control = (TimeScaleRulerControl)element;
			if (control == null)
				return;
			control.SetBinding(TimeScaleRulerControl.ViewProperty, new Binding("View") { Source = tsControl });
			control.SetBinding(TimeScaleRulerControl.VisibleRangeProperty, new Binding("VisibleRange") { Source = tsControl, Mode = BindingMode.TwoWay });
			// For a generated container, the base call above sets DataContext to the item, so
			// TimeScale follows the item this ruler displays.
			control.SetBinding(TimeScaleRulerControl.TimeScaleProperty, new Binding("DataContext") { Source = control });
		}
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			BindingOperations.ClearBinding(element, TimeScaleRulerControl.TimeScaleProperty);
			BindingOperations.ClearBinding(element, TimeScaleRulerControl.ViewProperty);
			BindingOperations.ClearBinding(element, TimeScaleRulerControl.VisibleRangeProperty);
			base.ClearContainerForItemOverride(element, item);
		}
		protected override DependencyObject GetContainerForItemOverride() {
			return new TimeScaleRulerControl();
		}
		/// <summary>
		/// Items that are already rulers serve as their own containers, so no extra ruler is
		/// generated for them.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			return item is TimeScaleRulerControl;
		}
	}
}
