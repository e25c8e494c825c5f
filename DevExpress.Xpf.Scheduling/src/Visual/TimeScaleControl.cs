using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Visual {
	/// <summary>
	/// The time scale rulers of a schedule view: its template's TimeScaleItemsControl shows one ruler per time scale,
	/// each bound to this control's View and VisibleRange.
	/// </summary>
	public class TimeScaleControl : Control {
		public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(ViewBase), typeof(TimeScaleControl));
		public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register("VisibleRange", typeof(DateTimeRange), typeof(TimeScaleControl),
			new FrameworkPropertyMetadata(DateTimeRange.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public ViewBase View { get { return (ViewBase)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
		public DateTimeRange VisibleRange { get { return (DateTimeRange)GetValue(VisibleRangeProperty); } set { SetValue(VisibleRangeProperty, value); } }
	}
}
