/*
 * Implements the timeline view of the scheduler. It exposes its styling and layout settings as
 * dependency properties and hands most behavior to a strategy object picked from its view mode:
 * zooming, paging, visible-interval calculation, building visual data, and reacting to work-time
 * or time-scale changes. Changing ViewMode swaps the strategy, rebuilds visual data and reruns
 * activation. The time scale collection is watched, so replacing it or editing its items moves
 * per-scale event subscriptions and notifies the strategy. Keyboard selection moves and resource
 * scrolling are handled here directly against the scheduler's selection controller.
 */
using DevExpress.Xpf.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using Windows = System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	#region TimelineView
	/// <summary>
	/// Tells style tooling which control types CellStyle and AppointmentStyle target, so setters in
	/// those styles resolve against the timeline cell and appointment controls.
	/// </summary>
	[
	StyleTypedProperty(Property = "CellStyle", StyleTargetType = typeof(TimelineCellControl)),
	StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(TimelineAppointmentControl))
	]
	public class TimelineView : SchedulerViewBase {
		#region Dependency Properties Registration
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ViewportIntervalProperty;
		/// <summary>
		/// Internal dependency property registered with default(DateTimeRange) and no change
		/// callback; the view stores the value and leaves reading and writing it to other code.
		/// </summary>
		internal DateTimeRange ViewportInterval {
			get { return (DateTimeRange)GetValue(ViewportIntervalProperty); }
			set { SetValue(ViewportIntervalProperty, value); }
		}
		/// <summary>
		/// Changes run OnPropertyChanged first and then OnTimeScalesChanged, which moves the
		/// collection subscription; assigned values pass through CoerceProperty with false. The
		/// default is null, so the constructor assigns a fresh collection to each instance.
		/// </summary>
		public static readonly DependencyProperty TimeScalesProperty;
		[Description("")]
		public TimeScaleCollection TimeScales {
			get { return (TimeScaleCollection)GetValue(TimeScalesProperty); }
			set { SetValue(TimeScalesProperty, value); }
		}
		[Description("Gets or sets the number of time intervals displayed in the timeline view. This is a dependency property.")]
		public int IntervalCount {
			get { return (int)GetValue(IntervalCountProperty); }
			set { SetValue(IntervalCountProperty, value); }
		}
		public static readonly DependencyProperty ResourceAutoHeightProperty;
		[Description("Automatically adjust the resource row height to fit all appointments in a row. The scheduler should be grouped by resources or dates. This is a dependency property.")]
		public bool ResourceAutoHeight {
			get { return (bool)GetValue(ResourceAutoHeightProperty); }
			set { SetValue(ResourceAutoHeightProperty, value); }
		}
		public static readonly DependencyProperty TimeIndicatorVisibilityProperty;
		[Description("Gets or sets whether to display the time indicator. This is a dependency property.")]
		public Visibility TimeIndicatorVisibility {
			get { return (Visibility)GetValue(TimeIndicatorVisibilityProperty); }
			set { SetValue(TimeIndicatorVisibilityProperty, value); }
		}
		public static readonly DependencyProperty ShowTimeIndicatorOverAppointmentProperty;
		[Description("Gets or sets a value indicating whether the Time Indicator is displayed above the appointments. This is a dependency property.")]
		public bool ShowTimeIndicatorOverAppointment {
			get { return (bool)GetValue(ShowTimeIndicatorOverAppointmentProperty); }
			set { SetValue(ShowTimeIndicatorOverAppointmentProperty, value); }
		}
		#region IntervalCount
		public static readonly DependencyProperty IntervalCountProperty;
		#endregion
		#region IsVerticalPerPixelScrollingEnabled
		public static readonly DependencyProperty IsVerticalPerPixelScrollingEnabledProperty;
		[Description("Specifies whether the vertical scrolling is per-pixel. This is a dependency property.")]
		public bool IsVerticalPerPixelScrollingEnabled {
			get { return (bool)GetValue(IsVerticalPerPixelScrollingEnabledProperty); }
			set { SetValue(IsVerticalPerPixelScrollingEnabledProperty, value); }
		}
		#endregion
		#region CellStyle
		public static readonly DependencyProperty CellStyleProperty;
		[Description("Gets or sets the style of time cells in the Timeline View. This is a dependency property.")]
		public Style CellStyle {
			get { return (Style)GetValue(CellStyleProperty); }
			set { SetValue(CellStyleProperty, value); }
		}
		#endregion
		#region CellContentTemplate
		public static readonly DependencyProperty CellContentTemplateProperty;
		[Description("Gets or sets the data template used to display the content of time cells in the Timeline View. This is a dependency property.")]
		public DataTemplate CellContentTemplate {
			get { return (DataTemplate)GetValue(CellContentTemplateProperty); }
			set { SetValue(CellContentTemplateProperty, value); }
		}
		#endregion
		#region CellContentTemplateSelector
		public static readonly DependencyProperty CellContentTemplateSelectorProperty;
		[Description("Gets or sets an object that selects a time cell template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector CellContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(CellContentTemplateSelectorProperty); }
			set { SetValue(CellContentTemplateSelectorProperty, value); }
		}
		#endregion
		#region AppointmentStyle
		public static readonly DependencyProperty AppointmentStyleProperty;
		[Description("Gets or sets the style of appointments in the Timeline View. This is a dependency property.")]
		public Style AppointmentStyle {
			get { return (Style)GetValue(AppointmentStyleProperty); }
			set { SetValue(AppointmentStyleProperty, value); }
		}
		#endregion
		#region AppointmentContentTemplate
		public static readonly DependencyProperty AppointmentContentTemplateProperty;
		[Description("Gets or sets the data template used to display the content of appointments in the Timeline View. This is a dependency property.")]
		public DataTemplate AppointmentContentTemplate {
			get { return (DataTemplate)GetValue(AppointmentContentTemplateProperty); }
			set { SetValue(AppointmentContentTemplateProperty, value); }
		}
		#endregion
		#region AppointmentContentTemplateSelector
		public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
		[Description("Gets or sets an object that selects an appointment content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector AppointmentContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(AppointmentContentTemplateSelectorProperty); }
			set { SetValue(AppointmentContentTemplateSelectorProperty, value); }
		}
		#endregion
		#region IsVerticalScrollSnappingEnabled
		public static readonly DependencyProperty IsVerticalScrollSnappingEnabledProperty;
		[Description("Gets or sets a value indicating whether the Scheduler should snap to the top-edge of the closest time cell column when scrolling completes. This is a dependency property.")]
		public bool IsVerticalScrollSnappingEnabled {
			get { return (bool)GetValue(IsVerticalScrollSnappingEnabledProperty); }
			set { SetValue(IsVerticalScrollSnappingEnabledProperty, value); }
		}
		#endregion
		#region HighlightNonworkingHours
		public static readonly DependencyProperty HighlightNonworkingHoursProperty;
		[Description("Specifies whether to highlight non-working hours. This is a dependency property.")]
		public bool HighlightNonworkingHours {
			get { return (bool)GetValue(HighlightNonworkingHoursProperty); }
			set { SetValue(HighlightNonworkingHoursProperty, value); }
		}
		#endregion
		#region SnapToCellsMode
		public static readonly DependencyProperty SnapToCellsModeProperty;
		[Description("")]
		public SnapToCellsMode SnapToCellsMode {
			get { return (SnapToCellsMode)GetValue(SnapToCellsModeProperty); }
			set { SetValue(SnapToCellsModeProperty, value); }
		}
		#endregion
		#region ResourceMinHeight
		public static readonly DependencyProperty ResourceMinHeightProperty;
		[Description("Gets or sets the resource row's minimum height when the TimelineView.ResourceAutoHeight is true. This is a dependency property.")]
		public double ResourceMinHeight {
			get { return (double)GetValue(ResourceMinHeightProperty); }
			set { SetValue(ResourceMinHeightProperty, value); }
		}
		#endregion
		#region AppointmentMinHeight
		public static readonly DependencyProperty AppointmentMinHeightProperty;
		[Description("Gets or sets the minimum height of appointments in the Timeline View. This is a dependency property.")]
		public double AppointmentMinHeight {
			get { return (double)GetValue(AppointmentMinHeightProperty); }
			set { SetValue(AppointmentMinHeightProperty, value); }
		}
		#endregion
		#region StretchAppointments
		public static readonly DependencyProperty StretchAppointmentsProperty;
		[Description("Gets or sets a value indicating whether appointments in the Timeline View should be stretched to fill the time cells. This is a dependency property.")]
		public bool StretchAppointments {
			get { return (bool)GetValue(StretchAppointmentsProperty); }
			set { SetValue(StretchAppointmentsProperty, value); }
		}
		#endregion
		#region AppointmentMinWidth
		public static readonly DependencyProperty AppointmentMinWidthProperty;
		[Description("Gets or sets the minimum width of appointments in the Timeline View. This is a dependency property.")]
		public double AppointmentMinWidth {
			get { return (double)GetValue(AppointmentMinWidthProperty); }
			set { SetValue(AppointmentMinWidthProperty, value); }
		}
		#endregion
		#region TimeScalesSource
		public static readonly DependencyProperty TimeScalesSourceProperty;
		[Description("")]
		public IEnumerable TimeScalesSource {
			get { return (IEnumerable)GetValue(TimeScalesSourceProperty); }
			set { SetValue(TimeScalesSourceProperty, value); }
		}
		#endregion
		#region TimeScaleStyle
		public static readonly DependencyProperty TimeScaleStyleProperty;
		[Description("Gets or sets a style that contains non-template-specific settings. This is a dependency property.")]
		public Style TimeScaleStyle {
			get { return (Style)GetValue(TimeScaleStyleProperty); }
			set { SetValue(TimeScaleStyleProperty, value); }
		}
		#endregion
		#region TimeScaleTemplate
		public static readonly DependencyProperty TimeScaleTemplateProperty;
		[Description("Gets or sets a template that describes time scales for the Timeline View. This is a dependency property.")]
		public DataTemplate TimeScaleTemplate {
			get { return (DataTemplate)GetValue(TimeScaleTemplateProperty); }
			set { SetValue(TimeScaleTemplateProperty, value); }
		}
		#endregion
		#region TimeScaleTemplateSelector
		public static readonly DependencyProperty TimeScaleTemplateSelectorProperty;
		[Description("Gets or sets the data template selector which chooses a template based on the time scale type. This is a dependency property.")]
		public DataTemplateSelector TimeScaleTemplateSelector {
			get { return (DataTemplateSelector)GetValue(TimeScaleTemplateSelectorProperty); }
			set { SetValue(TimeScaleTemplateSelectorProperty, value); }
		}
		#endregion
		#region TimeRegionSnapToCellsMode
		public static readonly DependencyProperty TimeRegionSnapToCellsModeProperty;
		[Description("")]
		public TimeRegionSnapToCellsMode TimeRegionSnapToCellsMode {
			get { return (TimeRegionSnapToCellsMode)GetValue(TimeRegionSnapToCellsModeProperty); }
			set { SetValue(TimeRegionSnapToCellsModeProperty, value); }
		}
		#endregion
		[IgnoreDependencyPropertiesConsistencyChecker]
		protected static readonly DependencyProperty TimeScaleAttachedBehaviorProperty;
		static TimelineView() {
			// Overrides inherited appointment display defaults: status, location, arrow,
			// recurrence and reminder images are shown, while interval and description are hidden.
			// It then registers every timeline property with its default and change callback.
			DependencyPropertyRegistrator<TimelineView>.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentStatusProperty, true)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentIntervalProperty, false)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentLocationProperty, true)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentDescriptionProperty, false)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentArrowImagesProperty, true)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentRecurrenceImageProperty, true)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentReminderImageProperty, true)
				.Register(t => t.TimeScales, out TimeScalesProperty, null,
					(x, oldValue, newValue) => {
						x.OnPropertyChanged(oldValue, newValue);
						x.OnTimeScalesChanged(oldValue, newValue);
					},
					(x, value) => x.CoerceProperty(value, false))
				.Register(t => t.ResourceAutoHeight, out ResourceAutoHeightProperty, false)
				.Register(t => t.TimeIndicatorVisibility, out TimeIndicatorVisibilityProperty, Visibility.Visible)
				.Register(t => t.ShowTimeIndicatorOverAppointment, out ShowTimeIndicatorOverAppointmentProperty, false)
				.Register(t => t.IntervalCount, out IntervalCountProperty, 10, (x, oldValue, newValue) => x.OnIntervalCountChanged(oldValue, newValue))
				.Register(t => t.IsVerticalPerPixelScrollingEnabled, out IsVerticalPerPixelScrollingEnabledProperty, true)
				.Register(t => t.CellStyle, out CellStyleProperty, null)
				.Register(t => t.CellContentTemplate, out CellContentTemplateProperty, null)
				.Register(t => t.CellContentTemplateSelector, out CellContentTemplateSelectorProperty, null)
				.Register(t => t.AppointmentStyle, out AppointmentStyleProperty, null)
				.Register(t => t.AppointmentContentTemplate, out AppointmentContentTemplateProperty, null)
				.Register(t => t.AppointmentContentTemplateSelector, out AppointmentContentTemplateSelectorProperty, null)
				.Register(t => t.IsVerticalScrollSnappingEnabled, out IsVerticalScrollSnappingEnabledProperty, false)
				.Register(t => t.AppointmentMinHeight, out AppointmentMinHeightProperty, 20.0)
				.Register(t => t.ResourceMinHeight, out ResourceMinHeightProperty, 60.0)
				.Register(t => t.StretchAppointments, out StretchAppointmentsProperty, false, (x) => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(t => t.SnapToCellsMode, out SnapToCellsModeProperty, SnapToCellsMode.Always, (x) => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(t => t.AppointmentMinWidth, out AppointmentMinWidthProperty, 7.0, (x) => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(t => t.TimeScalesSource, out TimeScalesSourceProperty, (IEnumerable)null,
					(d, e) => d.OnTimeScalesSourceChanged(e))
				.Register(t => t.TimeScaleStyle, out TimeScaleStyleProperty, null, (d, e) => d.OnTimeScaleTemplateChanged(e))
				.Register(t => t.TimeScaleTemplate, out TimeScaleTemplateProperty, null,
					(d, e) => d.OnTimeScaleTemplateChanged(e))
				.Register(t => t.TimeScaleTemplateSelector, out TimeScaleTemplateSelectorProperty, null,
					(d, e) => d.OnTimeScaleTemplateChanged(e))
				.Register(t => t.TimeRegionSnapToCellsMode, out TimeRegionSnapToCellsModeProperty, TimeRegionSnapToCellsMode.Never, (x) => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(t => t.HighlightNonworkingHours, out HighlightNonworkingHoursProperty, true, (x) => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(t => t.ViewportInterval, out ViewportIntervalProperty, default(DateTimeRange));
			TimeScaleAttachedBehaviorProperty = DependencyProperty.RegisterAttached("TimeScaleAttachedBehavior", typeof(ItemsAttachedBehaviorCore<TimelineView, TimeScaleBase>), typeof(TimelineView));
		}
		#endregion
		/// <summary>
		/// Holds the field's default value until ViewMode is set. CreateStrategy builds a
		/// TimelineStrategy only for TimelineViewMode.TimeLine and a ScheduleStrategy for any other
		/// mode.
		/// </summary>
		TimelineViewMode viewMode;
		/// <summary>
		/// Replaced whenever ViewMode changes; every forwarded call goes to whichever strategy is
		/// current.
		/// </summary>
		internal TimelineViewStrategyBase viewStrategy;
		/// <summary>
		/// Filled by CalculateWorkTimes in UpdateInnerVisibleWorkTime when the scheduler uses
		/// custom work time.
		/// </summary>
		internal readonly CustomTimelineWorkTimesCache customWorkTimesCache = new CustomTimelineWorkTimesCache();
		/// <summary>
		/// Raised only through RaiseRequestTimeScaleRulers, and only when a handler is attached.
		/// </summary>
		internal event RequestTimeScaleRulersHandler RequestTimeScaleRulers;
		/// <summary>
		/// Raised after the strategy swap and the visual data rebuild, so handlers see the new
		/// mode's state.
		/// </summary>
		internal event EventHandler ViewModeChanged;
		public TimelineView() {
			// The strategy must exist before TimeScales is assigned. The TimeScales change
			// callback reaches viewStrategy.OnTimeScalesCollectionChanged, which would otherwise
			// run on a null field.
			viewStrategy = CreateStrategy();
			SetCurrentValue(TimeScalesProperty, new TimeScaleCollection());
		}
		public override ViewType Type {
			get { return ViewType.TimelineView; }
		}
		protected override bool IsRightCellContextMenuPlacementMode {
			get { return true; }
		}
		/// <summary>
		/// Returns an empty collection that CalculateVisibleIntervals passes to the strategy to
		/// fill.
		/// </summary>
		protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new TimeIntervalCollection();
		}
		internal override TimeIntervalCollection InnerActualVisibleIntervals {
			// Reads the scheduler's own inner intervals rather than a view-held copy; it is null
			// while the view is not attached to a scheduler.
			get { return Scheduler?.InnerVisibleIntervals; }
		}
		internal ITimeScaleController ScaleController {
			get { return viewStrategy.ScaleController; }
		}
		internal TimelineViewMode ViewMode {
			get { return viewMode; }
			set {
				// A repeated assignment of the same mode does nothing. Otherwise the order
				// matters: the new strategy must exist before RecreateVisualData asks it for
				// visual data. Activation is rerun only when attached, because
				// OnIsActiveChangedCore works against the scheduler.
				if (viewMode != value) {
					viewMode = value;
					viewStrategy = CreateStrategy();
					RecreateVisualData();
					if (ViewModeChanged != null)
						ViewModeChanged(this, EventArgs.Empty);
					if (Scheduler != null)
						OnIsActiveChangedCore();
				}
			}
		}
		internal virtual TimelineViewStrategyBase CreateStrategy() {
			return (viewMode == TimelineViewMode.TimeLine) ? (TimelineViewStrategyBase)new TimelineStrategy(this) : new ScheduleStrategy(this);
		}
		#region Public TimelineView Methods
		public override void ZoomIn() {
			viewStrategy.ZoomIn();
		}
		public override void ZoomOut() {
			viewStrategy.ZoomOut();
		}
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			// Empty intervals and views without a main scale are returned unchanged.
			if (interval.IsEmpty)
				return interval;
			ITimeScale mainScale = ScaleController.GetMainTimeScale();
			if (mainScale == null)
				return interval;
			// The start is floored to the main scale. The end is ceiled when the scale reports
			// that it falls exactly in a range; otherwise it snaps to the end of the range before
			// the one found for the end. For a scale whose Floor and Ceil snap to whole hours, an
			// exact 9:15–11:40 becomes 9:00–12:00.
			bool exact = true;
			DateTimeRange prev = mainScale.GetTimeRange(interval.End, out exact);
			return new DateTimeRange(mainScale.Floor(interval.Start), exact ? mainScale.Ceil(interval.End) : mainScale.GetPrevTimeRange(prev.Start).End);
		}
		public override void EnsureResourceVisible(ResourceItem resource) {
			// In paged mode, with FirstVisibleResourceIndex 2 and ResourcesPerPage 3, rows 2–4
			// show. Index 6 sets the first row to 6-3+1=4, showing rows 4–6, and index 1 sets it
			// to 1. Indexes already inside the page leave it unchanged.
			int index = VisibleResources.IndexOf(resource);
			if (ResourceAutoHeight) {
				// The null-coalescing operator binds tighter than the conditional, so the
				// ScheduleViewControl lookup is only a fallback when no TimelineViewControl child
				// is found on a non-null scheduler.
				FrameworkElement p = Scheduler == null ? null : (FrameworkElement)Scheduler.GetVisualChildren().OfType<TimelineViewControl>().FirstOrDefault() ?? (FrameworkElement)Scheduler.GetVisualChildren().OfType<ScheduleViewControl>().FirstOrDefault();
				SchedulerScrollViewer viewer = p == null ? null : p.GetVisualChildren().OfType<SchedulerScrollViewer>().FirstOrDefault();
				// With no scroll viewer, or one that is not visible, there is no offset to
				// compare, so the resource simply becomes the first visible one.
				if (viewer == null || !viewer.IsVisible) {
					FirstVisibleResourceIndex = index;
					return;
				}
				// Offset and viewport height are compared in resource rows. With index 5, offset 3
				// and viewport 4, the check is 5 >= 3 and 6 <= 7, so the row counts as visible and
				// nothing scrolls.
				bool visible = index >= viewer.VerticalOffset && index + 1 <= viewer.VerticalOffset + viewer.ViewportHeight;
				if (visible)
					return;
				FirstVisibleResourceIndex = index;
				return;
			}
			if (FirstVisibleResourceIndex > index)
				FirstVisibleResourceIndex = index;
			else if (FirstVisibleResourceIndex + ResourcesPerPage <= index)
				FirstVisibleResourceIndex = index - ResourcesPerPage + 1;
		}
		public override void NavigateForward() {
			// Starts from the range after the last inner visible interval's start. This needs an
			// attached scheduler with at least one inner interval. The true flag marks the
			// direction as forward for the strategy.
			DateTime newStart = ScaleController.GetNextTimeRange(Scheduler.InnerVisibleIntervals[Scheduler.InnerVisibleIntervals.Count - 1].Start).Start;
			viewStrategy.NavigateCore(newStart, true);
		}
		public override void NavigateBackward() {
			DateTime newStart = Scheduler.InnerVisibleIntervals[0].Start;
			// Steps back one scale range per counted interval. With IntervalCount 10 on a day
			// scale, the new start is ten days before the current first interval.
			for (int i = 0; i < ScaleController.IntervalCount; i++)
				newStart = ScaleController.GetPrevTimeRange(newStart).Start;
			viewStrategy.NavigateCore(newStart, false);
		}
		#endregion
		protected override void OnAttached() {
			base.OnAttached();
			// Work day and work time changes reach the strategy through these handlers.
			// OnDetaching removes them before calling base, while Scheduler is still set.
			Scheduler.WorkDaysChanged += OnWorkDaysChanged;
			Scheduler.WorkTimeChanged += OnWorkTimeChanged;
		}
		protected override void OnDetaching() {
			Scheduler.WorkDaysChanged -= OnWorkDaysChanged;
			Scheduler.WorkTimeChanged -= OnWorkTimeChanged;
			base.OnDetaching();
		}
		protected override void OnIsActiveChangedCore() {
			// The base activation logic runs before the strategy's, so the strategy sees the
			// updated base state.
			base.OnIsActiveChangedCore();
			viewStrategy.OnIsActiveChanged();
		}
		protected override void OnStartChangedCore(DateTime start) {
			viewStrategy.OnStartChanged(start);
		}
		internal override void AfterStartChangedCore() {
			// The base step is passed as a callback, so the strategy decides when it runs relative
			// to its own start handling.
			viewStrategy.AfterStartChanged(() => base.AfterStartChangedCore());
		}
		protected override void OnInitialized(EventArgs e) {
			base.OnInitialized(e);
			// Defaults are loaded only when nothing was added during initialization, so scales
			// declared in markup or added in code are kept.
			if (TimeScales.Count == 0)
				TimeScales.LoadDefaults();
		}
		protected virtual void OnIntervalCountChanged(int oldValue, int newValue) {
			viewStrategy.OnIntervalCountChanged();
		}
		#region Work Days & Work Time
		protected virtual void OnWorkDaysChanged(object sender, EventArgs e) {
			viewStrategy.OnWorkDaysChanged();
		}
		protected virtual void OnWorkTimeChanged(object sender, EventArgs e) {
			viewStrategy.OnWorkTimeChanged();
		}
		#endregion
		#region Time Scales
		#region UnsubscribeTimeScale
		/// <summary>
		/// Must mirror SubscribeTimeScale exactly; UpdateTimescaleSubscriptions calls the two in
		/// pairs as scales leave and join the collection.
		/// </summary>
		protected virtual void UnsubscribeTimeScale(ITimeScale scale) {
			scale.IsEnabledChanged -= OnScaleIsEnabledChanged;
			scale.ShowHeadersChanged -= OnScaleShowHeadersChanged;
		}
		#endregion
		#region SubscribeTimeScale
		protected virtual void SubscribeTimeScale(ITimeScale scale) {
			scale.IsEnabledChanged += OnScaleIsEnabledChanged;
			scale.ShowHeadersChanged += OnScaleShowHeadersChanged;
		}
		#endregion
		#endregion
		internal override void NavigateNextInterval() {
			NavigateForward();
		}
		internal override void NavigatePrevInterval() {
			NavigateBackward();
		}
		internal override ITimeScale GetBaseTimeScale() {
			return ScaleController.GetMainTimeScale();
		}
		/// <summary>
		/// Returns the selection untouched, so in this view a selection is not clipped to the
		/// visible intervals.
		/// </summary>
		internal override DateTimeRange IntersectWithVisibleIntervals(DateTimeRange selection) {
			return selection;
		}
		internal override DateTimeRange CreateDefaultSelectedInterval() {
			return viewStrategy.CreateDefaultSelectedInterval();
		}
		internal override SchedulerHitInfoBuilder CreateHitInfoBuilder() {
			// Both the timeline and schedule strategies use the same hit-info builder.
			return new ScheduleViewHitInfoBuilder();
		}
		internal override void GoToDate(DateTime date) {
			DateTimeRange interval = DateTimeRange.Empty;
			// Without a limit interval, the base scale's range containing the date is used. If the
			// date is not exactly in a range, the controller's previous range is tried, and then
			// the next one if the previous is empty. With a limit interval, LimitIntervalHelper
			// coerces the date and supplies the interval.
			if (!HasLimitInterval) {
				bool exact = false;
				interval = GetBaseTimeScale().GetTimeRange(date, out exact);
				if (!exact) {
					interval = ScaleController.GetPrevTimeRange(date);
					if (interval.IsEmpty)
						interval = ScaleController.GetNextTimeRange(date);
				}
			} else {
				DateTime navigateStart = LimitIntervalHelper.CoerceTimelineStart(this, date, out interval);
			}
			// Both branches feed the chosen interval and the requested date into
			// VisibleIntervalsHelper.Update.
			VisibleIntervalsHelper.Update(this, date, interval);
		}
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			viewStrategy.MakeAppointmentVisible(appointment);
		}
		internal override TimeIntervalCollection CalculateVisibleIntervals(DateTime start) {
			TimeIntervalCollection visibleIntervals = CreateInnerVisibleIntervals();
			viewStrategy.CalculateVisibleIntervals(start, visibleIntervals);
			return visibleIntervals;
		}
		internal override bool CanZoomIn() {
			return viewStrategy.CanZoomIn();
		}
		internal override bool CanZoomOut() {
			return viewStrategy.CanZoomOut();
		}
		internal override void RecreateVisualData() {
			// Visual data always comes from the current strategy, so it differs between view
			// modes.
			VisualData = viewStrategy.CreateVisualData();
		}
		internal override void MoveSelection(SelectionAction direction, bool continueSelection) {
			ITimeScale baseTimeScale = GetBaseTimeScale();
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			DateTimeRange selectedInterval = Scheduler.SelectedInterval;
			// The anchor is the selection's start when that start precedes the selection
			// controller's own start; otherwise it is the start of the base-scale range that ends
			// the selection. Left and Right moves then step one range from that anchor.
			DateTime start = selectedInterval.Start < Scheduler.CellSelectionController.SelectedInterval.Start ? selectedInterval.Start : baseTimeScale.GetPrevTimeRange(selectedInterval.End).Start;
			DateTimeRange newSelection = selectedInterval;
			int resourceId = visibleResources.IndexOf(Scheduler.SelectedResource);
			bool isResourceChanged = false;
			switch (direction) {
				case SelectionAction.Right:
					newSelection = ScaleController.GetNextTimeRange(start);
					// A step that leaves the scheduler's valid range cancels the whole move: no
					// scrolling and no selection change.
					if (!Scheduler.CheckValidRange(newSelection))
						return;
					break;
				case SelectionAction.Left:
					newSelection = ScaleController.GetPrevTimeRange(start);
					if (!Scheduler.CheckValidRange(newSelection))
						return;
					break;
				case SelectionAction.Down:
					// Up and Down clamp at the first and last visible resource and leave the time
					// selection as it is.
					resourceId = resourceId < visibleResources.Count - 1 ? resourceId + 1 : resourceId;
					isResourceChanged = true;
					break;
				case SelectionAction.Up:
					resourceId = resourceId > 0 ? resourceId - 1 : resourceId;
					isResourceChanged = true;
					break;
				case SelectionAction.Home:
					// Home and End select the base-scale range at the start of the first or last
					// visible interval.
					newSelection = baseTimeScale.GetTimeRange(visibleIntervals.First().Start);
					break;
				case SelectionAction.End:
					newSelection = baseTimeScale.GetTimeRange(visibleIntervals.Last().Start);
					break;
			}
			TimeIntervalCollection innerIntervals = Scheduler.InnerVisibleIntervals;
			// Moving before the visible span makes the new selection's start the scheduler start.
			// Moving past it scrolls by one interval, to the second inner interval's start, when
			// there is more than one; otherwise it jumps to the new start.
			if (newSelection.Start < innerIntervals.Start)
				Scheduler.Start = newSelection.Start;
			if (newSelection.Start >= innerIntervals.End)
				Scheduler.Start = innerIntervals.Count > 1 ? innerIntervals[1].Start : newSelection.Start;
			// Extending the selection takes priority. Otherwise a resource move changes only the
			// selected resource and scrolls it into view, and any other move replaces the
			// selection.
			if (continueSelection)
				Scheduler.CellSelectionController.ContinueSelection(newSelection, false);
			else if (isResourceChanged) {
				ResourceItem newResource = visibleResources[resourceId];
				Scheduler.CellSelectionController.ChangeSelectedResource(newResource);
				EnsureResourceVisible(newResource);
			}
			else
				Scheduler.CellSelectionController.SetSelection(newSelection);
		}
		internal override void UpdateInnerVisibleWorkTime(TimeIntervalCollection visibleIntervals) {
			// Runs only when attached, active and using custom work time.
			if (Scheduler != null && IsActive && Scheduler.IsCustomWorkTime) {
				List<TimeInterval> actualIntervalsList = visibleIntervals.ToList();
				// The intervals are collapsed to distinct calendar dates, each widened to a whole
				// day. Three hourly intervals on one day and one on the next give two day-long
				// intervals, so work times are computed per day for every visible resource.
				List<DateTime> datesList = actualIntervalsList.Select(x => x.Start.Date).Distinct().ToList();
				TimeIntervalCollection actualIntervals = new TimeIntervalCollection();
				datesList.Select(x => new TimeInterval(x, TimeSpan.FromDays(1))).ToList().ForEach(x => actualIntervals.Add(x));
				CalculateWorkTimes(customWorkTimesCache, actualIntervals, Scheduler.VisibleResources);
			}
		}
		/// <summary>
		/// Both scale handlers just tell the strategy; they are attached per scale by
		/// SubscribeTimeScale.
		/// </summary>
		void OnScaleIsEnabledChanged(object sender, ValueChangedEventArgs<bool> e) {
			viewStrategy.OnScaleIsEnabledChanged();
		}
		void OnScaleShowHeadersChanged(object sender, ValueChangedEventArgs<bool> e) {
			viewStrategy.OnScaleShowHeadersChanged();
		}
		private void OnTimeScalesChanged(TimeScaleCollection oldValue, TimeScaleCollection newValue) {
			// The collection handler moves from the old collection to the new one, and then the
			// whole collections are treated as removed and added items, so each scale's
			// subscriptions follow.
			if (oldValue != null)
				oldValue.CollectionChanged -= OnTimeScalesCollectionChanged;
			if (newValue != null)
				newValue.CollectionChanged += OnTimeScalesCollectionChanged;
			OnTimeScalesCollectionChangedCore(oldValue, newValue);
		}
		void OnTimeScalesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Only the items reported in the event arguments are unsubscribed or subscribed;
			// either list may be null.
			OnTimeScalesCollectionChangedCore(e.OldItems, e.NewItems);
		}
		internal virtual void OnTimeScalesCollectionChangedCore(IList oldItems, IList newItems) {
			UpdateTimescaleSubscriptions(oldItems, newItems);
			// Subscriptions are updated before the strategy is told, so it reacts with the
			// handlers already in place.
			viewStrategy.OnTimeScalesCollectionChanged();
		}
		internal void UpdateTimescaleSubscriptions(IList oldScales, IList newScales) {
			// Null lists are skipped, so a replace with only new items, or a removal with only old
			// ones, touches one side only.
			if (oldScales != null)
				foreach (ITimeScale scale in oldScales)
					UnsubscribeTimeScale(scale);
			if (newScales != null)
				foreach (ITimeScale scale in newScales)
					SubscribeTimeScale(scale);
		}
		void OnTimeScalesSourceChanged(DependencyPropertyChangedEventArgs e) {
			// Passes the attached behavior slot, the template, selector and style properties, the
			// target TimeScales collection and the FixedTimeScale factory to the shared items
			// source logic.
			ItemsAttachedBehaviorCore<TimelineView, TimeScaleBase>
				.OnItemsSourcePropertyChanged(this, e, TimeScaleAttachedBehaviorProperty, TimeScaleTemplateProperty, TimeScaleTemplateSelectorProperty, TimeScaleStyleProperty, x => x.TimeScales, x => new FixedTimeScale());
		}
		void OnTimeScaleTemplateChanged(DependencyPropertyChangedEventArgs e) {
			// Re-applies generation through the same attached behavior slot that
			// OnTimeScalesSourceChanged uses.
			ItemsAttachedBehaviorCore<TimelineView, TimeScaleBase>.OnItemsGeneratorTemplatePropertyChanged(this, e, TimeScaleAttachedBehaviorProperty);
		}
		internal void RaiseRequestTimeScaleRulers(RequestTimeScaleRulersEventArgs args) {
			// Handlers receive this view as the sender and may fill the passed arguments; nothing
			// happens when none are attached.
			if (RequestTimeScaleRulers != null)
				RequestTimeScaleRulers(this, args);
		}
	}
	#endregion
}
