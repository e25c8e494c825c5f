/*
 * Base for appointment controls that can be resized left and right but never up or down.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
    public abstract class AppointmentHorizontalControl : AppointmentControl {
        protected override bool AllowHorizontalSizing {
            get { return true; }
        }
        protected override bool AllowVerticalSizing {
            get { return false; }
        }
    }
}
