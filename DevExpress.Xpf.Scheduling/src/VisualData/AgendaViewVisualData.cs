/*
 * Mirrors agenda-row selection into the scheduler's appointment selection. Add, Remove and Reset
 * notifications from the base class update the AppointmentSelectionController at once, then
 * schedule edits to SelectedAppointments so the other rows of the same appointment follow. A
 * nested state object holds the rows of the pending notification, or several rows gathered after a
 * Reset, until that scheduled edit clears it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class AgendaViewVisualData : ListViewVisualDataBase {
        AppointmentViewModel focusedAppointment;
        readonly AgendaViewSelectionState selectionState;
        public AgendaViewVisualData(AgendaView view)
            : base(view) {
            selectionState = new AgendaViewSelectionState();
        }
        public override AppointmentViewModel FocusedAppointment {
            get { return focusedAppointment; }
            // Changing focus discards any pending selection state, reset mode included.
            set {
                if (SetProperty(ref focusedAppointment, value, () => FocusedAppointment))
                    selectionState.Clear();
            }
        }
        internal override UIElement TryGetContextMenuAppointmentElement() {
            return LayoutTreeHelper.GetVisualChildren(Scheduler.KeyboardBehavior.CachedVisibleSource)
                .OfType<AppointmentControlBase>().FirstOrDefault();
        }
        /// <summary>
        /// After SetReset, RegisterItems appends to the list instead of replacing it, so the Add
        /// notifications that follow a Reset gather into one batch until Clear runs.
        /// </summary>
        class AgendaViewSelectionState {
            List<AppointmentViewModel> items;
            bool reset;
            public bool Reset { get { return reset; } }
            public List<AppointmentViewModel> Items { get { return items; } }
            public void RegisterItems(IEnumerable<AppointmentViewModel> items) {
                if (reset && this.items != null) {
                    this.items.AddRange(items);
                    return;
                }
                this.items = new List<AppointmentViewModel>(items);
            }
            public void SetReset() {
                items = null;
                reset = true;
            }
            public void Clear() {
                items = null;
                reset = false;
            }
            public void ClearReset() {
                reset = false;
            }
        }
        /// <summary>
        /// Items[0] is read, so the notification must carry at least one view model. Example: a
        /// two-day appointment A shows as rows A/day1 and A/day2. Selecting A/day1 adds A to the
        /// controller, and the scheduled edit adds A/day2, which differs from it by
        /// VisibleInterval.
        /// </summary>
        protected override void AddSelection(IEnumerable<AppointmentViewModel> newItems) {
            selectionState.RegisterItems(newItems);
            var scheduler = Scheduler;
            var allowMultiSelect = scheduler.AllowAppointmentMultiSelect;
            if (selectionState.Reset && selectionState.Items.Count > 1 && allowMultiSelect) {
                scheduler.AppointmentSelectionController.SelectedAppointments.AddRange(selectionState.Items.Select(vm => vm.Appointment).ToList());
            } else {
                scheduler.AppointmentSelectionController.SelectedAppointments.Add(selectionState.Items[0].Appointment);
            }
            // After a Reset, every row of the chosen appointment is added later, or every row of
            // all batched appointments when multi-select is allowed. These edits run under the
            // base lock, so they trigger no new AddSelection.
            if (selectionState.Reset) {
                if (selectionState.Items.Count == 1 || !allowMultiSelect) {
                    var apt = selectionState.Items[0].Appointment;
                    UpdateSelection(AllAppointments.Where(vm => vm.Appointment == apt), (i) => AddSelectionToSelectedAppointments(i), () => { selectionState.Clear(); });
                } else if (selectionState.Items.Count > 1) {
                    var appointments = selectionState.Items.Select(vm => vm.Appointment).ToList();
                    UpdateSelection(AllAppointments.Where(vm => appointments.Contains(vm.Appointment)), (i) => AddSelectionToSelectedAppointments(i), () => { selectionState.Clear(); });
                }
            } else {
                var item = selectionState.Items[0];
                var apt = item.Appointment;
                var excludingRange = item.VisibleInterval;
                UpdateSelection(AllAppointments.Where(vm => vm.Appointment == apt && vm.VisibleInterval != excludingRange), (i) => AddSelectionToSelectedAppointments(i), () => { selectionState.Clear(); });
            }
        }
        /// <summary>
        /// Removes the appointment from the controller now, and removes all of its rows from
        /// SelectedAppointments later.
        /// </summary>
        protected override void RemoveSelection(IEnumerable<AppointmentViewModel> oldItems) {
            selectionState.RegisterItems(oldItems);
            Scheduler.AppointmentSelectionController.RemoveAppointmentSelection(selectionState.Items[0].Appointment);
            var appointment = selectionState.Items[0].Appointment;
            UpdateSelection(AllAppointments.Where(vm => vm.Appointment == appointment), (selected) => { foreach (var vm in selected) { SelectedAppointments.Remove(vm); } }, () => { selectionState.Clear(); });
        }
        /// <summary>
        /// Enters reset mode after scheduling the clear. Add notifications that arrive before an
        /// Add's scheduled edit runs then gather into one batch.
        /// </summary>
        protected override void ResetSelection() {
            Scheduler.AppointmentSelectionController.ClearSelection();
            UpdateSelection(null, (i) => SelectedAppointments.Clear());
            selectionState.SetReset();
        }
        protected override DependencyObject GetParentElement() {
            if (Scheduler == null) return null;
            return LayoutHelper.FindElementByType<AgendaViewControl>(Scheduler);
        }
    }
}
