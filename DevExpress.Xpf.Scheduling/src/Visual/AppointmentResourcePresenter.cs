/*
 * Shows an appointment's resource captions as one comma-separated line and hides itself when there
 * is nothing to show. The resource collection comes from the appointment view model through a
 * one-way binding. The show flag comes from the surrounding appointment control, and a change from
 * either source calls Update. An observable resource collection is also watched, so adding or
 * removing items refreshes the text.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class AppointmentResourcePresenter : FastTextBlock, INotifyDependencyPropertyChanged {
        readonly AppointmentViewModelProvider<AppointmentResourcePresenter> vmProvider;
        readonly AppointmentControlProvider<AppointmentResourcePresenter> acProvider;

        IEnumerable<ResourceItem> aptResource;
        bool acShowResource;


        public AppointmentResourcePresenter() {
            vmProvider = new AppointmentViewModelProvider<AppointmentResourcePresenter>(this,
                binder => binder.BindOneWay(path: null, props: new string[] { SR.AppointmentViewModel.Resources },
                    setter: (x, v) => { var old = aptResource; aptResource = v as IEnumerable<ResourceItem>; OnAptResourceChanged(old); }));
            acProvider = new AppointmentControlProvider<AppointmentResourcePresenter>(this,
                x => { Update(x); }, (x, e) => { if (e.Property == AgendaAppointmentControl.ActualShowResourceProperty) Update(x); });
        }

        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            // Raising this event is what lets the appointment control provider see
            // AppointmentControlProperty changes on this element.
            if(DependencyPropertyChanged != null) DependencyPropertyChanged(this, e);
        }

        void OnAptResourceChanged(IEnumerable<ResourceItem> oldValue) {
            // Detach from the old collection before attaching to the new one, so a replaced
            // collection stops triggering updates.
            if(oldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= OnAptResourceCollectionChanged;
            if(aptResource is INotifyCollectionChanged)
                ((INotifyCollectionChanged)aptResource).CollectionChanged += OnAptResourceCollectionChanged;
            Update();
        }
        void OnAptResourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { Update(); }

        void Update(AppointmentControlBase ac) {
            // Only agenda controls can hide resources; any other control type always shows them.
            // Until a control arrives, acShowResource stays false and the presenter stays
            // collapsed.
            if(ac is AgendaAppointmentControl) acShowResource = ((AgendaAppointmentControl)ac).ActualShowResource;
            else acShowResource = true;
            Update();
        }
        void Update() {
            // The Any check also protects Aggregate below, which throws on an empty sequence
            // because it has no seed.
            if(!acShowResource || aptResource == null || !aptResource.Any()) {
                Visibility = Visibility.Collapsed;
                return;
            }
            Visibility = Visibility.Visible;
            // Joins captions pairwise, e.g. "Room A", "Room B", "Room C" becomes "Room A, Room B,
            // Room C".
            Text = aptResource.Select(x => x.Caption).Aggregate((x, y) => string.Format("{0}, {1}", x, y));
        }
    }
}
