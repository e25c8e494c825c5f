/*
 * Declares access to an appointment's flyout control, and checks whether the mouse is over the
 * left, top, right or bottom area.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public interface IAppointmentFlyoutProvider {
		DevExpress.Xpf.Editors.Flyout.FlyoutControl Flyout { get; }
	}
	public interface IResizableAppointment {
		bool IsMouseOverLeftArea();
		bool IsMouseOverTopArea();
		bool IsMouseOverRightArea();
		bool IsMouseOverBottomArea();
	}
}
