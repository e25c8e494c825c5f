/*
 * Appointment control for the all-day area: it inherits horizontal-only resizing and registers its
 * own default style key. The all-day variant of the binding helper wires it to the view.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class AllDayAppointmentControl : AppointmentHorizontalControl {
        static AllDayAppointmentControl() {
            DependencyPropertyRegistrator<AllDayAppointmentControl>.New()
                .OverrideDefaultStyleKey();
        }
        /// <summary>
        /// The whole binding step goes to the helper, so changes to which view properties reach
        /// this control belong there.
        /// </summary>
        protected override void BindToView(object view, IDataBinder<AppointmentControlBase> binder) {
            AppointmentBindingHelper.Bind_AllDayAppointmentControl(view, binder);
        }
    }
}
