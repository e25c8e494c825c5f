/*
 * Binds the owner to the scheduler object exposed through SchedulerControl.SchedulerProperty. Each
 * change of that property disposes the previous binder and builds a new one for a non-null value.
 * Dispose detaches from the owner and releases the current binder.
 */
using System;
using System.Windows;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
    internal class SchedulerProvider<TOwner> : IDisposable where TOwner : FrameworkElement, INotifyDependencyPropertyChanged {
        readonly TOwner owner;
        readonly Action<IDataBinder<TOwner>> setupBindings;
        IDataBinder<TOwner> binder;

        public SchedulerProvider(TOwner owner, Action<IDataBinder<TOwner>> setupBindings) {
            this.owner = owner;
            this.setupBindings = setupBindings;
            // The current value is not read here, so bindings start only with the first change of
            // the property after construction.
            this.owner.DependencyPropertyChanged += DependencyPropertyChanged;
        }

        public void Dispose() {
            owner.DependencyPropertyChanged -= DependencyPropertyChanged;
            // A null source only disposes the current binder.
            SetSource(null);
        }
        void DependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if(e.Property != SchedulerControl.SchedulerProperty) return;
            SetSource(e.NewValue);
        }
        void SetSource(object source) {
            if(binder != null) binder.Dispose();
            if(source == null || setupBindings == null) return;
            binder = DataBinder.New(owner, source, false, false);
            setupBindings(binder);
        }
    }
}
