/*
 * Drag variant of the day appointment control. Only the default style key differs, and sizing and
 * bindings are inherited.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class DayAppointmentDragControl : DayAppointmentControl {
        static DayAppointmentDragControl() {
            DependencyPropertyRegistrator<DayAppointmentDragControl>.New()
                .OverrideDefaultStyleKey();
        }
    }
}
