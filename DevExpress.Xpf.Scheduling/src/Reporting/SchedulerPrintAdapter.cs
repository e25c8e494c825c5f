/*
 * Adapts a WPF SchedulerControl to the print-adapter property interfaces used by XtraScheduler
 * reports. Report settings are read first from the scheduler's OptionsPrinting, then from this
 * adapter's dependency properties, then from the scheduler or its views. AssignToReport builds an
 * inner adapter for a report and subscribes to its validation events. Each handler converts the
 * Xtra data into WPF items and raises the matching public event. It then writes the possibly
 * edited items back into the Xtra event arguments. Interface setters throw, so the report can read
 * values through the interfaces but cannot change them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Utils;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Reporting;
using DevExpress.XtraScheduler.Reporting.Native;

namespace DevExpress.Xpf.Scheduling.Reporting {
	/// <summary>
	/// The interface members are implemented explicitly, so they are reachable only through
	/// interface references; the public surface is the dependency properties and the validation
	/// events.
	/// </summary>
	public class SchedulerPrintAdapter : System.Windows.FrameworkContentElement, ISchedulerPrintAdapterPropertiesEx, System.IDisposable {
		public static readonly System.Windows.DependencyProperty TimeSpanRangeProperty;
		public static readonly System.Windows.DependencyProperty ClientTimeZoneIdProperty;
		public static readonly System.Windows.DependencyProperty FirstDayOfWeekProperty;
		public static readonly System.Windows.DependencyProperty DateTimeRangeProperty;
		public static readonly System.Windows.DependencyProperty EnableSmartSyncProperty;
		public static readonly System.Windows.DependencyProperty SmartSyncOptionsProperty;
		/// <summary>
		/// Registers the dependency properties with their defaults. A zero TimeSpanRange and an
		/// empty DateTimeRange mean "unset" to the interface getters below, and a null
		/// FirstDayOfWeek or ClientTimeZoneId falls back to the scheduler's value.
		/// </summary>
		static SchedulerPrintAdapter() {
			DependencyPropertyRegistrator<SchedulerPrintAdapter>.New()
				.Register(x => x.TimeSpanRange, out TimeSpanRangeProperty, TimeSpanRange.Zero)
				.Register(x => x.ClientTimeZoneId, out ClientTimeZoneIdProperty, (string) null)
				.Register(x => x.FirstDayOfWeek, out FirstDayOfWeekProperty, (FirstDayOfWeek?) null)
				.Register(x => x.DateTimeRange, out DateTimeRangeProperty, DateTimeRange.Empty)
				.Register(x => x.EnableSmartSync, out EnableSmartSyncProperty, true)
				.Register(x => x.SmartSyncOptions, out SmartSyncOptionsProperty, null);
		}
		SchedulerControl scheduler;
		DevExpress.XtraScheduler.SchedulerColorSchemaCollectionBase<DevExpress.XtraScheduler.SchedulerColorSchemaBase> resourceColorSchemas;
		/// <summary>
		/// The scheduler is stored without a null check, and most interface getters dereference it.
		/// SetCurrentValue gives each adapter its own options instance, resource-grouped, in place
		/// of the registered null default, without turning it into a local value that would
		/// override a binding or style.
		/// </summary>
		public SchedulerPrintAdapter(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			this.SetCurrentValue(SchedulerPrintAdapter.SmartSyncOptionsProperty, new SchedulerSmartSyncOptions() { GroupType = SchedulerGroupType.Resource });
		}
		public event DateTimeRangesValidationEventHandler ValidateTimeIntervals;
		public event ResourceItemsValidationEventHandler ValidateResources;
		public event WorkTimeValidationEventHandler ValidateWorkTime;
		public event AppointmentItemsValidationEventHandler ValidateAppointments;
		public event EventHandler SchedulerSourceChanged;
		public TimeSpanRange TimeSpanRange {
			get { return (TimeSpanRange)GetValue(TimeSpanRangeProperty); }
			set { SetValue(TimeSpanRangeProperty, value); }
		}
		public string ClientTimeZoneId {
			get { return (string)GetValue(ClientTimeZoneIdProperty); }
			set { SetValue(ClientTimeZoneIdProperty, value); }
		}
		public FirstDayOfWeek? FirstDayOfWeek {
			get { return (FirstDayOfWeek?)GetValue(FirstDayOfWeekProperty); }
			set { SetValue(FirstDayOfWeekProperty, value); }
		}
		public DateTimeRange DateTimeRange {
			get { return (DateTimeRange)GetValue(DateTimeRangeProperty); }
			set { SetValue(DateTimeRangeProperty, value); }
		}
		public bool EnableSmartSync {
			get { return (bool)GetValue(EnableSmartSyncProperty); }
			set { SetValue(EnableSmartSyncProperty, value); }
		}
		public ISmartSyncOptions SmartSyncOptions {
			get { return (ISmartSyncOptions)GetValue(SmartSyncOptionsProperty); }
			set { SetValue(SmartSyncOptionsProperty, value); }
		}
		/// <summary>
		/// Each call creates a fresh inner adapter. When that adapter raises Disposed, the wrapped
		/// handler unsubscribes this adapter's validation handlers from it. The second lambda
		/// removes the handler itself from the Disposed event.
		/// </summary>
		public void AssignToReport(XtraScheduler.Reporting.ISchedulerReport report) {
			InnerSchedulerPrintAdapter innerAdapter = new InnerSchedulerPrintAdapter(scheduler, this);
			SubscribeSchedulerAdapterEvents(innerAdapter);
			innerAdapter.Disposed += new WeakEventHandler<SchedulerPrintAdapter, EventArgs, EventHandler>(this, (owner, sender, args) => owner.UnsubscribeSchedulerAdapterEvents((InnerSchedulerPrintAdapter)sender), (wh, o) => ((InnerSchedulerPrintAdapter)o).Disposed -= wh.Handler, a => new EventHandler(a.OnEvent)).Handler;
			report.SchedulerAdapter = innerAdapter;
		}
		void SubscribeSchedulerAdapterEvents(InnerSchedulerPrintAdapter adapter) {
			adapter.ValidateTimeIntervals += new TimeIntervalsValidationEventHandler(OnAdapterValidateTimeIntervals);
			adapter.ValidateResources += new ResourcesValidationEventHandler(OnAdapterValidateResources);
			adapter.ValidateWorkTime += new XtraScheduler.Reporting.WorkTimeValidationEventHandler(OnAdapterValidateWorkTime);
			adapter.ValidateAppointments += new AppointmentsValidationEventHandler(OnAdapterValidateAppointments);
			adapter.SchedulerSourceChanged += new EventHandler(OnAdapterSchedulerSourceChanged);
		}
		/// <summary>
		/// Removal with newly created delegates works because delegate equality compares target and
		/// method, not instance.
		/// </summary>
		void UnsubscribeSchedulerAdapterEvents(InnerSchedulerPrintAdapter adapter) {
			adapter.ValidateTimeIntervals -= new TimeIntervalsValidationEventHandler(OnAdapterValidateTimeIntervals);
			adapter.ValidateResources -= new ResourcesValidationEventHandler(OnAdapterValidateResources);
			adapter.ValidateWorkTime -= new XtraScheduler.Reporting.WorkTimeValidationEventHandler(OnAdapterValidateWorkTime);
			adapter.ValidateAppointments -= new AppointmentsValidationEventHandler(OnAdapterValidateAppointments);
			adapter.SchedulerSourceChanged -= new EventHandler(OnAdapterSchedulerSourceChanged);
		}
		/// <summary>
		/// Round-trips the intervals: each TimeInterval becomes a DateTimeRange, handlers may edit
		/// the list, and the result replaces e.Intervals. With no handler the same ranges are
		/// written back.
		/// </summary>
		void OnAdapterValidateTimeIntervals(object sender, TimeIntervalsValidationEventArgs e) {
			List<DateTimeRange> dateTimeRanges = new List<DateTimeRange>();
			foreach(TimeInterval interval in e.Intervals)
				dateTimeRanges.Add(new DateTimeRange(interval.Start, interval.End));
			DateTimeRangesValidationEventArgs args = new DateTimeRangesValidationEventArgs(dateTimeRanges);
			RaiseValidateDateTimeRanges(sender, args);
			e.Intervals.Clear();
			foreach(DateTimeRange dateTimeRange in args.DateTimeRanges)
				e.Intervals.Add(new TimeInterval(dateTimeRange.Start, dateTimeRange.End));
		}
		void OnAdapterValidateResources(object sender, ResourcesValidationEventArgs e) {
			// The incoming e.Resources is not used as input: the candidate list comes from
			// OptionsPrinting.GetPrintResources. After the handlers run, it replaces e.Resources.
			var args = new ResourceItemsValidationEventArgs(OptionsPrinting.GetPrintResources().ToList());
			RaiseValidateResourceItems(sender, args);
			e.Resources.Clear();
			e.Resources.AddRange(XtraItemConverter.CreateXtraResourceCollection(args.ResourceItems, false));
		}
		void OnAdapterValidateWorkTime(object sender, XtraScheduler.Reporting.WorkTimeValidationEventArgs e) {
			List<TimeSpanRange> timeSpanRanges = new List<TimeSpanRange>();
			foreach(TimeOfDayInterval i in e.WorkTimes)
				timeSpanRanges.Add(new TimeSpanRange(i.Start, i.End));
			Resource resource = e.Resource;
			// A null resource means the work time is not resource-specific and is mapped to the
			// shared empty resource item rather than passed as null.
			ResourceItem resourceItem = resource == null ? ResourceItemEmpty.Resource : XtraItemConverter.CreateResource(resource);
			var args = new WorkTimeValidationEventArgs(timeSpanRanges, new DateTimeRange(e.TimeInterval.Start, e.TimeInterval.End), resourceItem);
			RaiseValidateWorkTime(sender, args);
			e.WorkTimes.Clear();
			foreach(TimeSpanRange timeSpanRange in args.WorkTimes)
				e.WorkTimes.Add(new XtraScheduler.TimeOfDayInterval(timeSpanRange.Start, timeSpanRange.End));
		}
		void OnAdapterValidateAppointments(object sender, AppointmentsValidationEventArgs e) {
			// Converts each Xtra appointment into an AppointmentItem for the handlers, then clears
			// e.Appointments and refills it from the local list.
			List<AppointmentItem> appointments = new List<AppointmentItem>(e.Appointments.Count);
			foreach(Appointment appointment in e.Appointments)
				appointments.Add(XtraItemConverter.CreateAppointment(scheduler, appointment));
			var args = new AppointmentItemsValidationEventArgs(appointments, new DateTimeRange(e.Interval.Start, e.Interval.End), XtraItemConverter.CreateResourceCollection(e.Resources));
			RaiseValidateAppointmentItems(sender, args);
			e.Appointments.Clear();
			XtraItemConverter.CreateXtraAppointments(scheduler, appointments, e.Appointments);
		}
		void OnAdapterSchedulerSourceChanged(object sender, EventArgs e) {
			RaiseSchedulerSourceChanged(sender, e);
		}
		/// <summary>
		/// Each Raise helper returns when there are no subscribers, so the args keep the values
		/// they were built with.
		/// </summary>
		void RaiseValidateDateTimeRanges(object sender, DateTimeRangesValidationEventArgs e) {
			if(ValidateTimeIntervals == null)
				return;
			ValidateTimeIntervals(sender, e);
		}
		void RaiseValidateResourceItems(object sender, ResourceItemsValidationEventArgs e) {
			if(ValidateResources == null)
				return;
			ValidateResources(sender, e);
		}
		void RaiseValidateWorkTime(object sender, WorkTimeValidationEventArgs e) {
			if(ValidateWorkTime == null)
				return;
			ValidateWorkTime(sender, e);
		}
		void RaiseValidateAppointmentItems(object sender, AppointmentItemsValidationEventArgs e) {
			if(ValidateAppointments == null)
				return;
			ValidateAppointments(sender, e);
		}
		void RaiseSchedulerSourceChanged(object sender, EventArgs e) {
			if(SchedulerSourceChanged == null)
				return;
			SchedulerSourceChanged(sender, e);
		}
		/// <summary>
		/// Prefers the active view's day-based view; otherwise uses the first DayViewBase among all
		/// views. Null when there is none, which the Ex getters treat as "use defaults".
		/// </summary>
		DayViewBase DayViewBase { get { return scheduler.ActiveView?.DayViewBase ?? scheduler.Views.OfType<DayViewBase>().FirstOrDefault(); } }
		TimelineView TimelineView { get { return scheduler.ActiveView?.TimelineView ?? scheduler.Views.OfType<TimelineView>().FirstOrDefault(); } }
		OptionsPrinting OptionsPrinting { get { return scheduler.OptionsPrinting; } }
		#region ISchedulerPrintAdapterPropertiesBase
		/// <summary>
		/// Add and remove are no-ops, so subscribers to these interface events are never notified.
		/// </summary>
		event System.ComponentModel.PropertyChangingEventHandler System.ComponentModel.INotifyPropertyChanging.PropertyChanging {
			add { }
			remove { }
		}
		event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
			add { }
			remove { }
		}
		/// <summary>
		/// Priority: a non-empty, valid OptionsPrinting.PrintInterval; then this adapter's
		/// DateTimeRange if not empty; otherwise an empty interval. A non-empty but invalid print
		/// interval falls through to DateTimeRange.
		/// </summary>
		TimeInterval ISchedulerPrintAdapterPropertiesBase.TimeInterval {
			get {
				if(OptionsPrinting.PrintInterval != DateTimeRange.Empty)
					if(OptionsPrinting.PrintInterval.IsValid)
						return OptionsPrinting.PrintInterval.ToTimeInterval();
				if(!DateTimeRange.IsEmpty)
					return DateTimeRange.ToTimeInterval();
				return NotificationTimeInterval.Empty;
			}
			set { throw new System.InvalidOperationException(); }
		}
		TimeOfDayInterval ISchedulerPrintAdapterPropertiesBase.WorkTime {
			// A zero TimeSpanRange, the registered default, selects the scheduler's work time.
			get { return !TimeSpanRange.IsZero ? TimeSpanRange.ToTimeOfDayInterval() : scheduler.WorkTime.ToTimeOfDayInterval(); }
			set { throw new System.InvalidOperationException(); }
		}
		XtraScheduler.FirstDayOfWeek ISchedulerPrintAdapterPropertiesBase.FirstDayOfWeek {
			// Converts between the two FirstDayOfWeek enums by member name through ToString and
			// Enum.Parse. Enum.Parse throws ArgumentException if the scheduler's value has no
			// same-named member.
			get { return FirstDayOfWeek ?? (XtraScheduler.FirstDayOfWeek)System.Enum.Parse(typeof(XtraScheduler.FirstDayOfWeek), scheduler.FirstDayOfWeek.ToString()); }
			set { throw new System.InvalidOperationException(); }
		}
		XtraScheduler.TimeZoneHelper ISchedulerPrintAdapterPropertiesBase.TimeZoneHelper {
			// A new helper is built on every read from the scheduler's current time-zone engine.
			get { return new XtraScheduler.TimeZoneHelper(scheduler.TimeZoneEngine); }
		}
		string ISchedulerPrintAdapterPropertiesBase.ClientTimeZoneId {
			// When no client time zone is set, the scheduler's operation time zone id is used.
			get { return ClientTimeZoneId ?? scheduler.TimeZoneEngine.OperationTimeZone.Id; }
			set { throw new System.InvalidOperationException(); }
		}
		ISchedulerColorSchemaCollection<SchedulerColorSchemaBase> ISchedulerPrintAdapterPropertiesBase.ResourceColorSchemas {
			get {
				// Created lazily once and cached in the field: a single white schema that every
				// later read returns.
				if(resourceColorSchemas == null) {
					resourceColorSchemas = new DevExpress.XtraScheduler.SchedulerColorSchemaCollectionBase<DevExpress.XtraScheduler.SchedulerColorSchemaBase>();
					resourceColorSchemas.Clear();
					resourceColorSchemas.Add(new XtraScheduler.SchedulerColorSchemaBase(System.Drawing.Color.White.ToArgb()));
				}
				return resourceColorSchemas;
			}
		}
		#endregion
		#region ISchedulerPrintAdapterPropertiesEx
		/// <summary>
		/// Without a day-based view the defaults are a full-day visible time, a 30-minute scale and
		/// a shown all-day area.
		/// </summary>
		TimeOfDayInterval ISchedulerPrintAdapterPropertiesEx.VisibleTime { get { return DayViewBase == null ? TimeSpanRange.Day.ToTimeOfDayInterval() : DayViewBase.ActualVisibleTime.ToTimeOfDayInterval(); } }
		TimeSpan ISchedulerPrintAdapterPropertiesEx.TimeScale { get { return DayViewBase == null ? TimeSpan.FromMinutes(30) : DayViewBase.TimeScale; } }
		bool ISchedulerPrintAdapterPropertiesEx.ShowAllDayArea { get { return DayViewBase == null ? true : DayViewBase.ShowAllDayArea; ; } }
		IEnumerable<XtraScheduler.TimeScale> ISchedulerPrintAdapterPropertiesEx.Scales {
			get {
				// No active view gives an empty list. A timeline view gives its own scales
				// converted. Any other view gives a single day scale.
				if(scheduler.ActiveView == null)
					return new List<XtraScheduler.TimeScale>();
				if(scheduler.ActiveView is TimelineView)
					return scheduler.ActiveView.TimelineView.TimeScales.ConvertToXtraTimeScales();
				return TimeScaleHelper.ConvertToXtraTimeScales(new TimeScaleDay[] { new TimeScaleDay() });
			}
		}
		SchedulerGroupType ISchedulerPrintAdapterPropertiesEx.GroupType { get { return scheduler.ActualGroupType; } }
		bool ISchedulerPrintAdapterPropertiesEx.DailyReportShowCalendar {
			get { return OptionsPrinting.DailyReportShowCalendar; }
		}
		bool ISchedulerPrintAdapterPropertiesEx.DailyReportShowInterval {
			get { return OptionsPrinting.DailyReportShowInterval; }
		}
		int ISchedulerPrintAdapterPropertiesEx.DailyReportDaysPerPage {
			get {
				// A positive option wins. Otherwise, with a day-based active view, one day is
				// printed per visible interval; for example, 5 visible intervals give 5. Otherwise
				// 1.
				if(OptionsPrinting.DailyReportDaysPerPage > 0)
					return OptionsPrinting.DailyReportDaysPerPage;
				if(scheduler.ActiveView?.DayViewBase != null)
					return scheduler.VisibleIntervals.Count;
				return 1;
			}
		}
		int ISchedulerPrintAdapterPropertiesEx.DailyReportResourcesPerPage { get { return GetResourcesPerPage(OptionsPrinting.DailyReportResourcesPerPage); } }
		bool ISchedulerPrintAdapterPropertiesEx.WeeklyReportShowCalendar { get { return OptionsPrinting.WeeklyReportShowCalendar; } }
		bool ISchedulerPrintAdapterPropertiesEx.WeeklyReportShowInterval { get { return OptionsPrinting.WeeklyReportShowInterval; } }
		int ISchedulerPrintAdapterPropertiesEx.WeeklyReportResourcesPerPage { get { return GetResourcesPerPage(OptionsPrinting.WeeklyReportResourcesPerPage); } }
		bool ISchedulerPrintAdapterPropertiesEx.MonthlyReportShowCalendar { get { return OptionsPrinting.MonthlyReportShowCalendar; } }
		bool ISchedulerPrintAdapterPropertiesEx.MonthlyReportShowInterval { get { return OptionsPrinting.MonthlyReportShowInterval; } }
		int ISchedulerPrintAdapterPropertiesEx.MonthlyReportResourcesPerPage { get { return GetResourcesPerPage(OptionsPrinting.MonthlyReportResourcesPerPage); } }
		bool ISchedulerPrintAdapterPropertiesEx.TimelineReportShowCalendar { get { return OptionsPrinting.TimelineReportShowCalendar; } }
		bool ISchedulerPrintAdapterPropertiesEx.TimelineReportShowInterval { get { return OptionsPrinting.TimelineReportShowInterval; } }
		int ISchedulerPrintAdapterPropertiesEx.TimelineReportResourcesPerPage { get { return GetResourcesPerPage(OptionsPrinting.TimelineReportResourcesPerPage); } }
		int ISchedulerPrintAdapterPropertiesEx.TimelineReportIntervalsPerPage {
			get {
				// A positive option wins. Otherwise the timeline view's IntervalCount, found as in
				// the TimelineView property. Without any timeline view, the count of visible
				// intervals.
				if(OptionsPrinting.TimelineReportIntervalsPerPage > 0)
					return OptionsPrinting.TimelineReportIntervalsPerPage;
				if(TimelineView != null)
					return TimelineView.IntervalCount;
				return scheduler.VisibleIntervals.Count;
			}
		}
		bool ISchedulerPrintAdapterPropertiesEx.TrifoldReportShowCalendar { get { return OptionsPrinting.TrifoldReportShowCalendar; } }
		/// <summary>
		/// Shared rule for every report's resources per page. A positive option wins. Otherwise the
		/// active view's fractional ResourcesPerPage is truncated, for example 2.7 gives 2, and any
		/// value below 1 gives int.MaxValue. Without an active view the result is 1.
		/// </summary>
		int GetResourcesPerPage(int optionsResourcesPerPage) {
			if(optionsResourcesPerPage > 0)
				return optionsResourcesPerPage;
			if(scheduler.ActiveView?.SchedulerViewBase != null) {
				double resourcesPerPage = scheduler.ActiveView.SchedulerViewBase.ResourcesPerPage;
				return (resourcesPerPage >= 1) ? (int)resourcesPerPage : int.MaxValue;
			}
			return 1;
		}
		#endregion
		/// <summary>
		/// Nothing is released here; the inner adapters created by AssignToReport unsubscribe
		/// through their own Disposed event.
		/// </summary>
		void System.IDisposable.Dispose() {
		}
		/// <summary>
		/// The requested time-zone id is ignored; time-zone data is read from the scheduler's
		/// engine on each access.
		/// </summary>
		void ISchedulerPrintAdapterPropertiesBase.UpdateTimeZoneEngine(string tzId) {
		}
	}
}
