/*
 * Timeline appointment control. It inherits horizontal-only resizing and registers its own default
 * style key. The timeline variant of the binding helper wires it to the view.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class TimelineAppointmentControl : AppointmentHorizontalControl {
        static TimelineAppointmentControl() {
            DependencyPropertyRegistrator<TimelineAppointmentControl>.New()
                .OverrideDefaultStyleKey();
        }
        /// <summary>
        /// This override only selects the timeline variant of the helper. All property wiring
        /// happens inside that helper call.
        /// </summary>
        protected override void BindToView(object view, IDataBinder<AppointmentControlBase> binder) {
            AppointmentBindingHelper.Bind_TimelineAppointmentControl(view, binder);
        }
    }
}
