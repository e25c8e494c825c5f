/*
 * Keeps a BarCheckItem's checked state and a scheduler view's IsActive in step, in both
 * directions. Checking the item activates the view, and IsActive changes on the view re-sync the
 * item. The two lock flags stop each side's write from echoing back through the other side's
 * handler. State is synced both on attach and whenever View changes, so either can be set first.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Common
{
	public class SchedulerViewBarCheckItemBehavior : Behavior<BarCheckItem>
	{
		#region static
		public static readonly DependencyProperty ViewProperty;
		static SchedulerViewBarCheckItemBehavior()
		{
			DependencyPropertyRegistrator<SchedulerViewBarCheckItemBehavior>.New()
				.Register(x => x.View, out ViewProperty, null, (d, e, n) => d.OnViewChanged(e, n));
		}
		#endregion

		public ViewBase View
		{
			get { return (ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}

		bool lockOnCheckedChanged;
		bool lockOnViewIsActiveChanged;

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.CheckedChanged += OnCheckedChanged;
			UpdateState();
		}
		protected override void OnDetaching()
		{
			AssociatedObject.CheckedChanged -= OnCheckedChanged;
			base.OnDetaching();
		}

		void OnViewChanged(ViewBase oldValue, ViewBase newValue)
		{
			if (oldValue != null)
				oldValue.DependencyPropertyChanged -= OnViewDependencyPropertyChanged;
			if (newValue != null)
				newValue.DependencyPropertyChanged += OnViewDependencyPropertyChanged;
			UpdateState();
		}
		void UpdateState()
		{
			if (AssociatedObject == null || View == null)
				return;
			// The lock keeps this programmatic IsChecked write from being treated as a user click
			// in OnCheckedChanged.
			lockOnCheckedChanged = true;
			AssociatedObject.IsChecked = View.IsActive;
			lockOnCheckedChanged = false;
		}
		void OnViewDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.Property == ViewBase.IsActiveProperty)
			{
				if (lockOnViewIsActiveChanged)
					return;
				UpdateState();
			}
		}
		void OnCheckedChanged(object sender, ItemClickEventArgs e)
		{
			if (lockOnCheckedChanged)
				return;
			if (View == null)
				return;
			// Unchecking the item never deactivates the view: while the view is active the item is
			// re-checked, and otherwise nothing happens.
			if (AssociatedObject.IsChecked == false)
			{
				if (View.IsActive)
					AssociatedObject.IsChecked = true;
				return;
			}
			// The lock stops the resulting IsActive change from calling UpdateState while this
			// handler is still running.
			lockOnViewIsActiveChanged = true;
			View.IsActive = true;
			lockOnViewIsActiveChanged = false;
		}
	}
}
