/*
 * Two named values, SnapToCell and Precise, selecting how appointment drag and resize behave.
 */
namespace DevExpress.Xpf.Scheduling {
    public enum AppointmentDragResizeMode {
        SnapToCell,
        Precise
    }
}
