namespace DevExpress.Xpf.Scheduling {
    using DevExpress.Mvvm.Native;
    using DevExpress.Mvvm.UI;
    using DevExpress.Xpf.Scheduling.Internal;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// These attributes declare the control types that DateHeaderStyle and ResourceHeaderStyle are
    /// meant to target, so a style set on either property should have DateHeaderControl or
    /// ResourceHeaderControl as its target type.
    /// </summary>
    [StyleTypedProperty(Property = "DateHeaderStyle", StyleTargetType = typeof(DevExpress.Xpf.Scheduling.Visual.DateHeaderControl))]
    [StyleTypedProperty(Property = "ResourceHeaderStyle", StyleTargetType = typeof(DevExpress.Xpf.Scheduling.Visual.ResourceHeaderControl))]
    public abstract class SchedulerViewBase : ViewBase {
        /// <summary>
        /// Each Actual* property is published through a public identifier but set only through its
        /// private key. Outside code can read and bind these values but cannot write them;
        /// UpdateActualScrollBarVisibilities is the member in this class that assigns them.
        /// </summary>
        public static readonly DependencyProperty ActualResourceNavigatorVisibilityProperty;
        private static readonly DependencyPropertyKey ActualResourceNavigatorVisibilityPropertyKey;
        public static readonly DependencyProperty ActualHorizontalScrollBarVisibilityProperty;
        private static readonly DependencyPropertyKey ActualHorizontalScrollBarVisibilityPropertyKey;
        public static readonly DependencyProperty ActualVerticalScrollBarVisibilityProperty;
        private static readonly DependencyPropertyKey ActualVerticalScrollBarVisibilityPropertyKey;

        /// <summary>
        /// These two hold the modes the user asked for. The Actual* pair above holds the modes in
        /// effect, with Auto on one axis translated according to grouping and
        /// ShowResourceNavigator.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty;
        public static readonly DependencyProperty ShowAppointmentStatusProperty;
        public static readonly DependencyProperty ShowAppointmentIntervalProperty;
        public static readonly DependencyProperty ShowAppointmentLocationProperty;
        public static readonly DependencyProperty ShowAppointmentDescriptionProperty;
        public static readonly DependencyProperty ShowAppointmentArrowImagesProperty;
        public static readonly DependencyProperty ShowAppointmentRecurrenceImageProperty;
        public static readonly DependencyProperty ShowAppointmentReminderImageProperty;
        /// <summary>
        /// The four string format properties share one pattern: a FormatHelper default, a change
        /// callback that validates the new value, and a coercion callback that adjusts it before it
        /// is stored.
        /// </summary>
        public static readonly DependencyProperty AppointmentIntervalStringFormatProperty;
        public static readonly DependencyProperty AppointmentFullIntervalStringFormatProperty;
        public static readonly DependencyProperty AppointmentLeftArrowTextStringFormatProperty;
        public static readonly DependencyProperty AppointmentRightArrowTextStringFormatProperty;
        public static readonly DependencyProperty MoreButtonsVisibilityProperty;
        public static readonly DependencyProperty NavigationButtonsVisibilityProperty;
        public static readonly DependencyProperty ShowDayHeadersProperty;
        public static readonly DependencyProperty ShowResourceHeadersProperty;
        public static readonly DependencyProperty ShowResourceNavigatorProperty;
        public static readonly DependencyProperty GroupSeparatorSizeProperty;
        public static readonly DependencyProperty ResourcesPerPageProperty;
        public static readonly DependencyProperty FirstVisibleResourceIndexProperty;
        public static readonly DependencyProperty DateHeaderStyleProperty;
        public static readonly DependencyProperty DateHeaderContentTemplateProperty;
        public static readonly DependencyProperty DateHeaderContentTemplateSelectorProperty;
        public static readonly DependencyProperty ResourceHeaderStyleProperty;
        public static readonly DependencyProperty ResourceHeaderContentTemplateProperty;
        public static readonly DependencyProperty ResourceHeaderContentTemplateSelectorProperty;
        public static readonly DependencyProperty AppointmentsOpacityAnimationProperty;
        public static readonly DependencyProperty AppointmentsDeferredRenderingProperty;
        public static readonly DependencyProperty AppointmentsDeferredRenderingRangeProperty;
        public static readonly DependencyProperty IsAppointmentsOpacityAnimationEnabledProperty;
        public static readonly DependencyProperty TimeRegionVisibilityProperty;
        public static readonly DependencyProperty TimeRegionContentTemplateProperty;
        public static readonly DependencyProperty TimeRegionContentTemplateSelectorProperty;
        /// <summary>
        /// Held through LockSelectionIntersectionWithVisibleInterval. While held,
        /// CanIntersectWithVisibleIntervals reports false, so callers that check it leave a
        /// selection untouched by the visible range.
        /// </summary>
        readonly DevExpress.Xpf.Core.Locker validateSelectionByVisibleIntervalLocker;
        /// <summary>
        /// Breaks the round trip between the FirstVisibleResourceIndex property and the visual
        /// data. A value pushed in by SetFirstVisibleResourceIndex is not sent back to the visual
        /// data, and a value sent to the visual data does not re-enter the setter.
        /// </summary>
        readonly DevExpress.Xpf.Core.Locker firstVisibleResourceIndexLocker;
        /// <summary>
        /// Created once in the constructor through the virtual CreateHitInfoBuilder and exposed as
        /// HitInfoBuilder.
        /// </summary>
        readonly Input.SchedulerHitInfoBuilder hitInfoBuilder;
        /// <summary>
        /// Cleared together with the appointment cache, given the new viewport in
        /// UpdateLayoutAppointments, and used by CreateNavigationCommands to build the navigation
        /// buttons for each interval and resource view model.
        /// </summary>
        readonly Internal.NavigationButtonsCalculator navigationButtonsCalculator;
        /// <summary>
        /// Loads appointments lazily through the loader passed in the constructor and keeps the
        /// temporary in-place items added by AddInplaceAppointment.
        /// </summary>
        readonly Internal.AppointmentsCache layoutAppointmentsCache;
        /// <summary>
        /// Mirrors InnerActualVisibleIntervals as DateTimeRange values. It is rebuilt by
        /// UpdateLayoutAppointments and shared by reference with the cache and the navigation
        /// button calculator, so it must be refilled before either of them is updated.
        /// </summary>
        readonly List<DevExpress.Mvvm.DateTimeRange> layoutAppointmentsIntervals;
        /// <summary>
        /// One-way binding that feeds the collection returned by CreateVisibleIntervals. It is
        /// disposed and replaced whenever that method runs again, so only one binding writes into a
        /// live collection.
        /// </summary>
        IDisposable visibleIntervalsBinding;

