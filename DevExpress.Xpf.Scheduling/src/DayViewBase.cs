/*
 * Provides the shared behaviour of day-style scheduler views, in which each visible day is clipped
 * to a time-of-day range and split into time cells. The static constructor registers the view's
 * dependency properties; most change callbacks either queue an ActiveViewChanged rebuild or
 * recompute ActualVisibleTime. A change to ActualVisibleTime then refreshes the intervals and
 * queues a rebuild. Visible day intervals handed in by the scheduler are trimmed to VisibleTime,
 * or to the work time when ShowWorkTimeOnly is set, and stored in one kept collection. Visual data
 * is rebuilt according to the group type, and a locker keeps TopRowTime and the visual data from
 * updating each other in a loop. Zooming steps through the TimeScales list, and work time comes
 * either from the scheduler or from a per-resource cache when custom work times are on.
 */
namespace DevExpress.Xpf.Scheduling {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using DevExpress.Mvvm;
	using DevExpress.Mvvm.UI;
	using DevExpress.Mvvm.UI.Native;
	using DevExpress.Xpf.Core;
	using DevExpress.Xpf.Core.Native;
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.Xpf.Scheduling.VisualData;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.Native;

	/// <summary>
	/// StyleTypedProperty tells designers and style tooling which control type each named style
	/// property targets, so a style assigned to that property is expected to target that control.
	/// </summary>
	[
	StyleTypedProperty(Property = "CellStyle", StyleTargetType = typeof(DevExpress.Xpf.Scheduling.Visual.DayCellControl)),
	StyleTypedProperty(Property = "AllDayCellStyle", StyleTargetType = typeof(DevExpress.Xpf.Scheduling.Visual.AllDayCellControl)),
	StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(DevExpress.Xpf.Scheduling.Visual.DayAppointmentControl)),
	StyleTypedProperty(Property = "AllDayAppointmentStyle", StyleTargetType = typeof(DevExpress.Xpf.Scheduling.Visual.AllDayAppointmentControl)),
	StyleTypedProperty(Property = "TimeRulerCellStyle", StyleTargetType = typeof(DevExpress.Xpf.Scheduling.Visual.TimeRulerCellControl))
	]
	public abstract class DayViewBase : SchedulerViewBase {
		public static readonly DependencyProperty ShowAllDayAppointmentStatusProperty;
		public static readonly DependencyProperty ShowAllDayAppointmentIntervalProperty;
		public static readonly DependencyProperty ShowAllDayAppointmentLocationProperty;
		public static readonly DependencyProperty ShowAllDayAppointmentDescriptionProperty;
		public static readonly DependencyProperty ShowAllDayAppointmentArrowImagesProperty;
		public static readonly DependencyProperty ShowAllDayAppointmentRecurrenceImageProperty;
		public static readonly DependencyProperty ShowAllDayAppointmentReminderImageProperty;
		public static readonly DependencyProperty AllDayAppointmentIntervalStringFormatProperty;
		public static readonly DependencyProperty AllDayAppointmentFullIntervalStringFormatProperty;
		public static readonly DependencyProperty AllDayAppointmentLeftArrowTextStringFormatProperty;
		public static readonly DependencyProperty AllDayAppointmentRightArrowTextStringFormatProperty;
		/// <summary>
		/// Public identifier of the read-only ActualVisibleTime property. Outside code can read and
		/// bind to it, but only this class holds the key needed to write it.
		/// </summary>
		public static readonly DependencyProperty ActualVisibleTimeProperty;
		/// <summary>
		/// Write key for ActualVisibleTime. It stays private so that only SetActualVisibleTime,
		/// through the private setter, can change the value.
		/// </summary>
		static readonly DependencyPropertyKey ActualVisibleTimePropertyKey;
		public static readonly DependencyProperty DateHeaderUseUpperCaseProperty;
		public static readonly DependencyProperty DateHeaderStringFormatProperty;
		public static readonly DependencyProperty DateHeaderStringFormatsProperty;
		public static readonly DependencyProperty HighlightNonworkingHoursProperty;
		public static readonly DependencyProperty ShowAllDayAreaProperty;
		public static readonly DependencyProperty ShowTimeIndicatorOverAppointmentProperty;
		public static readonly DependencyProperty ShowWorkTimeOnlyProperty;
		public static readonly DependencyProperty SnapToCellsModeProperty;
		public static readonly DependencyProperty TimeRegionSnapToCellsModeProperty;
		public static readonly DependencyProperty TimeIndicatorVisibilityProperty;
		public static readonly DependencyProperty TimeMarkerVisibilityProperty;
		public static readonly DependencyProperty CellMinHeightProperty;
		public static readonly DependencyProperty AllDayAppointmentMinHeightProperty;
		public static readonly DependencyProperty AppointmentMinHeightProperty;
		public static readonly DependencyProperty AllDaySeparatorSizeProperty;
		public static readonly DependencyProperty AllDayAreaMinHeightProperty;
		/// <summary>
		/// Attached property that stores the items-generator behaviour which turns TimeRulersSource
		/// items into TimeRuler objects. It is marked so the dependency-property consistency
		/// checker skips it, because it has no matching CLR wrapper property.
		/// </summary>
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty TimeRulerAttachedBehaviorProperty;
		public static readonly DependencyProperty TimeRulersProperty;
		public static readonly DependencyProperty TimeRulersSourceProperty;
		public static readonly DependencyProperty TimeRulerTemplateProperty;
		public static readonly DependencyProperty TimeScaleProperty;
		public static readonly DependencyProperty TimeScalesProperty;
		public static readonly DependencyProperty TimeRulerSizeProperty;
		public static readonly DependencyProperty VisibleTimeProperty;
		public static readonly DependencyProperty CellStyleProperty;
		public static readonly DependencyProperty CellContentTemplateProperty;
		public static readonly DependencyProperty CellContentTemplateSelectorProperty;
		public static readonly DependencyProperty AllDayCellStyleProperty;
		public static readonly DependencyProperty AllDayCellContentTemplateProperty;
		public static readonly DependencyProperty AllDayCellContentTemplateSelectorProperty;
		public static readonly DependencyProperty AppointmentStyleProperty;
		public static readonly DependencyProperty AppointmentContentTemplateProperty;
		public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
		public static readonly DependencyProperty AllDayAppointmentStyleProperty;
		public static readonly DependencyProperty AllDayAppointmentContentTemplateProperty;
		public static readonly DependencyProperty AllDayAppointmentContentTemplateSelectorProperty;
		public static readonly DependencyProperty TimeRulerCellStyleProperty;
		public static readonly DependencyProperty TopRowTimeProperty;
		public static readonly DependencyProperty IsHorizontalScrollSnappingEnabledProperty;
		public static readonly DependencyProperty IsHorizontalPerPixelScrollingEnabledProperty;
		public static readonly DependencyProperty IsVerticalPerPixelScrollingEnabledProperty;
		/// <summary>
		/// Registers every dependency property of the class once, when the type is initialized.
		/// Properties registered without a change callback, such as AllDayAreaMinHeight,
		/// TimeRulerSize, AllDaySeparatorSize and TimeScales, trigger no work here; any effect they
		/// have comes from consumers that read or bind to them.
		/// </summary>
		static DayViewBase() {
			// The date-header default list is chosen once, at type initialization, from
			// SchedulerControl.UseClassicStyle, so a later change to that flag does not alter the
			// default of existing registrations. The OverrideMetadata calls give this family of
			// views its own defaults for the inherited appointment display flags. The all-day
			// string formats run validate-on-change and coerce callbacks from FormatHelper.
			// ActualVisibleTime starts as a full day and is read-only, while VisibleTime also
			// defaults to a full day. TopRowTime defaults to 9 hours, and OnAttached may replace
			// that with the work-time start.
			var dProp = DependencyPropertyRegistrator<DayViewBase>.New()
				.Register(x => x.DateHeaderUseUpperCase, out DateHeaderUseUpperCaseProperty, true, x => { x.UpdateViewControl(); })
				.Register(x => x.DateHeaderStringFormat, out DateHeaderStringFormatProperty, null, x => { x.UpdateViewControl(); })
				.Register(x => x.DateHeaderStringFormats, out DateHeaderStringFormatsProperty,
#pragma warning disable 0612, 0618
					SchedulerControl.UseClassicStyle ? FormatHelper.DayViewDateHeaderStringFormats_Classic : FormatHelper.DayViewDateHeaderStringFormats, x => { x.UpdateViewControl(); })
#pragma warning restore 0612, 0618
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentStatusProperty, true)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentIntervalProperty, false)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentLocationProperty, true)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentDescriptionProperty, false)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentArrowImagesProperty, false)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentRecurrenceImageProperty, true)
				.OverrideMetadata(SchedulerViewBase.ShowAppointmentReminderImageProperty, true)
				.Register(x => x.ShowAllDayAppointmentStatus, out ShowAllDayAppointmentStatusProperty, true)
				.Register(x => x.ShowAllDayAppointmentInterval, out ShowAllDayAppointmentIntervalProperty, false)
				.Register(x => x.ShowAllDayAppointmentLocation, out ShowAllDayAppointmentLocationProperty, true)
				.Register(x => x.ShowAllDayAppointmentDescription, out ShowAllDayAppointmentDescriptionProperty, false)
				.Register(x => x.ShowAllDayAppointmentArrowImages, out ShowAllDayAppointmentArrowImagesProperty, true)
				.Register(x => x.ShowAllDayAppointmentRecurrenceImage, out ShowAllDayAppointmentRecurrenceImageProperty, true)
				.Register(x => x.ShowAllDayAppointmentReminderImage, out ShowAllDayAppointmentReminderImageProperty, true)
				.Register(x => x.AllDayAppointmentIntervalStringFormat, out AllDayAppointmentIntervalStringFormatProperty, FormatHelper.AppointmentIntervalStringFormat,
					(x, oldValue, newValue) => FormatHelper.ValidateAppointmentIntervalStringFormat(newValue), (x, v) => FormatHelper.CoerceAppointmentIntervalStringFormat(v))
				.Register(x => x.AllDayAppointmentFullIntervalStringFormat, out AllDayAppointmentFullIntervalStringFormatProperty, FormatHelper.AppointmentFullIntervalStringFormat,
					(x, oldValue, newValue) => FormatHelper.ValidateAppointmentFullIntervalStringFormat(newValue), (x, v) => FormatHelper.CoerceAppointmentFullIntervalStringFormat(v))
				.Register(x => x.AllDayAppointmentLeftArrowTextStringFormat, out AllDayAppointmentLeftArrowTextStringFormatProperty, FormatHelper.AppointmentLeftArrowTextStringFormat,
					(x, oldValue, newValue) => FormatHelper.ValidateAppointmentLeftArrowTextStringFormat(newValue), (x, v) => FormatHelper.CoerceAppointmentLeftArrowTextStringFormat(v))
				.Register(x => x.AllDayAppointmentRightArrowTextStringFormat, out AllDayAppointmentRightArrowTextStringFormatProperty, FormatHelper.AppointmentRightArrowTextStringFormat,
					(x, oldValue, newValue) => FormatHelper.ValidateAppointmentRightArrowTextStringFormat(newValue), (x, v) => FormatHelper.CoerceAppointmentRightArrowTextStringFormat(v))
				.RegisterReadOnly(x => x.ActualVisibleTime, out ActualVisibleTimePropertyKey, out ActualVisibleTimeProperty, TimeSpanRange.Day, (x, oldValue, newValue) => x.OnActualVisibleTimeChanged(oldValue, newValue))
				.Register(x => x.HighlightNonworkingHours, out HighlightNonworkingHoursProperty, true, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.ShowAllDayArea, out ShowAllDayAreaProperty, true, (x, oldValue, newValue) => x.OnShowAllDayAreaChanged(oldValue, newValue))
				.Register(x => x.ShowTimeIndicatorOverAppointment, out ShowTimeIndicatorOverAppointmentProperty, false)
				.Register(x => x.ShowWorkTimeOnly, out ShowWorkTimeOnlyProperty, false, (x, oldValue, newValue) => x.OnShowWorkTimeOnlyChanged(oldValue, newValue))
				.Register(x => x.SnapToCellsMode, out SnapToCellsModeProperty, SnapToCellsMode.Always, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.TimeRegionSnapToCellsMode, out TimeRegionSnapToCellsModeProperty, TimeRegionSnapToCellsMode.Never, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.TimeIndicatorVisibility, out TimeIndicatorVisibilityProperty, TimeIndicatorVisibility.CurrentDate, (x, oldValue, newValue) => x.OnTimeIndicatorVisibilityChanged(oldValue, newValue))
				.Register(x => x.TimeMarkerVisibility, out TimeMarkerVisibilityProperty, TimeMarkerVisibility.Always, x => x.OnTimeMarkerVisibilityChanged())
				.Register(x => x.CellMinHeight, out CellMinHeightProperty, 23.0, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.AllDayAppointmentMinHeight, out AllDayAppointmentMinHeightProperty, 20.0)
				.Register(x => x.AppointmentMinHeight, out AppointmentMinHeightProperty, 20.0, x => x.QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged))
				.Register(x => x.AllDaySeparatorSize, out AllDaySeparatorSizeProperty, 0.0)
				.Register(x => x.AllDayAreaMinHeight, out AllDayAreaMinHeightProperty, 44.0)
				.Register(x => x.TimeRulers, out TimeRulersProperty, null, (x, oldValue, newValue) => x.OnTimeRulersChanged(oldValue, newValue),
					(x, value) => x.CoerceTimeRulers(value))
				.Register(x => x.TimeRulersSource, out TimeRulersSourceProperty, null, (x, e) => x.OnTimeRulersSourceChanged(e))
				.Register(x => x.TimeRulerTemplate, out TimeRulerTemplateProperty, null, (x, e) => x.OnTimeRulerTemplateChanged(e))
				.Register(x => x.TimeScale, out TimeScaleProperty, TimeSpan.FromMinutes(30), (x, oldValue, newValue) => x.OnTimeScaleChanged(oldValue, newValue))
				.Register(x => x.TimeScales, out TimeScalesProperty, null)
				.Register(x => x.TimeRulerSize, out TimeRulerSizeProperty, 52.0)
				.Register(x => x.VisibleTime, out VisibleTimeProperty, TimeSpanRange.Day, (x, oldValue, newValue) => x.OnVisibleTimeChanged(oldValue, newValue))
				.Register(x => x.CellStyle, out CellStyleProperty, null)
				.Register(x => x.CellContentTemplate, out CellContentTemplateProperty, null)
				.Register(x => x.CellContentTemplateSelector, out CellContentTemplateSelectorProperty, null)
				.Register(x => x.AllDayCellStyle, out AllDayCellStyleProperty, null)
				.Register(x => x.AllDayCellContentTemplate, out AllDayCellContentTemplateProperty, null)
				.Register(x => x.AllDayCellContentTemplateSelector, out AllDayCellContentTemplateSelectorProperty, null)
				.Register(x => x.AppointmentStyle, out AppointmentStyleProperty, null)
				.Register(x => x.AppointmentContentTemplate, out AppointmentContentTemplateProperty, null)
				.Register(x => x.AppointmentContentTemplateSelector, out AppointmentContentTemplateSelectorProperty, null)
				.Register(x => x.AllDayAppointmentStyle, out AllDayAppointmentStyleProperty, null)
				.Register(x => x.AllDayAppointmentContentTemplate, out AllDayAppointmentContentTemplateProperty, null)
				.Register(x => x.AllDayAppointmentContentTemplateSelector, out AllDayAppointmentContentTemplateSelectorProperty, null)
				.Register(x => x.TimeRulerCellStyle, out TimeRulerCellStyleProperty, null)
				.Register(x => x.TopRowTime, out TopRowTimeProperty, TimeSpan.FromHours(9.0), (x, oldValue, newValue) => x.OnTopRowTimeChanged(oldValue, newValue))
				.Register(x => x.IsHorizontalScrollSnappingEnabled, out IsHorizontalScrollSnappingEnabledProperty, false)
				.Register(x => x.IsHorizontalPerPixelScrollingEnabled, out IsHorizontalPerPixelScrollingEnabledProperty, true)
				.Register(x => x.IsVerticalPerPixelScrollingEnabled, out IsVerticalPerPixelScrollingEnabledProperty, true);
			// Registers the attached property that holds the TimeRuler items-generator behaviour.
			// It is registered outside the fluent chain because it is an attached property of type
			// ItemsAttachedBehaviorCore rather than a wrapped instance property.
			TimeRulerAttachedBehaviorProperty = DependencyProperty.RegisterAttached("TimeRulerAttachedBehavior", typeof(ItemsAttachedBehaviorCore<DayViewBase, TimeRuler>), typeof(DayViewBase));
		}
		[Description("Gets or sets whether to display the status bar within appointments in the all-day area. This is a dependency property.")]
		public bool ShowAllDayAppointmentStatus { get { return (bool)GetValue(ShowAllDayAppointmentStatusProperty); } set { SetValue(ShowAllDayAppointmentStatusProperty, value); } }
		[Description("Gets or sets whether to display the start and end date and time within appointments in the all-day area. This is a dependency property.")]
		public bool ShowAllDayAppointmentInterval { get { return (bool)GetValue(ShowAllDayAppointmentIntervalProperty); } set { SetValue(ShowAllDayAppointmentIntervalProperty, value); } }
		[Description("Gets or sets whether to display the location within appointments in the all-day area. This is a dependency property.")]
		public bool ShowAllDayAppointmentLocation { get { return (bool)GetValue(ShowAllDayAppointmentLocationProperty); } set { SetValue(ShowAllDayAppointmentLocationProperty, value); } }
		[Description("Gets or sets whether to display descriptions within appointments in the all-day area. This is a dependency property.")]
		public bool ShowAllDayAppointmentDescription { get { return (bool)GetValue(ShowAllDayAppointmentDescriptionProperty); } set { SetValue(ShowAllDayAppointmentDescriptionProperty, value); } }
		[Description("Gets or sets whether to display arrows that indicate appointments that last more than one day for appointments in the all-day area. This is a dependency property.")]
		public bool ShowAllDayAppointmentArrowImages { get { return (bool)GetValue(ShowAllDayAppointmentArrowImagesProperty); } set { SetValue(ShowAllDayAppointmentArrowImagesProperty, value); } }
		[Description("Gets or sets whether to display icons that indicate recurring appointments in the all-day area. This is a dependency property.")]
		public bool ShowAllDayAppointmentRecurrenceImage { get { return (bool)GetValue(ShowAllDayAppointmentRecurrenceImageProperty); } set { SetValue(ShowAllDayAppointmentRecurrenceImageProperty, value); } }
		[Description("Gets or sets whether to display icons that indicate reminders for appointments in the all-day area. This is a dependency property.")]
		public bool ShowAllDayAppointmentReminderImage { get { return (bool)GetValue(ShowAllDayAppointmentReminderImageProperty); } set { SetValue(ShowAllDayAppointmentReminderImageProperty, value); } }
		[Description("Gets or sets the format of the string displayed in appointments in the all-day area that indicate the interval of an appointment. This is a dependency property.")]
		public string AllDayAppointmentIntervalStringFormat { get { return (string)GetValue(AllDayAppointmentIntervalStringFormatProperty); } set { SetValue(AllDayAppointmentIntervalStringFormatProperty, value); } }
		[Description("Gets or sets the format of the string displayed in appointments in the all-day area that indicate the full interval of an appointment. This is a dependency property")]
		public string AllDayAppointmentFullIntervalStringFormat { get { return (string)GetValue(AllDayAppointmentFullIntervalStringFormatProperty); } set { SetValue(AllDayAppointmentFullIntervalStringFormatProperty, value); } }
		[Description("Gets or sets the format of the string displayed in appointments in the all-day area that do not fit in the view area. This is a dependency property.")]
		public string AllDayAppointmentLeftArrowTextStringFormat { get { return (string)GetValue(AllDayAppointmentLeftArrowTextStringFormatProperty); } set { SetValue(AllDayAppointmentLeftArrowTextStringFormatProperty, value); } }
		[Description("Gets or sets the format of the string displayed in appointments in the all-day area that do not fit in the view area. This is a dependency property.")]
		public string AllDayAppointmentRightArrowTextStringFormat { get { return (string)GetValue(AllDayAppointmentRightArrowTextStringFormatProperty); } set { SetValue(AllDayAppointmentRightArrowTextStringFormatProperty, value); } }
		/// <summary>
		/// The setter is private and writes through the property key. SetActualVisibleTime is the
		/// only route used to change the value, and each change runs OnActualVisibleTimeChanged.
		/// </summary>
		public TimeSpanRange ActualVisibleTime { get { return (TimeSpanRange)GetValue(ActualVisibleTimeProperty); } private set { SetValue(ActualVisibleTimePropertyKey, value); } }
		[Description("Specifies whether to capitalize the header text. This is a dependency property.")]
		public bool DateHeaderUseUpperCase { get { return (bool)GetValue(DateHeaderUseUpperCaseProperty); } set { SetValue(DateHeaderUseUpperCaseProperty, value); } }
		[Description("Specifies the format of the string displayed in date headers. This is a dependency property.")]
		public string DateHeaderStringFormat { get { return (string)GetValue(DateHeaderStringFormatProperty); } set { SetValue(DateHeaderStringFormatProperty, value); } }
		[Description("Specifies the formats of the string displayed in date headers. This is a dependency property.")]
		public IEnumerable<string> DateHeaderStringFormats { get { return (IEnumerable<string>)GetValue(DateHeaderStringFormatsProperty); } set { SetValue(DateHeaderStringFormatsProperty, value); } }
		/// <summary>
		/// A single DateHeaderStringFormat, when set, overrides the list. For example, setting it
		/// to one pattern yields a one-element array holding that pattern. When it is null, the
		/// DateHeaderStringFormats list, whether the default or user-supplied, is returned
		/// unchanged.
		/// </summary>
		internal IEnumerable<string> ActualDateHeaderStringFormats {
			get { return DateHeaderStringFormat == null ? DateHeaderStringFormats : new string[] { DateHeaderStringFormat }; }
		}
		[Description("Specifies whether to highlight non-working hours. This is a dependency property.")]
		public bool HighlightNonworkingHours { get { return (bool)GetValue(HighlightNonworkingHoursProperty); } set { SetValue(HighlightNonworkingHoursProperty, value); } }
		[Description("Gets or sets a value indicating whether the All-Day Area is shown in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public bool ShowAllDayArea { get { return (bool)GetValue(ShowAllDayAreaProperty); } set { SetValue(ShowAllDayAreaProperty, value); } }
		[Description("Gets or sets a value indicating whether the Time Indicator is displayed over appointments in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public bool ShowTimeIndicatorOverAppointment { get { return (bool)GetValue(ShowTimeIndicatorOverAppointmentProperty); } set { SetValue(ShowTimeIndicatorOverAppointmentProperty, value); } }
		[Description("Gets or sets a value indicating whether the SchedulerControl should show its data only for the working hours in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public bool ShowWorkTimeOnly { get { return (bool)GetValue(ShowWorkTimeOnlyProperty); } set { SetValue(ShowWorkTimeOnlyProperty, value); } }
		[Description("Gets or sets the method of snapping appointments to time cells in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public SnapToCellsMode SnapToCellsMode { get { return (SnapToCellsMode)GetValue(SnapToCellsModeProperty); } set { SetValue(SnapToCellsModeProperty, value); } }
		[Description("")]
		public TimeRegionSnapToCellsMode TimeRegionSnapToCellsMode {
			get { return (TimeRegionSnapToCellsMode)GetValue(TimeRegionSnapToCellsModeProperty); }
			set { SetValue(TimeRegionSnapToCellsModeProperty, value); }
		}
		[Description("Gets or sets a mode that specifies how to display the Time Indicator in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public TimeIndicatorVisibility TimeIndicatorVisibility { get { return (TimeIndicatorVisibility)GetValue(TimeIndicatorVisibilityProperty); } set { SetValue(TimeIndicatorVisibilityProperty, value); } }
		[Description("Gets or sets the time marker's visibility for all time rulers in the view. This is a dependency property.")]
		public TimeMarkerVisibility TimeMarkerVisibility { get { return (TimeMarkerVisibility)GetValue(TimeMarkerVisibilityProperty); } set { SetValue(TimeMarkerVisibilityProperty, value); } }
		[Description("Gets or sets the minimum height of time cells in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public double CellMinHeight { get { return (double)GetValue(CellMinHeightProperty); } set { SetValue(CellMinHeightProperty, value); } }
		[Description("Gets or sets the height of all-day appointments in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public double AllDayAppointmentMinHeight { get { return (double)GetValue(AllDayAppointmentMinHeightProperty); } set { SetValue(AllDayAppointmentMinHeightProperty, value); } }
		[Description("Gets or sets the minimum height of appointments in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public double AppointmentMinHeight { get { return (double)GetValue(AppointmentMinHeightProperty); } set { SetValue(AppointmentMinHeightProperty, value); } }
		[Description("Gets or sets the height of a separator bar between the all-day area and the main area of the Day View, Work Week View, and Week View. This is a dependency property.")]
		public double AllDaySeparatorSize { get { return (double)GetValue(AllDaySeparatorSizeProperty); } set { SetValue(AllDaySeparatorSizeProperty, value); } }
		[Description("Gets or sets the minimum height of the All-Day Area. This is a dependency property.")]
		public double AllDayAreaMinHeight { get { return (double)GetValue(AllDayAreaMinHeightProperty); } set { SetValue(AllDayAreaMinHeightProperty, value); } }
		[Description("Gets or sets the collection of TimeRuler objects for the current view. This is a dependency property.")]
		public TimeRulerCollection TimeRulers { get { return (TimeRulerCollection)GetValue(TimeRulersProperty); } set { SetValue(TimeRulersProperty, value); } }
		[Description("Gets or sets the source from which time rulers are generated. This is a dependency property.")]
		public IEnumerable TimeRulersSource { get { return (IEnumerable)GetValue(TimeRulersSourceProperty); } set { SetValue(TimeRulersSourceProperty, value); } }
		[Description("Gets or sets a template that describes time rulers. This is a dependency property.")]
		public DataTemplate TimeRulerTemplate { get { return (DataTemplate)GetValue(TimeRulerTemplateProperty); } set { SetValue(TimeRulerTemplateProperty, value); } }
		[Description("Gets or sets the time interval for time slots in the scheduling area.")]
		public TimeSpan TimeScale { get { return (TimeSpan)GetValue(TimeScaleProperty); } set { SetValue(TimeScaleProperty, value); } }
		[Description("Gets or sets the time intervals from which end-users can choose to set the time slot interval.")]
		public TimeSpanCollection TimeScales { get { return (TimeSpanCollection)GetValue(TimeScalesProperty); } set { SetValue(TimeScalesProperty, value); } }
		[Description("Gets or sets the value that specifies the time ruler size. This is a dependency property.")]
		public double TimeRulerSize { get { return (double)GetValue(TimeRulerSizeProperty); } set { SetValue(TimeRulerSizeProperty, value); } }
		[Description("Gets or sets the time of the view's day interval for the Day View, Work Week View, and Week View. This is a dependency property.")]
		public TimeSpanRange VisibleTime { get { return (TimeSpanRange)GetValue(VisibleTimeProperty); } set { SetValue(VisibleTimeProperty, value); } }
		[Description("Gets or sets the time of the topmost row which is currently shown in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public TimeSpan TopRowTime { get { return (TimeSpan)GetValue(TopRowTimeProperty); } set { SetValue(TopRowTimeProperty, value); } }
		[Description("Gets or sets a value indicating whether the Scheduler should snap to the left-edge of the closest time cell column when scrolling completes. This is a dependency property.")]
		public bool IsHorizontalScrollSnappingEnabled { get { return (bool)GetValue(IsHorizontalScrollSnappingEnabledProperty); } set { SetValue(IsHorizontalScrollSnappingEnabledProperty, value); } }
		[Description("Specifies whether the horizontal scrolling is per-pixel. This is a dependency property.")]
		public bool IsHorizontalPerPixelScrollingEnabled { get { return (bool)GetValue(IsHorizontalPerPixelScrollingEnabledProperty); } set { SetValue(IsHorizontalPerPixelScrollingEnabledProperty, value); } }
		[Description("Specifies whether the vertical scrolling is per-pixel. This is a dependency property.")]
		public bool IsVerticalPerPixelScrollingEnabled { get { return (bool)GetValue(IsVerticalPerPixelScrollingEnabledProperty); } set { SetValue(IsVerticalPerPixelScrollingEnabledProperty, value); } }
		[Description("Gets or sets the style of time cells in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public Style CellStyle { get { return (Style)GetValue(CellStyleProperty); } set { SetValue(CellStyleProperty, value); } }
		[Description("Gets or sets the data template used to display the content of time cells in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public DataTemplate CellContentTemplate { get { return (DataTemplate)GetValue(CellContentTemplateProperty); } set { SetValue(CellContentTemplateProperty, value); } }
		[Description("Gets or sets an object that selects a time cell content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector CellContentTemplateSelector { get { return (DataTemplateSelector)GetValue(CellContentTemplateSelectorProperty); } set { SetValue(CellContentTemplateSelectorProperty, value); } }
		[Description("Gets or sets the style of all-day area cells in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public Style AllDayCellStyle { get { return (Style)GetValue(AllDayCellStyleProperty); } set { SetValue(AllDayCellStyleProperty, value); } }
		[Description("Gets or sets the data template used to display the content of all-day area cells in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public DataTemplate AllDayCellContentTemplate { get { return (DataTemplate)GetValue(AllDayCellContentTemplateProperty); } set { SetValue(AllDayCellContentTemplateProperty, value); } }
		[Description("Gets or sets an object that selects an all-day cell content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector AllDayCellContentTemplateSelector { get { return (DataTemplateSelector)GetValue(AllDayCellContentTemplateSelectorProperty); } set { SetValue(AllDayCellContentTemplateSelectorProperty, value); } }
		[Description("Gets or sets the style of appointments in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public Style AppointmentStyle { get { return (Style)GetValue(AppointmentStyleProperty); } set { SetValue(AppointmentStyleProperty, value); } }
		[Description("Gets or sets the data template used to display the content of appointments in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public DataTemplate AppointmentContentTemplate { get { return (DataTemplate)GetValue(AppointmentContentTemplateProperty); } set { SetValue(AppointmentContentTemplateProperty, value); } }
		[Description("Gets or sets an object that selects an appointment content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector AppointmentContentTemplateSelector { get { return (DataTemplateSelector)GetValue(AppointmentContentTemplateSelectorProperty); } set { SetValue(AppointmentContentTemplateSelectorProperty, value); } }
		[Description("Gets or sets the style of all-day appointments in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public Style AllDayAppointmentStyle { get { return (Style)GetValue(AllDayAppointmentStyleProperty); } set { SetValue(AllDayAppointmentStyleProperty, value); } }
		[Description("Gets or sets the data template used to display the content of all-day appointments in the Day View, Work Week View, and Week View. This is a dependency property.")]
		public DataTemplate AllDayAppointmentContentTemplate { get { return (DataTemplate)GetValue(AllDayAppointmentContentTemplateProperty); } set { SetValue(AllDayAppointmentContentTemplateProperty, value); } }
		[Description("Gets or sets an object that selects an all-day appointment content template based on custom logic. This is a dependency property.")]
		public DataTemplateSelector AllDayAppointmentContentTemplateSelector { get { return (DataTemplateSelector)GetValue(AllDayAppointmentContentTemplateSelectorProperty); } set { SetValue(AllDayAppointmentContentTemplateSelectorProperty, value); } }
		[Description("Gets or sets the style of the time ruler cells. This is a dependency property.")]
		public Style TimeRulerCellStyle { get { return (Style)GetValue(TimeRulerCellStyleProperty); } set { SetValue(TimeRulerCellStyleProperty, value); } }
		/// <summary>
		/// Guards TopRowTime synchronisation. RecreateVisualData holds this lock while pushing the
		/// top row into new visual data, and OnTopRowTimeChanged only acts when the lock is free,
		/// so neither side feeds back into the other.
		/// </summary>
		readonly Locker topRowTimeLocker = new Locker();
		/// <summary>
		/// Per-interval and per-resource work-time ranges, used only when
		/// Scheduler.IsCustomWorkTime is true. CalculateWorkTimes fills the cache from
		/// UpdateInnerVisibleWorkTimeCore, and ActualWorkTime and TryGetWorkTimes read it.
		/// </summary>
		readonly CustomDayWorkTimesCache customWorkTimesCache = new CustomDayWorkTimesCache();
		/// <summary>
		/// Visible days trimmed to the actual visible time of day. The field is readonly, so the
		/// same instance is kept for the view's lifetime and is updated in place with TransformTo,
		/// never replaced.
		/// </summary>
		readonly TimeIntervalCollection innerActualVisibleIntervals;
		/// <summary>
		/// True only inside AssignTimeRulers. While it is set, CoerceTimeRulers and
		/// OnTimeRulersChanged pass the value through without running the SchedulerComponentHelper
		/// logic.
		/// </summary>
		bool suppressTimeRulersChangeHandler;
		/// <summary>
		/// Gives each instance its own TimeRulers and TimeScales collections, because the
		/// registered defaults are null. SetCurrentValue is used so the value source is not turned
		/// into a local value, and a XAML assignment or binding can still replace these
		/// collections. OnInitialized later fills them with defaults if they are still empty.
		/// </summary>
		protected DayViewBase() {
			this.innerActualVisibleIntervals = new TimeIntervalCollection();
			this.SetCurrentValue(TimeRulersProperty, new TimeRulerCollection());
			this.SetCurrentValue(TimeScalesProperty, new TimeSpanCollection());
		}
		/// <summary>
		/// Internal path for replacing the ruler collection without the usual coercion and change
		/// handling. The flag is raised around the SetCurrentValue call so that both callbacks see
		/// it, and lowered afterwards so that later public assignments go through the helper again.
		/// </summary>
		internal void AssignTimeRulers(TimeRulerCollection value) {
			suppressTimeRulersChangeHandler = true;
			SetCurrentValue(TimeRulersProperty, value);
			suppressTimeRulersChangeHandler = false;
		}
		/// <summary>
		/// Ordinary assignments are coerced by SchedulerComponentHelper, with false passed as its
		/// flag. During AssignTimeRulers the value is returned as given.
		/// </summary>
		TimeRulerCollection CoerceTimeRulers(TimeRulerCollection value) {
			if(suppressTimeRulersChangeHandler)
				return value;
			return SchedulerComponentHelper.CoerceProperty(this, value, false);
		}
		/// <summary>
		/// Hands the old and new collections to SchedulerComponentHelper.OnPropertyChanged, except
		/// during AssignTimeRulers, when the change is ignored.
		/// </summary>
		void OnTimeRulersChanged(TimeRulerCollection oldValue, TimeRulerCollection newValue) {
			if(suppressTimeRulersChangeHandler)
				return;
			SchedulerComponentHelper.OnPropertyChanged(this, oldValue, newValue);
		}
		/// <summary>
		/// Delegates to the current visual data. This requires VisualData to be set and to be a
		/// DayViewVisualDataBase; a null VisualData would make the property throw.
		/// </summary>
		internal TimeSpan BottomRowTime { get { return ((DayViewVisualDataBase)VisualData).CalcBottomRowTime(); } }
		protected override bool IsRightCellContextMenuPlacementMode { get { return false; } }
		/// <summary>
		/// Resolves in three steps. With no attached scheduler, it uses the registered default of
		/// SchedulerControl.WorkTime. With custom work time, it uses the cache's total range across
		/// all cached ranges. Otherwise it uses Scheduler.WorkTime directly.
		/// </summary>
		internal override TimeSpanRange ActualWorkTime {
			get {
				if(Scheduler == null)
					return (TimeSpanRange)SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue;
				if(Scheduler.IsCustomWorkTime)
					return customWorkTimesCache.TotalRange;
				return Scheduler.WorkTime;
			}
		}
		/// <summary>
		/// Exposes the trimmed collection that UpdateVisibleIntervals and
		/// UpdateVisibleIntervalsAfterUpdateVisibleResources keep current.
		/// </summary>
		internal override TimeIntervalCollection InnerActualVisibleIntervals { get { return innerActualVisibleIntervals; } }
		/// <summary>
		/// Snaps a selection to the time-cell grid. The start is floored with TimeScale, anchored
		/// at the selection day's date plus the visible-time start. The end is ceiled with
		/// TimeScale, anchored at the visible-time start.
		/// </summary>
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			TimeSpan visibleTimeStart = ActualVisibleTime.Start;
			DateTime actualStart = interval.Start.Date.Add(visibleTimeStart);
			DateTime realDayViewStart = interval.Start;
			// An open start (DateTime.MinValue) with a real end is replaced by the end minus one
			// tick. For example, MinValue–10:00 is rounded from 09:59:59.9999999, which keeps the
			// floored start inside the cell just before the end.
			if((interval.Start == DateTime.MinValue) && (interval.End != DateTime.MinValue))
				realDayViewStart = interval.End.AddTicks(-1);
			DateTime roundedStart = DateTimeHelper.Floor(realDayViewStart, TimeScale, actualStart);
			DateTime roundedEnd = DateTimeHelper.Ceil(interval.End, TimeScale, visibleTimeStart);
			return new DateTimeRange(roundedStart, roundedEnd);
		}
		/// <summary>
		/// Scrolls resources by the fewest positions that make the given resource visible. A
		/// ResourcesPerPage of 0 is treated as every visible resource on one page. For example,
		/// with 3 per page, a first index of 2 and a target index of 7: Floor(2+3)=5 is not greater
		/// than 7, so the first index becomes 7-3+1=5 and resources 5 to 7 are shown. A target of 1
		/// is before 2, so the first index simply becomes 1. A target between the two bounds
		/// changes nothing.
		/// </summary>
		public override void EnsureResourceVisible(ResourceItem resource) {
			double newFirstVisibleResourceIndex = this.VisibleResources.IndexOf(resource);
			double pageCount = this.ResourcesPerPage == 0 ? this.VisibleResources.Count : this.ResourcesPerPage;
			if(this.FirstVisibleResourceIndex > newFirstVisibleResourceIndex) {
				this.FirstVisibleResourceIndex = newFirstVisibleResourceIndex;
			}
			else if(Math.Floor(this.FirstVisibleResourceIndex + pageCount) <= newFirstVisibleResourceIndex) {
				this.FirstVisibleResourceIndex = newFirstVisibleResourceIndex - pageCount + 1;
			}
		}
		/// <summary>
		/// Moves TimeScale to the entry after the one nearest the current value in TimeScales.
		/// Which direction that is depends on how the TimeScales list is ordered. Nothing happens
		/// when no nearest entry is found or the current entry is the last one.
		/// </summary>
		public override void ZoomIn() {
			int currentSlotIndex = TimeScales.FindNearestTimeSpanIndex(TimeScale);
			if(!CanZoomInCore(currentSlotIndex))
				return;
			TimeScale = TimeScales[currentSlotIndex + 1];
		}
		/// <summary>
		/// Mirror of ZoomIn: moves to the previous TimeScales entry, and does nothing at index 0 or
		/// when no nearest entry is found.
		/// </summary>
		public override void ZoomOut() {
			int currentSlotIndex = TimeScales.FindNearestTimeSpanIndex(TimeScale);
			if(!CanZoomOutCore(currentSlotIndex))
				return;
			TimeScale = TimeScales[currentSlotIndex - 1];
		}
		/// <summary>
		/// Uses the same nearest-index lookup and bounds check as ZoomIn, so this answer always
		/// matches whether ZoomIn would act.
		/// </summary>
		internal override bool CanZoomIn() {
			return CanZoomInCore(TimeScales.FindNearestTimeSpanIndex(TimeScale));
		}
		internal override bool CanZoomOut() {
			return CanZoomOutCore(TimeScales.FindNearestTimeSpanIndex(TimeScale));
		}
		/// <summary>
		/// A new selection manager is built for each call from the scheduler and this view, so no
		/// selection-navigation state is kept on the view between moves.
		/// </summary>
		internal override void MoveSelection(SelectionAction direction, bool continueSelection) {
			DayViewCellSelectionManager selectionManager = new DayViewCellSelectionManager(Scheduler, this);
			selectionManager.MoveSelection(direction, continueSelection);
		}
		/// <summary>
		/// Rebuilds the visual data from scratch. Cell containers are created and invalidated
		/// before the object is published to VisualData, so consumers never see a half-built
		/// instance. The top row is then applied while the locker is held, so any TopRowTime change
		/// raised during that step is not pushed back by OnTopRowTimeChanged. Without a scheduler
		/// nothing is rebuilt.
		/// </summary>
		internal override void RecreateVisualData() {
			if(Scheduler == null)
				return;
			DayViewVisualDataBase visualData = this.CreateVisualData();
			visualData.CreateCellContainers();
			visualData.InvalidateCells();
			this.VisualData = visualData;
			topRowTimeLocker.DoLockedAction(() => { visualData.SetTopRowTime(); });
		}
		/// <summary>
		/// Date grouping gets the group-by-date layout. Every other group type, including no
		/// grouping, gets the group-by-resource layout.
		/// </summary>
		DayViewVisualDataBase CreateVisualData() {
			if(Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return new DayViewGroupByDateVisualData(this);
			else
				return new DayViewGroupByResourceVisualData(this);
		}
		/// <summary>
		/// The base time scale is a fixed scale of the current TimeScale length, so its cell size
		/// follows each TimeScale change.
		/// </summary>
		internal override ITimeScale GetBaseTimeScale() {
			return new FixedTimeScale(this.TimeScale);
		}
		/// <summary>
		/// Runs through the scheduler's action queue in Immediate mode. If the appointment does not
		/// overlap the actual visible intervals (touching only at a bound does not count),
		/// Scheduler.Start is first moved to the appointment's start date. The visual data is then
		/// asked to scroll the appointment's start–end range into view, which also handles
		/// appointments already on a visible day but outside the scrolled rows.
		/// </summary>
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			Scheduler.ActionQueue.Immediate(() => {
				if(!InnerActualVisibleIntervals.Interval.IntersectsWithExcludingBoundsEx(appointment.ToTimeInterval())) {
					Scheduler.Start = appointment.Start.Date;
				}
				((DayViewVisualDataBase)VisualData).EnsureIntervalVisible(new DateTimeRange(appointment.Start, appointment.End));
			});
		}
		/// <summary>
		/// Builds a one-cell selection. It starts at the visible range start, but not before that
		/// day's work-time start, and is floored to TimeScale. For example, with a visible start of
		/// Monday 00:00, work time from 08:00 and a 30-minute scale, the result is Monday
		/// 08:00–08:30.
		/// </summary>
		internal override DateTimeRange CreateDefaultSelectedInterval() {
			DateTime start = GetVisibleRange().Start;
			DateTime defaultStart = start.Date + ActualWorkTime.Start;
			if(start < defaultStart)
				start = defaultStart;
			start = DateTimeHelper.Floor(start, TimeScale);
			return new DateTimeRange(start, start.Add(TimeScale));
		}
		/// <summary>
		/// Returns work-time ranges for a resource and interval. With no scheduler, it returns a
		/// single default work time. With custom work times, it returns the ranges held in the
		/// cache, which may be several. Otherwise it returns one range from GetActualWorkTime for
		/// the interval's start date and the scheduler's work days.
		/// </summary>
		internal List<TimeSpanRange> TryGetWorkTimes(DateTimeRange interval, ResourceItem resource) {
			if(Scheduler == null)
				return new List<TimeSpanRange> { (TimeSpanRange)SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue };
			if(Scheduler.IsCustomWorkTime)
				return customWorkTimesCache.FindRanges(interval, resource);
			return new List<TimeSpanRange> { this.GetActualWorkTime(interval.Start, Scheduler.WorkDays) };
		}
		/// <summary>
		/// Clips a selection to what the view shows. A whole-day selection, with both bounds at
		/// midnight and the all-day area visible, is first intersected with the scheduler's whole
		/// visible days. The result is kept only if it is non-empty and still midnight-to-midnight,
		/// so for example Mon 00:00–Tue 00:00 stays a whole-day selection. Otherwise the selection
		/// is intersected with each trimmed day and the pieces are combined with Union; for
		/// example, 10:00–12:00 inside a visible 08:00–17:00 day stays 10:00–12:00. When nothing
		/// overlaps, the result is DateTimeRange.Empty.
		/// </summary>
		internal override DateTimeRange IntersectWithVisibleIntervals(DateTimeRange selection) {
			if(ShowAllDayArea &&
				selection.Start == selection.Start.Date &&
				selection.End == selection.End.Date) {
				DateTimeRange allDayRange = Scheduler.InnerVisibleIntervals.Interval.ToDateTimeRange().Intersect(selection, true);
				if(allDayRange != DateTimeRange.Empty && allDayRange.Start == allDayRange.Start.Date && allDayRange.End == allDayRange.End.Date)
					return allDayRange;
			}
			DateTimeRange result = DateTimeRange.Empty;
			foreach(TimeInterval interval in this.InnerActualVisibleIntervals) {
				DateTimeRange dateTimeRange = interval.ToDateTimeRange();
				DateTimeRange intersection = dateTimeRange.Intersect(selection, true);
				if(intersection.IsEmpty == false) {
					if(result.IsEmpty)
						result = intersection;
					else
						result = result.Union(dateTimeRange.Intersect(selection, true));
				}
			}
			return result;
		}
		/// <summary>
		/// The time ruler is tried only when the base class finds no cell target, because ||
		/// short-circuits on a true base result.
		/// </summary>
		protected override bool SetContextMenuPlacementTargetFromCell() {
			return base.SetContextMenuPlacementTargetFromCell() || this.SetTimeRulerContextMenu();
		}
		/// <summary>
		/// Searches the scheduler's visual tree from schedulerRoot for a focused time-ruler cell.
		/// If it finds one, it enables both the cell and time-ruler context menus and places the
		/// menu on that cell. It returns false, changing nothing, when no such cell is found.
		/// </summary>
		bool SetTimeRulerContextMenu() {
			FrameworkElement timeRulerCell = LayoutHelper.FindElement(this.Scheduler.schedulerRoot, e => ContextMenuTimeRulerPredicate(e));
			if(timeRulerCell == null)
				return false;
			AllowContextMenu(ContextMenuType.CellContextMenu, ContextMenuType.TimeRulerContextMenu);
			SetContextMenuPlacementTargetCore(timeRulerCell);
			return true;
		}
		/// <summary>
		/// Matches only TimeRulerCellControl elements that currently have keyboard focus, so the
		/// time-ruler menu follows the focused cell.
		/// </summary>
		bool ContextMenuTimeRulerPredicate(FrameworkElement element) {
			if(!(element is DevExpress.Xpf.Scheduling.Visual.TimeRulerCellControl))
				return false;
			DevExpress.Xpf.Scheduling.Visual.TimeRulerCellControl timeRulerCell = element as DevExpress.Xpf.Scheduling.Visual.TimeRulerCellControl;
			return timeRulerCell != null && timeRulerCell.IsFocused;
		}
		/// <summary>
		/// The base class updates the untrimmed day intervals first. Then, only when attached to a
		/// scheduler and active, each visible day is trimmed to either the work time or
		/// VisibleTime, depending on ShowWorkTimeOnly. The kept InnerActualVisibleIntervals
		/// instance is updated in place to match the new set.
		/// </summary>
		internal override void UpdateVisibleIntervals(TimeIntervalCollection visibleIntervals) {
			base.UpdateVisibleIntervals(visibleIntervals);
			if(Scheduler == null || !IsActive)
				return;
			TimeIntervalCollection actualIntervals = CreateActualIntervals(ShowWorkTimeOnly ? ActualWorkTime : this.VisibleTime, visibleIntervals);
			InnerActualVisibleIntervals.TransformTo(actualIntervals);
		}
		/// <summary>
		/// The custom work-time cache must be recomputed before ActualVisibleTime, because with
		/// ShowWorkTimeOnly and custom work times the visible time is read from that cache's total
		/// range.
		/// </summary>
		internal override void UpdateInnerVisibleWorkTime(TimeIntervalCollection visibleIntervals) {
			if(Scheduler == null || !IsActive)
				return;
			UpdateInnerVisibleWorkTimeCore(visibleIntervals, Scheduler.VisibleResources);
			SetActualVisibleTime(CalculateActualVisibleTime());
		}
		protected void SetActualVisibleTime(TimeSpanRange value) {
			ActualVisibleTime = value;
		}
		/// <summary>
		/// Visible resources feed the custom work-time cache, so a resource change can alter
		/// ActualWorkTime. The trimmed intervals are redone here only when ShowWorkTimeOnly makes
		/// them depend on work time.
		/// </summary>
		internal override void UpdateVisibleIntervalsAfterUpdateVisibleResources(TimeIntervalCollection visibleIntervals) {
			if(!IsActive || !this.ShowWorkTimeOnly)
				return;
			TimeIntervalCollection actualIntervals = CreateActualIntervals(this.ActualWorkTime, visibleIntervals);
			InnerActualVisibleIntervals.TransformTo(actualIntervals);
		}
		/// <summary>
		/// Subscribes to scheduler work-time changes so the custom cache and ActualVisibleTime
		/// follow them. The initial scroll position is set to the scheduler's work-time start
		/// unless TopRowTime was set explicitly. SetCurrentValue keeps any later binding or local
		/// assignment in control.
		/// </summary>
		protected override void OnAttached() {
			base.OnAttached();
			Scheduler.WorkTimeChanged += new EventHandler(OnWorkTimeChanged);
			if(!DayViewSettingsSyncHelper.IsPropertySet(this, TopRowTimeProperty))
				this.SetCurrentValue(TopRowTimeProperty, Scheduler.WorkTime.Start);
		}
		/// <summary>
		/// Unsubscribes before the base detach runs, while Scheduler is still referenced here, so
		/// the view does not keep receiving work-time events after it is removed.
		/// </summary>
		protected override void OnDetaching() {
			Scheduler.WorkTimeChanged -= OnWorkTimeChanged;
			base.OnDetaching();
		}
		/// <summary>
		/// Default rulers and scales are added only when the collections are still empty after
		/// initialization, so items declared in markup are kept as they are.
		/// </summary>
		protected override void OnInitialized(EventArgs e) {
			base.OnInitialized(e);
			if(this.TimeRulers.Count == 0)
				this.TimeRulers.InitializeDefault();
			if(this.TimeScales.Count == 0)
				this.TimeScales.InitializeDefault();
		}
		/// <summary>
		/// Day views use a day-based interval collection for their untrimmed visible intervals.
		/// </summary>
		protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new DayIntervalCollection();
		}
		/// <summary>
		/// Gives the time-of-day range shown in each day: VisibleTime normally, or ActualWorkTime
		/// when ShowWorkTimeOnly is set.
		/// </summary>
		TimeSpanRange CalculateActualVisibleTime() {
			if(!this.ShowWorkTimeOnly)
				return VisibleTime;
			return ActualWorkTime;
		}
		/// <summary>
		/// Builds one trimmed copy per visible interval, using only the interval's start date plus
		/// the time range; the interval's own end is not read. For example, Monday 00:00 with
		/// 08:00–17:00 gives Monday 08:00–17:00, and a range of 20:00–26:00 gives Monday
		/// 20:00–Tuesday 02:00.
		/// </summary>
		TimeIntervalCollection CreateActualIntervals(TimeSpanRange visibleTime, TimeIntervalCollection visibleIntervals) {
			TimeIntervalCollection result = new TimeIntervalCollection();
			foreach(TimeInterval interval in visibleIntervals) {
				TimeInterval newInterval = interval.Clone(true);
				DateTime newStart = newInterval.Start + visibleTime.Start;
				// Guards the end against DateTime overflow. For a day starting at
				// DateTime.MaxValue.Date, the room left is one tick under 24 hours, so a 24-hour
				// range end is clamped to DateTime.MaxValue.
				TimeSpan maxTimePart = DateTime.MaxValue - newInterval.Start;
				TimeSpan timePart = maxTimePart < visibleTime.End ? maxTimePart : visibleTime.End;
				DateTime newEnd = newInterval.Start + timePart;
				newInterval.Start = newStart;
				newInterval.End = newEnd;
				result.Add(newInterval);
			}
			return result;
		}
		/// <summary>
		/// Only custom work time needs a cache. With the scheduler's plain WorkTime, ActualWorkTime
		/// reads the scheduler directly and the cache is left untouched.
		/// </summary>
		void UpdateInnerVisibleWorkTimeCore(TimeIntervalCollection visibleIntervals, IList<ResourceItem> visibleResources) {
			if(Scheduler.IsCustomWorkTime)
				CalculateWorkTimes(customWorkTimesCache, visibleIntervals, visibleResources);
		}
		/// <summary>
		/// A negative index means no nearest scale was found, so zooming is refused. Otherwise
		/// there must be an entry after the current one.
		/// </summary>
		bool CanZoomInCore(int currentSlotIndex) {
			if(currentSlotIndex < 0)
				return false;
			return currentSlotIndex + 1 < TimeScales.Count;
		}
		/// <summary>
		/// Same negative-index rule as CanZoomInCore. Otherwise there must be an entry before the
		/// current one, so index 0 cannot zoom out.
		/// </summary>
		bool CanZoomOutCore(int currentSlotIndex) {
			if(currentSlotIndex < 0)
				return false;
			return currentSlotIndex - 1 >= 0;
		}
		/// <summary>
		/// A VisibleTime change only matters when ShowWorkTimeOnly is off, but recomputing in both
		/// cases keeps ActualVisibleTime correct either way.
		/// </summary>
		void OnVisibleTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			SetActualVisibleTime(CalculateActualVisibleTime());
		}
		/// <summary>
		/// Does nothing until visual data exists; RecreateVisualData applies the top row itself
		/// when the data is built. Changes made while RecreateVisualData holds the locker are
		/// skipped. Otherwise the new row is pushed into the visual data, and the more buttons are
		/// queued for refresh because the visible rows have changed.
		/// </summary>
		void OnTopRowTimeChanged(TimeSpan oldValue, TimeSpan newValue) {
			if(this.VisualData == null)
				return;
			topRowTimeLocker.DoLockedActionIfNotLocked(() => {
				((DayViewVisualDataBase)VisualData).SetTopRowTime();
				QueueOrRunApplyChanges(SchedulerChangeActions.UpdateMoreButtons);
			});
		}
		/// <summary>
		/// Can run after the view is detached from its scheduler, so the cache refresh is guarded
		/// by a null check. ActualVisibleTime is then recomputed in every case.
		/// </summary>
		void OnWorkTimeChanged(object sender, EventArgs e) {
			if(Scheduler != null)
				UpdateInnerVisibleWorkTimeCore(Scheduler.InnerVisibleIntervals, Scheduler.VisibleResources);
			this.SetActualVisibleTime(CalculateActualVisibleTime());
		}
		/// <summary>
		/// Switching between VisibleTime and the work time changes ActualVisibleTime, whose own
		/// callback updates the intervals and queues a rebuild.
		/// </summary>
		void OnShowWorkTimeOnlyChanged(bool oldValue, bool newValue) {
			SetActualVisibleTime(CalculateActualVisibleTime());
		}
		/// <summary>
		/// Central reaction to a new time-of-day range. The intervals are updated first, then an
		/// ActiveViewChanged rebuild is queued or run.
		/// </summary>
		void OnActualVisibleTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		/// <summary>
		/// Showing or hiding the all-day area changes the layout, so the active view is rebuilt.
		/// </summary>
		void OnShowAllDayAreaChanged(bool oldValue, bool newValue) {
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		/// <summary>
		/// A new scale changes the cell count per day. The rebuild is queued, and GetBaseTimeScale
		/// then returns a scale of the new length.
		/// </summary>
		void OnTimeScaleChanged(TimeSpan oldValue, TimeSpan newValue) {
			QueueOrRunApplyChanges(SchedulerChangeActions.ActiveViewChanged);
		}
		/// <summary>
		/// Connects TimeRulersSource to TimeRulers through the attached items behaviour. Each
		/// source item yields a new TimeRuler added to the TimeRulers collection, using
		/// TimeRulerTemplate as the generator template.
		/// </summary>
		void OnTimeRulersSourceChanged(DependencyPropertyChangedEventArgs e) {
			ItemsAttachedBehaviorCore<DayViewBase, TimeRuler>.OnItemsSourcePropertyChanged(this, e, DayViewBase.TimeRulerAttachedBehaviorProperty, DayViewBase.TimeRulerTemplateProperty,
				null, null, owner => this.TimeRulers, owner => new TimeRuler(), null, null, null, null, true, true, null, true);
		}
		/// <summary>
		/// Hands a template change to the attached behaviour stored in
		/// TimeRulerAttachedBehaviorProperty, so rulers generated from TimeRulersSource use the new
		/// template.
		/// </summary>
		void OnTimeRulerTemplateChanged(DependencyPropertyChangedEventArgs e) {
			ItemsAttachedBehaviorCore<DayViewBase, TimeRuler>.OnItemsGeneratorTemplatePropertyChanged(this, e, DayViewBase.TimeRulerAttachedBehaviorProperty);
		}
		/// <summary>
		/// Only the time indicators are refreshed, in place, without a full view rebuild. Before
		/// any visual data exists, the change is simply picked up when visual data is created.
		/// </summary>
		void OnTimeIndicatorVisibilityChanged(TimeIndicatorVisibility oldValue, TimeIndicatorVisibility newValue) {
			if(VisualData != null)
				((DayViewVisualDataBase)VisualData).UpdateTimeIndicators();
		}
		/// <summary>
		/// Recalculates time-marker visibility in the existing visual data without rebuilding the
		/// view. It does nothing while no visual data exists.
		/// </summary>
		void OnTimeMarkerVisibilityChanged() {
			if(VisualData != null)
				((DayViewVisualDataBase)VisualData).RecalcTimeMarkerVisibility();
		}
	}
}
