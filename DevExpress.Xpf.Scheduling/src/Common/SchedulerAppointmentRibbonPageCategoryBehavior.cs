/*
 * Shows the attached ribbon page category only while exactly one appointment is selected in the
 * scheduler. A private Scheduler property is bound to the category's attached
 * SchedulerControl.Scheduler value. When that value changes, the selection handler moves from the
 * old scheduler's collection to the new one and visibility is recomputed at once. Later selection
 * changes are recomputed through the dispatcher.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;

using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerAppointmentRibbonPageCategoryBehavior : Behavior<RibbonPageCategory> {
		#region static
		[IgnoreDependencyPropertiesConsistencyChecker]
		static readonly DependencyProperty SchedulerProperty;
		/// <summary>
		/// Non-null while an update is queued; selection changes arriving in the meantime are
		/// folded into that one pending update.
		/// </summary>
		DispatcherOperation updateOperation;
		SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			set { SetValue(SchedulerProperty, value); }
		}
		static SchedulerAppointmentRibbonPageCategoryBehavior() {
			DependencyPropertyRegistrator<SchedulerAppointmentRibbonPageCategoryBehavior>.New()
				.Register(x => x.Scheduler, out SchedulerProperty, null, (x, oldValue, newValue) => x.OnSchedulerChanged(oldValue, newValue));
		}
		#endregion
		protected override void OnAttached() {
			base.OnAttached();
			BindingOperations.SetBinding(this, SchedulerProperty, new Binding() { Source = AssociatedObject, Path = new PropertyPath(SchedulerControl.SchedulerProperty) });
		}
		protected override void OnDetaching() {
			base.OnDetaching();
			// Clearing the binding returns Scheduler to its null default, and the change callback
			// then removes the handler from the old selection collection.
			BindingOperations.ClearBinding(this, SchedulerProperty);
		}
		void OnSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
			if(oldValue != null)
				oldValue.SelectedAppointments.CollectionChanged -= OnSelectedAppointmentsCollectionChanged;
			if(newValue != null)
				newValue.SelectedAppointments.CollectionChanged += OnSelectedAppointmentsCollectionChanged;
			Update();
		}
		void OnSelectedAppointmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateAsync();
		}
		void UpdateAsync() {
			if(updateOperation != null)
				return;
			updateOperation = Dispatcher.InvokeAsync(() => {
				Update();
				updateOperation = null;
			});
		}
		void Update() {
			if(AssociatedObject == null)
				return;
			var scheduler = SchedulerControl.GetScheduler(AssociatedObject);
			if(scheduler == null)
				return;
			// Zero selected appointments and several selected appointments both hide the category.
			bool visible = scheduler.SelectedAppointments.Count == 1;
			AssociatedObject.IsVisible = visible;
		}
	}
}
