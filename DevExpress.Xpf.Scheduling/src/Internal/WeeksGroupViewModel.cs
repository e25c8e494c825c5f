using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>One resource's part of the one-month view: its day headers and its rows of week days.</summary>
	public class WeeksGroupViewModel : IntervalResourceViewModel {
		public WeeksGroupViewModel(DateTimeRange interval, ResourceItem resource)
			: base(interval, resource) {
			DateHeaders = new ObservableCollection<DateHeaderViewModel>();
			WeekDays = new ObservableCollection<WeekDaysViewModel>();
		}
		public IList<DateHeaderViewModel> DateHeaders { get; }
		public IList<WeekDaysViewModel> WeekDays { get; }
	}
}
