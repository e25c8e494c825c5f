/*
 * Hosts one scheduler view at a time and picks which templated element to show from the attached
 * scheduler's active view, the timeline's view mode and the actual group type.
 * SchedulerViewPresenter subscribes to the scheduler's property changes and to the active
 * timeline's mode changes, and each of these ends in Update. Update asks GetView for an element,
 * which is loaded from a template once, cached in a field and reused, then collapses the
 * previously visible child and shows the new one. Layout measures and arranges only the first
 * visible child. TimeRulerCellControl formats the hour and minute labels of a ruler cell and
 * writes them into the read-only strings of TimeRulerCellPresenter; TimeIndicatorControl adds only
 * an Orientation.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Visual {
    /// <summary>
    /// Panel whose children are cached view elements; switching views hides and shows existing
    /// children rather than removing them, so a view shown before keeps its element and state when
    /// the user returns to it.
    /// </summary>
    public class SchedulerViewPresenter : Panel {
        /// <summary>
        /// Template sources for the view elements; the day, month and one-month views each need all
        /// three group-type templates, while the rest need one.
        /// </summary>
        public static readonly DependencyProperty DayViewGroupByNoneTemplateProperty;
        public static readonly DependencyProperty DayViewGroupByResourceTemplateProperty;
        public static readonly DependencyProperty DayViewGroupByDateTemplateProperty;
        public static readonly DependencyProperty MonthViewGroupByNoneTemplateProperty;
        public static readonly DependencyProperty MonthViewGroupByResourceTemplateProperty;
        public static readonly DependencyProperty MonthViewGroupByDateTemplateProperty;
        public static readonly DependencyProperty OneMonthViewGroupByNoneTemplateProperty;
        public static readonly DependencyProperty OneMonthViewGroupByResourceTemplateProperty;
        public static readonly DependencyProperty OneMonthViewGroupByDateTemplateProperty;
        public static readonly DependencyProperty TimelineViewTemplateProperty;
        public static readonly DependencyProperty ScheduleViewTemplateProperty;
        public static readonly DependencyProperty AgendaViewTemplateProperty;
        public static readonly DependencyProperty ListViewTemplateProperty;

        public DataTemplate DayViewGroupByNoneTemplate { get { return (DataTemplate)GetValue(DayViewGroupByNoneTemplateProperty); } set { SetValue(DayViewGroupByNoneTemplateProperty, value); } }
        public DataTemplate DayViewGroupByResourceTemplate { get { return (DataTemplate)GetValue(DayViewGroupByResourceTemplateProperty); } set { SetValue(DayViewGroupByResourceTemplateProperty, value); } }
        public DataTemplate DayViewGroupByDateTemplate { get { return (DataTemplate)GetValue(DayViewGroupByDateTemplateProperty); } set { SetValue(DayViewGroupByDateTemplateProperty, value); } }
        public DataTemplate MonthViewGroupByNoneTemplate { get { return (DataTemplate)GetValue(MonthViewGroupByNoneTemplateProperty); } set { SetValue(MonthViewGroupByNoneTemplateProperty, value); } }
        public DataTemplate MonthViewGroupByResourceTemplate { get { return (DataTemplate)GetValue(MonthViewGroupByResourceTemplateProperty); } set { SetValue(MonthViewGroupByResourceTemplateProperty, value); } }
        public DataTemplate MonthViewGroupByDateTemplate { get { return (DataTemplate)GetValue(MonthViewGroupByDateTemplateProperty); } set { SetValue(MonthViewGroupByDateTemplateProperty, value); } }
        public DataTemplate OneMonthViewGroupByNoneTemplate { get { return (DataTemplate)GetValue(OneMonthViewGroupByNoneTemplateProperty); } set { SetValue(OneMonthViewGroupByNoneTemplateProperty, value); } }
        public DataTemplate OneMonthViewGroupByResourceTemplate { get { return (DataTemplate)GetValue(OneMonthViewGroupByResourceTemplateProperty); } set { SetValue(OneMonthViewGroupByResourceTemplateProperty, value); } }
        public DataTemplate OneMonthViewGroupByDateTemplate { get { return (DataTemplate)GetValue(OneMonthViewGroupByDateTemplateProperty); } set { SetValue(OneMonthViewGroupByDateTemplateProperty, value); } }
        public DataTemplate TimelineViewTemplate { get { return (DataTemplate)GetValue(TimelineViewTemplateProperty); } set { SetValue(TimelineViewTemplateProperty, value); } }
        public DataTemplate ScheduleViewTemplate { get { return (DataTemplate)GetValue(ScheduleViewTemplateProperty); } set { SetValue(ScheduleViewTemplateProperty, value); } }
        public DataTemplate AgendaViewTemplate { get { return (DataTemplate)GetValue(AgendaViewTemplateProperty); } set { SetValue(AgendaViewTemplateProperty, value); } }
        public DataTemplate ListViewTemplate { get { return (DataTemplate)GetValue(ListViewTemplateProperty); } set { SetValue(ListViewTemplateProperty, value); } }

        /// <summary>
        /// Every template property starts as null and calls Update when it changes, so setting
        /// templates after the scheduler is attached still leads to a view being shown.
        /// </summary>
        static SchedulerViewPresenter() {
            DependencyPropertyRegistrator<SchedulerViewPresenter>.New()
                .Register(x => x.DayViewGroupByNoneTemplate, out DayViewGroupByNoneTemplateProperty, (DataTemplate)null, (x)=>x.Update())
                .Register(x => x.DayViewGroupByResourceTemplate, out DayViewGroupByResourceTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.DayViewGroupByDateTemplate, out DayViewGroupByDateTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.MonthViewGroupByNoneTemplate, out MonthViewGroupByNoneTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.MonthViewGroupByResourceTemplate, out MonthViewGroupByResourceTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.MonthViewGroupByDateTemplate, out MonthViewGroupByDateTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.OneMonthViewGroupByNoneTemplate, out OneMonthViewGroupByNoneTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.OneMonthViewGroupByResourceTemplate, out OneMonthViewGroupByResourceTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.OneMonthViewGroupByDateTemplate, out OneMonthViewGroupByDateTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.TimelineViewTemplate, out TimelineViewTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.ScheduleViewTemplate, out ScheduleViewTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.AgendaViewTemplate, out AgendaViewTemplateProperty, (DataTemplate)null, (x) => x.Update())
                .Register(x => x.ListViewTemplate, out ListViewTemplateProperty, (DataTemplate)null, (x) => x.Update());
        }

        /// <summary>
        /// Maps the active view to its element by runtime type; DayViewBase is tested first, so any
        /// subclass of it is treated as a day view. A TimelineView in TimeLine mode uses
        /// TimelineViewTemplate and in any other mode ScheduleViewTemplate. Any other view type
        /// throws InvalidOperationException, which surfaces from Update.
        /// </summary>
        FrameworkElement GetView(ViewBase view, SchedulerGroupType groupType) {
            if (view is DayViewBase)
                return GetDayView(groupType);
            if (view is MonthView)
                return GetMonthView(groupType);
            if (view is TimelineView)
                return view.TimelineView.ViewMode == Internal.TimelineViewMode.TimeLine ? GetTimelineView(groupType) : GetScheduleView(groupType);
            if (view is AgendaView)
                return GetAgendaView(groupType);
            if (view is ListView)
                return GetListView(groupType);
            if (view is Xpf.Scheduling.Internal.OneMonthView)
                return GetOneMonthView(groupType);
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Element caches, filled lazily on first request and never cleared here; two or three
        /// fields of one view family may hold the same element when their templates are the same.
        /// </summary>
        FrameworkElement dayViewGroupByNone;
        FrameworkElement dayViewGroupByResource;
        FrameworkElement dayViewGroupByDate;
        FrameworkElement monthViewGroupByNone;
        FrameworkElement monthViewGroupByResource;
        FrameworkElement monthViewGroupByDate;
        FrameworkElement oneMonthViewGroupByNone;
        FrameworkElement oneMonthViewGroupByResource;
        FrameworkElement oneMonthViewGroupByDate;
        FrameworkElement timelineView;
        FrameworkElement scheduleView;
        FrameworkElement agendaView;
        FrameworkElement listView;

        /// <summary>
        /// Returns null unless all three day templates are set, which makes Update hide the current
        /// child and show nothing. Each case passes the requested cache and template first and its
        /// two siblings after, so one load can also fill the siblings that share the template.
        /// </summary>
        FrameworkElement GetDayView(SchedulerGroupType groupType) {
            if (DayViewGroupByNoneTemplate == null || DayViewGroupByResourceTemplate == null || DayViewGroupByDateTemplate == null) 
                return null;
            switch (groupType) {
                case SchedulerGroupType.None:
                    // Example: with groupType None and the None and Date templates being the same
                    // instance, one load fills both dayViewGroupByNone and dayViewGroupByDate.
                    return GetViewCore(ref dayViewGroupByNone, ref dayViewGroupByResource, ref dayViewGroupByDate, DayViewGroupByNoneTemplate, DayViewGroupByResourceTemplate, DayViewGroupByDateTemplate);
                case SchedulerGroupType.Resource:
                    return GetViewCore(ref dayViewGroupByResource, ref dayViewGroupByNone, ref dayViewGroupByDate, DayViewGroupByResourceTemplate, DayViewGroupByNoneTemplate, DayViewGroupByDateTemplate);
                case SchedulerGroupType.Date:
                    return GetViewCore(ref dayViewGroupByDate, ref dayViewGroupByNone, ref dayViewGroupByResource, DayViewGroupByDateTemplate,DayViewGroupByNoneTemplate, DayViewGroupByResourceTemplate);
                default:
                    throw new InvalidOperationException();

            }
        }
        /// <summary>
        /// Same scheme as the day view, over the month caches and templates.
        /// </summary>
        FrameworkElement GetMonthView(SchedulerGroupType groupType) {
            if (MonthViewGroupByNoneTemplate == null || MonthViewGroupByResourceTemplate == null || MonthViewGroupByDateTemplate == null)
                return null;
            switch (groupType) {
                case SchedulerGroupType.None:
                    return GetViewCore(ref monthViewGroupByNone, ref monthViewGroupByResource, ref monthViewGroupByDate, MonthViewGroupByNoneTemplate, MonthViewGroupByResourceTemplate, MonthViewGroupByDateTemplate);
                case SchedulerGroupType.Resource:
                    return GetViewCore(ref monthViewGroupByResource, ref monthViewGroupByNone, ref monthViewGroupByDate, MonthViewGroupByResourceTemplate, MonthViewGroupByNoneTemplate, MonthViewGroupByDateTemplate);
                case SchedulerGroupType.Date:
                    return GetViewCore(ref monthViewGroupByDate, ref monthViewGroupByNone, ref monthViewGroupByResource, MonthViewGroupByDateTemplate, MonthViewGroupByNoneTemplate, MonthViewGroupByResourceTemplate);
                default:
                     throw new InvalidOperationException();

            }
        }
        /// <summary>
        /// Same scheme as the day view, over the one-month caches and templates.
        /// </summary>
        FrameworkElement GetOneMonthView(SchedulerGroupType groupType) {
            if (OneMonthViewGroupByNoneTemplate == null || OneMonthViewGroupByResourceTemplate == null || OneMonthViewGroupByDateTemplate == null)
                return null;
            switch (groupType) {
                case SchedulerGroupType.None:
                    return GetViewCore(ref oneMonthViewGroupByNone, ref oneMonthViewGroupByResource, ref oneMonthViewGroupByDate, OneMonthViewGroupByNoneTemplate, OneMonthViewGroupByResourceTemplate, OneMonthViewGroupByDateTemplate);
                case SchedulerGroupType.Resource:
                    return GetViewCore(ref oneMonthViewGroupByResource, ref oneMonthViewGroupByNone, ref oneMonthViewGroupByDate, OneMonthViewGroupByResourceTemplate, OneMonthViewGroupByNoneTemplate, OneMonthViewGroupByDateTemplate);
                case SchedulerGroupType.Date:
                    return GetViewCore(ref oneMonthViewGroupByDate, ref oneMonthViewGroupByNone, ref oneMonthViewGroupByResource, OneMonthViewGroupByDateTemplate, OneMonthViewGroupByNoneTemplate, OneMonthViewGroupByResourceTemplate);
                default:
                     throw new InvalidOperationException();

            }
        }
        /// <summary>
        /// These four views ignore groupType; each uses a single cache and template.
        /// </summary>
        FrameworkElement GetTimelineView(SchedulerGroupType groupType) { return GetViewCore(ref timelineView, TimelineViewTemplate); }
        FrameworkElement GetScheduleView(SchedulerGroupType groupType) { return GetViewCore(ref scheduleView, ScheduleViewTemplate); }
        FrameworkElement GetAgendaView(SchedulerGroupType groupType) { return GetViewCore(ref agendaView, AgendaViewTemplate); }
        FrameworkElement GetListView(SchedulerGroupType groupType) { return GetViewCore(ref listView, ListViewTemplate); }

        /// <summary>
        /// Null template gives null without touching the cache; otherwise the cached element is
        /// returned or the template is loaded once and stored. The explicit cast throws
        /// InvalidCastException if the template's root is not a FrameworkElement.
        /// </summary>
        FrameworkElement GetViewCore(ref FrameworkElement view, DataTemplate template) {
            return template == null ? null : view ?? (view = (FrameworkElement)template.LoadContent());
        }

        /// <summary>
        /// Loads template1 into view1 on first use and shares that element with view2 and view3
        /// when their templates are the same (by ==). Callers have already checked that all three
        /// templates are non-null.
        /// </summary>
        FrameworkElement GetViewCore
            (ref FrameworkElement view1, ref FrameworkElement view2, ref FrameworkElement view3, 
            DataTemplate template1, DataTemplate template2, DataTemplate template3) {
            // Once view1 is cached it is returned as is, even if a template property has since
            // changed.
            if (view1 != null)
                return view1;
            view1 = (FrameworkElement)template1.LoadContent();
            if (template1 == template2)
                view2 = view1;
            if (template1 == template3)
                view3 = view1;
            return view1;
        }

        /// <summary>
        /// Reacts to the scheduler being attached, changed or detached. It unhooks the old
        /// scheduler and its timeline view before hooking the new ones, so only the current
        /// scheduler's events call Update on this presenter.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (e.Property == SchedulerControl.SchedulerProperty) {
                if (e.OldValue != null) {
                    ((SchedulerControl)e.OldValue).DependencyPropertyChanged -= OnSchedulerViewPresenterDependencyPropertyChanged;
                    var oldTimeline = ((SchedulerControl)e.OldValue).ActiveView as TimelineView;
                    if (oldTimeline != null)
                        oldTimeline.ViewModeChanged -= TimelineViewModeChanged;
                }
                if (e.NewValue != null) {
                    ((SchedulerControl)e.NewValue).DependencyPropertyChanged += OnSchedulerViewPresenterDependencyPropertyChanged;
                    var newTimeline = ((SchedulerControl)e.NewValue).ActiveView as TimelineView;
                    if (newTimeline != null)
                        newTimeline.ViewModeChanged += TimelineViewModeChanged;
                }
                // Update runs after the rewiring, so the first view is shown as soon as a
                // scheduler is attached.
                Update();
            }
        }

        /// <summary>
        /// Only group-type and active-view changes matter here. On a view change the
        /// ViewModeChanged subscription moves from the old timeline to the new one, so switching
        /// between TimeLine and schedule mode on the active timeline also reselects the element.
        /// </summary>
        void OnSchedulerViewPresenterDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (e.Property == SchedulerControl.ActualGroupTypeProperty || e.Property == SchedulerControl.ActiveViewProperty) {
                if (e.Property == SchedulerControl.ActiveViewProperty) {
                    if (e.OldValue is TimelineView)
                        ((TimelineView)e.OldValue).ViewModeChanged -= TimelineViewModeChanged;
                    if (e.NewValue is TimelineView)
                        ((TimelineView)e.NewValue).ViewModeChanged += TimelineViewModeChanged;
                }
                Update();
            }
        }
        /// <summary>
        /// A timeline mode switch can change the element without changing the view or group type,
        /// so it needs its own Update.
        /// </summary>
        void TimelineViewModeChanged(object sender, EventArgs e) { Update(); }

        /// <summary>
        /// Chooses and shows the element for the current state. Without a scheduler it does
        /// nothing, and without an active view it only hides the current child. If GetView returns
        /// the element already shown, only its DataContext is refreshed. Otherwise the old child is
        /// collapsed and the new one is either added or, if it is already a child, made visible
        /// again. Children are never removed.
        /// </summary>
        void Update() {
            var control = SchedulerControl.GetScheduler(this);
            if (control == null)
                return;
            var view = control.ActiveView;
            // Relies on Update leaving at most one visible child, so the first visible one is the
            // one on screen.
            var current = Children.OfType<FrameworkElement>().FirstOrDefault(x => x.Visibility == Visibility.Visible);
            if (view == null) {
                if (current != null)
                    current.Visibility = Visibility.Collapsed;
                return;
            }
            var groupType = control.ActualGroupType;
            // May be null when a required template is missing; the current child is then collapsed
            // and no child is visible.
            var newView = GetView(view, groupType);
            // Same element means the group type or view changed but resolved to a shared cache,
            // e.g. day None and Date templates being one instance; the element stays and only
            // receives the new view object.
            if (current == newView) {
                if (newView != null)
                    newView.DataContext = view;
                return;
            }
            if (current != null)
                current.Visibility = Visibility.Collapsed;
            if (newView != null) {
                // The DataContext is set before the element joins Children, so it already holds
                // the view when it enters the visual tree.
                newView.DataContext = view;
                if (!Children.Contains(newView))
                    Children.Add(newView);
                else
                    newView.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Only the visible child is measured and the panel asks for exactly its desired size;
        /// collapsed children are skipped, and with no visible child the panel wants 0 by 0.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize) {
            var content = Children.OfType<FrameworkElement>().FirstOrDefault(x => x.Visibility == Visibility.Visible);
            if (content != null) {
                content.Measure(availableSize);
                return content.DesiredSize;
            }
            return default(Size);
        }
        /// <summary>
        /// The visible child is given the whole final rectangle from the origin; the panel always
        /// reports finalSize whether or not a child is shown.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize) {
            var content = Children.OfType<FrameworkElement>().FirstOrDefault(x => x.Visibility == Visibility.Visible);
            if (content != null)
                content.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }


    /// <summary>
    /// Templated control whose only own property is Orientation, defaulting to Horizontal; its look
    /// comes from the style found through the overridden default style key.
    /// </summary>
    public class TimeIndicatorControl : Control {
        public static readonly DependencyProperty OrientationProperty;
        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
        static TimeIndicatorControl() {
            DependencyPropertyRegistrator<TimeIndicatorControl>.New()
                .OverrideDefaultStyleKey()
                .Register(x => x.Orientation, out OrientationProperty, Orientation.Horizontal);
        }
    }

    

    /// <summary>
    /// Ruler cell chrome that turns its cell's Time into hour and minute label strings and marks
    /// itself as the Ruler hit-test type.
    /// </summary>
    public class TimeRulerCellControl : ChromeBase {
        public static readonly DependencyProperty HourStringFormatProperty;
        public static readonly DependencyProperty MinuteStringFormatProperty;
        public static readonly DependencyProperty TimeDesignatorStringFormatProperty;
        /// <summary>
        /// The key stays private so only this class can set IsHourBoundary, which Setup copies from
        /// Content.
        /// </summary>
        static readonly DependencyPropertyKey IsHourBoundaryPropertyKey;
        public static readonly DependencyProperty IsHourBoundaryProperty;

        public string HourStringFormat { get { return (string)GetValue(HourStringFormatProperty); } set { SetValue(HourStringFormatProperty, value); } }
        public string MinuteStringFormat { get { return (string)GetValue(MinuteStringFormatProperty); } set { SetValue(MinuteStringFormatProperty, value); } }
        public string TimeDesignatorStringFormat { get { return (string)GetValue(TimeDesignatorStringFormatProperty); } set { SetValue(TimeDesignatorStringFormatProperty, value); } }
        public bool IsHourBoundary { get { return (bool)GetValue(IsHourBoundaryProperty); } private set { SetValue(IsHourBoundaryPropertyKey, value); } }

        /// <summary>
        /// Fallback time patterns shared by all cells and used when a format property is null or
        /// empty.
        /// </summary>
        static readonly XtraScheduler.Drawing.TimeFormatInfo TimeFormatInfo;

        static TimeRulerCellControl() {
            DependencyPropertyRegistrator<TimeRulerCellControl>.New()
                .OverrideDefaultStyleKey()
                .OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.Ruler)
                .Register(x => x.HourStringFormat, out HourStringFormatProperty, (string)null, (x, oldValue, newValue) => x.UpdateTexts())
                .Register(x => x.MinuteStringFormat, out MinuteStringFormatProperty, (string)null, (x, oldValue, newValue) => x.UpdateTexts())
                .Register(x => x.TimeDesignatorStringFormat, out TimeDesignatorStringFormatProperty, (string)null, (x, oldValue, newValue) => x.UpdateTexts())
                .RegisterReadOnly(x => x.IsHourBoundary, out IsHourBoundaryPropertyKey, out IsHourBoundaryProperty, false);
            // Initialize runs in the static constructor, so the patterns are ready before any
            // instance calls UpdateTexts.
            TimeFormatInfo = new XtraScheduler.Drawing.TimeFormatInfo();
            TimeFormatInfo.Initialize();
        }
        /// <summary>
        /// Typed view of the chrome's content; the cast throws if base.Content holds another type.
        /// </summary>
        public new VisualData.TimeRulerCellViewModel Content { get { return (VisualData.TimeRulerCellViewModel)base.Content; } set { base.Content = value; } }
        protected new TimeRulerCellPresenter ContentPresenter { get { return (TimeRulerCellPresenter)base.ContentPresenter; } }
        /// <summary>
        /// IsHourBoundary falls back to false when there is no content; the texts are rebuilt for
        /// the new content.
        /// </summary>
        protected override void Setup() {
            base.Setup();
            IsHourBoundary = Content != null && Content.IsHourBoundary;
            UpdateTexts();
        }
        /// <summary>
        /// Without content or a presenter nothing is written and earlier strings stay. Custom
        /// formats are composite format strings with Time as {0}, e.g. "{0:HH}"; the fallbacks wrap
        /// a TimeFormatInfo pattern as "{0:pattern}".
        /// </summary>
        void UpdateTexts() {
            if(Content == null || ContentPresenter == null)
                return;
            string hourText = null, minuteText = null;
            // The hour label exists only on hour boundaries; other cells get a null hour string.
            if (Content.IsHourBoundary)
                hourText = !string.IsNullOrEmpty(HourStringFormat) ? string.Format(HourStringFormat, Content.Time) : string.Format("{0:" + TimeFormatInfo.HourOnlyFormat + "}", Content.Time);
            // The minute label is set only when the ruler shows minutes.
            if (Content.TimeRuler.ShowMinutes)
                minuteText = !string.IsNullOrEmpty(MinuteStringFormat) ? string.Format(MinuteStringFormat, Content.Time) : string.Format("{0:" + TimeFormatInfo.MinutesOnlyFormat + "}", Content.Time);
            // Because && binds tighter than ||, this applies on a designator boundary, or on an
            // hour boundary when AlwaysShowTimeDesignator is set. It overwrites minuteText, so
            // such a cell shows the designator instead of minutes, even with ShowMinutes on.
            if (Content.IsTimeDesignatorBoundary || Content.IsHourBoundary && Content.TimeRuler.AlwaysShowTimeDesignator)
                minuteText = !string.IsNullOrEmpty(TimeDesignatorStringFormat) ? string.Format(TimeDesignatorStringFormat, Content.Time) : string.Format("{0:" + TimeFormatInfo.TimeDesignatorOnlyFormat + "}", Content.Time);
            // Both strings are assigned on every call, so a null here clears a label left from
            // earlier content.
            ContentPresenter.HourString = hourText;
            ContentPresenter.MinuteString = minuteText;
        }
    }

    /// <summary>
    /// Holds the label strings read by the cell's template; the setters are internal, and
    /// TimeRulerCellControl writes them in UpdateTexts.
    /// </summary>
    public class TimeRulerCellPresenter : ChromePresenterBase {
        public static readonly DependencyProperty HourStringProperty;
        public static readonly DependencyProperty MinuteStringProperty;
        static readonly DependencyPropertyKey HourStringPropertyKey;
        static readonly DependencyPropertyKey MinuteStringPropertyKey;
        public string HourString { get { return (string)GetValue(HourStringProperty); } internal set { SetValue(HourStringPropertyKey, value); } }
        public string MinuteString { get { return (string)GetValue(MinuteStringProperty); } internal set { SetValue(MinuteStringPropertyKey, value); } }
        static TimeRulerCellPresenter() {
            DependencyPropertyRegistrator<TimeRulerCellPresenter>.New()
                .RegisterReadOnly(x => x.HourString, out HourStringPropertyKey, out HourStringProperty, (string)null)
                .RegisterReadOnly(x => x.MinuteString, out MinuteStringPropertyKey, out MinuteStringProperty, (string)null);
        }
    }
}