        /// <summary>
        /// Registers every dependency property of the view through a fluent registrator. Each
        /// Register call takes the property, its identifier, a default value and optionally a
        /// change callback, plus a coercion callback for the format strings. Properties without a
        /// callback only store the value for bindings and templates.
        /// </summary>
        static SchedulerViewBase() {
            var dProp = DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<SchedulerViewBase>.New();
            // The read-only scroll bar entries start at Auto and the navigator at Visible until
            // UpdateActualScrollBarVisibilities first runs. The user scroll bar modes and
            // ShowResourceNavigator recompute them on change. MoreButtonsVisibility,
            // NavigationButtonsVisibility and TimeRegionVisibility queue a matching change action.
            // ResourcesPerPage and FirstVisibleResourceIndex default to 0 and forward to their
            // handlers.
            dProp.RegisterReadOnly<ScrollBarVisibility>(x => x.ActualHorizontalScrollBarVisibility, out ActualHorizontalScrollBarVisibilityPropertyKey, out ActualHorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto)
                .RegisterReadOnly<ScrollBarVisibility>(x => x.ActualVerticalScrollBarVisibility, out ActualVerticalScrollBarVisibilityPropertyKey, out ActualVerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto)
                .RegisterReadOnly(x => x.ActualResourceNavigatorVisibility, out ActualResourceNavigatorVisibilityPropertyKey, out ActualResourceNavigatorVisibilityProperty, Visibility.Visible)
                .Register(x => x.HorizontalScrollBarVisibility, out HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto, x => x.UpdateActualScrollBarVisibilities())
                .Register(x => x.VerticalScrollBarVisibility, out VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto, x => x.UpdateActualScrollBarVisibilities())
                .Register(x => x.ShowAppointmentStatus, out ShowAppointmentStatusProperty, true)
                .Register(x => x.ShowAppointmentInterval, out ShowAppointmentIntervalProperty, false)
                .Register(x => x.ShowAppointmentLocation, out ShowAppointmentLocationProperty, true)
                .Register(x => x.ShowAppointmentDescription, out ShowAppointmentDescriptionProperty, false)
                .Register(x => x.ShowAppointmentArrowImages, out ShowAppointmentArrowImagesProperty, false)
                .Register(x => x.ShowAppointmentRecurrenceImage, out ShowAppointmentRecurrenceImageProperty, true)
                .Register(x => x.ShowAppointmentReminderImage, out ShowAppointmentReminderImageProperty, true)
                .Register(x => x.AppointmentIntervalStringFormat, out AppointmentIntervalStringFormatProperty, Internal.FormatHelper.AppointmentIntervalStringFormat,
                          (x, oldValue, newValue) => Internal.FormatHelper.ValidateAppointmentIntervalStringFormat(newValue), (x, v) => Internal.FormatHelper.CoerceAppointmentIntervalStringFormat(v))
                .Register(x => x.AppointmentFullIntervalStringFormat, out AppointmentFullIntervalStringFormatProperty, Internal.FormatHelper.AppointmentFullIntervalStringFormat,
                          (x, oldValue, newValue) => Internal.FormatHelper.ValidateAppointmentFullIntervalStringFormat(newValue), (x, v) => Internal.FormatHelper.CoerceAppointmentFullIntervalStringFormat(v))
                .Register(x => x.AppointmentLeftArrowTextStringFormat, out AppointmentLeftArrowTextStringFormatProperty, Internal.FormatHelper.AppointmentLeftArrowTextStringFormat,
                          (x, oldValue, newValue) => Internal.FormatHelper.ValidateAppointmentLeftArrowTextStringFormat(newValue), (x, v) => Internal.FormatHelper.CoerceAppointmentLeftArrowTextStringFormat(v))
                .Register(x => x.AppointmentRightArrowTextStringFormat, out AppointmentRightArrowTextStringFormatProperty, Internal.FormatHelper.AppointmentRightArrowTextStringFormat,
                          (x, oldValue, newValue) => Internal.FormatHelper.ValidateAppointmentRightArrowTextStringFormat(newValue), (x, v) => Internal.FormatHelper.CoerceAppointmentRightArrowTextStringFormat(v))
                .Register(x => x.MoreButtonsVisibility, out MoreButtonsVisibilityProperty, MoreButtonVisibility.Auto, x => x.QueueOrRunApplyChanges(Internal.SchedulerChangeActions.UpdateMoreButtons))
                .Register(x => x.NavigationButtonsVisibility, out NavigationButtonsVisibilityProperty, DevExpress.XtraScheduler.NavigationButtonVisibility.Auto, x => x.QueueOrRunApplyChanges(Internal.SchedulerChangeActions.UpdateNavigationButtons))
                .Register(x => x.ShowDayHeaders, out ShowDayHeadersProperty, true)
                .Register(x => x.ShowResourceHeaders, out ShowResourceHeadersProperty, true)
                .Register(x => x.ShowResourceNavigator, out ShowResourceNavigatorProperty, true, x => x.UpdateActualScrollBarVisibilities())
                .Register(x => x.GroupSeparatorSize, out GroupSeparatorSizeProperty, 2.0)
                .Register(x => x.ResourcesPerPage, out ResourcesPerPageProperty, 0.0, d => d.OnResourcesPerPageChanged())
                .Register(x => x.FirstVisibleResourceIndex, out FirstVisibleResourceIndexProperty, 0.0, (x, oldValue, newValue) => x.OnFirstVisibleResourceIndexChanged(oldValue, newValue))
                .Register(x => x.DateHeaderStyle, out DateHeaderStyleProperty, null)
                .Register(x => x.DateHeaderContentTemplate, out DateHeaderContentTemplateProperty, null)
                .Register(x => x.DateHeaderContentTemplateSelector, out DateHeaderContentTemplateSelectorProperty, null)
                .Register(x => x.ResourceHeaderStyle, out ResourceHeaderStyleProperty, null)
                .Register(x => x.ResourceHeaderContentTemplate, out ResourceHeaderContentTemplateProperty, null)
                .Register(x => x.ResourceHeaderContentTemplateSelector, out ResourceHeaderContentTemplateSelectorProperty, null)
                .Register(x => x.AppointmentsOpacityAnimation, out AppointmentsOpacityAnimationProperty, null)
                .Register(x => x.AppointmentsDeferredRendering, out AppointmentsDeferredRenderingProperty, false)
                .Register(x => x.AppointmentsDeferredRenderingRange, out AppointmentsDeferredRenderingRangeProperty, 7)
                .Register(x => x.IsAppointmentsOpacityAnimationEnabled, out IsAppointmentsOpacityAnimationEnabledProperty, false)
                .Register(x => x.TimeRegionVisibility, out TimeRegionVisibilityProperty, TimeRegionVisibility.Always, x => x.QueueOrRunApplyChanges(Internal.SchedulerChangeActions.UpdateLayoutTimeRegions))
                .Register(x => x.TimeRegionContentTemplate, out TimeRegionContentTemplateProperty, null)
                .Register(x => x.TimeRegionContentTemplateSelector, out TimeRegionContentTemplateSelectorProperty, null);
        }

