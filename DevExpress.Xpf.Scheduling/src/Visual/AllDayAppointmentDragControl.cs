/*
 * Drag variant of the all-day appointment control. It changes only the default style key and keeps
 * the parent's sizing rules and view bindings.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class AllDayAppointmentDragControl : AllDayAppointmentControl {
        static AllDayAppointmentDragControl() {
            DependencyPropertyRegistrator<AllDayAppointmentDragControl>.New()
                .OverrideDefaultStyleKey();
        }
    }
}
