/*
 * Backs a go-to-date dialog. The constructor seeds Date, lists every scheduler view by index and
 * caption, and preselects the active view. Running GoToDateCommand moves the scheduler to Date and
 * then activates the chosen view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.Editors;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class GotoDateWindowViewModel : BindableBase {
		readonly SchedulerControl scheduler;
		public GotoDateWindowViewModel(SchedulerControl scheduler, DateTime date) {
			Guard.ArgumentNotNull(scheduler, "scheduler");
			this.scheduler = scheduler;
			Date = date;
			GoToDateCommand = new DelegateCommand(GoToDate);
			Views = new ObservableCollection<NamedElement>();
			PopulateViews();
			// This works because each entry's position in Views matches its index in
			// scheduler.Views, so ActiveViewIndex selects the current view.
			View = Views[this.scheduler.ActiveViewIndex];
		}
		public DateTime Date {
			get { return GetProperty(() => Date); }
			set { SetProperty(() => Date, value); }
		}
		public NamedElement View {
			get { return GetProperty(() => View); }
			set { SetProperty(() => View, value); }
		}
		public ObservableCollection<NamedElement> Views {
			get { return GetProperty(() => Views); }
			set { SetProperty(() => Views, value); }
		}
		public DelegateCommand GoToDateCommand {
			get { return GetProperty(() => GoToDateCommand); }
			set { SetProperty(() => GoToDateCommand, value); }
		}
		void PopulateViews() {
			var views = scheduler.Views;
			int count = views.Count;
			for(int i = 0; i < count; i++) {
				ViewBase view = views[i];
				Views.Add(new NamedElement(i, view.Caption));
			}
		}
		protected virtual void GoToDate() {
			scheduler.GoToDate(Date);
			// Id holds the view index stored by PopulateViews, so the cast turns it back into an
			// ActiveViewIndex.
			scheduler.ActiveViewIndex = (int)View.Id;
		}
	}
}