        /// <summary>
        /// Collapsed whenever the scheduler is ungrouped. When grouped, it follows
        /// ShowResourceNavigator.
        /// </summary>
        public System.Windows.Visibility ActualResourceNavigatorVisibility {
            get { return (System.Windows.Visibility)GetValue(ActualResourceNavigatorVisibilityProperty); }
            // The private setter writes through the property key, which is the only way to change
            // a read-only dependency property.
            private set { base.SetValue(ActualResourceNavigatorVisibilityPropertyKey, value); }
        }
        /// <summary>
        /// In a timeline view this copies HorizontalScrollBarVisibility unchanged. In other views
        /// Auto is translated by the rule in UpdateActualScrollBarVisibilities.
        /// </summary>
        public ScrollBarVisibility ActualHorizontalScrollBarVisibility {
            get { return (ScrollBarVisibility)GetValue(ActualHorizontalScrollBarVisibilityProperty); }
            private set { base.SetValue(ActualHorizontalScrollBarVisibilityPropertyKey, value); }
        }
        /// <summary>
        /// In a timeline view Auto is translated by the rule in UpdateActualScrollBarVisibilities.
        /// In other views this copies VerticalScrollBarVisibility unchanged.
        /// </summary>
        public ScrollBarVisibility ActualVerticalScrollBarVisibility {
            get { return (ScrollBarVisibility)GetValue(ActualVerticalScrollBarVisibilityProperty); }
            private set { base.SetValue(ActualVerticalScrollBarVisibilityPropertyKey, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the horizontal scrollbar visibility mode.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the horizontal scrollbar visibility mode. " + "This is a dependency property.")]
        public ScrollBarVisibility HorizontalScrollBarVisibility {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            // Setting this recomputes all three actual visibilities through the callback
            // registered in the static constructor.
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the vertical scrollbar visibility mode </para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the vertical scrollbar visibility mode " + "This is a dependency property.")]
        public ScrollBarVisibility VerticalScrollBarVisibility {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            // Setting this recomputes all three actual visibilities through the callback
            // registered in the static constructor.
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display the status bar within appointments.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display the status bar within appointments. " + "This is a dependency property.")]
        public bool ShowAppointmentStatus {
            // Defaults to true. No change callback is registered, so the value reaches
            // appointments through bindings alone.
            get { return (bool)GetValue(ShowAppointmentStatusProperty); }
            set { SetValue(ShowAppointmentStatusProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display appointment's start and end date and time.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display appointment's start and end date and time. " + "This is a dependency property.")]
        public bool ShowAppointmentInterval {
            // Defaults to false, unlike status and location, which default to true.
            get { return (bool)GetValue(ShowAppointmentIntervalProperty); }
            set { SetValue(ShowAppointmentIntervalProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display the appointment's location.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display the appointment's location. " + "This is a dependency property.")]
        public bool ShowAppointmentLocation {
            get { return (bool)GetValue(ShowAppointmentLocationProperty); }
            set { SetValue(ShowAppointmentLocationProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display descriptions within appointments.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display descriptions within appointments. " + "This is a dependency property.")]
        public bool ShowAppointmentDescription {
            // Defaults to false. No change callback is registered for it.
            get { return (bool)GetValue(ShowAppointmentDescriptionProperty); }
            set { SetValue(ShowAppointmentDescriptionProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display arrows that indicate appointments that last more than one day.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display arrows that indicate appointments that last more than one day. " + "This is a dependency property.")]
        public bool ShowAppointmentArrowImages {
            // Defaults to false, while the recurrence and reminder icons default to true.
            get { return (bool)GetValue(ShowAppointmentArrowImagesProperty); }
            set { SetValue(ShowAppointmentArrowImagesProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display icons that indicate recurring appointments.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display icons that indicate recurring appointments. " + "This is a dependency property.")]
        public bool ShowAppointmentRecurrenceImage {
            get { return (bool)GetValue(ShowAppointmentRecurrenceImageProperty); }
            set { SetValue(ShowAppointmentRecurrenceImageProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display icons that indicate appointments that have reminders.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display icons that indicate appointments that have reminders. " + "This is a dependency property.")]
        public bool ShowAppointmentReminderImage {
            get { return (bool)GetValue(ShowAppointmentReminderImageProperty); }
            set { SetValue(ShowAppointmentReminderImageProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the format of the string displayed in appointments that indicate the interval of an appointment.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the format of the string displayed in appointments that indicate the interval of an appointment. " + "This is a dependency property.")]
        public string AppointmentIntervalStringFormat {
            // Starts at FormatHelper's default. Every assigned value is validated by the change
            // callback and coerced before it is stored, so the getter returns the coerced string.
            get { return (string)GetValue(AppointmentIntervalStringFormatProperty); }
            set { SetValue(AppointmentIntervalStringFormatProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the format of the string displayed in appointments that indicate the full interval of an appointment.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the format of the string displayed in appointments that indicate the full interval of an appointment. " + "This is a dependency property.")]
        public string AppointmentFullIntervalStringFormat {
            // Starts at FormatHelper's default full interval format and goes through the same
            // validate and coerce pair.
            get { return (string)GetValue(AppointmentFullIntervalStringFormatProperty); }
            set { SetValue(AppointmentFullIntervalStringFormatProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the format of the string displayed in appointments that do not fit in the view area.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the format of the string displayed in appointments that do not fit in the view area. " + "This is a dependency property.")]
        public string AppointmentLeftArrowTextStringFormat {
            // Starts at FormatHelper's left arrow format and goes through the same validate and
            // coerce pair.
            get { return (string)GetValue(AppointmentLeftArrowTextStringFormatProperty); }
            set { SetValue(AppointmentLeftArrowTextStringFormatProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the format of the string displayed in appointments that do not fit in the view area.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the format of the string displayed in appointments that do not fit in the view area. " + "This is a dependency property.")]
        public string AppointmentRightArrowTextStringFormat {
            // Starts at FormatHelper's right arrow format and goes through the same validate and
            // coerce pair.
            get { return (string)GetValue(AppointmentRightArrowTextStringFormatProperty); }
            set { SetValue(AppointmentRightArrowTextStringFormatProperty, value); }
        }
        [Description("")]
        public MoreButtonVisibility MoreButtonsVisibility {
            // Defaults to Auto. A change queues the UpdateMoreButtons change action instead of
            // redrawing at once.
            get { return (MoreButtonVisibility)GetValue(MoreButtonsVisibilityProperty); }
            set { SetValue(MoreButtonsVisibilityProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display navigation buttons.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display navigation buttons. " + "This is a dependency property.")]
        public DevExpress.XtraScheduler.NavigationButtonVisibility NavigationButtonsVisibility {
            // Defaults to Auto. A change queues UpdateNavigationButtons, and
            // CreateNavigationCommands passes the current value to the calculator each time it
            // builds commands.
            get { return (DevExpress.XtraScheduler.NavigationButtonVisibility)GetValue(NavigationButtonsVisibilityProperty); }
            set { SetValue(NavigationButtonsVisibilityProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display day headers.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display day headers. " + "This is a dependency property.")]
        public bool ShowDayHeaders {
            // Defaults to true. No change callback is registered here.
            get { return (bool)GetValue(ShowDayHeadersProperty); }
            set { SetValue(ShowDayHeadersProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display resource headers. </para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display resource headers. " + "This is a dependency property.")]
        public bool ShowResourceHeaders {
            // Defaults to true. No change callback is registered here.
            get { return (bool)GetValue(ShowResourceHeadersProperty); }
            set { SetValue(ShowResourceHeadersProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to display the resource navigator.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to display the resource navigator. " + "This is a dependency property.")]
        public bool ShowResourceNavigator {
            // Defaults to true. A change recomputes ActualResourceNavigatorVisibility and the Auto
            // scroll bar mapping, since a grouped view with the navigator shown maps Auto to
            // Visible.
            get { return (bool)GetValue(ShowResourceNavigatorProperty); }
            set { SetValue(ShowResourceNavigatorProperty, value); }
        }
        [Description("")]
        public double GroupSeparatorSize {
            // Stored as a double with default 2.0. No change callback is registered.
            get { return (double)GetValue(GroupSeparatorSizeProperty); }
            set { SetValue(GroupSeparatorSizeProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the maximum number of simultaneously displayed resources.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the maximum number of simultaneously displayed resources. " + "This is a dependency property.")]
        public double ResourcesPerPage {
            // Stored as a double with default 0. A change invalidates the visual data's
            // decorations, but only while the view is active and has visual data.
            get { return (double)GetValue(ResourcesPerPageProperty); }
            set { SetValue(ResourcesPerPageProperty, value); }
        }
        [Description("")]
        public double FirstVisibleResourceIndex {
            // Stored as a double with default 0. A change is forwarded to the visual data unless
            // it arrived through SetFirstVisibleResourceIndex, which holds the shared locker.
            get { return (double)GetValue(FirstVisibleResourceIndexProperty); }
            set { SetValue(FirstVisibleResourceIndexProperty, value); }
        }
        [Description("")]
        public Style DateHeaderStyle {
            // Defaults to null. The class attribute names DateHeaderControl as the style's target
            // type.
            get { return (Style)GetValue(DateHeaderStyleProperty); }
            set { SetValue(DateHeaderStyleProperty, value); }
        }
        [Description("")]
        public DataTemplate DateHeaderContentTemplate {
            // Defaults to null. No change callback is registered.
            get { return (DataTemplate)GetValue(DateHeaderContentTemplateProperty); }
            set { SetValue(DateHeaderContentTemplateProperty, value); }
        }
        [Description("")]
        public DataTemplateSelector DateHeaderContentTemplateSelector {
            // Defaults to null. No change callback is registered.
            get { return (DataTemplateSelector)GetValue(DateHeaderContentTemplateSelectorProperty); }
            set { SetValue(DateHeaderContentTemplateSelectorProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets a style applied to resource headers within the View.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets a style applied to resource headers within the View. " + "This is a dependency property.")]
        public Style ResourceHeaderStyle {
            // Defaults to null. The class attribute names ResourceHeaderControl as the style's
            // target type.
            get { return (Style)GetValue(ResourceHeaderStyleProperty); }
            set { SetValue(ResourceHeaderStyleProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Specifies the template that defines the presentation of resource headers.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Specifies the template that defines the presentation of resource headers. " + "This is a dependency property.")]
        public DataTemplate ResourceHeaderContentTemplate {
            get { return (DataTemplate)GetValue(ResourceHeaderContentTemplateProperty); }
            set { SetValue(ResourceHeaderContentTemplateProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Specifies the object that chooses a resource header template based on custom logic.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Specifies the object that chooses a resource header template based on custom logic. " + "This is a dependency property.")]
        public DataTemplateSelector ResourceHeaderContentTemplateSelector {
            get { return (DataTemplateSelector)GetValue(ResourceHeaderContentTemplateSelectorProperty); }
            set { SetValue(ResourceHeaderContentTemplateSelectorProperty, value); }
        }
        [Description("")]
        public System.Windows.Media.Animation.DoubleAnimation AppointmentsOpacityAnimation {
            // Defaults to null. No change callback is registered.
            get { return (System.Windows.Media.Animation.DoubleAnimation)GetValue(AppointmentsOpacityAnimationProperty); }
            set { SetValue(AppointmentsOpacityAnimationProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets whether to enable deferred scrolling.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets whether to enable deferred scrolling. " + "This is a dependency property.")]
        public bool AppointmentsDeferredRendering {
            // Defaults to false. No change callback is registered.
            get { return (bool)GetValue(AppointmentsDeferredRenderingProperty); }
            set { SetValue(AppointmentsDeferredRenderingProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Gets or sets the number of appointments being rendered at a time when the AppointmentsDeferredRendering option is enabled.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Gets or sets the number of appointments being rendered at a time when the AppointmentsDeferredRendering option is enabled. " + "This is a dependency property.")]
        public int AppointmentsDeferredRenderingRange {
            // Defaults to 7.
            get { return (int)GetValue(AppointmentsDeferredRenderingRangeProperty); }
            set { SetValue(AppointmentsDeferredRenderingRangeProperty, value); }
        }
        [Description("")]
        public bool IsAppointmentsOpacityAnimationEnabled {
            // Defaults to false. It is stored apart from AppointmentsOpacityAnimation, which holds
            // the animation itself.
            get { return (bool)GetValue(IsAppointmentsOpacityAnimationEnabledProperty); }
            set { SetValue(IsAppointmentsOpacityAnimationEnabledProperty, value); }
        }
        [Description("")]
        public TimeRegionVisibility TimeRegionVisibility {
            // Defaults to Always. A change queues UpdateLayoutTimeRegions so the time regions are
            // laid out again.
            get { return (TimeRegionVisibility)GetValue(TimeRegionVisibilityProperty); }
            set { SetValue(TimeRegionVisibilityProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Specifies the template that defines the presentation of time regions.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Specifies the template that defines the presentation of time regions. " + "This is a dependency property.")]
        public DataTemplate TimeRegionContentTemplate {
            // Defaults to null, as does the selector below.
            get { return (DataTemplate)GetValue(TimeRegionContentTemplateProperty); }
            set { SetValue(TimeRegionContentTemplateProperty, value); }
        }
        /// <summary>
        /// <para attribute="None">Specifies the object that chooses a time region template based on custom logic.</para>
        /// <para attribute="Use System.Windows.DependencyProperty Class Name">This is a dependency property.</para>
        /// </summary>
        [Description("Specifies the object that chooses a time region template based on custom logic. " + "This is a dependency property.")]
        public DataTemplateSelector TimeRegionContentTemplateSelector {
            get { return (DataTemplateSelector)GetValue(TimeRegionContentTemplateSelectorProperty); }
            set { SetValue(TimeRegionContentTemplateSelectorProperty, value); }
        }
        /// <summary>
        /// Shared by OnStartChanged and OnLimitIntervalChanged. Assigning Scheduler.Start during
        /// coercion re-enters OnStartChanged, and the lock keeps that nested call from coercing
        /// again. It also keeps a limit interval change that arrives during a Start change from
        /// starting its own coercion.
        /// </summary>
        DevExpress.Xpf.Core.Locker coerceStartByLimitIntervalLocker = new DevExpress.Xpf.Core.Locker();


        /// <summary>
        /// CreateHitInfoBuilder is virtual and is called here. Under C# rules a subclass override
        /// runs before the subclass constructor body, so an override must not rely on fields that
        /// constructor sets.
        /// </summary>
        protected SchedulerViewBase() {
            validateSelectionByVisibleIntervalLocker = new DevExpress.Xpf.Core.Locker();
            firstVisibleResourceIndexLocker = new DevExpress.Xpf.Core.Locker();
            visibleIntervalsBinding = null;
            hitInfoBuilder = CreateHitInfoBuilder();
            // The lambda defers to the virtual GetCachedAppointments(interval), so the cache loads
            // through a subclass override, resolved at each load.
            layoutAppointmentsCache = new Internal.AppointmentsCache((x) => GetCachedAppointments(x));
            layoutAppointmentsIntervals = new List<DevExpress.Mvvm.DateTimeRange>();
            navigationButtonsCalculator = new DevExpress.Xpf.Scheduling.Internal.NavigationButtonsCalculator();
        }
        /// <summary>
        /// Subclasses override this factory to supply a view-specific hit info builder. It is
        /// called once, from the constructor.
        /// </summary>
        internal virtual Input.SchedulerHitInfoBuilder CreateHitInfoBuilder() {
            return new Input.SchedulerHitInfoBuilder();
        }

        /// <summary>
        /// May be null; VisibleInterval, HasLimitInterval and UpdateLayoutAppointments check for
        /// that. GetVisibleRange does not check, so it must only run after intervals exist.
        /// </summary>
        internal abstract DevExpress.XtraScheduler.TimeIntervalCollection InnerActualVisibleIntervals { get; }
        /// <summary>
        /// When true, the cell context menu opens to the right of the target cell, but only if the
        /// scheduler is ungrouped or shows fewer than two resources.
        /// </summary>
        protected abstract bool IsRightCellContextMenuPlacementMode { get; }

        /// <summary>
        /// Null while the view is not attached to a scheduler.
        /// </summary>
        internal TimeZoneInfo TimeZone {
            get {
                if(Scheduler == null)
                    return null;
                return Scheduler.ActualTimeZone;
            }
        }
        /// <summary>
        /// Null while detached. Subclasses may override it to supply their own list.
        /// </summary>
        internal virtual IList<ResourceItem> VisibleResources {
            get {
                if(Scheduler == null)
                    return null;
                return Scheduler.VisibleResources;
            }
        }
        /// <summary>
        /// Converts the scheduler's DateTimeRange selection to a TimeInterval. It returns null
        /// while detached.
        /// </summary>
        internal virtual DevExpress.XtraScheduler.TimeInterval SelectedInterval {
            get {
                if(Scheduler == null)
                    return null;
                return Scheduler.Return(x => x.SelectedInterval.ToTimeInterval(), () => DevExpress.XtraScheduler.TimeInterval.Empty);
            }
        }
        /// <summary>
        /// Null while detached; otherwise the scheduler's selected resource or the shared empty
        /// resource.
        /// </summary>
        internal virtual ResourceItem SelectedResource {
            get {
                if(Scheduler == null)
                    return null;
                return Scheduler.Return(x => x.SelectedResource, () => ResourceItemEmpty.Resource);
            }
        }
        /// <summary>
        /// While detached, it falls back to the WorkTime default stored in SchedulerControl's
        /// property metadata, so the value matches what an attached scheduler would start with.
        /// </summary>
        internal virtual DevExpress.Mvvm.TimeSpanRange ActualWorkTime {
            get {
                if(Scheduler != null)
                    return Scheduler.WorkTime;
                return (DevExpress.Mvvm.TimeSpanRange)SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue;
            }
        }
        /// <summary>
        /// Returns every cached appointment over all current layout intervals for the ids of the
        /// visible resources. The id list is rebuilt on each read, and the result is null while
        /// detached.
        /// </summary>
        internal IEnumerable<AppointmentItem> AllCachedAppointments {
            get {
                if(Scheduler == null)
                    return null;
                return layoutAppointmentsCache.GetAppointments(layoutAppointmentsIntervals, Scheduler.ResourceItems.VisibleResources.Select(x => x.Id).ToList());
            }
        }
        internal override Input.HitInfoBuilderBase HitInfoBuilder {
            get { return hitInfoBuilder; }
        }
        /// <summary>
        /// True only when the scheduler uses a custom limit interval and the view already has
        /// visible intervals with a non-zero total duration. Coercion is skipped until the view has
        /// laid out some time.
        /// </summary>
        internal bool HasLimitInterval {
            get { return Scheduler != null && Scheduler.IsCustomLimitInterval && InnerActualVisibleIntervals != null && InnerActualVisibleIntervals.Duration != TimeSpan.Zero; }
        }
        /// <summary>
        /// Returns the single span that covers all visible intervals, not the individual intervals.
        /// It is DateTimeRange.Empty when none exist.
        /// </summary>
        internal override DevExpress.Mvvm.DateTimeRange VisibleInterval {
            get {
                var intervals = InnerActualVisibleIntervals;
                if(intervals == null)
                    return DevExpress.Mvvm.DateTimeRange.Empty;
                return intervals.Interval.ToDateTimeRange();
            }
        }
        /// <summary>
        /// While detached, it uses the default from SchedulerControl's GroupType property metadata.
        /// </summary>
        internal DevExpress.XtraScheduler.SchedulerGroupType GroupType {
            get {
                if(Scheduler != null)
                    return Scheduler.GroupType;
                return (DevExpress.XtraScheduler.SchedulerGroupType)SchedulerControl.GroupTypeProperty.DefaultMetadata.DefaultValue;
            }
        }

        /// <summary>
        /// Dispatches on the update flags. With UpdateIntervals set, it works only for an active
        /// view with scheduler intervals; if resources are flagged too, it refreshes resources
        /// first, then recomputes intervals and trims selection by both. With UpdateResources
        /// alone, it keeps the current intervals and trims selection by resources only.
        /// </summary>
        internal override void Update(Internal.UpdateActions actions) {
            if(Scheduler == null)
                return;
            if(actions.Contains(Internal.UpdateActions.UpdateIntervals)) {
                // This return also drops a resource update passed in the same call, so an inactive
                // view ignores both flags.
                if(!IsActive || Scheduler.InnerVisibleIntervals == null)
                    return;
                if(actions.Contains(Internal.UpdateActions.UpdateResources)) {
                    // Resources and the actual group type are refreshed before
                    // CalculateVisibleIntervals runs, so the interval calculation sees the new
                    // resource set.
                    Scheduler.UpdateActualGroupTypeAndVisibleResources();
                    var visibleIntervals = CalculateVisibleIntervals(Scheduler.Start);
                    UpdateInnerVisibleWorkTime(visibleIntervals);
                    UpdateVisibleIntervals(visibleIntervals);
                    UpdateCellSelectionController();
                    UpdateAppointmentSelectionControllerByIntervals();
                    UpdateAppointmentSelectionControllerByResources();
                } else {
                    // With intervals flagged alone, the overload below recalculates intervals and
                    // trims selection by intervals only; resource selection is left as is.
                    UpdateVisibleIntervals(Scheduler.Start);
                }
            } else if(actions.Contains(Internal.UpdateActions.UpdateResources)) {
                Scheduler.UpdateActualGroupTypeAndVisibleResources();
                // Intervals are not recalculated here. The existing scheduler intervals are handed
                // to the work time and post-resource hooks, which do nothing unless a subclass
                // overrides them.
                var intervals = Scheduler.InnerVisibleIntervals;
                UpdateInnerVisibleWorkTime(intervals);
                UpdateVisibleIntervalsAfterUpdateVisibleResources(intervals);
                UpdateCellSelectionController();
                UpdateAppointmentSelectionControllerByResources();
            }
        }
        internal virtual void GoToDate(DateTime date) {
            // With a limit interval, the requested date is coerced into it first. The selection
            // range is built from the current selection, the duration of the base time scale and
            // the coerced start. Afterwards the intervals are recomputed from whatever Start the
            // scheduler then holds.
            var start = HasLimitInterval ? Internal.LimitIntervalHelper.CoerceStart(this, date) : date;
            Internal.VisibleIntervalsHelper.Update(this, start, Internal.LimitIntervalHelper.CreateDayViewBasedTodayRange(Scheduler.SelectedInterval, GetBaseTimeScale().GetDuration(), start));
            UpdateVisibleIntervals(Scheduler.Start);
        }
        internal void OnStartChanged() {
            DateTime oldStart = Scheduler.Start;
            // Coercion runs only when a limit interval exists and no coercion is in progress. The
            // lock taken here is what makes the nested call from the Start assignment below skip
            // this block.
            if(HasLimitInterval && !coerceStartByLimitIntervalLocker.IsLocked) {
                coerceStartByLimitIntervalLocker.Lock();
                DateTime coercedStart = Internal.LimitIntervalHelper.CoerceStart(this, oldStart);
                if(oldStart != coercedStart) {
                    Scheduler.Start = coercedStart;
                    oldStart = Scheduler.Start;
                }
            }
            // oldStart now holds the coerced value. When Start was coerced, the nested call has
            // already run the core update with it, so this call repeats it with the same value.
            OnStartChangedCore(oldStart);
            // Each Start change, coerced or not, ends by recomputing intervals and queuing
            // VisibleIntervalsChanged.
            AfterStartChangedCore();
            // Released here after the core and after-change work, so any Start change made during
            // that work still skips coercion.
            coerceStartByLimitIntervalLocker.Unlock();
        }
        /// <summary>
        /// Virtual so a subclass can change what follows a Start change. The base version
        /// recomputes the intervals at once and queues VisibleIntervalsChanged for the next change
        /// pass.
        /// </summary>
        internal virtual void AfterStartChangedCore() {
            Update(Internal.UpdateActions.UpdateIntervals);
            QueueOrRunApplyChanges(Internal.SchedulerChangeActions.VisibleIntervalsChanged);
        }
        /// <summary>
        /// Brings Start, the cell selection and the selected appointments inside a new limit
        /// interval. Appointments are always trimmed first. A moved Start goes through
        /// VisibleIntervalsHelper with the coerced selection, a changed selection alone goes to the
        /// cell selection, and if neither changed the view still refreshes its intervals for the
        /// unchanged start.
        /// </summary>
        internal void OnLimitIntervalChanged() {
            if(!HasLimitInterval || coerceStartByLimitIntervalLocker.IsLocked)
                return;
            coerceStartByLimitIntervalLocker.Lock();
            DateTime oldStart = Scheduler.Start;
            DateTime coercedStart = Internal.LimitIntervalHelper.CoerceStart(this, oldStart);
            DevExpress.Mvvm.DateTimeRange oldSelectedInterval = Scheduler.SelectedInterval;
            DevExpress.Mvvm.DateTimeRange coercedSelectedInterval = Internal.LimitIntervalHelper.CoerceSelectedInterval(this, oldSelectedInterval);
            // Selected appointments outside the new limit interval are trimmed before Start or the
            // cell selection are touched.
            Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByInterval(Scheduler.LimitInterval.ToTimeInterval());
            if(coercedStart != oldStart)
                Internal.VisibleIntervalsHelper.Update(this, coercedStart, coercedSelectedInterval);
            else {
                // Start fits but the selection does not. For example, a selection that runs past
                // the new limit end is clipped and applied without moving the view.
                if(coercedSelectedInterval != oldSelectedInterval)
                    Scheduler.UpdateCellSelection(coercedSelectedInterval);
                else {
                    // Nothing needed coercing, but the limit interval itself changed, so the view
                    // refreshes its intervals and queues VisibleIntervalsChanged as after a Start
                    // change.
                    OnStartChangedCore(coercedStart);
                    Update(Internal.UpdateActions.UpdateIntervals);
                    QueueOrRunApplyChanges(Internal.SchedulerChangeActions.VisibleIntervalsChanged);
                }
            }
            coerceStartByLimitIntervalLocker.Unlock();
        }

        /// <summary>
        /// Reports false while LockSelectionIntersectionWithVisibleInterval holds the lock, and
        /// true otherwise.
        /// </summary>
        internal bool CanIntersectWithVisibleIntervals(DevExpress.Mvvm.DateTimeRange selection) {
            return !validateSelectionByVisibleIntervalLocker.IsLocked;
        }
        internal virtual DevExpress.Mvvm.DateTimeRange IntersectWithVisibleIntervals(DevExpress.Mvvm.DateTimeRange selection) {
            // Intersects the selection with the single covering span from GetVisibleRange, not
            // with each visible interval, so gaps between intervals are not removed.
            return GetVisibleRange().Intersect(selection, true);
        }
        internal void SetFirstVisibleResourceIndex(double value) {
            // The locker makes OnFirstVisibleResourceIndexChanged skip pushing this value back to
            // the visual data. If the locker is already held, the assignment is skipped.
            firstVisibleResourceIndexLocker.DoLockedActionIfNotLocked(() => FirstVisibleResourceIndex = value);
        }
        /// <summary>
        /// The order matters. Work time is set for the new intervals before they are copied into
        /// the scheduler, and selection is trimmed only after the scheduler holds them.
        /// </summary>
        internal void UpdateVisibleIntervals(DateTime start) {
            var visibleIntervals = CalculateVisibleIntervals(start);
            UpdateInnerVisibleWorkTime(visibleIntervals);
            UpdateVisibleIntervals(visibleIntervals);
            UpdateCellSelectionController();
            UpdateAppointmentSelectionControllerByIntervals();
        }
        internal IDisposable LockSelectionIntersectionWithVisibleInterval() {
            // Returns the handle from the locker's Lock call. While it is held,
            // CanIntersectWithVisibleIntervals reports false.
            return validateSelectionByVisibleIntervalLocker.Lock();
        }
        internal override void SetContextMenuPlacementTarget() {
            // With no selected appointments, a selected cell is the only target. Otherwise a
            // selected appointment inside the visible scroll viewer content is tried first, then a
            // selected cell.
            if(Scheduler.SelectedAppointments.Count == 0) {
                SetupContextMenuPlacementTarget();
                if(SetContextMenuPlacementTargetFromCell())
                    return;
            } else {
                var container = TryGetAppointmentContainer();
                if(container != null) {
                    SetupContextMenuPlacementTarget();
                    if(SetContextMenuPlacementTargetFromAppointment(container) || SetContextMenuPlacementTargetFromCell())
                        return;
                }
            }
            // Reached only when no target was found, including when no appointment container
            // exists. Locking the context menu keeps it from opening without a target.
            Scheduler.ContextMenuLocker.Lock();
        }
        internal override void UpdateLayoutAppointments(Internal.SchedulerChangeActions actions) {
            // Clearing comes before rebuilding, so a call with both flags drops cached cells,
            // appointments and navigation data and then reloads them for the current intervals.
            if(actions.Contains(Internal.SchedulerChangeActions.ClearLayoutAppointments)) {
                ((DevExpress.Xpf.Scheduling.VisualData.ViewVisualData)this.VisualData).ClearCells();
                layoutAppointmentsCache.Clear();
                navigationButtonsCalculator.Clear();
            }
            if(actions.Contains(Internal.SchedulerChangeActions.UpdateLayoutAppointments)) {
                // The list is emptied even when InnerActualVisibleIntervals is null, so the cache
                // and the calculator then see no intervals and no new viewport.
                layoutAppointmentsIntervals.Clear();
                if(InnerActualVisibleIntervals != null) {
                    layoutAppointmentsIntervals.AddRange(InnerActualVisibleIntervals.Select(x => x.ToDateTimeRange()));
                    navigationButtonsCalculator.UpdateViewport(InnerActualVisibleIntervals.Interval.ToDateTimeRange());
                }
                layoutAppointmentsCache.UpdateIntervals(layoutAppointmentsIntervals);
                // Cells are processed after the cache has its new intervals, and appointments are
                // invalidated last, so the visual data reads the refreshed cache.
                DevExpress.Xpf.Scheduling.VisualData.ViewVisualData viewVisualData = (DevExpress.Xpf.Scheduling.VisualData.ViewVisualData)this.VisualData;
                viewVisualData.ProcessCells();
                viewVisualData.InvalidateAppointments();
            }
        }

        /// <summary>
        /// The appointment is added to the cache as a temporary item and only the cells of that
        /// appointment are processed again, not the whole layout.
        /// </summary>
        internal void AddInplaceAppointment(AppointmentItem appointment) {
            layoutAppointmentsCache.AddTemporaryItem(appointment);
            ((DevExpress.Xpf.Scheduling.VisualData.ViewVisualData)this.VisualData).ProcessCells(appointment);
        }
        /// <summary>
        /// Mirrors AddInplaceAppointment: the temporary item leaves the cache and the cells of that
        /// appointment are processed again.
        /// </summary>
        internal void RemoveInplaceAppointment(AppointmentItem appointment) {
            layoutAppointmentsCache.RemoveTemporaryItem(appointment);
            ((DevExpress.Xpf.Scheduling.VisualData.ViewVisualData)this.VisualData).ProcessCells(appointment);
        }

        /// <summary>
        /// Takes a point in scheduler coordinates and translates it into each SchedulerScrollViewer
        /// among the root's visual children. The bounds are inclusive. For a 200 by 100 viewer, a
        /// translated point (200, 50) counts as inside, and (201, 50) or (-1, 50) does not.
        /// </summary>
        internal bool CheckHasScrollViewer(Point point) {
            IEnumerable<DevExpress.Xpf.Scheduling.Visual.SchedulerScrollViewer> viewers = LayoutTreeHelper.GetVisualChildren(Scheduler.schedulerRoot).OfType<DevExpress.Xpf.Scheduling.Visual.SchedulerScrollViewer>();
            foreach(DevExpress.Xpf.Scheduling.Visual.SchedulerScrollViewer viewer in viewers) {
                Point p = Scheduler.TranslatePoint(point, viewer);
                if(p.X < 0 || p.Y < 0 || p.Y > viewer.ActualHeight || p.X > viewer.ActualWidth)
                    continue;
                return true;
            }
            return false;
        }
        internal void CalculateWorkTimes(Internal.CustomWorkTimesCacheBase cache, IList<DevExpress.XtraScheduler.TimeInterval> intervals, IList<ResourceItem> resources) {
            // A null cache or interval list leaves the cache untouched. Otherwise the cache is
            // cleared and refilled in full, so entries from earlier intervals or resources do not
            // linger.
            if(cache == null || intervals == null)
                return;
            cache.Clear();
            // With no resources, the ranges are stored once under the shared empty resource. With
            // resources, every interval is stored once per resource; for example, 3 resources and
            // 7 day intervals give 21 entries.
            if(resources == null || resources.Count == 0) {
                CacheRangesFromIntervals(cache, intervals, ResourceItemEmpty.Resource);
                return;
            }
            int count = resources.Count;
            for(int i = 0; i < count; i++)
                CacheRangesFromIntervals(cache, intervals, resources[i]);
        }
        /// <summary>
        /// Returns a zero range on days outside the scheduler's work days, and the scheduler's
        /// WorkTime otherwise. A Sunday outside a Monday to Friday mask gets zero.
        /// </summary>
        internal DevExpress.Mvvm.TimeSpanRange GetActualWorkTime(DateTime baseDate, DevExpress.XtraScheduler.WeekDays workDays) {
            if(!Internal.DaysHelper.IsWorkDay(baseDate.DayOfWeek, workDays))
                return DevExpress.Mvvm.TimeSpanRange.Zero;
            return Scheduler.WorkTime;
        }
        internal IEnumerable<AppointmentItem> GetCachedAppointments(DevExpress.Mvvm.DateTimeRange interval, ResourceItem resource) {
            // The cache is queried by one interval and resource id. When attached, appointments
            // that the scheduler does not treat as valid for its visible resources are filtered
            // out.
            var result = layoutAppointmentsCache.GetAppointments(interval, resource.Id);
            if(Scheduler != null)
                return result.Where(a => Scheduler.CheckValidAppointmentVisibleResources(a));
            return result;
        }
        internal void CreateNavigationCommands(IEnumerable<VisualData.IntervalResourceViewModel> viewModels) {
            // Passes the shared appointment cache and interval list, so it must run after
            // UpdateLayoutAppointments has refilled them.
            navigationButtonsCalculator.CreateCommands(Scheduler, viewModels, NavigationButtonsVisibility, layoutAppointmentsCache, layoutAppointmentsIntervals);
        }
        #region Redraw/UpdateVisibleIntervals

        #region GetCachedAppointments
        /// <summary>
        /// Serves as the cache's loader for one client interval. The base version asks the
        /// scheduler for that interval with its flag set to true, and subclasses can override it.
        /// </summary>
        protected virtual List<AppointmentItem> GetCachedAppointments(DevExpress.Mvvm.DateTimeRange clientInterval) {
            return Scheduler.GetAppointments(clientInterval, true);
        }
        #endregion
        /// <summary>
        /// For each interval it builds event arguments preset with the default work time, lets
        /// CustomWorkTime handlers change them, and stores the resulting ranges under that interval
        /// and resource.
        /// </summary>
        void CacheRangesFromIntervals(Internal.CustomWorkTimesCacheBase cache, IList<DevExpress.XtraScheduler.TimeInterval> intervals, ResourceItem resource) {
            int count = intervals.Count;
            DevExpress.XtraScheduler.WeekDays workDays = Scheduler.WorkDays;
            for(int i = 0; i < count; i++) {
                DevExpress.Mvvm.DateTimeRange interval = intervals[i].ToDateTimeRange();
                CustomWorkTimeEventArgs args = new CustomWorkTimeEventArgs(interval, resource);
                // The default is taken from the weekday of the interval's start only, so an
                // interval spanning several days is judged by its first day.
                DevExpress.Mvvm.TimeSpanRange defaultWorkTime = GetActualWorkTime(interval.Start, workDays);
                args.WorkTime = defaultWorkTime;
                Scheduler.RaiseCustomWorkTime(args);
                cache.AddRanges(interval, resource, CreateWorkTimes(args, defaultWorkTime));
            }
        }
        /// <summary>
        /// A non-empty WorkTimes list wins. Otherwise a valid WorkTime is used, and otherwise the
        /// default. For example, a handler that sets WorkTime to an invalid range with no list gets
        /// the default back, not an empty result.
        /// </summary>
        IEnumerable<DevExpress.Mvvm.TimeSpanRange> CreateWorkTimes(CustomWorkTimeEventArgs args, DevExpress.Mvvm.TimeSpanRange defaultWorkTime) {
            IEnumerable<DevExpress.Mvvm.TimeSpanRange> workTimes = args.WorkTimes;
            if(workTimes != null && workTimes.Count() > 0)
                return workTimes;
            DevExpress.Mvvm.TimeSpanRange workTime = args.WorkTime;
            return workTime.IsValid ? new List<DevExpress.Mvvm.TimeSpanRange>() { workTime } : new List<DevExpress.Mvvm.TimeSpanRange>() { defaultWorkTime };
        }
        #endregion

        #region TrySetExplicitContextMenuPlacementTarget
        /// <summary>
        /// Unlocks the menu and clears any placement and target left from an earlier call, so a
        /// Right placement or old target does not carry over to the next menu.
        /// </summary>
        void SetupContextMenuPlacementTarget() {
            Scheduler.ContextMenuLocker.Unlock();
            Scheduler.schedulerRoot.ClearValue(DevExpress.Xpf.Bars.BarManager.DXContextMenuPlacementProperty);
            Scheduler.schedulerRoot.ClearValue(DevExpress.Xpf.Bars.BarManager.DXContextMenuPlacementTargetProperty);
        }
        /// <summary>
        /// Finds the first visible view control under the root and returns its scroll viewer
        /// content. It returns null when there is no such control, no scroll viewer, or the content
        /// is not a FrameworkElement.
        /// </summary>
        FrameworkElement TryGetAppointmentContainer() {
            DevExpress.Xpf.Scheduling.Visual.ViewControlBase ctrl = DevExpress.Xpf.Core.Native.LayoutHelper.FindElement(Scheduler.schedulerRoot, e => e is DevExpress.Xpf.Scheduling.Visual.ViewControlBase && e.Visibility == Visibility.Visible) as DevExpress.Xpf.Scheduling.Visual.ViewControlBase;
            if(ctrl == null)
                return null;
            var scrollViewer = ctrl.ScrollViewer;
            if(scrollViewer == null)
                return null;
            return scrollViewer.Content as FrameworkElement;
        }
        /// <summary>
        /// Targets the first selected, visible appointment control that is all-day or overlaps the
        /// container. Only the appointment context menu type is allowed when one is found.
        /// </summary>
        bool SetContextMenuPlacementTargetFromAppointment(FrameworkElement container) {
            FrameworkElement targetCtrl = DevExpress.Xpf.Core.Native.LayoutHelper.FindElement(Scheduler.schedulerRoot, e => ContextMenuAppointmentControlPredicate(e, container));
            if(targetCtrl == null)
                return false;
            AllowContextMenu(ContextMenuType.AppointmentContextMenu);
            SetContextMenuPlacementTargetCore(targetCtrl);
            return true;
        }
        /// <summary>
        /// All-day appointments are accepted without the geometry check. Others must overlap the
        /// container's bounds after transformation.
        /// </summary>
        bool ContextMenuAppointmentControlPredicate(FrameworkElement element, FrameworkElement container) {
            if(!(element is DevExpress.Xpf.Scheduling.Visual.AppointmentControl))
                return false;
            DevExpress.Xpf.Scheduling.Visual.AppointmentControl result = element as DevExpress.Xpf.Scheduling.Visual.AppointmentControl;
            if(result != null && result.IsSelected && result.IsVisible) {
                return result.ViewModel.Appointment.AllDay || CheckIntersectWith(result, container);
            }
            return false;
        }
        /// <summary>
        /// Matches the first selected cell control found under the root.
        /// </summary>
        bool ContextMenuCellControlPredicate(FrameworkElement element) {
            if(!(element is DevExpress.Xpf.Scheduling.Visual.CellControl))
                return false;
            var result = element as DevExpress.Xpf.Scheduling.Visual.CellControl;
            return result != null && result.IsSelected;
        }
        /// <summary>
        /// Allows both the cell and time ruler menu types. Right placement is applied only when the
        /// scheduler is ungrouped or has fewer than two visible resources, and the subclass asks
        /// for it through IsRightCellContextMenuPlacementMode.
        /// </summary>
        protected virtual bool SetContextMenuPlacementTargetFromCell() {
            FrameworkElement targetCtrl = DevExpress.Xpf.Core.Native.LayoutHelper.FindElement(Scheduler.schedulerRoot, e => ContextMenuCellControlPredicate(e));
            if(targetCtrl == null)
                return false;
            AllowContextMenu(ContextMenuType.CellContextMenu, ContextMenuType.TimeRulerContextMenu);
            if(Scheduler.ActualGroupType == DevExpress.XtraScheduler.SchedulerGroupType.None || VisibleResources.Count < 2) {
                if(IsRightCellContextMenuPlacementMode)
                    DevExpress.Xpf.Bars.BarManager.SetDXContextMenuPlacement(Scheduler.schedulerRoot, PlacementMode.Right);
            }
            SetContextMenuPlacementTargetCore(targetCtrl);
            return true;
        }
        /// <summary>
        /// Replaces the allowed types in one assignment, so each call sets the full list and does
        /// not add to the previous one.
        /// </summary>
        protected void AllowContextMenu(params ContextMenuType[] types) {
            Scheduler.ContextMenuLocker.AllowedContextMenuTypes = types;
        }
        /// <summary>
        /// Sets the placement target as an attached value on the scheduler root, where
        /// SetupContextMenuPlacementTarget clears it again.
        /// </summary>
        protected void SetContextMenuPlacementTargetCore(UIElement value) {
            DevExpress.Xpf.Bars.BarManager.SetDXContextMenuPlacementTarget(Scheduler.schedulerRoot, value);
        }
        /// <summary>
        /// Maps the element's own bounds into the container's coordinates and tests them against
        /// the container's visible rectangle. For a 300 by 200 container, an element mapped to
        /// (310, 10, 50, 20) lies outside, so its appointment is treated as scrolled away.
        /// </summary>
        bool CheckIntersectWith(UIElement element, FrameworkElement container) {
            Size size = element.RenderSize;
            Rect bounds = new Rect(0d, 0d, size.Width, size.Height);
            Rect rect = element.TransformToAncestor(container).TransformBounds(bounds);
            Rect containerRect = new Rect(0d, 0d, container.ActualWidth, container.ActualHeight);
            return containerRect.IntersectsWith(rect);
        }
        #endregion

        #region IntersectWithVisibleIntervals
        /// <summary>
        /// Returns the covering span of all visible intervals. It needs InnerActualVisibleIntervals
        /// to be non-null.
        /// </summary>
        protected DevExpress.Mvvm.DateTimeRange GetVisibleRange() {
            return InnerActualVisibleIntervals.Interval.ToDateTimeRange();
        }
        #endregion

        #region SetVisibleIntervals
        /// <summary>
        /// Copies the computed intervals into the scheduler's InnerVisibleIntervals through
        /// VisibleIntervalsHelper. Subclasses may override this step.
        /// </summary>
        internal virtual void UpdateVisibleIntervals(DevExpress.XtraScheduler.TimeIntervalCollection visibleIntervals) {
            Internal.VisibleIntervalsHelper.Update(visibleIntervals, Scheduler.InnerVisibleIntervals);
        }
        /// <summary>
        /// A hook that does nothing here. Subclasses can override it to update work time data
        /// before the intervals are copied.
        /// </summary>
        internal virtual void UpdateInnerVisibleWorkTime(DevExpress.XtraScheduler.TimeIntervalCollection visibleIntervals) { }
        /// <summary>
        /// A hook that does nothing here. It runs only on resource-only updates, with the
        /// scheduler's current intervals.
        /// </summary>
        internal virtual void UpdateVisibleIntervalsAfterUpdateVisibleResources(DevExpress.XtraScheduler.TimeIntervalCollection visibleIntervals) { }
        internal virtual void UpdateCellSelectionController() {
            // Reapplies the scheduler's current selected interval and resource to the cell
            // selection controller, after the intervals or resources have changed.
            Scheduler.CellSelectionController.SetSelection(Scheduler.SelectedInterval, Scheduler.SelectedResource);
        }
        internal virtual void UpdateAppointmentSelectionControllerByIntervals() {
            // Trims selected appointments against the scheduler's intervals, so this must run
            // after UpdateVisibleIntervals has copied the new ones.
            Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByIntervals(Scheduler.InnerVisibleIntervals);
        }
        internal virtual void UpdateAppointmentSelectionControllerByResources() {
            // Trims selected appointments against the scheduler's current visible resources.
            Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByResources(Scheduler.VisibleResources);
        }
        /// <summary>
        /// Must return the intervals the view shows for the given start. The result goes to the
        /// work time hook, the scheduler and the selection controllers.
        /// </summary>
        internal abstract DevExpress.XtraScheduler.TimeIntervalCollection CalculateVisibleIntervals(DateTime start);
        internal abstract ITimeScale GetBaseTimeScale();
        #endregion

        /// <summary>
        /// Subclasses return the selection a fresh view should start with.
        /// </summary>
        internal abstract DevExpress.Mvvm.DateTimeRange CreateDefaultSelectedInterval();
        internal abstract void MoveSelection(SelectionAction direction, bool continueSelection = false);
        /// <summary>
        /// Receives the Start after limit coercion. It runs before the intervals are recomputed by
        /// AfterStartChangedCore.
        /// </summary>
        protected abstract void OnStartChangedCore(DateTime newValue);
        internal abstract void NavigateNextInterval();
        internal abstract void NavigatePrevInterval();

        /// <summary>
        /// Does nothing before the visual data exists. Otherwise it asks the visual data to apply
        /// the index, unless the change came from SetFirstVisibleResourceIndex, which holds the
        /// same locker.
        /// </summary>
        void OnFirstVisibleResourceIndexChanged(object oldValue, object newValue) {
            if(this.VisualData == null)
                return;
            firstVisibleResourceIndexLocker.DoLockedActionIfNotLocked(() => ((DevExpress.Xpf.Scheduling.VisualData.ViewVisualData)this.VisualData).SetFirstVisibleResourceIndex());
        }

        /// <summary>
        /// Queues ActiveViewChanged only when the view is attached, active and initialized. Calls
        /// made earlier are dropped, not deferred.
        /// </summary>
        protected void UpdateViewControl() {
            if(Scheduler == null || !IsActive)
                return;
            if(!IsInitialized)
                return;
            QueueOrRunApplyChanges(Internal.SchedulerChangeActions.ActiveViewChanged);
        }

        #region Visible Intervals
        /// <summary>
        /// Builds the public read-only intervals collection. Any earlier binding is disposed first,
        /// and a new one-way binding projects each TimeInterval of InnerActualVisibleIntervals to a
        /// DateTimeRange.
        /// </summary>
        protected override ReadOnlyObservableCollection<DevExpress.Mvvm.DateTimeRange> CreateVisibleIntervals() {
            ObservableCollection<DevExpress.Mvvm.DateTimeRange> ranges = new ObservableCollection<DevExpress.Mvvm.DateTimeRange>();
            if(visibleIntervalsBinding != null)
                visibleIntervalsBinding.Dispose();
            visibleIntervalsBinding = DevExpress.Mvvm.CollectionBindingHelper.BindOneWay<DevExpress.Mvvm.DateTimeRange, DevExpress.XtraScheduler.TimeInterval>(ranges, x => x.ToDateTimeRange(), InnerActualVisibleIntervals, false, true);
            return new ReadOnlyObservableCollection<DevExpress.Mvvm.DateTimeRange>(ranges);
        }
        #endregion
        #region OnSchedulerDependencyPropertyChanged
        protected override void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            base.OnSchedulerDependencyPropertyChanged(sender, e);
            // The group type decides both the navigator visibility and the Auto scroll bar
            // mapping, so they are recomputed when it changes.
            if(e.Property == SchedulerControl.ActualGroupTypeProperty)
                UpdateActualScrollBarVisibilities();
        }
        #endregion
        #region OnAttached
        protected override void OnAttached() {
            // Computes the actual visibilities once the scheduler is attached, since before that
            // UpdateActualScrollBarVisibilities returns without doing anything.
            base.OnAttached();
            UpdateActualScrollBarVisibilities();
        }
        #endregion
        #region Auto scroll bar visibility
        /// <summary>
        /// Ungrouped views hide the navigator and map an Auto scroll bar to Hidden. Grouped views
        /// map Auto to Visible when the navigator is shown, and keep Auto otherwise. Only the
        /// resource axis is mapped: vertical in timeline views, horizontal in others. For example,
        /// a grouped day view with the navigator shown and a horizontal mode of Auto gets Visible.
        /// </summary>
        void UpdateActualScrollBarVisibilities() {
            if(Scheduler == null)
                return;
            if(Scheduler.ActualGroupType != DevExpress.XtraScheduler.SchedulerGroupType.None)
                ActualResourceNavigatorVisibility = ShowResourceNavigator ? Visibility.Visible : Visibility.Collapsed;
            else
                ActualResourceNavigatorVisibility = Visibility.Collapsed;
            Func<ScrollBarVisibility, ScrollBarVisibility> checkIsAuto = (userScrollBarVisibility) => {
                if(userScrollBarVisibility == ScrollBarVisibility.Auto)
                    return Scheduler.ActualGroupType == DevExpress.XtraScheduler.SchedulerGroupType.None ? ScrollBarVisibility.Hidden : ShowResourceNavigator ? ScrollBarVisibility.Visible : ScrollBarVisibility.Auto;
                return userScrollBarVisibility;
            };
            if(Type == ViewType.TimelineView) {
                ActualHorizontalScrollBarVisibility = HorizontalScrollBarVisibility;
                ActualVerticalScrollBarVisibility = checkIsAuto(VerticalScrollBarVisibility);
            } else {
                ActualVerticalScrollBarVisibility = VerticalScrollBarVisibility;
                ActualHorizontalScrollBarVisibility = checkIsAuto(HorizontalScrollBarVisibility);
            }
        }
        #endregion
        #region OnResourcesOnPageChanged
        /// <summary>
        /// Only an active view with visual data invalidates its decorations. A change made while
        /// inactive is not replayed here.
        /// </summary>
        void OnResourcesPerPageChanged() {
            if(!IsActive || this.VisualData == null)
                return;
            this.VisualData.InvalidateDecorations();
        }
        #endregion
    }
}
