/*
 * Drag variant of the timeline appointment control. Only the default style key differs, and sizing
 * and bindings are inherited.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class TimelineAppointmentDragControl : TimelineAppointmentControl {
        static TimelineAppointmentDragControl() {
            DependencyPropertyRegistrator<TimelineAppointmentDragControl>.New()
                .OverrideDefaultStyleKey();
        }
    }
}
