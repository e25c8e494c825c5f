/*
 * Declares the scheduler control's public surface: WPF dependency properties, read-only property
 * keys, attached-property accessors, routed-event identifiers and the instance fields the control
 * keeps. Each CLR property wraps GetValue and SetValue on its static identifier, so values live in
 * the WPF property system, where bindings, styles and inheritance can supply them. Several values
 * come in Default, user-set and Actual forms; the Actual form is read-only and can only be written
 * through a private DependencyPropertyKey. Per the ContentProperty attribute, XAML child elements
 * of the control are assigned to Views. The instance fields hold the item collections, selection
 * and filter state, a timer and lock flags.
 */
namespace DevExpress.Xpf.Scheduling {
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using DevExpress.Utils;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Core.Native;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Scheduling.Common;
    using DevExpress.Xpf.Scheduling.Internal;
    using DevExpress.Xpf.Scheduling.Reporting;
    using DevExpress.Xpf.Scheduling.Visual;
    using DevExpress.XtraScheduler;
    using DevExpress.XtraScheduler.Internal;


    #region Scheduler

    [System.Windows.Markup.ContentProperty("Views")]
    [DXToolboxBrowsable]
    [ToolboxTabName("DX.20.1: Scheduling")]
    [TemplatePart(Name = PART_Root, Type = typeof(FrameworkElement))]
    [LicenseProvider(typeof(DX_WPF_LicenseProvider))]
    public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, IAppointmentFlyoutProvider {
        #region static

        #region SchedulerPrintAdapter
        /// <summary>
        /// EditorBrowsable(Never) only hides this identifier from IntelliSense completion. It stays
        /// public, so code and XAML that name it still compile and can read it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty SchedulerPrintAdapterProperty;
        /// <summary>
        /// This is the write handle for SchedulerPrintAdapterProperty. WPF rejects a SetValue call
        /// that passes only the public read-only property, so the private setter below must keep
        /// using this key.
        /// </summary>
        static readonly DependencyPropertyKey SchedulerPrintAdapterPropertyKey;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SchedulerPrintAdapter SchedulerPrintAdapter {
            // Because the property is read-only, its effective value can only come from a value
            // written through the key, coercion or the registered default. A two-way binding or a
            // style setter cannot write it.
            get { return (SchedulerPrintAdapter)GetValue(SchedulerPrintAdapterProperty); }
            // The setter is private and writes through the key, so the adapter can only be
            // replaced from inside this class. Bindings and styles can still read it.
            private set { SetValue(SchedulerPrintAdapterPropertyKey, value); }
        }
        #endregion
        #region DefaultBrushProvider
        /// <summary>
        /// DefaultBrushProvider, BrushProvider and ActualBrushProvider share the IBrushProvider
        /// type. The first two have public setters, and only ActualBrushProvider is limited to a
        /// private setter, so it is the one value outside code can observe but not assign.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty DefaultBrushProviderProperty;
        /// <summary>
        /// Browsable(false) hides the property from designer property grids and
        /// EditorBrowsable(Never) hides it from IntelliSense. The setter is still public, so code
        /// can assign it directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public IBrushProvider DefaultBrushProvider {
            // Returns null whenever the stored value is null. Callers that use the provider must
            // allow for that rather than assume one is always present.
            get { return (IBrushProvider)GetValue(DefaultBrushProviderProperty); }
            set { SetValue(DefaultBrushProviderProperty, value); }
        }
        #endregion
        #region BrushProvider
        /// <summary>
        /// BrushProvider carries no hiding attributes, so it is the provider property that
        /// designers and IntelliSense list.
        /// </summary>
        public static readonly DependencyProperty BrushProviderProperty;
        [Description("")]
        public IBrushProvider BrushProvider {
            // The cast targets the interface, so any IBrushProvider implementation assigned here
            // reads back unchanged in type.
            get { return (IBrushProvider)GetValue(BrushProviderProperty); }
            set { SetValue(BrushProviderProperty, value); }
        }
        #endregion
        #region ActualBrushProvider
        /// <summary>
        /// This read-only identifier is public so bindings and triggers can observe the resolved
        /// provider, while writes must go through the private key declared below it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty ActualBrushProviderProperty;
        /// <summary>
        /// This key is the only way to write ActualBrushProviderProperty. It stays private so that
        /// outside code can read the resolved provider but cannot overwrite it.
        /// </summary>
        static readonly DependencyPropertyKey ActualBrushProviderPropertyKey;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IBrushProvider ActualBrushProvider {
            // Like the other key-backed getters, this reads the current effective value. Handlers
            // for property-change notifications on ActualBrushProviderProperty see each value
            // written through the key.
            get { return (IBrushProvider)GetValue(ActualBrushProviderProperty); }
            private set { SetValue(ActualBrushProviderPropertyKey, value); }
        }
        #endregion
        #region DefaultBrushSet
        /// <summary>
        /// DefaultBrushSet, BrushSet and ActualBrushSet repeat the provider trio for brush sets.
        /// The Default and user forms hold the concrete BrushSet type and are writable by anyone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty DefaultBrushSetProperty;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public BrushSet DefaultBrushSet {
            // A value of a type derived from BrushSet also passes this cast. Any other type stored
            // under the property throws InvalidCastException when read.
            get { return (BrushSet)GetValue(DefaultBrushSetProperty); }
            set { SetValue(DefaultBrushSetProperty, value); }
        }
        #endregion
        #region BrushSet
        /// <summary>
        /// BrushSet is the public, designer-visible brush-set property, and its Description text is
        /// what property grids display for it.
        /// </summary>
        public static readonly DependencyProperty BrushSetProperty;
        [Description("Defines a set of brushes used to colorize the scheduler's elements. This is a dependency property.")]
        public BrushSet BrushSet {
            get { return (BrushSet)GetValue(BrushSetProperty); }
            set { SetValue(BrushSetProperty, value); }
        }
        #endregion
        #region ActualBrushSet
        /// <summary>
        /// Writing ActualBrushSet with only this identifier fails in WPF, so the setter below uses
        /// ActualBrushSetPropertyKey.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty ActualBrushSetProperty;
        /// <summary>
        /// This key is the only way to write ActualBrushSetProperty. The public property exposes
        /// the IBrushSet interface, while BrushSet and DefaultBrushSet expose the concrete BrushSet
        /// type.
        /// </summary>
        static readonly DependencyPropertyKey ActualBrushSetPropertyKey;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IBrushSet ActualBrushSet {
            // The cast is to the interface IBrushSet. Any IBrushSet value stored through the key
            // reads back, not only a BrushSet.
            get { return (IBrushSet)GetValue(ActualBrushSetProperty); }
            private set { SetValue(ActualBrushSetPropertyKey, value); }
        }
        #endregion
        #region OptionsDefaultContextMenuTemplate
        /// <summary>
        /// The accessors for this identifier accept only SchedulerControl. Other elements cannot
        /// read or write it through them, though they can still call GetValue with the identifier
        /// directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty OptionsDefaultContextMenuTemplateProperty;

        /// <summary>
        /// The static Get and Set accessors take a SchedulerControl rather than a DependencyObject.
        /// They can therefore only read and write this value on a scheduler instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static DataTemplate GetOptionsDefaultContextMenuTemplate(SchedulerControl obj) {
            // obj is dereferenced directly, so passing null throws NullReferenceException before
            // any property lookup happens.
            return (DataTemplate)obj.GetValue(OptionsDefaultContextMenuTemplateProperty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void SetOptionsDefaultContextMenuTemplate(SchedulerControl obj, DataTemplate value) {
            // Passing null stores a local null value. It does not clear the property, so a style
            // or inherited value is no longer used until ClearValue removes the local one.
            obj.SetValue(OptionsDefaultContextMenuTemplateProperty, value);
        }
        #endregion
        #region OptionsDefaultContextMenu
        /// <summary>
        /// This field is private and the attribute excludes it from the dependency-property
        /// consistency check. It has no public CLR wrapper, unlike the other properties here.
        /// </summary>
        [IgnoreDependencyPropertiesConsistencyChecker]
        static readonly DependencyProperty OptionsDefaultContextMenuProperty;
        #endregion
        #region Scheduler
        /// <summary>
        /// SchedulerProperty is used as an attached property through GetScheduler and SetScheduler.
        /// Descendant elements can look up the owning control this way without walking the visual
        /// tree themselves.
        /// </summary>
        public static readonly DependencyProperty SchedulerProperty;

        /// <summary>
        /// These are attached-property accessors. They read and write SchedulerProperty on any
        /// DependencyObject, so elements other than the control can carry a scheduler reference.
        /// GetScheduler returns null when no value has been set and none is inherited or defaulted.
        /// </summary>
        public static SchedulerControl GetScheduler(DependencyObject obj) {
            // The direct cast throws InvalidCastException if something other than a
            // SchedulerControl was stored under this property.
            return (SchedulerControl)obj.GetValue(SchedulerProperty);
        }
        /// <summary>
        /// Calling this with a null obj throws NullReferenceException. Passing a null value stores
        /// a local null instead of clearing the property.
        /// </summary>
        public static void SetScheduler(DependencyObject obj, SchedulerControl value) {
            obj.SetValue(SchedulerProperty, value);
        }
        #endregion
        #region ActiveView
        /// <summary>
        /// ActiveViewProperty is the public, read-only identifier. Bindings and GetActiveView read
        /// it, but a SetValue that passes this identifier instead of the key is rejected.
        /// </summary>
        public static readonly DependencyProperty ActiveViewProperty;
        /// <summary>
        /// This is the write handle for ActiveViewProperty. WPF rejects a SetValue call made with
        /// only the read-only property, so any code that assigns the active view must use this key.
        /// </summary>
        static readonly DependencyPropertyKey ActiveViewPropertyKey;

        /// <summary>
        /// The getter is public and accepts any DependencyObject. It returns whatever ActiveView
        /// value that object holds.
        /// </summary>
        public static ViewBase GetActiveView(DependencyObject obj) {
            // Returns null when the object holds no ActiveView value. A non-ViewBase value stored
            // under the property throws InvalidCastException here.
            return (ViewBase)obj.GetValue(ActiveViewProperty);
        }
        /// <summary>
        /// This setter is private, unlike GetActiveView. Only this class can assign the attached
        /// ActiveView value on other elements. Writing through ActiveViewPropertyKey is required
        /// because ActiveViewProperty is the read-only half of the pair.
        /// </summary>
        static void SetActiveView(DependencyObject obj, ViewBase value) {
            // Only code inside SchedulerControl can call this, so other assemblies can read
            // ActiveView on any element but cannot assign it.
            obj.SetValue(ActiveViewPropertyKey, value);
        }
        /// <summary>
        /// The instance property reads and writes the same ActiveViewProperty that the attached
        /// accessors use, so the control's own value and the attached value on the control are one
        /// value. Its setter is internal and goes through the key, so code outside the assembly can
        /// read the active view but cannot set it.
        /// </summary>
        public ViewBase ActiveView {
            // For example, after the control writes a view through the internal setter,
            // GetActiveView(control) returns that same view, because both read ActiveViewProperty
            // on the same object.
            get { return (ViewBase)GetValue(ActiveViewProperty); }
            internal set { SetValue(ActiveViewPropertyKey, value); }
        }
        #endregion
        #region ActiveViewIndex
        /// <summary>
        /// Unlike ActiveView, ActiveViewIndex is an ordinary read-write property. Callers can set
        /// it from code, XAML or a two-way binding.
        /// </summary>
        public static readonly DependencyProperty ActiveViewIndexProperty;
        [Description("Gets or sets the index of the view currently used by the SchedulerControl to show its data. This is a dependency property.")]
        [Category("View")]
        public int ActiveViewIndex {
            // GetValue returns object, and unboxing to int requires the stored value to be an int.
            // This holds for the other value-type wrappers here as well.
            get { return (int)GetValue(ActiveViewIndexProperty); }
            // The int is boxed when it is stored, and the getter above unboxes it. Setting the
            // same value again does not raise a WPF property-change notification, because WPF
            // compares old and new values.
            set { SetValue(ActiveViewIndexProperty, value); }
        }
        #endregion
        #region ActiveViewType
        /// <summary>
        /// The getter and setter both use ViewType?, so this property holds a view kind or null,
        /// not a ViewBase instance like ActiveView.
        /// </summary>
        public static readonly DependencyProperty ActiveViewTypeProperty;
        [Description("Returns the active view. This is a dependency property.")]
        [Category("View")]
        public ViewType? ActiveViewType {
            // The property is nullable, so a null value is a legal state distinct from every
            // ViewType member. Code that reads it must handle null.
            get { return (ViewType?)GetValue(ActiveViewTypeProperty); }
            // Assigning null stores a local null. This differs from clearing the property, which
            // would let a style or default supply the value again.
            set { SetValue(ActiveViewTypeProperty, value); }
        }
        #endregion
        #region OptionsContextMenu
        /// <summary>
        /// OptionsContextMenu is a reference-typed options object held in a dependency property.
        /// Replacing the whole object raises a change notification, but changing one of its members
        /// does not raise one for this property.
        /// </summary>
        public static readonly DependencyProperty OptionsContextMenuProperty;
        [Description("Gets or sets the context menu options. This is a dependency property."), Category("Options")]
        public OptionsContextMenu OptionsContextMenu {
            get { return (OptionsContextMenu)GetValue(OptionsContextMenuProperty); }
            set { SetValue(OptionsContextMenuProperty, value); }
        }
        #endregion
        #region OptionsWindows
        /// <summary>
        /// Like OptionsContextMenu, the OptionsWindows value is an object reference. Several
        /// controls given the same instance share it and see each other's changes to its members.
        /// </summary>
        public static readonly DependencyProperty OptionsWindowsProperty;
        [Description("Gets or sets the options used to customize the scheduler windows.")]
        [Category("Options")]
        public OptionsWindows OptionsWindows {
            get { return (OptionsWindows)GetValue(OptionsWindowsProperty); }
            set { SetValue(OptionsWindowsProperty, value); }
        }
        #endregion
        #region OptionsPrintingProperty
        /// <summary>
        /// The region name ends in Property, but the identifier and wrapper follow the same
        /// OptionsPrinting pattern as the other options objects.
        /// </summary>
        public static readonly DependencyProperty OptionsPrintingProperty;
        [Description("Specifies options used to customize the Scheduler's printing reports. This is a dependency property.")]
        [Category("Options")]
        public OptionsPrinting OptionsPrinting {
            get { return (OptionsPrinting)GetValue(OptionsPrintingProperty); }
            set { SetValue(OptionsPrintingProperty, value); }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Browsable(false) keeps Commands out of property grids, but the setter is public, so code
        /// or a binding can replace the SchedulerCommands object.
        /// </summary>
        public static readonly DependencyProperty CommandsProperty;
        [Browsable(false)]
        public SchedulerCommands Commands {
            get { return (SchedulerCommands)GetValue(CommandsProperty); }
            set { SetValue(CommandsProperty, value); }
        }
        #endregion
        #region AllowAppointmentCreate
        /// <summary>
        /// The Allow* flags that follow are independent read-write bool properties. Each can be
        /// set, styled or bound on its own, and none of their setters here refers to another flag.
        /// </summary>
        public static readonly DependencyProperty AllowAppointmentCreateProperty;
        [Description("Gets or sets whether creating new appointments is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentCreate {
            get { return (bool)GetValue(AllowAppointmentCreateProperty); }
            set { SetValue(AllowAppointmentCreateProperty, value); }
        }
        #endregion
        #region AllowAppointmentEdit
        public static readonly DependencyProperty AllowAppointmentEditProperty;
        [Description("Gets or sets whether editing existing appointments is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentEdit {
            get { return (bool)GetValue(AllowAppointmentEditProperty); }
            set { SetValue(AllowAppointmentEditProperty, value); }
        }
        #endregion
        #region AllowAppointmentDelete
        public static readonly DependencyProperty AllowAppointmentDeleteProperty;
        [Description("Gets or sets whether deleting appointments is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentDelete {
            get { return (bool)GetValue(AllowAppointmentDeleteProperty); }
            set { SetValue(AllowAppointmentDeleteProperty, value); }
        }
        #endregion
        #region AllowAppointmentDragBetweenResources
        /// <summary>
        /// This flag has no Category attribute, unlike most flags next to it, so property grids
        /// list it outside the Options group.
        /// </summary>
        public static readonly DependencyProperty AllowAppointmentDragBetweenResourcesProperty;
        [Description("Gets or sets whether dragging appointments between resources is allowed. This is a dependency property.")]
        public bool AllowAppointmentDragBetweenResources {
            get { return (bool)GetValue(AllowAppointmentDragBetweenResourcesProperty); }
            set { SetValue(AllowAppointmentDragBetweenResourcesProperty, value); }
        }
        #endregion
        #region AllowAppointmentConflicts
        /// <summary>
        /// Category("Options") groups this flag with the other options in designer property grids.
        /// The attribute has no effect at run time.
        /// </summary>
        public static readonly DependencyProperty AllowAppointmentConflictsProperty;
        [Description("Gets or sets whether sharing the schedule time between two or more appointments is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentConflicts {
            get { return (bool)GetValue(AllowAppointmentConflictsProperty); }
            set { SetValue(AllowAppointmentConflictsProperty, value); }
        }
        #endregion
        #region AllowAppointmentMultiSelect
        public static readonly DependencyProperty AllowAppointmentMultiSelectProperty;
        [Description("Gets or sets whether selecting more than one appointment is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentMultiSelect {
            get { return (bool)GetValue(AllowAppointmentMultiSelectProperty); }
            set { SetValue(AllowAppointmentMultiSelectProperty, value); }
        }
        #endregion
        #region AllowCellMultiSelect
        public static readonly DependencyProperty AllowCellMultiSelectProperty;
        [Description("Specifies whether selecting multiple time cells is allowed. This is a dependency property."), Category("Options")]
        public bool AllowCellMultiSelect {
            get { return (bool)GetValue(AllowCellMultiSelectProperty); }
            set { SetValue(AllowCellMultiSelectProperty, value); }
        }
        #endregion
        #region AllowInplaceEditor
        public static readonly DependencyProperty AllowInplaceEditorProperty;
        [Description("Gets or sets whether invoking the inplace editor is allowed. This is a dependency property."), Category("Options")]
        public bool AllowInplaceEditor {
            get { return (bool)GetValue(AllowInplaceEditorProperty); }
            set { SetValue(AllowInplaceEditorProperty, value); }
        }
        #endregion
        #region AllowAppointmentResize
        public static readonly DependencyProperty AllowAppointmentResizeProperty;
        [Description("Gets or sets whether resizing appointments is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentResize {
            get { return (bool)GetValue(AllowAppointmentResizeProperty); }
            set { SetValue(AllowAppointmentResizeProperty, value); }
        }
        #endregion
        #region AllowAppointmentDrag
        public static readonly DependencyProperty AllowAppointmentDragProperty;
        [Description("Gets or sets whether dragging appointments is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentDrag {
            get { return (bool)GetValue(AllowAppointmentDragProperty); }
            set { SetValue(AllowAppointmentDragProperty, value); }
        }
        #endregion
        #region AllowAppointmentCopy
        public static readonly DependencyProperty AllowAppointmentCopyProperty;
        [Description("Gets or sets whether copying appointments is allowed. This is a dependency property."), Category("Options")]
        public bool AllowAppointmentCopy {
            get { return (bool)GetValue(AllowAppointmentCopyProperty); }
            set { SetValue(AllowAppointmentCopyProperty, value); }
        }
        #endregion
        #region AllowReminders
        /// <summary>
        /// AllowReminders is a per-instance property. The static DefaultAllowReminders field
        /// declared lower down is shared across instances and is a separate value.
        /// </summary>
        public static readonly DependencyProperty AllowRemindersProperty;
        [Description("Gets or sets whether appointment reminders are allowed. This is a dependency property."), Category("Options")]
        public bool AllowReminders {
            get { return (bool)GetValue(AllowRemindersProperty); }
            set { SetValue(AllowRemindersProperty, value); }
        }
        #endregion
        #region KeepResourceDistanceOnAppointmentDrag
        /// <summary>
        /// This bool is read and written like the Allow* flags, through the bool unboxing getter
        /// and the SetValue setter.
        /// </summary>
        public static readonly DependencyProperty KeepResourceDistanceOnAppointmentDragProperty;
        [Description("Gets or sets whether to keep a visual resource distance between appointments while they are dragged. This is a dependency property."), Category("Options")]
        public bool KeepResourceDistanceOnAppointmentDrag {
            get { return (bool)GetValue(KeepResourceDistanceOnAppointmentDragProperty); }
            set { SetValue(KeepResourceDistanceOnAppointmentDragProperty, value); }
        }
        #endregion
        #region ScrollOnDrag
        /// <summary>
        /// ScrollOnDrag holds a ScrollOnDragMode value instead of a bool, so it can express more
        /// than an on or off choice.
        /// </summary>
        public static readonly DependencyProperty ScrollOnDragProperty;
        [Description("Specifies whether the user can scroll the scheduler's view area by dragging an appointment to the viewport's border. This is a dependency property."), Category("Options")]
        public ScrollOnDragMode ScrollOnDrag {
            get { return (ScrollOnDragMode)GetValue(ScrollOnDragProperty); }
            set { SetValue(ScrollOnDragProperty, value); }
        }
        #endregion
        #region AppointmentDragMode
        /// <summary>
        /// AppointmentDragMode and AppointmentResizeMode share the AppointmentDragResizeMode type
        /// but are separate properties, so dragging and resizing can be given different modes.
        /// </summary>
        public static readonly DependencyProperty AppointmentDragModeProperty;
        [Description("Specifies how an appointment fits in the time cell(s) when dragging it to another time interval. This is a dependency property."), Category("Options")]
        public AppointmentDragResizeMode AppointmentDragMode {
            get { return (AppointmentDragResizeMode)GetValue(AppointmentDragModeProperty); }
            set { SetValue(AppointmentDragModeProperty, value); }
        }
        #endregion
        #region AppointmentResizeMode
        public static readonly DependencyProperty AppointmentResizeModeProperty;
        [Description("Specifies how an appointment fits in the time cell(s) when modified by dragging its borders. This is a dependency property."), Category("Options")]
        public AppointmentDragResizeMode AppointmentResizeMode {
            get { return (AppointmentDragResizeMode)GetValue(AppointmentResizeModeProperty); }
            set { SetValue(AppointmentResizeModeProperty, value); }
        }
        #endregion
        #region ShowOnlyResourceAppointments
        /// <summary>
        /// ShowOnlyResourceAppointments and ShowOnlyResourceTimeRegions are separate flags, so
        /// appointments and time regions can be treated differently.
        /// </summary>
        public static readonly DependencyProperty ShowOnlyResourceAppointmentsProperty;
        [Description("Gets or sets whether to hide appointments that are not associated with any resource. This is a dependency property."), Category("Options")]
        public bool ShowOnlyResourceAppointments {
            get { return (bool)GetValue(ShowOnlyResourceAppointmentsProperty); }
            set { SetValue(ShowOnlyResourceAppointmentsProperty, value); }
        }
        #endregion
        #region ShowOnlyResourceTimeRegions
        public static readonly DependencyProperty ShowOnlyResourceTimeRegionsProperty;
        [Description(""), Category("Options")]
        public bool ShowOnlyResourceTimeRegions {
            get { return (bool)GetValue(ShowOnlyResourceTimeRegionsProperty); }
            set { SetValue(ShowOnlyResourceTimeRegionsProperty, value); }
        }
        #endregion
        #region ShowDateNavigationPanel
        public static readonly DependencyProperty ShowDateNavigationPanelProperty;
        [Description(""), Category("Options")]
        public bool ShowDateNavigationPanel {
            get { return (bool)GetValue(ShowDateNavigationPanelProperty); }
            set { SetValue(ShowDateNavigationPanelProperty, value); }
        }
        #endregion
        #region DataSource
        /// <summary>
        /// ExpandableObjectConverter lets a property grid expand the DataSource object and edit its
        /// nested properties in place.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty;
        [Description("Gets or sets the data source object for the SchedulerControl. This is a dependency property."),
        Category("Data"),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public DataSource DataSource {
            get { return (DataSource)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        #endregion
        #region Start
        /// <summary>
        /// DateTime is a value type, so Start can never be null. The getter unboxes whatever
        /// DateTime is stored, including its Kind.
        /// </summary>
        public static readonly DependencyProperty StartProperty;
        [Description("Gets or sets the SchedulerControl start date. This is a dependency property.")]
        [Category("View")]
        public DateTime Start {
            get { return (DateTime)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }
        #endregion
        #region GroupType
        /// <summary>
        /// GroupType is the writable request. The read-only ActualGroupType declared below is
        /// written only through its private key.
        /// </summary>
        public static readonly DependencyProperty GroupTypeProperty;
        [Description("Gets or sets the type of grouping applied to the Scheduler. This is a dependency property.")]
        [Category("View")]
        public SchedulerGroupType GroupType {
            get { return (SchedulerGroupType)GetValue(GroupTypeProperty); }
            set { SetValue(GroupTypeProperty, value); }
        }
        #endregion
        #region FirstDayOfWeek
        /// <summary>
        /// The Description says Gets, but the wrapper has a public setter, so FirstDayOfWeek can be
        /// assigned like any other property here.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty;
        [Description("Gets the day which the SchedulerControl's week starts from.")]
        [Category("View")]
        public DayOfWeek FirstDayOfWeek {
            get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }
        #endregion
        #region WorkDays
        public static readonly DependencyProperty WorkDaysProperty;
        [Description("Gets or sets days that form a work week. This is a dependency property.")]
        public WeekDays WorkDays {
            get { return (WeekDays)GetValue(WorkDaysProperty); }
            set { SetValue(WorkDaysProperty, value); }
        }
        #endregion
        #region WorkTime
        /// <summary>
        /// WorkTime and the range properties below are spelled with the full DevExpress.Mvvm
        /// namespace, because that namespace is not imported by the using directives above.
        /// </summary>
        public static readonly DependencyProperty WorkTimeProperty;
        [Description("Gets or sets the work time interval. This is a dependency property.")]
        public DevExpress.Mvvm.TimeSpanRange WorkTime {
            get { return (DevExpress.Mvvm.TimeSpanRange)GetValue(WorkTimeProperty); }
            set { SetValue(WorkTimeProperty, value); }
        }
        #endregion
        #region TimeZone
        /// <summary>
        /// The TypeConverter attribute lets XAML and designers convert a text value into a
        /// TimeZoneInfo. TimeZoneInfo is a reference type, so the property can also hold null.
        /// </summary>
        public static readonly DependencyProperty TimeZoneProperty;
        [Description("Gets or sets the time zone for the Scheduler. This is a dependency property."), Category("View")]
        [System.ComponentModel.TypeConverter(typeof(TimeZoneInfoTypeConverter))]
        public TimeZoneInfo TimeZone {
            get { return (TimeZoneInfo)GetValue(TimeZoneProperty); }
            set { SetValue(TimeZoneProperty, value); }
        }
        #endregion
        #region AppointmentSearchInterval
        /// <summary>
        /// AppointmentSearchInterval is a TimeSpan value type and cannot be null, unlike the
        /// nullable DefaultReminderTime below.
        /// </summary>
        public static readonly DependencyProperty AppointmentSearchIntervalProperty;
        [Description("Specifies the time span used by navigation buttons to search for the nearest appointments (in days) to limit it to a reasonable range. This is a dependency property.")]
        public TimeSpan AppointmentSearchInterval {
            get { return (TimeSpan)GetValue(AppointmentSearchIntervalProperty); }
            set { SetValue(AppointmentSearchIntervalProperty, value); }
        }
        #endregion
        #region LimitInterval
        /// <summary>
        /// LimitInterval and SelectedInterval share the DevExpress.Mvvm.DateTimeRange type, but
        /// each is a separate property with its own value.
        /// </summary>
        public static readonly DependencyProperty LimitIntervalProperty;
        [Description("Gets or sets the time interval available for end-users. This is a dependency property."), Category("Scheduler")]
        public DevExpress.Mvvm.DateTimeRange LimitInterval {
            get { return (DevExpress.Mvvm.DateTimeRange)GetValue(LimitIntervalProperty); }
            set { SetValue(LimitIntervalProperty, value); }
        }
        #endregion
        #region RemindersCheckInterval
        /// <summary>
        /// RemindersCheckInterval is a TimeSpan and cannot hold null. Only DefaultReminderTime
        /// below is declared nullable.
        /// </summary>
        public static readonly DependencyProperty RemindersCheckIntervalProperty;
        [Description("Gets or sets the period of time between checks for a reminder's alert time.")]
        public TimeSpan RemindersCheckInterval {
            get { return (TimeSpan)GetValue(RemindersCheckIntervalProperty); }
            set { SetValue(RemindersCheckIntervalProperty, value); }
        }
        #endregion
        #region DefaultReminderTime
        public static readonly DependencyProperty DefaultReminderTimeProperty;
        [Description("Gets or sets the value used to specify the reminder's ReminderItem.TimeBeforeStart property for a newly created appointment.")]
        public TimeSpan? DefaultReminderTime {
            // The property is nullable, so null is a valid value separate from TimeSpan.Zero. Code
            // that reads it must treat the two differently.
            get { return (TimeSpan?)GetValue(DefaultReminderTimeProperty); }
            set { SetValue(DefaultReminderTimeProperty, value); }
        }
        #endregion
        #region SelectedInterval
        /// <summary>
        /// SelectedInterval is read-write, so a two-way binding or code can push a new selection
        /// into the control as well as read it.
        /// </summary>
        public static readonly DependencyProperty SelectedIntervalProperty;
        [Description("Gets or sets the time interval currently selected by an end-user. This is a dependency property."), Category("View")]
        public DevExpress.Mvvm.DateTimeRange SelectedInterval {
            get { return (DevExpress.Mvvm.DateTimeRange)GetValue(SelectedIntervalProperty); }
            set { SetValue(SelectedIntervalProperty, value); }
        }
        #endregion
        #region SelectedAppointmentsSource
        /// <summary>
        /// The property is the non-generic IList, so any list implementation, including an array,
        /// passes the cast. An array is fixed-size, so adding or removing items on it throws
        /// NotSupportedException.
        /// </summary>
        public static readonly DependencyProperty SelectedAppointmentsSourceProperty;
        [Browsable(false)]
        public IList SelectedAppointmentsSource {
            get { return (IList)GetValue(SelectedAppointmentsSourceProperty); }
            set { SetValue(SelectedAppointmentsSourceProperty, value); }
        }
        /// <summary>
        /// SelectedResourceProperty and SelectedResourceSourceProperty are declared here as bare
        /// identifiers, with no CLR wrapper next to them, so GetValue and SetValue with these
        /// identifiers read and write them.
        /// </summary>
        public static readonly DependencyProperty SelectedResourceProperty;
        public static readonly DependencyProperty SelectedResourceSourceProperty;
        /// <summary>
        /// These key and property pairs make VisibleIntervals, IsDataManipulationAllowed and
        /// ActualGroupType read-only to callers. Each value can only be written through its private
        /// key.
        /// </summary>
        static readonly DependencyPropertyKey VisibleIntervalsPropertyKey;
        public static readonly DependencyProperty VisibleIntervalsProperty;
        static readonly DependencyPropertyKey IsDataManipulationAllowedPropertyKey;
        public static readonly DependencyProperty IsDataManipulationAllowedProperty;
        static readonly DependencyPropertyKey ActualGroupTypePropertyKey;
        /// <summary>
        /// ActualGroupTypeProperty is the public read-only half of its pair. Observers can bind to
        /// it and compare it with the writable GroupType.
        /// </summary>
        public static readonly DependencyProperty ActualGroupTypeProperty;
        
        /// <summary>
        /// ShowBorder is the only bool attached property here, and the accessors below are its
        /// whole interface in this declaration.
        /// </summary>
        public static readonly DependencyProperty ShowBorderProperty;

        /// <summary>
        /// ShowBorder is exposed as an attached property. It can be set on any DependencyObject,
        /// not just on a SchedulerControl.
        /// </summary>
        public static bool GetShowBorder(DependencyObject obj) {
            // Unboxing requires a bool to be stored, and a null obj throws NullReferenceException.
            return (bool)obj.GetValue(ShowBorderProperty);
        }
        public static void SetShowBorder(DependencyObject obj, bool value) {
            obj.SetValue(ShowBorderProperty, value);
        }

        /// <summary>
        /// CornerRadius, MessageBoxService and CommandBarStyle are declared as bare identifiers
        /// without wrappers next to them.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty;
        public static readonly DependencyProperty MessageBoxServiceProperty;
        public static readonly DependencyProperty CommandBarStyleProperty;

        /// <summary>
        /// The ResourceBrushSchemas, ResourceColors and LabelColors identifiers each have a Default
        /// counterpart below, following the same default and user pairing used for brush providers
        /// and brush sets.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty ResourceBrushSchemasProperty;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty ResourceColorsProperty;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty LabelColorsProperty;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty DefaultResourceBrushSchemasProperty;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty DefaultResourceColorsProperty;

        /// <summary>
        /// Like the other EditorBrowsable(Never) identifiers, DefaultLabelColorsProperty stays
        /// public and usable from code even though IntelliSense does not list it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty DefaultLabelColorsProperty;

        /// <summary>
        /// FlyoutContentTemplate and ToolTipContentTemplate are separate identifiers, so flyouts
        /// and tooltips can have different templates.
        /// </summary>
        public static readonly DependencyProperty FlyoutContentTemplateProperty;
        public static readonly DependencyProperty ToolTipContentTemplateProperty;
        
        public static readonly DependencyProperty ToolTipModeProperty;

        /// <summary>
        /// Appointments and time regions each have a filter string and a filter criteria
        /// identifier, giving two parallel pairs with the same shape.
        /// </summary>
        public static readonly DependencyProperty AppointmentFilterStringProperty;
        public static readonly DependencyProperty AppointmentFilterCriteriaProperty;
        public static readonly DependencyProperty TimeRegionFilterStringProperty;
        public static readonly DependencyProperty TimeRegionFilterCriteriaProperty;

        #endregion
        #region events

        #region PopupMenuShowing
        /// <summary>
        /// Each RoutedEvent field is a static identifier. Handlers are attached per element with
        /// AddHandler, or through XAML, and the registration strategy decides the path each event
        /// takes through the element tree.
        /// </summary>
        public static readonly RoutedEvent PopupMenuShowingEvent;
        #endregion
        #region AppointmentWindowShowing
        /// <summary>
        /// The Showing events that follow are each declared as one identifier per window kind, so a
        /// handler can react to one window without receiving the others.
        /// </summary>
        public static readonly RoutedEvent AppointmentWindowShowingEvent;
        #endregion
        #region GotoDateWindowShowing
        public static readonly RoutedEvent GotoDateWindowShowingEvent;
        #endregion
        #region RecurrenceWindowShowing
        public static readonly RoutedEvent RecurrenceWindowShowingEvent;
        #endregion
        #region TimeRulerWindowShowing
        public static readonly RoutedEvent TimeRulerWindowShowingEvent;
        #endregion
        #region RemindersWindowShowing
        public static readonly RoutedEvent RemindersWindowShowingEvent;
        #endregion
        #region DeleteOccurrenceWindowShowing
        public static readonly RoutedEvent DeleteOccurrenceWindowShowingEvent;
        #endregion
        #region EditOccurrenceWindowShowing
        public static readonly RoutedEvent EditOccurrenceWindowShowingEvent;
        #endregion

        #region CopyingToClipboard
        /// <summary>
        /// CopyingToClipboard, PastingFromClipboard and CustomAllowPastingFromClipboard are
        /// separate routed events, so copying and pasting can be handled independently.
        /// </summary>
        public static readonly RoutedEvent CopyingToClipboardEvent;
        #endregion
        #region PastingFromClipboard
        public static readonly RoutedEvent PastingFromClipboardEvent;
        #endregion
        #region CustomAllowPastingFromClipboard
        public static readonly RoutedEvent CustomAllowPastingFromClipboardEvent;
        #endregion
        #region StartAppointmentDrag
        /// <summary>
        /// The drag events run from Start through QueryContinue, DragOver, Feedback and Drop to
        /// Complete. StartAppointmentDragFromOutside is a separate identifier for drags that begin
        /// outside the control.
        /// </summary>
        public static readonly RoutedEvent StartAppointmentDragEvent;
        #endregion
        #region QueryContinueAppointmentDrag
        public static readonly RoutedEvent QueryContinueAppointmentDragEvent;
        #endregion
        #region DragAppointmentOver
        public static readonly RoutedEvent DragAppointmentOverEvent;
        #endregion
        #region GiveAppointmentDragFeedback
        public static readonly RoutedEvent GiveAppointmentDragFeedbackEvent;
        #endregion
        #region DropAppointment
        public static readonly RoutedEvent DropAppointmentEvent;
        #endregion
        #region CompleteAppointmentDragDrop
        public static readonly RoutedEvent CompleteAppointmentDragDropEvent;
        #endregion
        #region StartAppointmentDragFromOutside
        public static readonly RoutedEvent StartAppointmentDragFromOutsideEvent;
        #endregion


        #region StartAppointmentResize
        /// <summary>
        /// The resize events mirror the drag group with Start, QueryContinue, Over, Commit and
        /// Complete identifiers.
        /// </summary>
        public static readonly RoutedEvent StartAppointmentResizeEvent;
        #endregion
        #region QueryContinueAppointmentResize
        public static readonly RoutedEvent QueryContinueAppointmentResizeEvent;
        #endregion
        #region ResizeAppointmentOver
        public static readonly RoutedEvent ResizeAppointmentOverEvent;
        #endregion
        #region CommitAppointmentResize
        public static readonly RoutedEvent CommitAppointmentResizeEvent;
        #endregion
        #region CompleteAppointmentResize
        public static readonly RoutedEvent CompleteAppointmentResizeEvent;
        #endregion

        #region AppointmentAdding
        /// <summary>
        /// The add, remove, edit and restore events come in pairs, with an -ing identifier and an
        /// -ed identifier for each operation.
        /// </summary>
        public static readonly RoutedEvent AppointmentAddingEvent;
        #endregion
        #region AppointmentAdded
        public static readonly RoutedEvent AppointmentAddedEvent;
        #endregion
        #region AppointmentRemoving
        public static readonly RoutedEvent AppointmentRemovingEvent;
        #endregion
        #region AppointmentRemoved
        public static readonly RoutedEvent AppointmentRemovedEvent;
        #endregion
        #region AppointmentEditing
        public static readonly RoutedEvent AppointmentEditingEvent;
        #endregion
        #region AppointmentEdited
        public static readonly RoutedEvent AppointmentEditedEvent;
        #endregion

        #region AppointmentRestoring
        public static readonly RoutedEvent AppointmentRestoringEvent;
        #endregion
        #region AppointmentRestored
        public static readonly RoutedEvent AppointmentRestoredEvent;
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// newDragDropSubscriptionCount and newResizeSubscriptionCount are per-instance ints that
        /// start at zero, as all int fields do.
        /// </summary>
        int newDragDropSubscriptionCount;

        int newResizeSubscriptionCount;

        /// <summary>
        /// This is a static field, so its value is shared by every SchedulerControl in the
        /// AppDomain rather than held per instance.
        /// </summary>
        internal static bool DefaultAllowReminders;

        /// <summary>
        /// This constant is shared by the TemplatePart attribute on the class. A control template
        /// that gives its root element a different name will not match the declared template part.
        /// </summary>
        const string PART_Root = "PART_Root";

        /// <summary> Gets the root visual element. </summary>
        /// <value> The root visual element. </value>
        internal FrameworkElement schedulerRoot;

        /// <summary>
        /// The cache is keyed by plain object, so key lookups use the keys' own Equals and
        /// GetHashCode.
        /// </summary>
        Dictionary<object, AppointmentItem> newWindowAppointmentCache;

        /// <summary>
        /// lockViewsCollectionChanged and lockActiveViewChanged are per-instance bools that start
        /// as false.
        /// </summary>
        bool lockViewsCollectionChanged;
        bool lockActiveViewChanged;
          
        AppointmentItemSelectionController appointmentSelectionController;       
      
        /// <summary>
        /// A DispatcherTimer raises Tick on the thread of the dispatcher it is associated with, so
        /// handlers run on that thread and can touch the control directly.
        /// </summary>
        DispatcherTimer currentTimeTimer;
        ControllerBehavior controllerBehavior;       
        /// <summary>
        /// The handler is held through a weak-event wrapper. A subscription to the time-changed
        /// source therefore does not by itself keep this control alive.
        /// </summary>
        DevExpress.Data.Utils.WeakEventHandler<SchedulerControl, EventArgs, EventHandler> useTimeChangedWeakEventHandler;

        /// <summary>
        /// This is a predicate over AppointmentItem that returns a bool for each item.
        /// </summary>
        Func<AppointmentItem, bool> appointmentsPredicate;

        /// <summary>
        /// This is a predicate over TimeRegionItem that returns a bool for each item.
        /// </summary>
        Func<TimeRegionItem, bool> timeRegionsPredicate;

        /// <summary>
        /// The views, item and time-region collections are held in private fields. The control owns
        /// the references, and none of the declarations shown here expose them.
        /// </summary>
        ViewCollection views;

        AppointmentItemCollection appointmentItems;

        ResourceItemCollection resourceItems;

        AppointmentLabelItemCollection labelItems;

        AppointmentStatusItemCollection statusItems;

        TimeRegionItemCollection timeRegionItems;

        /// <summary>
        /// The mutable visible-resource collection is held next to a read-only wrapper type. This
        /// lets the class hand out the wrapper while keeping changes to itself.
        /// </summary>
        DevExpress.Mvvm.Native.DXObservableCollection<ResourceItem> visibleResources;

        /// <summary>
        /// A read-only observable collection wraps another collection and relays its change
        /// notifications. Code that only receives this wrapper can observe changes to
        /// visibleResources but cannot add or remove items.
        /// </summary>
        DevExpress.Mvvm.Native.DXReadOnlyObservableCollection<ResourceItem> readOnlyVisibleResources;

        /// <summary>
        /// clipboardListener is a per-instance field. Each control holds its own
        /// ClipboardChangeListener reference.
        /// </summary>
        ClipboardChangeListener clipboardListener;

        /// <summary>
        /// isMouseCapturing is a per-instance bool that starts as false.
        /// </summary>
        bool isMouseCapturing;
    }

    #endregion

}
