/*
 * Holds an interval's start, its end and its range as WPF dependency properties, registered once
 * in the static constructor, so that they can be bound in XAML.
 */
using System;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.VisualData { 
	public class ScrollTipInfo : DependencyObject {
		public static readonly DependencyProperty IntervalEndProperty, IntervalProperty, IntervalStartProperty;
		/// <summary>
		/// Default values are DateTime.MinValue for both ends and DateTimeRange.Empty for the
		/// range. The three values are stored separately, so setting Interval leaves IntervalStart
		/// and IntervalEnd unchanged.
		/// </summary>
		static ScrollTipInfo() {
			DependencyPropertyRegistrator<ScrollTipInfo>.New()
				.Register(x => x.IntervalStart, out IntervalStartProperty, DateTime.MinValue)
				.Register(x => x.IntervalEnd, out IntervalEndProperty, DateTime.MinValue)
				.Register(x => x.Interval, out IntervalProperty, DateTimeRange.Empty)
				;
		}
		public DateTime IntervalStart {
			get { return (DateTime)GetValue(IntervalStartProperty); }
			set { SetValue(IntervalStartProperty, value); }
		}
		public DateTime IntervalEnd {
			get { return (DateTime)GetValue(IntervalEndProperty); }
			set { SetValue(IntervalEndProperty, value); }
		}
		public DateTimeRange Interval {
			get { return (DateTimeRange)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}
	}
}
