/*
 * Shows the hour text of the enclosing TimeRulerCellPresenter, which it reaches through a
 * ContentPartBinder.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeRulerCellHourPresenter : FastTextBlock {
		ContentPartBinder<TimeRulerCellPresenter> binder;
		public TimeRulerCellHourPresenter() {
			binder = new ContentPartBinder<TimeRulerCellPresenter>(this, OnContentPresenterUpdated);
		}
		/// <summary>
		/// A null argument refreshes the text unconditionally; otherwise, only a HourString change
		/// refreshes it.
		/// </summary>
		void OnContentPresenterUpdated(DependencyPropertyChangedEventArgs? e) {
			if(!e.HasValue) {
				UpdateText();
				return;
			}
			if(e.Value.Property == TimeRulerCellPresenter.HourStringProperty)
				UpdateText();
		}
		void UpdateText() {
			Text = binder.ContentPresenter.HourString;
		}
	}
}
