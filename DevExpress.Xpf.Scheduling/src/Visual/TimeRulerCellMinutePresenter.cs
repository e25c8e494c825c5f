/*
 * Shows the minute text of the enclosing TimeRulerCellPresenter, which it reaches through a
 * ContentPartBinder.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeRulerCellMinutePresenter : FastTextBlock {
		ContentPartBinder<TimeRulerCellPresenter> binder;
		public TimeRulerCellMinutePresenter() {
			binder = new ContentPartBinder<TimeRulerCellPresenter>(this, OnContentPresenterUpdated);
		}
		/// <summary>
		/// A null argument refreshes the text unconditionally; otherwise, only a MinuteString
		/// change refreshes it.
		/// </summary>
		void OnContentPresenterUpdated(DependencyPropertyChangedEventArgs? e) {
			if(!e.HasValue) {
				UpdateText();
				return;
			}
			if(e.Value.Property == TimeRulerCellPresenter.MinuteStringProperty)
				UpdateText();
		}
		void UpdateText() {
			Text = binder.ContentPresenter.MinuteString;
		}
	}
}
