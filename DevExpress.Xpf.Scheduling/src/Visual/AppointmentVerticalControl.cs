/*
 * Base for appointment controls that can be resized up and down but never left or right.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
    public abstract class AppointmentVerticalControl : AppointmentControl {
        protected override bool AllowHorizontalSizing {
            get { return false; }
        }
        protected override bool AllowVerticalSizing {
            get { return true; }
        }
    }
}
