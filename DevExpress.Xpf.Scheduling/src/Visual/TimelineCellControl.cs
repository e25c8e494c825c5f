/*
 * Draws one timeline cell and shades it by working hours. When bindings are set up, IsWorkTime is
 * copied from the TimelineCellViewModel. Because that property affects rendering, the cell redraws
 * when the flag changes. GetBrushes reads the flag together with the active timeline view's
 * HighlightNonworkingHours setting to choose dark or light cell brushes.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	using System.Windows;
	using System.Windows.Media;
	using DevExpress.Xpf.Scheduling.Common;
	using DevExpress.Xpf.Scheduling.VisualData;
	using System.Linq.Expressions;
	using DevExpress.Mvvm.UI.Native;
	using DevExpress.Mvvm.Native;
#pragma warning disable DX0002 
	public class TimelineCellControl : CellControl {
		public static readonly DependencyProperty IsWorkTimeProperty;
		static readonly DependencyPropertyKey IsWorkTimePropertyKey;
		public bool IsWorkTime { get { return (bool)GetValue(IsWorkTimeProperty); } private set { SetValue(IsWorkTimePropertyKey, value); } }
		static TimelineCellControl() {
			DependencyPropertyRegistrator<TimelineCellControl>.New()
				.OverrideDefaultStyleKey()
				.RegisterReadOnly(cell => cell.IsWorkTime, out IsWorkTimePropertyKey, out IsWorkTimeProperty, false, FrameworkPropertyMetadataOptions.AffectsRender);
		}
		protected override void SetupBindings(IDataBinder<CellControl> binder) {
			base.SetupBindings(binder);
			// Any other view model type, or none, counts as non-working time.
			IsWorkTime = (ViewModel as TimelineCellViewModel)?.IsWorkTime ?? false;
		}
		protected override void GetBrushes(IBrushProvider brushProvider, ResourceItem resource, out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
			SchedulerControl scheduler = SchedulerControl.GetScheduler(this);
			TimelineView view = scheduler?.ActiveView?.TimelineView;
			// Dark only when the cell is outside working time and a timeline view explicitly
			// enables highlighting. A missing scheduler or view gives light brushes.
			if(!IsWorkTime && view?.HighlightNonworkingHours == true) {
				background = brushProvider.GetDarkCellBackground(resource, this);
				leftBorderBrush = brushProvider.GetDarkCellDarkBorderBrush(resource, this);
				// Both borders share one brush in either branch.
				bottomBorderBrush = leftBorderBrush;
			} else {
				background = brushProvider.GetLightCellBackground(resource, this);
				leftBorderBrush = brushProvider.GetLightCellDarkBorderBrush(resource, this);
				bottomBorderBrush = leftBorderBrush;
			}
		}
	}
}
