/*
 * Holds a scheduler's printing settings as dependency properties: the interval and resources to
 * print, plus per-report switches and page limits for daily, weekly, monthly, timeline and trifold
 * reports. The static constructor registers every property with its default. The instance
 * constructor then gives each object its own empty resource lists. GetPrintResources turns these
 * settings into the resource set to print. It falls back from the explicit item list, to the
 * source-object list, to the owning SchedulerControl's visible resources.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling {
	public class OptionsPrinting : SchedulerFreezableComponent {
		/// <summary>
		/// Each of these fields is assigned once, through an out parameter in the static
		/// constructor, which is the only place a static readonly field may be written.
		/// </summary>
		public static readonly DependencyProperty PrintIntervalProperty;
		public static readonly DependencyProperty PrintResourcesProperty;
		public static readonly DependencyProperty PrintResourcesSourceProperty;
		public static readonly DependencyProperty DailyReportShowCalendarProperty;
		public static readonly DependencyProperty DailyReportShowIntervalProperty;
		public static readonly DependencyProperty DailyReportDaysPerPageProperty;
		public static readonly DependencyProperty DailyReportResourcesPerPageProperty;
		public static readonly DependencyProperty WeeklyReportShowCalendarProperty;
		public static readonly DependencyProperty WeeklyReportShowIntervalProperty;
		public static readonly DependencyProperty WeeklyReportResourcesPerPageProperty;
		public static readonly DependencyProperty MonthlyReportShowCalendarProperty;
		public static readonly DependencyProperty MonthlyReportShowIntervalProperty;
		public static readonly DependencyProperty MonthlyReportResourcesPerPageProperty;
		public static readonly DependencyProperty TimelineReportShowCalendarProperty;
		public static readonly DependencyProperty TimelineReportShowIntervalProperty;
		public static readonly DependencyProperty TimelineReportResourcesPerPageProperty;
		public static readonly DependencyProperty TimelineReportIntervalsPerPageProperty;
		public static readonly DependencyProperty TrifoldReportShowCalendarProperty;
		[System.ComponentModel.Description("Specifies the date-time range used to create a report. This is a dependency property.")]
		public DateTimeRange PrintInterval {
			get { return (DateTimeRange)GetValue(PrintIntervalProperty); }
			set { SetValue(PrintIntervalProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the resource items used to create a report. This is a dependency property.")]
		public IEnumerable<ResourceItem> PrintResources {
			get { return (IEnumerable<ResourceItem>)GetValue(PrintResourcesProperty); }
			set { SetValue(PrintResourcesProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the collection of objects containing resource information. This is a dependency property.")]
		public IEnumerable<object> PrintResourcesSource {
			get { return (IEnumerable<object>)GetValue(PrintResourcesSourceProperty); }
			set { SetValue(PrintResourcesSourceProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the calendar element to daily reports. This is a dependency property.")]
		public bool DailyReportShowCalendar {
			get { return (bool)GetValue(DailyReportShowCalendarProperty); }
			set { SetValue(DailyReportShowCalendarProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the time interval element to daily reports. This is a dependency property.")]
		public bool DailyReportShowInterval {
			get { return (bool)GetValue(DailyReportShowIntervalProperty); }
			set { SetValue(DailyReportShowIntervalProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the maximum number of days on a single page of a daily report. This is a dependency property.")]
		public int DailyReportDaysPerPage {
			get { return (int)GetValue(DailyReportDaysPerPageProperty); }
			set { SetValue(DailyReportDaysPerPageProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the maximum number of resources on a single page of a daily report. This is a dependency property.")]
		public int DailyReportResourcesPerPage {
			get { return (int)GetValue(DailyReportResourcesPerPageProperty); }
			set { SetValue(DailyReportResourcesPerPageProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the calendar element to weekly reports. This is a dependency property.")]
		public bool WeeklyReportShowCalendar {
			get { return (bool)GetValue(WeeklyReportShowCalendarProperty); }
			set { SetValue(WeeklyReportShowCalendarProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the time interval element to weekly reports. This is a dependency property.")]
		public bool WeeklyReportShowInterval {
			get { return (bool)GetValue(WeeklyReportShowIntervalProperty); }
			set { SetValue(WeeklyReportShowIntervalProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the maximum number of resources on a single page of a weekly report. This is a dependency property.")]
		public int WeeklyReportResourcesPerPage {
			get { return (int)GetValue(WeeklyReportResourcesPerPageProperty); }
			set { SetValue(WeeklyReportResourcesPerPageProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the calendar element to monthly reports. This is a dependency property.")]
		public bool MonthlyReportShowCalendar {
			get { return (bool)GetValue(MonthlyReportShowCalendarProperty); }
			set { SetValue(MonthlyReportShowCalendarProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the time interval element to monthly reports. This is a dependency property.")]
		public bool MonthlyReportShowInterval {
			get { return (bool)GetValue(MonthlyReportShowIntervalProperty); }
			set { SetValue(MonthlyReportShowIntervalProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the maximum number of resources on a single page of a monthly report. This is a dependency property.")]
		public int MonthlyReportResourcesPerPage {
			get { return (int)GetValue(MonthlyReportResourcesPerPageProperty); }
			set { SetValue(MonthlyReportResourcesPerPageProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the calendar element to timeline reports. This is a dependency property.")]
		public bool TimelineReportShowCalendar {
			get { return (bool)GetValue(TimelineReportShowCalendarProperty); }
			set { SetValue(TimelineReportShowCalendarProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the time interval element to timeline reports. This is a dependency property.")]
		public bool TimelineReportShowInterval {
			get { return (bool)GetValue(TimelineReportShowIntervalProperty); }
			set { SetValue(TimelineReportShowIntervalProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the maximum number of resources on a single page of a timeline report. This is a dependency property.")]
		public int TimelineReportResourcesPerPage {
			get { return (int)GetValue(TimelineReportResourcesPerPageProperty); }
			set { SetValue(TimelineReportResourcesPerPageProperty, value); }
		}
		[System.ComponentModel.Description("Specifies the maximum number of time intervals on a single page of a timeline report. This is a dependency property.")]
		public int TimelineReportIntervalsPerPage {
			get { return (int)GetValue(TimelineReportIntervalsPerPageProperty); }
			set { SetValue(TimelineReportIntervalsPerPageProperty, value); }
		}
		[System.ComponentModel.Description("Specifies whether to add the calendar element to trifold reports. This is a dependency property.")]
		public bool TrifoldReportShowCalendar {
			get { return (bool)GetValue(TrifoldReportShowCalendarProperty); }
			set { SetValue(TrifoldReportShowCalendarProperty, value); }
		}
		static OptionsPrinting() {
			// Each Register call binds a property, picked by the lambda, to its field through out
			// and supplies the default. The typed null casts fix the generic value type so the
			// default matches the property type. Defaults registered here are shared by every
			// instance, so the mutable lists are created per instance in the constructor instead.
			DependencyPropertyRegistrator<OptionsPrinting>
				.New()
				.Register(x => x.PrintInterval, out PrintIntervalProperty, DateTimeRange.Empty)
				.Register(x => x.PrintResources, out PrintResourcesProperty, (IEnumerable<ResourceItem>)null)
				.Register(x => x.PrintResourcesSource, out PrintResourcesSourceProperty, (IEnumerable<object>)null)
				.Register(x => x.DailyReportShowCalendar, out DailyReportShowCalendarProperty, true)
				.Register(x => x.DailyReportShowInterval, out DailyReportShowIntervalProperty, true)
				.Register(x => x.DailyReportDaysPerPage, out DailyReportDaysPerPageProperty, 0)
				.Register(x => x.DailyReportResourcesPerPage, out DailyReportResourcesPerPageProperty, 0)
				.Register(x => x.WeeklyReportShowCalendar, out WeeklyReportShowCalendarProperty, true)
				.Register(x => x.WeeklyReportShowInterval, out WeeklyReportShowIntervalProperty, true)
				.Register(x => x.WeeklyReportResourcesPerPage, out WeeklyReportResourcesPerPageProperty, 0)
				.Register(x => x.MonthlyReportShowCalendar, out MonthlyReportShowCalendarProperty, true)
				.Register(x => x.MonthlyReportShowInterval, out MonthlyReportShowIntervalProperty, true)
				.Register(x => x.MonthlyReportResourcesPerPage, out MonthlyReportResourcesPerPageProperty, 0)
				.Register(x => x.TimelineReportShowCalendar, out TimelineReportShowCalendarProperty, true)
				.Register(x => x.TimelineReportShowInterval, out TimelineReportShowIntervalProperty, true)
				.Register(x => x.TimelineReportResourcesPerPage, out TimelineReportResourcesPerPageProperty, 0)
				.Register(x => x.TimelineReportIntervalsPerPage, out TimelineReportIntervalsPerPageProperty, 0)
				.Register(x => x.TrifoldReportShowCalendar, out TrifoldReportShowCalendarProperty, false);
		}
		public OptionsPrinting() {
			// SetCurrentValue gives each instance its own empty list without replacing the
			// property's value source, so a style or binding can still supply the collection. A
			// list registered as the default would be one object shared by all instances.
			SetCurrentValue(PrintResourcesProperty, new List<ResourceItem>());
			SetCurrentValue(PrintResourcesSourceProperty, new List<object>());
		}
		/// <summary>
		/// Narrows the base Owner to SchedulerControl. The cast throws if the owner is another type
		/// and yields null when there is no owner. In that case the member accesses in
		/// GetPrintResources throw NullReferenceException.
		/// </summary>
		SchedulerControl Owner { get { return (SchedulerControl)base.Owner; } }
		/// <summary>
		/// Resolves the resources to print in a fixed order of precedence. Example: PrintResources
		/// empty and PrintResourcesSource holding three objects, one of which has no matching
		/// ResourceItem, gives a two-item sequence. With both lists null or empty, it returns the
		/// owner's visible resources.
		/// </summary>
		internal IEnumerable<ResourceItem> GetPrintResources() {
			// Any() only needs the first element, and an empty list falls through to the next
			// source rather than producing an empty print set.
			if(PrintResources != null && PrintResources.Any())
				return PrintResources;
			if(PrintResourcesSource != null && PrintResourcesSource.Any())
				return PrintResourcesSource.Select(x => Owner.ResourceItems.GetBySourceObject(x)).Where(x => x != null);
			// Reached only when neither list has items, so this branch needs an attached owner.
			return Owner.VisibleResources;
		}
	}
}
