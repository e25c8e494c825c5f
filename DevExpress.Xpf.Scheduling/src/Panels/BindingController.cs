/*
 * Watches one view model at a time for a caller: assigning a different instance to ViewModel moves
 * the property-changed handler from the old instance to the new one and then runs the setup
 * action, so setup also runs when the value becomes null. Reassigning the same reference does
 * nothing.
 */
using DevExpress.Mvvm.Native;
using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class BindingController<TViewModel>
        where TViewModel : class, INotifyPropertyChanged {
        readonly Action setup;
        readonly Action<PropertyChangedEventArgs> propertyChanged;
        TViewModel viewModel;
        public BindingController(Action setup, Action<PropertyChangedEventArgs> propertyChanged = null) {
            this.setup = setup;
            this.propertyChanged = propertyChanged;
        }
        public TViewModel ViewModel {
            get { return viewModel; }
            set {
                if(ReferenceEquals(viewModel, value))
                    return;
                TViewModel oldValue = viewModel;
                viewModel = value;
                OnViewModelChanged(oldValue, value);
            }
        }
        void OnViewModelChanged(TViewModel oldValue, TViewModel newValue) {
            // Handlers are attached and detached only when a propertyChanged callback was
            // supplied; otherwise a change of view model just runs setup.
            if(propertyChanged != null) {
                if(oldValue != null)
                    oldValue.PropertyChanged -= OnViewModelPropertyChanged;
                if(newValue != null)
                    newValue.PropertyChanged += OnViewModelPropertyChanged;
            }
            setup.Invoke();
        }
        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
            propertyChanged.Invoke(e);
        }
    }
}
