/*
 * Declares two attached properties that let any DependencyObject carry a nullable scheduler
 * hit-test type and a nullable WPF HitTestFilterBehavior, each with the usual static Get and Set
 * accessor pair. Both are registered without metadata, so an element that never had them set reads
 * null.
 */
using System.Windows;
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling {
	public static class HitTestBehavior {
		/// <summary>
		/// The nullable type lets null stand for no hit-test type assigned to the element.
		/// </summary>
		public static readonly DependencyProperty HitTestTypeProperty = DependencyProperty.RegisterAttached("HitTestType", typeof(SchedulerHitTestType?), typeof(HitTestBehavior), null);
		public static readonly DependencyProperty HitTestFilterBehaviorProperty = DependencyProperty.RegisterAttached("HitTestFilterBehavior", typeof(HitTestFilterBehavior?), typeof(HitTestBehavior), null);
		public static SchedulerHitTestType? GetHitTestType(DependencyObject obj) {
			return (SchedulerHitTestType?)obj.GetValue(HitTestTypeProperty);
		}
		public static void SetHitTestType(DependencyObject obj, SchedulerHitTestType? value) {
			obj.SetValue(HitTestTypeProperty, value);
		}
		public static HitTestFilterBehavior? GetHitTestFilterBehavior(DependencyObject obj) {
			return (HitTestFilterBehavior?)obj.GetValue(HitTestFilterBehaviorProperty);
		}
		public static void SetHitTestFilterBehavior(DependencyObject obj, HitTestFilterBehavior? value) {
			obj.SetValue(HitTestFilterBehaviorProperty, value);
		}
	}
}
