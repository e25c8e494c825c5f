/*
 * Month appointment control that never resizes vertically. It allows horizontal resizing only for
 * all-day appointments, and the month variant of the binding helper wires it to the view.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class MonthAppointmentControl : AppointmentHorizontalControl {
        static MonthAppointmentControl() {
            DependencyPropertyRegistrator<MonthAppointmentControl>.New()
                .OverrideDefaultStyleKey();
        }
        protected override bool AllowHorizontalSizing {
            // With no view model, resizing is off. A timed appointment also stays fixed, so only
            // all-day ones can stretch across days.
            get { return ViewModel != null && ViewModel.Appointment.AllDay; }
        }
        protected override bool AllowVerticalSizing {
            get { return false; }
        }
        protected override void BindToView(object view, IDataBinder<AppointmentControlBase> binder) {
            AppointmentBindingHelper.Bind_MonthAppointmentControl(view, binder);
        }
    }
}
