using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Builds the visible intervals of the views (days, weeks, work weeks, the spans of all appointments) and moves
	/// a view to a new start with a new cell selection.
	/// </summary>
	internal static class VisibleIntervalsHelper {
		/// <summary>Moves the scheduler to start, keeping the cell selection, then selects selectedInterval.</summary>
		internal static void Update(SchedulerViewBase view, DateTime start, DateTimeRange selectedInterval) {
			SchedulerControl scheduler = view.Scheduler;
			scheduler.UpdateStart(start);
			scheduler.UpdateCellSelection(selectedInterval);
		}
		/// <summary>As Update, for a month view that then shows weekCount weeks.</summary>
		internal static void Update(SchedulerViewBase view, DateTime start, DateTimeRange selectedInterval, int weekCount) {
			MonthView monthView = view as MonthView;
			if(monthView != null && weekCount > 0)
				monthView.WeekCount = weekCount;
			Update(view, start, selectedInterval);
		}
		/// <summary>Shows days in a day view; the scheduler's start is the first of them.</summary>
		internal static void Update(DayView view, IEnumerable<DateTime> days, DateTimeRange selectedInterval) {
			List<DateTime> list = days.ToList();
			if(list.Count == 0)
				return;
			view.Days = list;
			Update(view, list[0], selectedInterval);
		}
		/// <summary>Puts the intervals of source into target in place, when they differ.</summary>
		internal static void Update(TimeIntervalCollection source, TimeIntervalCollection target) {
			if(source.Count == target.Count && source.Zip(target, (x, y) => x.Start == y.Start && x.End == y.End).All(x => x))
				return;
			target.TransformTo(source);
		}
		internal static DayIntervalCollection CreateDaysIntervals(IEnumerable<DateTime> days) {
			DayIntervalCollection result = new DayIntervalCollection();
			foreach(DateTime day in days.Select(x => x.Date).Distinct().OrderBy(x => x))
				result.Add(new TimeInterval(day, day == DateTime.MaxValue.Date ? DateTime.MaxValue : day.AddDays(1)));
			return result;
		}
		/// <summary>The seven days of the week, beginning on firstDayOfWeek, that holds date.</summary>
		internal static DayIntervalCollection CreateWeekIntervals(DateTime date, DayOfWeek firstDayOfWeek) {
			return CreateDaysIntervals(GetWeekDays(date, firstDayOfWeek));
		}
		/// <summary>The work days of the week that holds date; the whole week when it has no work day.</summary>
		internal static DayIntervalCollection CreateWorkWeekIntervals(DateTime date, DayOfWeek firstDayOfWeek, WeekDays workDays) {
			List<DateTime> week = GetWeekDays(date, firstDayOfWeek);
			List<DateTime> workWeek = week.Where(x => DaysHelper.IsWorkDay(x.DayOfWeek, workDays)).ToList();
			return CreateDaysIntervals(workWeek.Count > 0 ? workWeek : week);
		}
		/// <summary>One interval per appointment, in order of start.</summary>
		internal static TimeIntervalCollection CreateAllAppointmentsIntervals(IEnumerable<AppointmentItem> appointments) {
			TimeIntervalCollection result = new TimeIntervalCollection();
			foreach(AppointmentItem appointment in appointments.OrderBy(x => x.Start))
				result.Add(new TimeInterval(appointment.Start, appointment.End));
			return result;
		}
		static List<DateTime> GetWeekDays(DateTime date, DayOfWeek firstDayOfWeek) {
			DateTime start = new WeekIntervalCollection { FirstDayOfWeek = firstDayOfWeek }.RoundToStart(new TimeInterval(date.Date, TimeSpan.Zero));
			List<DateTime> result = new List<DateTime>();
			for(int i = 0; i < 7 && start <= DateTime.MaxValue.Date.AddDays(-i); i++)
				result.Add(start.AddDays(i));
			return result;
		}
	}
}
