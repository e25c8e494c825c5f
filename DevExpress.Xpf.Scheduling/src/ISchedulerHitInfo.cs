/*
 * Hit-test result: the point, hit type, WPF element and its selectable interval.
 */
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public interface ISchedulerHitInfo {
		Point HitPoint { get; }
		SchedulerHitTestType HitTestType { get; }
		FrameworkElement Element { get; }
		ISelectableInterval ViewModel { get; }
	}
}
