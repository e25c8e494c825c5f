/*
 * Answers the date navigator's option queries from the scheduler held by the style settings. When
 * there is no scheduler, it answers from the navigator itself, and it reads each value anew on
 * every get. Start subscribes to the scheduler's property changes and raises OptionsChanged at
 * once, and Stop unsubscribes. The subscribed scheduler is kept in its own field, so Stop detaches
 * from that same instance even if the style settings' Scheduler has changed since.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// The date navigator's options under a scheduler: today is the scheduler's client date, the first day of the week
	/// and the work days are the scheduler's; the other options are the navigator's. While started, a change of the
	/// scheduler's time zone, first day of week or work days raises OptionsChanged.
	/// </summary>
	public class SchedulerOptionsProviderService : IOptionsProviderService {
		readonly SchedulerDateNavigatorStyleSettings styleSettings;
		/// <summary>
		/// The scheduler Start subscribed to; null while stopped.
		/// </summary>
		SchedulerControl scheduler;
		public SchedulerOptionsProviderService(SchedulerDateNavigatorStyleSettings styleSettings) {
			DevExpress.Utils.Guard.ArgumentNotNull(styleSettings, "styleSettings");
			this.styleSettings = styleSettings;
		}
		SchedulerControl Scheduler { get { return styleSettings.Scheduler; } }
		DateNavigator Navigator { get { return styleSettings.DateNavigator; } }
		/// <summary>
		/// Today follows the scheduler's client time, which is why a TimeZone change raises
		/// OptionsChanged.
		/// </summary>
		public DateTime Today { get { return Scheduler != null ? Scheduler.GetClientTime().Date : DateTime.Today; } }
		public DayOfWeek FirstDayOfWeek {
			// Falls back from the scheduler, to the navigator's own value when set, to the current
			// culture.
			get { return Scheduler != null ? Scheduler.FirstDayOfWeek : Navigator.FirstDayOfWeek ?? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek; }
		}
		public bool HighlightSpecialDates { get { return true; } }
		public IList<DateTime> ExactWorkdays { get { return Navigator.ExactWorkdays; } }
		public IList<DateTime> Holidays { get { return Navigator.Holidays; } }
		public bool ScrollSelection { get { return false; } }
		public IList<DayOfWeek> Workdays {
			get {
				if(Scheduler == null) return Navigator.Workdays;
				WeekDays workDays = Scheduler.WorkDays;
				// A new collection on every get, in DayOfWeek order. For example, WorkDays of
				// Monday through Friday yields Monday, Tuesday, Wednesday, Thursday, Friday.
				return new ObservableCollection<DayOfWeek>(Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().Where(x => (workDays & x.ToWeekDays()) != 0));
			}
		}
		public IList<DateTime> DisabledDates { get { return Navigator.DisabledDates; } }
		public IList<DateTime> SpecialDates { get { return Navigator.SpecialDates; } }
		public void Start() {
			// Stopping first keeps a repeated Start from subscribing twice.
			Stop();
			scheduler = Scheduler;
			if(scheduler != null)
				scheduler.DependencyPropertyChanged += OnSchedulerDependencyPropertyChanged;
			// Raised at once so listeners read the options of the scheduler just attached.
			RaiseOptionsChanged();
		}
		public void Stop() {
			if(scheduler != null)
				scheduler.DependencyPropertyChanged -= OnSchedulerDependencyPropertyChanged;
			scheduler = null;
		}
		void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// Only these three properties feed the options taken from the scheduler; any other
			// change is ignored.
			if(e.Property == SchedulerControl.TimeZoneProperty || e.Property == SchedulerControl.FirstDayOfWeekProperty || e.Property == SchedulerControl.WorkDaysProperty)
				RaiseOptionsChanged();
		}
		void RaiseOptionsChanged() {
			OptionsChanged?.Invoke(this, EventArgs.Empty);
		}
		public event EventHandler OptionsChanged;
	}
}
