/*
 * Keeps a read-only caption text in step with a date range and a display mode, and supplies
 * back/next commands for the control's template. Interval and DisplayMode set directly take
 * priority; when either is null the value is taken from the attached SchedulerControl's active
 * view and visible intervals. Every change to the scheduler, its active view, its visible
 * intervals, the interval, the mode or any of the seven format strings funnels into Update, which
 * recomputes DisplayText. When a scheduler is attached, the back and next commands are bound to
 * that scheduler's navigation commands only if the caller has not already supplied them.
 */
using System.Windows.Data;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Mvvm.UI.Native;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling {
    public class DateNavigationPanel : Control {
        /// <summary>
        /// True only while BackCommand carries the binding this panel created to the scheduler, so
        /// a detach clears that binding and never a command or binding the caller set.
        /// </summary>
        bool isBackCommandBound;
        bool isNextCommandBound;
        public static readonly DependencyProperty SchedulerProperty;
        public static readonly DependencyProperty IntervalProperty;
        public static readonly DependencyProperty DisplayModeProperty;
        public static readonly DependencyProperty DisplayTextProperty;
        static readonly DependencyPropertyKey DisplayTextPropertyKey;
        public static readonly DependencyProperty ShowTextProperty;
        public static readonly DependencyProperty ShowButtonsProperty;
        public static readonly DependencyProperty BackCommandProperty;
        public static readonly DependencyProperty NextCommandProperty;
        public static readonly DependencyProperty BackButtonStyleProperty;
        public static readonly DependencyProperty NextButtonStyleProperty;
        public static readonly DependencyProperty TextBlockStyleProperty;
        public static readonly DependencyProperty DayModeSameDayFormatProperty;
        public static readonly DependencyProperty DayModeSameMonthFormatProperty;
        public static readonly DependencyProperty DayModeSameYearFormatProperty;
        public static readonly DependencyProperty DayModeFullFormatProperty;
        public static readonly DependencyProperty MonthModeSameMonthFormatProperty;
        public static readonly DependencyProperty MonthModeSameYearFormatProperty;
        public static readonly DependencyProperty MonthModeFullFormatProperty;
        /// <summary>
        /// Registers every dependency property. Interval, DisplayMode and the format properties
        /// recompute the caption on change, and Scheduler rewires events and command bindings. The
        /// style and visibility properties have no callback and are only read by the template.
        /// </summary>
        static DateNavigationPanel() {
            DependencyPropertyRegistrator<DateNavigationPanel>.New()
                .OverrideDefaultStyleKey()
                .Register(d => d.Scheduler, out SchedulerProperty, null, (d, o, n) => d.OnSchedulerChanged(o, n))
                .Register(d => d.Interval, out IntervalProperty, null, d => d.Update())
                .Register(d => d.DisplayMode, out DisplayModeProperty, null, d => d.Update())
                .RegisterReadOnly(d => d.DisplayText, out DisplayTextPropertyKey, out DisplayTextProperty, null)
                .Register(d => d.ShowText, out ShowTextProperty, true)
                .Register(d => d.ShowButtons, out ShowButtonsProperty, true)
                .Register(d => d.BackCommand, out BackCommandProperty, null)
                .Register(d => d.NextCommand, out NextCommandProperty, null)
                .Register(d => d.BackButtonStyle, out BackButtonStyleProperty, null)
                .Register(d => d.NextButtonStyle, out NextButtonStyleProperty, null)
                .Register(d => d.TextBlockStyle, out TextBlockStyleProperty, null)
                .Register(d => d.DayModeSameDayFormat, out DayModeSameDayFormatProperty, FormatHelper.DateNavigationPanelDayModeSameDayFormat, (d, old, @new) => {
                    // Validation runs on the coerced value before Update, so a format rejected by
                    // FormatHelper stops the caption from being rebuilt with it; the other six
                    // format callbacks follow the same order.
                    FormatHelper.ValidateDateNavigationPanelDayModeSameDayFormat(@new);
                    d.Update();
                }, (d, v) => FormatHelper.CoerceDateNavigationPanelDayModeSameDayFormat(v))
                .Register(d => d.DayModeSameMonthFormat, out DayModeSameMonthFormatProperty, FormatHelper.DateNavigationPanelDayModeSameMonthFormat, (d, old, @new) => {
                    FormatHelper.ValidateDateNavigationPanelDayModeSameMonthFormat(@new);
                    d.Update();
                }, (d, v) => FormatHelper.CoerceDateNavigationPanelDayModeSameMonthFormat(v))
                .Register(d => d.DayModeSameYearFormat, out DayModeSameYearFormatProperty, FormatHelper.DateNavigationPanelDayModeSameYearFormat, (d, old, @new) => {
                    FormatHelper.ValidateDateNavigationPanelDayModeSameYearFormat(@new);
                    d.Update();
                }, (d, v) => FormatHelper.CoerceDateNavigationPanelDayModeSameYearFormat(v))
                .Register(d => d.DayModeFullFormat, out DayModeFullFormatProperty, FormatHelper.DateNavigationPanelDayModeFullFormat, (d, old, @new) => {
                    FormatHelper.ValidateDateNavigationPanelDayModeFullFormat(@new);
                    d.Update();
                }, (d, v) => FormatHelper.CoerceDateNavigationPanelDayModeFullFormat(v))
                .Register(d => d.MonthModeSameMonthFormat, out MonthModeSameMonthFormatProperty, FormatHelper.DateNavigationPanelMonthModeSameMonthFormat, (d, old, @new) => {
                    FormatHelper.ValidateDateNavigationPanelMonthModeSameMonthFormat(@new);
                    d.Update();
                }, (d, v) => FormatHelper.CoerceDateNavigationPanelMonthModeSameMonthFormat(v))
                .Register(d => d.MonthModeSameYearFormat, out MonthModeSameYearFormatProperty, FormatHelper.DateNavigationPanelMonthModeSameYearFormat, (d, old, @new) => {
                    FormatHelper.ValidateDateNavigationPanelMonthModeSameYearFormat(@new);
                    d.Update();
                }, (d, v) => FormatHelper.CoerceDateNavigationPanelMonthModeSameYearFormat(v))
                .Register(d => d.MonthModeFullFormat, out MonthModeFullFormatProperty, FormatHelper.DateNavigationPanelMonthModeFullFormat, (d, old, @new) => {
                    FormatHelper.ValidateDateNavigationPanelMonthModeFullFormat(@new);
                    d.Update();
                }, (d, v) => FormatHelper.CoerceDateNavigationPanelMonthModeFullFormat(v))
                ;
        }
        /// <summary>
        /// Single point that rebuilds the caption; both the effective mode and the effective
        /// interval are re-resolved on each call rather than cached.
        /// </summary>
        void Update() {
            DisplayText = GetDisplayText(GetActualDisplayMode(), GetActualInterval());
        }
        /// <summary>
        /// An explicit DisplayMode always wins; without one and without a scheduler or active view
        /// the mode falls back to Day.
        /// </summary>
        DateNavigationPanelDisplayMode GetActualDisplayMode() {
            if(DisplayMode != null || Scheduler == null) return DisplayMode ?? DateNavigationPanelDisplayMode.Day;
            if(Scheduler.ActiveView == null) return DateNavigationPanelDisplayMode.Day;
            if(Scheduler.ActiveView.Type == ViewType.MonthView) {
                // Month mode is chosen for a OneMonthView or for a month view showing more than
                // one week; a month view showing exactly one week reads as a day range. The cast
                // assumes every view whose Type is MonthView is a MonthView.
                if(Scheduler.ActiveView is OneMonthView || ((MonthView)Scheduler.ActiveView).WeekCount != 1) return DateNavigationPanelDisplayMode.Month;
                return DateNavigationPanelDisplayMode.Day;
            }
            else {
                return DateNavigationPanelDisplayMode.Day;
            }
        }
        /// <summary>
        /// An explicit Interval always wins; with no interval, no scheduler or no active view the
        /// result is DateTimeRange.Empty, which later yields no caption.
        /// </summary>
        DateTimeRange GetActualInterval() {
            if(Interval != null || Scheduler == null || Scheduler.ActiveView == null) return Interval ?? DateTimeRange.Empty;
            // A list view has no visible day cells, so its caption spans the scheduler's limit
            // interval instead.
            if(Scheduler.ActiveView.Type == ViewType.ListView) return Scheduler.LimitInterval;
            else {
                if(Scheduler.VisibleIntervals != null && Scheduler.VisibleIntervals.Count > 0) {
                    // The caption spans from the start of the first visible interval to the end of
                    // the last; for example, visible days Mon 1 to Fri 5 give one range from the
                    // start of the 1st to the end of the 5th, regardless of gaps between
                    // intervals.
                    return new DateTimeRange(Scheduler.VisibleIntervals.First().Start, Scheduler.VisibleIntervals.Last().End);
                }
                else return DateTimeRange.Empty;
            }
        }
        string GetDisplayText(DateNavigationPanelDisplayMode displayMode, DateTimeRange interval) {
            // An empty range produces a null DisplayText rather than formatted text.
            if(interval == DateTimeRange.Empty) return null;
            switch(displayMode) {
                // Day mode passes the four day formats from widest to narrowest; FormatHelper
                // picks among them by how much of the date the range's two ends share.
                case DateNavigationPanelDisplayMode.Day:
                    return FormatHelper.CreateDateNavigationPanelDisplayDayText(interval, DayModeFullFormat,
                        DayModeSameYearFormat, DayModeSameMonthFormat, DayModeSameDayFormat);
                // Any mode other than Day is formatted with the three month formats.
                default:
                    return FormatHelper.CreateDateNavigationPanelDisplayMonthText(interval, MonthModeFullFormat,
                        MonthModeSameYearFormat, MonthModeSameMonthFormat);
            }
        }
        /// <summary>
        /// Unsubscribes from the previous scheduler before subscribing to the new one, so one panel
        /// never reacts to two schedulers at once.
        /// </summary>
        void OnSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
            if(oldValue != null) {
                oldValue.VisibleIntervalsChanged -= OnVisibleIntervalsChanged;
                oldValue.ActiveViewChanged -= OnActiveViewChanged;
                // Only bindings this panel created are cleared, leaving a command the caller bound
                // or assigned in place.
                if(isBackCommandBound) ClearCommand(BackCommandProperty);
                if(isNextCommandBound) ClearCommand(NextCommandProperty);
            }
            if(newValue != null) {
                newValue.VisibleIntervalsChanged += OnVisibleIntervalsChanged;
                newValue.ActiveViewChanged += OnActiveViewChanged;
                // The flag records whether a binding was actually created; BindCommand returns
                // false when the property already has a value or a binding.
                isBackCommandBound = BindCommand(BackCommandProperty, SchedulerCommands.NavigateViewBackwardCommandProperty);
                isNextCommandBound = BindCommand(NextCommandProperty, SchedulerCommands.NavigateViewForwardCommandProperty);
            }
            // Runs even when the scheduler is set to null, so the caption then falls back to the
            // explicit Interval or to none.
            Update();
        }
        /// <summary>
        /// A new active view can change both the display mode and the interval source, so the
        /// caption is rebuilt.
        /// </summary>
        void OnActiveViewChanged(object sender, Core.ValueChangedEventArgs<ViewBase> e) {
            Update();
        }
        void OnVisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e) {
            Update();
        }
        bool BindCommand(DependencyProperty property, DependencyProperty targetSchedulerCommand) {
            // Leaves the property alone if it already holds a non-null value or any binding, so
            // user-supplied commands are never overwritten.
            if(GetValue(property) != null || BindingOperations.IsDataBound(this, property)) return false;
            // Binds to the panel itself through a path made of the three property names joined by
            // dots, so the command follows the current Scheduler value and its Commands object
            // without further wiring.
            SetBinding(property, new Binding { RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Path = new PropertyPath(String.Format("{0}.{1}.{2}", SchedulerProperty.Name, SchedulerControl.CommandsProperty.Name, targetSchedulerCommand.Name)) });
            return true;
        }
        void ClearCommand(DependencyProperty property) {
            BindingOperations.ClearBinding(this, property);
        }
        public SchedulerControl Scheduler { 
            get { return (SchedulerControl)GetValue(SchedulerProperty); } 
            set { SetValue(SchedulerProperty, value); }
        }
        /// <summary>
        /// Null means the range is taken from the attached scheduler; a non-null value overrides
        /// it.
        /// </summary>
        public DateTimeRange? Interval { 
            get { return (DateTimeRange?)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }
        /// <summary>
        /// Null means the mode is derived from the scheduler's active view.
        /// </summary>
        public DateNavigationPanelDisplayMode? DisplayMode {
            get { return (DateNavigationPanelDisplayMode?)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }
        /// <summary>
        /// Read-only to callers; set only through the property key by Update, and null when the
        /// effective range is empty.
        /// </summary>
        public string DisplayText {
            get { return (string)GetValue(DisplayTextProperty); }
            private set { SetValue(DisplayTextPropertyKey, value); }
        }
        public bool ShowText {
            get { return (bool)GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }
        public bool ShowButtons {
            get { return (bool)GetValue(ShowButtonsProperty); }
            set { SetValue(ShowButtonsProperty, value); }
        }
        public ICommand BackCommand {
            get { return (ICommand)GetValue(BackCommandProperty); }
            set { SetValue(BackCommandProperty, value); }
        }
        public ICommand NextCommand {
            get { return (ICommand)GetValue(NextCommandProperty); }
            set { SetValue(NextCommandProperty, value); }
        }
        public Style BackButtonStyle {
            get { return (Style)GetValue(BackButtonStyleProperty); }
            set { SetValue(BackButtonStyleProperty, value); }
        }
        public Style NextButtonStyle {
            get { return (Style)GetValue(NextButtonStyleProperty); }
            set { SetValue(NextButtonStyleProperty, value); }
        }
        public Style TextBlockStyle {
            get { return (Style)GetValue(TextBlockStyleProperty); }
            set { SetValue(TextBlockStyleProperty, value); }
        }
        /// <summary>
        /// Used in day mode when the range starts and ends on the same day; each of these format
        /// properties is validated and coerced through FormatHelper and triggers Update on change.
        /// </summary>
        public string DayModeSameDayFormat {
            get { return (string)GetValue(DayModeSameDayFormatProperty); }
            set { SetValue(DayModeSameDayFormatProperty, value); }
        }
        public string DayModeSameMonthFormat {
            get { return (string)GetValue(DayModeSameMonthFormatProperty); }
            set { SetValue(DayModeSameMonthFormatProperty, value); }
        }
        public string DayModeSameYearFormat {
            get { return (string)GetValue(DayModeSameYearFormatProperty); }
            set { SetValue(DayModeSameYearFormatProperty, value); }
        }
        /// <summary>
        /// Used in day mode when the range's ends differ in year; the same-year and same-month
        /// variants cover narrower ranges.
        /// </summary>
        public string DayModeFullFormat {
            get { return (string)GetValue(DayModeFullFormatProperty); }
            set { SetValue(DayModeFullFormatProperty, value); }
        }
        public string MonthModeSameMonthFormat {
            get { return (string)GetValue(MonthModeSameMonthFormatProperty); }
            set { SetValue(MonthModeSameMonthFormatProperty, value); }
        }
        public string MonthModeSameYearFormat {
            get { return (string)GetValue(MonthModeSameYearFormatProperty); }
            set { SetValue(MonthModeSameYearFormatProperty, value); }
        }
        /// <summary>
        /// Used in month mode when the range's ends fall in different years.
        /// </summary>
        public string MonthModeFullFormat {
            get { return (string)GetValue(MonthModeFullFormatProperty); }
            set { SetValue(MonthModeFullFormatProperty, value); }
        }
    }
}
