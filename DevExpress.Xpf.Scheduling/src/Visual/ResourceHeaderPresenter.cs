/*
 * Shows a resource's caption as header text, with the same text as its tooltip, and keeps it
 * current. The resource is found through a ResourceHeaderViewModel DataContext.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Scheduling.VisualData;
using System.ComponentModel;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class ResourceHeaderPresenter : FastTextBlock, IWeakEventListener {
		static ResourceHeaderPresenter() {
			DependencyPropertyRegistrator<ResourceHeaderPresenter>.New()
				.OverrideMetadata(TrimmingModeProperty, TrimmingMode.Opacity);
		}
		/// <summary>
		/// Listens for DataContext changes so it can move its weak PropertyChanged subscription
		/// from the old resource to the new one.
		/// </summary>
		public ResourceHeaderPresenter() {
			DataContextChanged += OnDataContextChanged;
		}
		protected override void OnTextChanged() {
			base.OnTextChanged();
			ToolTip = Text;
		}
		void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			ResourceHeaderViewModel oldViewModel = e.OldValue as ResourceHeaderViewModel;
			ResourceHeaderViewModel newViewModel = e.NewValue as ResourceHeaderViewModel;
			// ResourceItemEmpty.Resource is never subscribed, so it is also skipped when
			// unsubscribing. If the new DataContext is not a ResourceHeaderViewModel, the previous
			// text is kept.
			if(oldViewModel != null && oldViewModel.Resource != ResourceItemEmpty.Resource)
				PropertyChangedWeakEventManager.RemoveListener(oldViewModel.Resource, this);
			if(newViewModel != null) {
				Text = newViewModel.Resource.Caption;
				if(newViewModel.Resource != ResourceItemEmpty.Resource)
					PropertyChangedWeakEventManager.AddListener(newViewModel.Resource, this);
			}
		}
		#region IWeakEventListener Members
		/// <summary>
		/// Only events from PropertyChangedWeakEventManager are handled; returning false tells the
		/// weak event system this listener did not handle the event.
		/// </summary>
		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
			if(managerType != typeof(PropertyChangedWeakEventManager))
				return false;
			OnResourcePropertyChanged(sender, (PropertyChangedEventArgs)e);
			return true;
		}
		/// <summary>
		/// Re-reads the caption through the current DataContext, which must still be a
		/// ResourceHeaderViewModel for the cast to succeed.
		/// </summary>
		void OnResourcePropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(e.PropertyName == "Caption")
				Text = ((ResourceHeaderViewModel)DataContext).Resource.Caption;
		}
		#endregion
	}
}
