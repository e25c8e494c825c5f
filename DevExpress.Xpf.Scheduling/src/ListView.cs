/*
 * Shows the scheduler's appointments as a list in a grid instead of a time-based layout, with
 * style dependency properties for the grid, its table view and each column. There is no date
 * navigation: the only layout interval runs from DateTime.MinValue to DateTime.MaxValue. The shown
 * appointments are the scheduler's full item set, filtered by type, visible resources and the
 * scheduler's own filter. When asked to update intervals, the view rebuilds the visible intervals
 * from all appointment items and then passes them to the selection controller. Toggling the
 * changed or deleted occurrence flags queues an appointments-changed pass so that the type filter
 * is applied again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class ListView : ListViewBase {
		#region Dependency properties
		public static readonly DependencyProperty GridControlStyleProperty;
		public static readonly DependencyProperty TableViewStyleProperty;
		public static readonly DependencyProperty ColumnStyleTypeProperty;
		public static readonly DependencyProperty ColumnStyleSubjectProperty;
		public static readonly DependencyProperty ColumnStyleLocationProperty;
		public static readonly DependencyProperty ColumnStyleStatusProperty;
		public static readonly DependencyProperty ColumnStyleLabelProperty;
		public static readonly DependencyProperty ColumnStyleStartProperty;
		public static readonly DependencyProperty ColumnStyleEndProperty;
		public static readonly DependencyProperty ColumnStyleReminderProperty;
		public static readonly DependencyProperty ColumnStyleAllDayProperty;
		public static readonly DependencyProperty ColumnStyleDurationProperty;
		public static readonly DependencyProperty ColumnStyleRecurrenceProperty;
		public static readonly DependencyProperty ColumnStyleResourceProperty;
		public static readonly DependencyProperty ShowChangedOccurrencesProperty;
		public static readonly DependencyProperty ShowDeletedOccurrencesProperty;

		[Description("Gets or sets the style applied to the GridControl object used by the view. This is a dependency property.")]
		public Style GridControlStyle {
			get { return (Style)GetValue(GridControlStyleProperty); }
			set { SetValue(GridControlStyleProperty, value); }
		}
		[Description("Gets or sets the style applied to the TableView object used by the view. This is a dependency property.")]
		public Style TableViewStyle {
			get { return (Style)GetValue(TableViewStyleProperty); }
			set { SetValue(TableViewStyleProperty, value); }
		}
		[Description("Gets or sets the style of the Type column in the List View. This is a dependency property.")]
		public Style ColumnStyleType {
			get { return (Style)GetValue(ColumnStyleTypeProperty); }
			set { SetValue(ColumnStyleTypeProperty, value); }
		}
		[Description("Gets or sets the style of the Subject column in the List View. This is a dependency property.")]
		public Style ColumnStyleSubject {
			get { return (Style)GetValue(ColumnStyleSubjectProperty); }
			set { SetValue(ColumnStyleSubjectProperty, value); }
		}
		[Description("Gets or sets the style of the Location column in the List View. This is a dependency property.")]
		public Style ColumnStyleLocation {
			get { return (Style)GetValue(ColumnStyleLocationProperty); }
			set { SetValue(ColumnStyleLocationProperty, value); }
		}
		[Description("Gets or sets the style of the Status column in the List View. This is a dependency property.")]
		public Style ColumnStyleStatus {
			get { return (Style)GetValue(ColumnStyleStatusProperty); }
			set { SetValue(ColumnStyleStatusProperty, value); }
		}
		[Description("Gets or sets the style of the Label column in the List View. This is a dependency property.")]
		public Style ColumnStyleLabel {
			get { return (Style)GetValue(ColumnStyleLabelProperty); }
			set { SetValue(ColumnStyleLabelProperty, value); }
		}
		[Description("Gets or sets the style of the Start column in the List View. This is a dependency property.")]
		public Style ColumnStyleStart {
			get { return (Style)GetValue(ColumnStyleStartProperty); }
			set { SetValue(ColumnStyleStartProperty, value); }
		}
		[Description("Gets or sets the style of the End column in the List View. This is a dependency property.")]
		public Style ColumnStyleEnd {
			get { return (Style)GetValue(ColumnStyleEndProperty); }
			set { SetValue(ColumnStyleEndProperty, value); }
		}
		[Description("Gets or sets the style of the Reminder column in the List View. This is a dependency property.")]
		public Style ColumnStyleReminder {
			get { return (Style)GetValue(ColumnStyleReminderProperty); }
			set { SetValue(ColumnStyleReminderProperty, value); }
		}
		[Description("Gets or sets the style of the All Day column in the List View. This is a dependency property.")]
		public Style ColumnStyleAllDay {
			get { return (Style)GetValue(ColumnStyleAllDayProperty); }
			set { SetValue(ColumnStyleAllDayProperty, value); }
		}
		[Description("Gets or sets the style of the Duration column in the List View. This is a dependency property.")]
		public Style ColumnStyleDuration {
			get { return (Style)GetValue(ColumnStyleDurationProperty); }
			set { SetValue(ColumnStyleDurationProperty, value); }
		}
		[Description("Gets or sets the style of the Recurrence column in the List View. This is a dependency property.")]
		public Style ColumnStyleRecurrence {
			get { return (Style)GetValue(ColumnStyleRecurrenceProperty); }
			set { SetValue(ColumnStyleRecurrenceProperty, value); }
		}
		[Description("Gets or sets the style of the Resource column in the List View. This is a dependency property.")]
		public Style ColumnStyleResource {
			get { return (Style)GetValue(ColumnStyleResourceProperty); }
			set { SetValue(ColumnStyleResourceProperty, value); }
		}
		[Description("Specifies whether to display changed occurrences. This is a dependency property.")]
		public bool ShowChangedOccurrences {
			get { return (bool)GetValue(ShowChangedOccurrencesProperty); }
			set { SetValue(ShowChangedOccurrencesProperty, value); }
		}
		[Description("Specifies whether to display deleted occurrences. This is a dependency property.")]
		public bool ShowDeletedOccurrences {
			get { return (bool)GetValue(ShowDeletedOccurrencesProperty); }
			set { SetValue(ShowDeletedOccurrencesProperty, value); }
		}
		/// <summary>
		/// Column and grid styles are registered without defaults or change callbacks, so setting
		/// them triggers nothing in this class. The two occurrence flags default to false and share
		/// one change handler.
		/// </summary>
		static ListView() {
			DependencyPropertyRegistrator<ListView>.New()
				.OverrideDefaultStyleKey()
				.Register(d => d.GridControlStyle, out GridControlStyleProperty)
				.Register(d => d.TableViewStyle, out TableViewStyleProperty)
				.Register(d => d.ColumnStyleType, out ColumnStyleTypeProperty)
				.Register(d => d.ColumnStyleSubject, out ColumnStyleSubjectProperty)
				.Register(d => d.ColumnStyleLocation, out ColumnStyleLocationProperty)
				.Register(d => d.ColumnStyleStatus, out ColumnStyleStatusProperty)
				.Register(d => d.ColumnStyleLabel, out ColumnStyleLabelProperty)
				.Register(d => d.ColumnStyleStart, out ColumnStyleStartProperty)
				.Register(d => d.ColumnStyleEnd, out ColumnStyleEndProperty)
				.Register(d => d.ColumnStyleReminder, out ColumnStyleReminderProperty)
				.Register(d => d.ColumnStyleAllDay, out ColumnStyleAllDayProperty)
				.Register(d => d.ColumnStyleDuration, out ColumnStyleDurationProperty)
				.Register(d => d.ColumnStyleRecurrence, out ColumnStyleRecurrenceProperty)
				.Register(d => d.ColumnStyleResource, out ColumnStyleResourceProperty)
				.Register(d => d.ShowChangedOccurrences, out ShowChangedOccurrencesProperty, false, d => d.OnShowChangedOrDeletedOccurrencesChanged())
				.Register(d => d.ShowDeletedOccurrences, out ShowDeletedOccurrencesProperty, false, d => d.OnShowChangedOrDeletedOccurrencesChanged());
		}
		#endregion
		/// <summary>
		/// One builder instance is created per view and returned by HitInfoBuilder for the view's
		/// whole lifetime.
		/// </summary>
		readonly ListHitInfoBuilder hitInfoBuilder = new ListHitInfoBuilder();
		/// <summary>
		/// This class never reassigns the field, so VisibleInterval always spans the full DateTime
		/// range.
		/// </summary>
		DateTimeRange visibleInterval = new DateTimeRange(DateTime.MinValue, DateTime.MaxValue);
		public override ViewType Type { get { return ViewType.ListView; } }
		internal override HitInfoBuilderBase HitInfoBuilder { get { return hitInfoBuilder; } }
		internal override DateTimeRange VisibleInterval { get { return visibleInterval; } }
		/// <summary>
		/// Does nothing until visual data exists. Otherwise the call goes through the scheduler's
		/// action queue as an immediate action rather than touching the visual data directly.
		/// </summary>
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			if (VisualData != null)
				Scheduler.ActionQueue.Immediate(() => VisualData.MakeAppointmentVisible(appointment));
		}
		/// <summary>
		/// Both navigation methods are empty because the single interval already covers every date.
		/// </summary>
		public override void NavigateForward() { }
		public override void NavigateBackward() { }
		/// <summary>
		/// Only UpdateIntervals is handled, and only when the view is attached, active and the
		/// scheduler already has its inner interval collection. All other actions are ignored.
		/// </summary>
		internal override void Update(UpdateActions actions) {
			if (Scheduler != null && IsActive && Scheduler.InnerVisibleIntervals != null && actions.Contains(UpdateActions.UpdateIntervals)) {
				UpdateVisibleIntervals();
			}
		}
		/// <summary>
		/// Hides the base property with a cast. Anything assigned to base.VisualData must be a
		/// ListViewVisualData, or reads through this property throw InvalidCastException.
		/// </summary>
		new ListViewVisualData VisualData { get { return (ListViewVisualData)base.VisualData; } set { base.VisualData = value; } }
		internal override void RecreateVisualData() {
			VisualData = new ListViewVisualData(this);
		}
		/// <summary>
		/// The interval argument is ignored. The query is lazy, so each enumeration reads the
		/// current flags and filter. For example, a ChangedOccurrence is included only while
		/// ShowChangedOccurrences is true, its resources are visible and FilterAppointmentItem
		/// accepts it.
		/// </summary>
		internal override IEnumerable<AppointmentItem> GetLayoutAppointments(DateTimeRange interval) {
			return Scheduler.AppointmentItems.Where(a => CheckValidType(a.Type) && Scheduler.CheckValidAppointmentVisibleResources(a)).Where(Scheduler.FilterAppointmentItem);
		}
		/// <summary>
		/// Yields exactly one range, the same full span as VisibleInterval.
		/// </summary>
		internal override IEnumerable<DateTimeRange> GetIntervals() {
			yield return new DateTimeRange(DateTime.MinValue, DateTime.MaxValue);
          }
		/// <summary>
		/// Full invalidation takes precedence. If the actions contain both UpdateLayoutAppointments
		/// and RaiseAppointmentsUpdated, only InvalidateAppointments runs. VisualData is used
		/// without a null check, so this is only valid after RecreateVisualData has run.
		/// </summary>
		internal override void UpdateLayoutAppointments(SchedulerChangeActions actions) {
			if (actions.Contains(SchedulerChangeActions.RecreateVisualData) || actions.Contains(SchedulerChangeActions.UpdateLayoutAppointments)) {
				VisualData.InvalidateAppointments();
			} else if (actions.Contains(SchedulerChangeActions.RaiseAppointmentsUpdated)) {
				VisualData.UpdateAppointments();
			}
		}
		/// <summary>
		/// Normal and Pattern appointments always pass. Deleted and changed occurrences pass only
		/// when their flag is set, and any other type is rejected.
		/// </summary>
		bool CheckValidType(AppointmentType type) {
			return type == AppointmentType.Normal || type == AppointmentType.Pattern || (type == AppointmentType.DeletedOccurrence && ShowDeletedOccurrences) || (type == AppointmentType.ChangedOccurrence && ShowChangedOccurrences);
		}
		#region IIntervalsOwner
		/// <summary>
		/// Starts as an empty collection; UpdateVisibleIntervals fills it later from the
		/// appointments.
		/// </summary>
		protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new TimeIntervalCollection();
		}
		protected override System.IDisposable CreateVisibleIntervalsBinding(ObservableCollection<DateTimeRange> targetVisibleIntervals) {
			// The binding follows the scheduler's own interval collection, which
			// UpdateVisibleIntervals keeps in step with the appointments.
			TimeIntervalCollection intervals = Scheduler.InnerVisibleIntervals;
			// Each TimeInterval is converted with DateTimeRangeHelper.ToDateTimeRange. Disposing
			// the returned object ends the binding.
			return CollectionBindingHelper.BindOneWay(targetVisibleIntervals, x => DateTimeRangeHelper.ToDateTimeRange(x), intervals);
		}
		/// <summary>
		/// Repeats the attached and active guard so the rule also holds for callers other than
		/// Update.
		/// </summary>
		void UpdateVisibleIntervals() {
			if (Scheduler == null || !IsActive)
				return;
			TimeIntervalCollection visibleIntervals = Scheduler.InnerVisibleIntervals;
			// Intervals are built from every appointment item, not from the type-filtered layout
			// set, so they do not depend on the occurrence flags.
			VisibleIntervalsHelper.Update(VisibleIntervalsHelper.CreateAllAppointmentsIntervals(Scheduler.AppointmentItems), visibleIntervals);
			// Runs after the collection is updated in place, so the selection controller receives
			// the new intervals.
			Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByIntervals(visibleIntervals);
		}
		/// <summary>
		/// Does nothing when detached or inactive. Otherwise it queues or runs AppointmentsChanged
		/// so that the appointment set, whose type filter reads these flags, can be rebuilt.
		/// </summary>
		void OnShowChangedOrDeletedOccurrencesChanged() {
			if (Scheduler != null && IsActive) {
				Scheduler.QueueOrRunApplyChanges(SchedulerChangeActions.AppointmentsChanged);
			}
		}
		#endregion
	}
}
