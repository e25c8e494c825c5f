/*
 * Two arrow presenters that differ only in the image alignment they hand to the base class: left
 * for one, right for the other.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class AppointmentLeftArrowPresenter : AppointmentArrowPresenterBase {
		protected override HorizontalAlignment ImageAlignment { get { return HorizontalAlignment.Left; } }
	}
	public class AppointmentRightArrowPresenter : AppointmentArrowPresenterBase {
		protected override HorizontalAlignment ImageAlignment { get { return HorizontalAlignment.Right; } }
	}
}
