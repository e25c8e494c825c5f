/*
 * These types let parts inside a presenter's template react to that presenter's
 * dependency-property changes. ChromePresenterBase raises DependencyPropertyChanged after every
 * property change. ContentPartBinder is attached to a template part. On Loaded it subscribes to
 * that event on the part's templated parent, and on Unloaded it unsubscribes. It passes each
 * change on to the owner's callback. RenderChromePresenterBase supplies a
 * RenderRealContentPresenterContext as its render context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public abstract class ChromePresenterBase : ContentPresenter, INotifyDependencyPropertyChanged {
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
	}
	public abstract class RenderChromePresenterBase : RenderRealContentPresenter {
		protected override FrameworkRenderElementContext CreateContextInstance() {
			return new RenderRealContentPresenterContext(this);
		}
	}
	class ContentPartBinder<TContentPresenter> where TContentPresenter : ChromePresenterBase {
		readonly Action<DependencyPropertyChangedEventArgs?> contentPresenterUpdated;
		public TContentPresenter ContentPresenter { get; private set; }
		FrameworkElement Owner { get; set; }
		public ContentPartBinder(FrameworkElement contentPartPresenter, Action<DependencyPropertyChangedEventArgs?> contentPresenterUpdated) {
			Owner = contentPartPresenter;
			Owner.Loaded += OnLoaded;
			Owner.Unloaded += OnUnloaded;
			this.contentPresenterUpdated = contentPresenterUpdated;
		}
		void OnLoaded(object sender, RoutedEventArgs e) {
			// If the templated parent is not a TContentPresenter, no subscription is made and the
			// callback is never called for this load.
			ContentPresenter = Owner.TemplatedParent as TContentPresenter;
			if(ContentPresenter == null)
				return;
			ContentPresenter.DependencyPropertyChanged += OnContentPresenterDependencyPropertyChanged;
			// A null argument tells the callback to refresh from the whole presenter, as opposed
			// to one changed property.
			contentPresenterUpdated(null);
		}
		void OnUnloaded(object sender, RoutedEventArgs e) {
			// Removing the handler matters because Loaded can fire again after Unloaded, and a
			// second subscription would call the callback twice per change.
			if(ContentPresenter != null)
				ContentPresenter.DependencyPropertyChanged -= OnContentPresenterDependencyPropertyChanged;
			ContentPresenter = default(TContentPresenter);
		}
		void OnContentPresenterDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			contentPresenterUpdated(e);
		}
	}
}
