/*
 * Binds a MoreButtonsControl to the view model held in its item data: a BindingController calls
 * Setup when the data object changes and when one of the listed property names is raised, and
 * Setup either clears both commands for a null view model or hands the control and view model to
 * the update delegate.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.VisualData;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Panels {
    class MoreButtonsBinderBase<TViewModel> : ItemDataBinder
        where TViewModel : class, INotifyPropertyChanged {
        readonly BindingController<TViewModel> controller;
        readonly Action<Visual.MoreButtonsControl, TViewModel> update;
        readonly string[] viewModelProperties;

        Visual.MoreButtonsControl Child
            => ((Visual.MoreButtonsControl)child);

        TViewModel ViewModel
            => (TViewModel)data.Data;

        public MoreButtonsBinderBase(FrameworkElement child, IItemData data, Action<Visual.MoreButtonsControl, TViewModel> update, string[] viewModelProperties)
            : base(child, data, true) {
            this.update = update;
            this.viewModelProperties = viewModelProperties;
            controller = new BindingController<TViewModel>(Setup, OnViewModelPropertyChanged);
            // If the data is null here the controller sees no change from its initial null, so
            // Setup does not run and the control keeps its current commands.
            controller.ViewModel = ViewModel;
        }
        protected override void OnDataChanged(object sender, ValueChangedEventArgs<object> e) {
            base.OnDataChanged(sender, e);
            controller.ViewModel = ViewModel;
        }
        void Setup() {
            if(ViewModel == null) {
                Child.GoUpCommand = null;
                Child.GoDownCommand = null;
                return;
            }
            update.Invoke(Child, ViewModel);
        }
        void OnViewModelPropertyChanged(PropertyChangedEventArgs e) {
            if(viewModelProperties.Contains(e.PropertyName))
                Setup();
        }
    }
}
