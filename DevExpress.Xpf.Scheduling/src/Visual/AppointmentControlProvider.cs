/*
 * Tracks which appointment control the owner currently sees through
 * AppointmentControlBase.AppointmentControlProperty and relays that control's events to two
 * callbacks supplied by the owner. When the property changes on the owner, the stored control is
 * replaced. The handler on the previous control is detached, the loaded callback receives the new
 * control, and the provider subscribes to the new control's property changes. Every later change
 * on that control reaches the second callback, so owners filter by property themselves.
 */
using DevExpress.Data.Utils;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Internal;
using System;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
    internal class AppointmentControlProvider<TOwner> where TOwner : FrameworkElement, INotifyDependencyPropertyChanged {
        readonly TOwner owner;
        readonly Action<AppointmentControlBase> onAppointmentControlLoaded;
        readonly Action<AppointmentControlBase, DependencyPropertyChangedEventArgs> onAppointmentControlPropertyChanged;

        /// <summary>
        /// Weak subscription to the current control's DependencyPropertyChanged, or null when no
        /// control is attached. Because it is weak, the control's event does not keep this
        /// provider, or the owner it holds, alive.
        /// </summary>
        WeakEventHandler<AppointmentControlProvider<TOwner>, DependencyPropertyChangedEventArgs, DependencyPropertyChangedEventHandler> dependencyPropertyChangedHandler;
        AppointmentControlBase appointmentControl;


        AppointmentControlBase AppointmentControl {
            get { return appointmentControl; }
            // SetProperty stores the new control and hands the previous one to
            // OnAppointmentControlChanged.
            set { NotifyPropertyChangedHelper.SetProperty(ref appointmentControl, value, null, OnAppointmentControlChanged); }
        }

        public AppointmentControlProvider(TOwner owner, Action<AppointmentControlBase> onAppointmentControlLoaded, Action<AppointmentControlBase, DependencyPropertyChangedEventArgs> onAppointmentControlPropertyChanged) {
            this.owner = owner;
            this.onAppointmentControlLoaded = onAppointmentControlLoaded;
            this.onAppointmentControlPropertyChanged = onAppointmentControlPropertyChanged;
            this.owner.DependencyPropertyChanged += OnOwnerDependencyPropertyChanged;
        }

        void OnOwnerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if(e.Property != AppointmentControlBase.AppointmentControlProperty) return;
            this.AppointmentControl = (AppointmentControlBase)e.NewValue;
        }

        void OnAppointmentControlChanged(AppointmentControlBase oldValue) {
            if(oldValue != null && dependencyPropertyChangedHandler != null) {
                oldValue.DependencyPropertyChanged -= dependencyPropertyChangedHandler.Handler;
                dependencyPropertyChangedHandler = null;
            }
            // When the property is cleared, no handler is attached and the loaded callback is
            // skipped, so owners never receive a null control.
            if(AppointmentControl == null) return;
            onAppointmentControlLoaded(AppointmentControl);
            // The lambdas route events to this instance, detach the handler from a given control,
            // and build the delegate that is attached.
            dependencyPropertyChangedHandler = new WeakEventHandler<AppointmentControlProvider<TOwner>, DependencyPropertyChangedEventArgs, DependencyPropertyChangedEventHandler>(this,
                (x, s, e) => x.OnAppointmentControlDependencyPropertyChanged(s, e), (wh, o) => ((AppointmentControlBase)o).DependencyPropertyChanged -= wh.Handler,
                wh => new DependencyPropertyChangedEventHandler(wh.OnEvent));
            AppointmentControl.DependencyPropertyChanged += dependencyPropertyChangedHandler.Handler;
        }
        void OnAppointmentControlDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Passes the stored control, not the sender, so callbacks can read its Actual…
            // properties directly.
            onAppointmentControlPropertyChanged(AppointmentControl, e);
        }
    }
}
