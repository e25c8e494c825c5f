/*
 * Keeps a list view's appointment view models and its SelectedAppointments collection in step with
 * the scheduler's appointment selection. Outside changes to SelectedAppointments raise
 * CollectionChanged, which is routed to the derived class's Add, Remove and Reset handlers. Edits
 * made by this code go through UpdateSelection instead. It runs them later on the scheduler's
 * dispatcher with lockSelectionChanged set, so they are not routed back. InvalidateAppointments
 * rebuilds AllAppointments and reapplies the scheduler's current selection to the new view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public abstract class ListViewVisualDataBase : BindableBase, IViewVisualData {
        IEnumerable<AppointmentViewModel> allAppointments;
        ObservableCollection<AppointmentViewModel> selectedAppointments;
        readonly ListViewBase view;
        /// <summary>
        /// True only while a scheduled selection edit runs, so that edit's own CollectionChanged
        /// events are ignored.
        /// </summary>
        bool lockSelectionChanged;
        public abstract AppointmentViewModel FocusedAppointment { get; set; }
        protected ListViewVisualDataBase(ListViewBase view) {
            this.view = view;
            this.selectedAppointments = new ObservableCollection<AppointmentViewModel>();
            SubscribeAppointmentsSelection();
        }
        protected SchedulerControl Scheduler { get { return view.Scheduler; } }
        public IEnumerable<AppointmentViewModel> AllAppointments {
            get { return allAppointments; }
            private set { SetProperty(ref allAppointments, value, () => AllAppointments); }
        }
        public ObservableCollection<AppointmentViewModel> SelectedAppointments {
            get { return selectedAppointments; }
            // Replacing the collection moves the CollectionChanged handler from the old instance
            // to the new one, so only the current collection feeds selection changes.
            set {
                if (selectedAppointments != null)
                    UnSubscribeAppointmentsSelection();
                SetProperty(ref selectedAppointments, value, () => SelectedAppointments);
                if (selectedAppointments != null)
                    SubscribeAppointmentsSelection();
            }
        }
        /// <summary>
        /// Returns the first GridControl among the parent element's visual children, or null when
        /// there is no parent or no grid.
        /// </summary>
        internal GridControl TryGetGridControl() {
            DependencyObject parent = GetParentElement();
            if (parent == null)
                return null;
            IEnumerable<DependencyObject> controls = LayoutTreeHelper.GetVisualChildren(parent);
            if (controls == null)
                return null;
            return controls.Where(c => c is GridControl).FirstOrDefault() as GridControl;
        }
        internal void SubscribeAppointmentsSelection() {
            this.selectedAppointments.CollectionChanged += OnSelectedAppointmentsChanged;
        }
        internal void UnSubscribeAppointmentsSelection() {
            this.selectedAppointments.CollectionChanged -= OnSelectedAppointmentsChanged;
        }
        protected void AddSelectionToSelectedAppointments(IEnumerable<AppointmentViewModel> source) {
            foreach (var vm in source) {
                SelectedAppointments.Add(vm);
            }
        }
        /// <summary>
        /// BeginInvoke defers the edit until after the current notification has finished. The lock
        /// covers only updateSelectionCore; after runs unlocked, so any change it makes is handled
        /// normally.
        /// </summary>
        protected void UpdateSelection(IEnumerable<AppointmentViewModel> items, Action<IEnumerable<AppointmentViewModel>> updateSelectionCore, Action after) {
            Scheduler.Dispatcher.BeginInvoke(new Action(() => {
                lockSelectionChanged = true;
                updateSelectionCore(items);
                lockSelectionChanged = false;
                after();
            }));
        }
        protected void UpdateSelection(IEnumerable<AppointmentViewModel> items, Action<IEnumerable<AppointmentViewModel>> updateSelectionCore) {
            Scheduler.Dispatcher.BeginInvoke(new Action(() => {
                lockSelectionChanged = true;
                updateSelectionCore(items);
                lockSelectionChanged = false;
            }));
        }

        /// <summary>
        /// The scheduler's selected appointments are copied before AllAppointments is replaced,
        /// then reapplied so the new view models reflect them.
        /// </summary>
        internal void InvalidateAppointments() {
            var scheduler = Scheduler;
            var viewModels = AppointmentViewModelsCalculator.CreateListViewModels((i, a) => AppointmentViewModelCalculator.CreateViewModel(scheduler, i, a), i => view.GetLayoutAppointments(i), view.GetIntervals());
            var selectedAppointments = scheduler.SelectedAppointments.ToList();
            this.AllAppointments = viewModels;
            UpdateSelection(viewModels, selectedAppointments);
        }
        /// <summary>
        /// Applies the list to the selection controller now. The view models judged selected
        /// replace the contents of SelectedAppointments later, under the lock, so their Clear and
        /// Add events do not reach ResetSelection or AddSelection.
        /// </summary>
        void UpdateSelection(IEnumerable<AppointmentViewModel> viewModels, IList<AppointmentItem> selectedAppointments) {
            Scheduler.AppointmentSelectionController.SelectAppointments(selectedAppointments);
            UpdateSelection(viewModels.Where(vm => AppointmentViewModelCalculator.IsAppointmentSelected(Scheduler, vm.Appointment)),
                items => {
                    this.selectedAppointments.Clear();
                    AddSelectionToSelectedAppointments(items);
                });
        }
        /// <summary>
        /// Move and Replace actions fall through with no effect.
        /// </summary>
        void OnSelectedAppointmentsChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (lockSelectionChanged)
                return;
            switch (e.Action) {
                case NotifyCollectionChangedAction.Reset:
                    ResetSelection();
                    break;
                case NotifyCollectionChangedAction.Add:
                    AddSelection(e.NewItems.OfType<AppointmentViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveSelection(e.OldItems.OfType<AppointmentViewModel>());
                    break;
            }
        }
        protected abstract void AddSelection(IEnumerable<AppointmentViewModel> newItems);
        protected abstract void RemoveSelection(IEnumerable<AppointmentViewModel> oldItems);
        protected abstract void ResetSelection();
        internal abstract UIElement TryGetContextMenuAppointmentElement();
        /// <summary>
        /// These edits are not locked, so they pass through ResetSelection and AddSelection to the
        /// scheduler. The query is re-enumerated for FocusedAppointment, which becomes null when no
        /// view model matches.
        /// </summary>
        internal void MakeAppointmentVisible(AppointmentItem appointment) {
            var appointments = AllAppointments.Where(vm => vm.Appointment == appointment);
            SelectedAppointments.Clear();
            AddSelectionToSelectedAppointments(appointments);
            FocusedAppointment = appointments.FirstOrDefault();
        }
        #region IViewVisualData
        void IViewVisualData.InvalidateDecorations() { }
        #endregion
        protected abstract DependencyObject GetParentElement();
    }
}
