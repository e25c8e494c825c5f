/*
 * Day appointment control. It inherits vertical-only resizing and registers its own default style
 * key. The day-view variant of the binding helper wires it to the view.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class DayAppointmentControl : AppointmentVerticalControl {
        static DayAppointmentControl() {
            DependencyPropertyRegistrator<DayAppointmentControl>.New()
                .OverrideDefaultStyleKey();
        }
        /// <summary>
        /// All binding logic lives in the helper. This override only picks the day variant.
        /// </summary>
        protected override void BindToView(object view, IDataBinder<AppointmentControlBase> binder) {
            AppointmentBindingHelper.Bind_DayAppointmentControl(view, binder);
        }
    }
}
