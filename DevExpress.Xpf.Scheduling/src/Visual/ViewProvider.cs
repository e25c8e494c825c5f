/*
 * Binds the owner to the scheduler's active view and rebinds whenever
 * SchedulerControl.ActiveViewProperty changes on the owner. setupBindings also receives the view,
 * so callers can choose bindings by view type.
 */
using System;
using System.Windows;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
    internal class ViewProvider<TOwner> where TOwner : FrameworkElement, INotifyDependencyPropertyChanged {
        readonly TOwner owner;
        readonly Action<object, IDataBinder<TOwner>> setupBindings;
        IDataBinder<TOwner> binder;

        public ViewProvider(TOwner owner, Action<object, IDataBinder<TOwner>> setupBindings) {
            this.owner = owner;
            this.setupBindings = setupBindings;
            this.owner.DependencyPropertyChanged += (s, e) => { if(e.Property == SchedulerControl.ActiveViewProperty) SetSource(e.NewValue); };
            // The current active view is bound at once, so an owner created after the view is set
            // still gets bindings.
            SetSource(SchedulerControl.GetActiveView(this.owner));
        }

        void SetSource(object source) {
            if(binder != null) binder.Dispose();
            if(source == null || setupBindings == null) return;
            binder = DataBinder.New(owner, source, false, false);
            setupBindings(source, binder);
        }
    }
}
