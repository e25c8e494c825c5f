/*
 * Implements the scheduler control's item collections, appointment and time-region filtering, and
 * the add, remove and restore operations on appointments. The constructor creates the item
 * collections, controllers and behaviors and subscribes to collection, reminder and load events.
 * Filtering keeps a filter string and a criteria object in step, compiles the criteria into a
 * predicate, and caches each item's visibility against a timestamp that RefreshFilter moves
 * forward to invalidate every cached result. Each appointment operation follows the same sequence:
 * compute conflicts, raise a cancelable "-ing" event, drop canceled items, recompute conflicts,
 * abort with a message if any remain, apply the change, then raise the matching "-ed" event.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Flyout;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Reporting;
using DevExpress.Xpf.Scheduling.Visual;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ActionQueue = DevExpress.Xpf.Scheduling.Internal.ActionQueue;

namespace DevExpress.Xpf.Scheduling {
    public partial class SchedulerControl : SchedulerControlBase, XtraScheduler.Internal.ITimeZoneHost, IAppointmentFlyoutProvider {
        #region Local vars
        /// <summary>
        /// Extra visuals that VisualChildrenCount adds on top of the base class's visual children.
        /// </summary>
        readonly List<System.Windows.Media.Visual> visualChildrenList = new List<System.Windows.Media.Visual>();
        readonly Xpf.Core.Locker startChangedLocker = new Xpf.Core.Locker();
        readonly ContextMenuLocker contextMenuLocker = new ContextMenuLocker();
        readonly Xpf.Core.Locker queueLocker = new Xpf.Core.Locker();
        /// <summary>
        /// Cutoff for cached filter results: an appointment whose own filterTimeStamp is later than
        /// this value reuses its cached visibility, and moving this value forward makes every
        /// earlier result stale.
        /// </summary>
        internal DateTime refreshAppointmentFilterTimeStamp = DateTime.UtcNow;
        internal DateTime refreshTimeRegionFilterTimeStamp = DateTime.UtcNow;
        #endregion
        #region Events
        internal event EventHandler FirstDayOfWeekChanged;
        internal event EventHandler WorkDaysChanged;
        internal event EventHandler WorkTimeChanged;
        internal event ValueChangedEventHandler<ViewBase> ActiveViewChanged;
        internal event EventHandler AppointmentDatesChanged;
        #endregion
        private DateTime DateTimeNow { get { return DateTime.Now; } }
        public SchedulerControl() {
            // SetCurrentValue supplies defaults without replacing the value source, so bindings or
            // local values set later still apply.
            SetCurrentValue(ResourceBrushSchemasProperty, new ResourceBrushSchemaCollection());
            SetCurrentValue(LabelColorsProperty, new ColorCollection());
            SetCurrentValue(ResourceColorsProperty, new ColorCollection());
            SetCurrentValue(BrushSetProperty, new BrushSet());
            SetScheduler(this, this);
            ActionQueue = new ActionQueue(this);
            appointmentItems = new AppointmentItemCollection(this);
            resourceItems = new ResourceItemCollection(this);
            labelItems = new AppointmentLabelItemCollection(this);
            statusItems = new AppointmentStatusItemCollection(this);
            timeRegionItems = new TimeRegionItemCollection(this);
            // The visible-resource list starts with one entry, ResourceItemEmpty.Resource, rather
            // than being empty; the read-only wrapper on the next line exposes it without allowing
            // outside edits.
            visibleResources = new DevExpress.Mvvm.Native.DXObservableCollection<ResourceItem>() { ResourceItemEmpty.Resource };
            readOnlyVisibleResources = new DevExpress.Mvvm.Native.DXReadOnlyObservableCollection<ResourceItem>(visibleResources);
            appointmentItems.CollectionChanged += OnAppointmentItemsCollectionChanged;
            // A change in the visible resources updates the active view right away, if there is
            // one, and then queues or runs the StorageResourcesChanged action.
            resourceItems.VisibleResources.CollectionChanged += (d, e) => {
                if (ActiveView != null)
                    ActiveView.Update(UpdateActions.UpdateResources);
                QueueOrRunApplyChanges(SchedulerChangeActions.StorageResourcesChanged);
            };
            SchedulerComponentHelper.InitProperty(this, views, false, x => views = x);
            // Passing null as the old value handles the initial views collection as a change from
            // nothing to this collection.
            SchedulerComponentHelper.OnPropertyChanged(this, null, views); 
            SchedulerComponentHelper.InitProperty(this, OptionsContextMenuProperty, OptionsContextMenu, false);
            SchedulerComponentHelper.InitProperty(this, OptionsWindowsProperty, OptionsWindows, false);
            SchedulerComponentHelper.InitProperty(this, OptionsPrintingProperty, OptionsPrinting, false);
            SchedulerComponentHelper.InitProperty(this, CommandsProperty, Commands, false);
            views.CollectionChanged += OnViewsCollectionChanged;
            // The first day of the week defaults to the current culture's setting, read once at
            // construction.
            SetCurrentValue(FirstDayOfWeekProperty, CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
            InplaceEditorController = new InplaceEditorController(this);
            UpdateTimeZones();
            MessageBoxService = new Xpf.Core.DXMessageBoxService();
            MouseHandler = new SchedulerMouseInputHandler(this);
            // The selection controller receives the value AllowAppointmentMultiSelect has at
            // construction time.
            appointmentSelectionController = new AppointmentItemSelectionController(AllowAppointmentMultiSelect, this);
            SchedulerPrintAdapter = new SchedulerPrintAdapter(this);
            CellSelectionController = CreateCellSelectionController();
            // TriggeredReminders is read from appointmentItems' reminders controller, so this
            // subscription must come after appointmentItems is created above.
            TriggeredReminders.CollectionChanged += OnTriggeredRemindersCollectionChanged;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            WindowsBehavior = new WindowsBehavior(this);
            KeyboardBehavior = new KeyboardBehavior(this);
        }
        #region Properties
        protected override int VisualChildrenCount { get { return base.VisualChildrenCount + visualChildrenList.Count; } }
        public ReadOnlyObservableCollection<ResourceItem> VisibleResources { get { return readOnlyVisibleResources; } }
        public ViewCollection Views { get { return views; } }
        public AppointmentItemCollection AppointmentItems { get { return appointmentItems; } }
        public ResourceItemCollection ResourceItems { get { return resourceItems; } }
        public AppointmentLabelItemCollection LabelItems { get { return labelItems; } }
        public AppointmentStatusItemCollection StatusItems { get { return statusItems; } }
        public TimeRegionItemCollection TimeRegionItems { get { return timeRegionItems; } }
        /// <summary>
        /// Delegates to the reminders controller owned by the appointment collection instead of
        /// keeping its own list.
        /// </summary>
        public ObservableCollection<TriggeredReminder> TriggeredReminders { get { return appointmentItems.RemindersController.TriggeredReminders; } }
        public ObservableCollection<AppointmentItem> SelectedAppointments { get { return appointmentSelectionController.SelectedAppointments; } }
        /// <summary>
        /// The controller behavior is created and attached to this control on first access; later
        /// calls return the same Actions collection.
        /// </summary>
        public ObservableCollection<Xpf.Bars.IControllerAction> RibbonActions {
            get {
                if (controllerBehavior == null) {
                    controllerBehavior = new Xpf.Bars.ControllerBehavior();
                    controllerBehavior.Attach(this);
                }
                return controllerBehavior.Actions;
            }
        }
        internal AppointmentItemSelectionController AppointmentSelectionController { get { return appointmentSelectionController; } }
        internal DevExpress.XtraScheduler.Native.TimeZoneEngine TimeZoneEngine { get; set; }
        internal CellSelectionController CellSelectionController { get; private set; }
        /// <summary>
        /// The cache dictionary is created on first access and reused afterwards.
        /// </summary>
        internal Dictionary<object, AppointmentItem> NewWindowAppointmentCache { get { return newWindowAppointmentCache ?? (newWindowAppointmentCache = new Dictionary<object, AppointmentItem>()); } }
        internal XtraScheduler.TimeIntervalCollection InnerVisibleIntervals { get; set; }
        internal ActionQueue ActionQueue { get; private set; }
        internal WindowsBehavior WindowsBehavior { get; set; }
        internal KeyboardBehavior KeyboardBehavior { get; set; }
        internal InplaceEditorController InplaceEditorController { get; private set; }
        internal SchedulerMouseInputHandler MouseHandler { get; set; }
        internal Xpf.Core.Locker StartChangedLocker { get { return startChangedLocker; } }
        internal bool IsCustomWorkTime { get { return CustomWorkTime != null; } }
        /// <summary>
        /// Looks up the template part on every call; the result is null when the template has no
        /// part with this name or the part is not a FlyoutControl.
        /// </summary>
        Xpf.Editors.Flyout.FlyoutControl IAppointmentFlyoutProvider.Flyout { get { return GetTemplateChild("PART_FlyoutControl") as Xpf.Editors.Flyout.FlyoutControl; } }
        internal OptionsContextMenu OptionsDefaultContextMenu {
            get { return (OptionsContextMenu)GetValue(OptionsDefaultContextMenuProperty); }
            set { SetValue(OptionsDefaultContextMenuProperty, value); }
        }
        internal Internal.ContextMenuLocker ContextMenuLocker { get { return contextMenuLocker; } }
        /// <summary>
        /// True only when the limit interval is non-empty and differs from the default value
        /// registered in the property's metadata.
        /// </summary>
        internal bool IsCustomLimitInterval { get { return !LimitInterval.IsEmpty && LimitInterval != (DevExpress.Mvvm.DateTimeRange)LimitIntervalProperty.DefaultMetadata.DefaultValue; } }
        #region NewDragDropSubscription/NewResizeSubscription
        internal bool HasNewDragDropSubscription { get { return newDragDropSubscriptionCount > 0; } }
        internal bool HasNewResizeSubscription { get { return newResizeSubscriptionCount > 0; } }
        #endregion
        #region LegacyDragDropSubscription/LegacyResizeSubscription
        /// <summary>
        /// A legacy drag-drop subscription counts as present when either AppointmentDrag or
        /// AppointmentDrop has at least one handler.
        /// </summary>
        internal bool HasLegacyDragDropSubscription { get { return (AppointmentDrag != null && AppointmentDrag.GetInvocationList().Any()) || (AppointmentDrop != null && AppointmentDrop.GetInvocationList().Any()); } }
        internal bool HasLegacyResizeSubscription { get { return (AppointmentResize != null && AppointmentResize.GetInvocationList().Any()); } }
        #endregion
        /// <summary>
        /// Falls back to the local system time zone when TimeZone is null.
        /// </summary>
        internal TimeZoneInfo ActualTimeZone { get { return TimeZone != null ? TimeZone : TimeZoneInfo.Local; } }
        internal bool HasCustomAllowAppointmentCreateEvent { get { return CustomAllowAppointmentCreate != null; } }
        internal bool HasCustomAllowAppointmentEditEvent { get { return CustomAllowAppointmentEdit != null; } }
        internal bool HasCustomAllowAppointmentCopyEvent { get { return CustomAllowAppointmentCopy != null; } }
        internal bool HasCustomAllowAppointmentDragBetweenResourcesEvent { get { return CustomAllowAppointmentDragBetweenResources != null; } }
        internal bool HasCustomAllowInplaceEditorEvent { get { return CustomAllowInplaceEditor != null; } }
        internal bool HasCustomAllowAppointmentResizeEvent { get { return CustomAllowAppointmentResize != null; } }
        internal bool HasCustomAllowAppointmentDeleteEvent { get { return CustomAllowAppointmentDelete != null; } }
        internal bool HasCustomAllowAppointmentDragEvent { get { return CustomAllowAppointmentDrag != null; } }
        internal bool HasCustomAllowAppointmentConflictsEvent { get { return CustomAllowAppointmentConflicts != null; } }
        internal bool HasTimeRegionsRenderingEvent { get { return TimeRegionsRendering != null; } }
        #endregion
        #region Public methods
        public AppointmentItem CreateAppointmentItem() {
            return CreateItemCore(appointmentItems);
        }
        public ResourceItem CreateResourceItem() {
            return CreateItemCore(resourceItems);
        }
        public AppointmentLabelItem CreateLabelItem() {
            return CreateItemCore(labelItems);
        }
        public AppointmentStatusItem CreateStatusItem() {
            return CreateItemCore(statusItems);
        }
        public TimeRegionItem CreateTimeRegionItem() {
            return CreateItemCore(timeRegionItems);
        }
        /// <summary>
        /// For a bound collection, a new source object is created first so the item is backed by a
        /// data object; an unbound collection creates the item with a null source.
        /// </summary>
        static T CreateItemCore<T>(Internal.SchedulerBoundCollectionBase<T> items) where T : SourceObjectContainer {
            if (items.IsBound)
                return items.CreateItem(items.CreateSourceObject());
            else
                return items.CreateItem(null);
        }
        /// <summary>
        /// Returns early when the string already matches the criteria (both empty, or the
        /// criteria's text equals the string); otherwise the parsed criteria is assigned, and its
        /// change handler below writes the string back.
        /// </summary>
        void OnFilterStringAppointmentsChanged(string oldValue, string newValue) {
            if ((AppointmentFilterCriteria == null && string.IsNullOrEmpty(AppointmentFilterString)) || (AppointmentFilterCriteria != null && AppointmentFilterCriteria.ToString() == AppointmentFilterString))
                return;
            AppointmentFilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.TryParse(AppointmentFilterString);
        }
        /// <summary>
        /// Round trip example: setting the string parses it into criteria, this handler writes
        /// criteria.ToString() back to the string if the text differs, and the string handler then
        /// finds a match and stops, so the two properties cannot loop.
        /// </summary>
        void OnFilterCriteriaAppointmentsChanged(DevExpress.Data.Filtering.CriteriaOperator oldValue, DevExpress.Data.Filtering.CriteriaOperator newValue) {
            var filterCirteriaString = AppointmentFilterCriteria != null ? AppointmentFilterCriteria.ToString() : string.Empty;
            if (filterCirteriaString != AppointmentFilterString)
                AppointmentFilterString = filterCirteriaString;
            // The compiled predicate supplies the initial visibility in FilterAppointmentItem,
            // before FilterAppointment handlers run.
            appointmentsPredicate = DevExpress.Data.Filtering.CriteriaCompiler.ToPredicate<AppointmentItem>(AppointmentFilterCriteria, new DevExpress.Data.Filtering.Helpers.CriteriaCompiledContextDescriptorTyped(typeof(AppointmentItem)));
            RefreshFilter();
        }
        void OnFilterStringTimeRegionsChanged(string oldValue, string newValue) {
            if ((TimeRegionFilterCriteria == null && string.IsNullOrEmpty(TimeRegionFilterString)) || (TimeRegionFilterCriteria != null && TimeRegionFilterCriteria.ToString() == TimeRegionFilterString))
                return;
            TimeRegionFilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.TryParse(TimeRegionFilterString);
        }
        void OnFilterCriteriaTimeRegionsChanged(DevExpress.Data.Filtering.CriteriaOperator oldValue, DevExpress.Data.Filtering.CriteriaOperator newValue) {
            var filterCirteriaString = TimeRegionFilterCriteria != null ? TimeRegionFilterCriteria.ToString() : string.Empty;
            if (filterCirteriaString != TimeRegionFilterString)
                TimeRegionFilterString = filterCirteriaString;
            timeRegionsPredicate = DevExpress.Data.Filtering.CriteriaCompiler.ToPredicate<TimeRegionItem>(TimeRegionFilterCriteria, new DevExpress.Data.Filtering.Helpers.CriteriaCompiledContextDescriptorTyped(typeof(TimeRegionItem)));
            RefreshFilter();
        }
        /// <summary>
        /// Both stamps move forward by default; callers can refresh just one kind of item.
        /// </summary>
        internal void UpdateFilterTimeStamp(bool updateAppointmentsFilter = true, bool updateTimeRegions = true) {
            if (updateAppointmentsFilter)
                refreshAppointmentFilterTimeStamp = DateTime.UtcNow;
            if (updateTimeRegions)
                refreshTimeRegionFilterTimeStamp = DateTime.UtcNow;
        }
        /// <summary>
        /// Timestamps are bumped first, so the check below evaluates each selected appointment
        /// again instead of returning its cached visibility.
        /// </summary>
        public void RefreshFilter() {
            UpdateFilterTimeStamp();
            // ToList takes a copy because appointments are removed from SelectedAppointments
            // inside the loop.
            foreach (var apt in SelectedAppointments.ToList()) {
                if (!FilterAppointmentItem(apt)) {
                    SelectedAppointments.Remove(apt);
                }
            }
            // Queues the actions that rebuild layout, navigation and cell selection and raise the
            // visible-interval and appointment notifications; this method does not run them
            // directly.
            ActionQueue.EnqueueChangeActions(SchedulerChangeActions.RaiseVisibleIntervalsChanged
                | SchedulerChangeActions.UpdateLayoutAppointments
                | SchedulerChangeActions.ClearLayoutAppointments
                | SchedulerChangeActions.UpdateNavigationButtons
                | SchedulerChangeActions.UpdateCellSelection
                | SchedulerChangeActions.RaiseAppointmentDatesChanged
                | SchedulerChangeActions.RaiseAppointmentsUpdated);
        }
        /// <summary>
        /// Uses the cache only when the item was filtered strictly after the last refresh. Example:
        /// an item filtered at 10:00:05 after a refresh at 10:00:00 returns its cached value; after
        /// RefreshFilter at 10:00:09 it is evaluated again and stamped with the new time.
        /// </summary>
        internal bool FilterAppointmentItem(AppointmentItem appointment) {
            if (appointment.filterTimeStamp > refreshAppointmentFilterTimeStamp)
                return appointment.visible;
            var eventArgs = new FilterAppointmentEventArgs(this, ActiveView, appointment);
            // With no predicate, eventArgs.Visible keeps the value the event args were created
            // with; handlers of the FilterAppointment event can still change the result.
            if (appointmentsPredicate != null)
                eventArgs.Visible = appointmentsPredicate(appointment);
            RaiseFilterAppointment(eventArgs);
            appointment.filterTimeStamp = DateTime.UtcNow;
            appointment.visible = eventArgs.Visible;
            return eventArgs.Visible;
        }
        /// <summary>
        /// Uses the same timestamp-cached scheme as FilterAppointmentItem, applied to time regions
        /// with their own predicate, event and refresh stamp.
        /// </summary>
        internal bool FilterTimeRegionItem(TimeRegionItem timeRegion) {
            if (timeRegion.filterTimeStamp > refreshTimeRegionFilterTimeStamp)
                return timeRegion.visible;
            var eventArgs = new FilterTimeRegionEventArgs(this, ActiveView, timeRegion);
            if (timeRegionsPredicate != null)
                eventArgs.Visible = timeRegionsPredicate(timeRegion);
            RaiseFilterTimeRegion(eventArgs);
            timeRegion.filterTimeStamp = DateTime.UtcNow;
            timeRegion.visible = eventArgs.Visible;
            return eventArgs.Visible;
        }
        #region AppointmentManipulationMethods
        public AppointmentItem CopyAppointment(AppointmentItem item) {
            return appointmentItems.CopyAppointment(item);
        }
        /// <summary>
        /// The single-item form always allows the conflicts message box to be shown.
        /// </summary>
        public bool AddAppointment(AppointmentItem apt) {
            return AddAppointments(new AppointmentItem[] { apt }, true);
        }
        public bool RemoveAppointment(AppointmentItem apt, bool showDeleteOccurrenceWindow = false) {
            return RemoveAppointments(new AppointmentItem[] { apt }, showDeleteOccurrenceWindow);
        }
        public bool RestoreAppointment(AppointmentItem apt) {
            return RestoreAppointments(new AppointmentItem[] { apt });
        }
        public bool EditAppointment(AppointmentItem sourceApt, AppointmentItem editApt, bool showConflictsMessageBox = true) {
            return EditAppointments(new AppointmentItem[] { sourceApt }, new AppointmentItem[] { editApt }, showConflictsMessageBox);
        }
        public bool AddAppointments(IEnumerable<AppointmentItem> appointments, bool showConflictsMessageBox = true) {
            return AddAppointments(appointments, null, showConflictsMessageBox);
        }
        /// <summary>
        /// A caller can pass currentConflicts it has already computed; otherwise conflicts are
        /// computed from the appointments checked against themselves. An empty input returns false
        /// without raising any event.
        /// </summary>
        protected internal bool AddAppointments(IEnumerable<AppointmentItem> appointments, List<List<AppointmentItem>> currentConflicts, bool showConflictsMessageBox = true) {
            var apts = appointments.ToList();
            if (!apts.Any())
                return false;
            List<IList<AppointmentItem>> conflicts;
            if (currentConflicts == null)
                conflicts = Internal.AppointmentItemOperationHelper.CalcConflicts(this, apts, apts, false);
            else
                conflicts = currentConflicts.Select(x => (IList<AppointmentItem>)x).ToList();
            var addingEventArgs = new AppointmentAddingEventArgs(apts, conflicts);
            RaiseAppointmentAdding(addingEventArgs);
            if (addingEventArgs.Cancel)
                return false;
            // Appointments canceled in the AppointmentAdding event are dropped, and conflicts are
            // rebuilt from the event args so that handler changes to the conflict lists are taken
            // into account.
            apts = addingEventArgs.Appointments.Except(addingEventArgs.CanceledAppointments).ToList();
            conflicts = Internal.AppointmentItemOperationHelper.GetActualConflicts(addingEventArgs.Appointments, addingEventArgs.CanceledAppointments, addingEventArgs.ConflictedAppointments).ToList();
            if (!apts.Any())
                return false;
            // Adding is all-or-nothing: one remaining conflict stops the whole batch. Example:
            // three appointments, one canceled by a handler and one still conflicting, results in
            // nothing being added and false being returned.
            if (conflicts.Any(x => x.Any())) {
                ShowMessageConflicts(showConflictsMessageBox);
                return false;
            }
            // AppointmentAdded receives only the appointments that were actually added.
            apts.ForEach(x => appointmentItems.Add(x));
            var addedEventArgs = new AppointmentAddedEventArgs(apts);
            RaiseAppointmentAdded(addedEventArgs);
            return true;
        }
        public bool RemoveAppointments(IEnumerable<AppointmentItem> appointments, bool showDeleteOccurrenceWindow = false) {
            var apts = appointments.ToList();
            // Deleted occurrences in the input are restored rather than removed; when there are
            // none, RestoreAppointments gets an empty list and returns false, which becomes the
            // result if nothing else is removed.
            var regionApts = apts.Where(x => x.Type == XtraScheduler.AppointmentType.DeletedOccurrence).ToList();
            apts = apts.Except(regionApts).ToList();
            var result = RestoreAppointments(regionApts);
            if (showDeleteOccurrenceWindow)
                apts = CollectAppointmentsToRemove(apts).ToList();
            // Each appointment is checked on its own, and those whose delete is canceled drop out
            // before the batch-level AppointmentRemoving event is raised.
            apts = apts.Where(x => !BeforeAppointmentItemDeleteCanceled(x)).ToList();
            if (!apts.Any())
                return result;
            var removingEventArgs = new AppointmentRemovingEventArgs(apts);
            RaiseAppointmentRemoving(removingEventArgs);
            // A canceled AppointmentRemoving returns false even when deleted occurrences were
            // restored above.
            if (removingEventArgs.Cancel)
                return false;
            apts = removingEventArgs.Appointments.Except(removingEventArgs.CanceledAppointments).ToList();
            if (!apts.Any())
                return false;
            foreach (var apt in apts) {
                if (apt.Type == XtraScheduler.AppointmentType.Normal)
                    appointmentItems.Remove(apt);
                else if (apt.Type == XtraScheduler.AppointmentType.Pattern) {
                    var exceptions = GetExceptions(apt).ToList();
                    appointmentItems.Remove(apt);
                    exceptions.ForEach(x => {
                        if (!BeforeAppointmentItemDeleteCanceled(x))
                            appointmentItems.Remove(x);
                    });
                }
                else if (apt.Type == XtraScheduler.AppointmentType.Occurrence || apt.Type == XtraScheduler.AppointmentType.ChangedOccurrence)
                    apt.Type = XtraScheduler.AppointmentType.DeletedOccurrence;
            }
            var removedEventArgs = new AppointmentRemovedEventArgs(apts);
            RaiseAppointmentRemoved(removedEventArgs);
            return true;
        }
        public bool RestoreAppointments(IEnumerable<AppointmentItem> appointments) {
            var apts = appointments.ToList();
            // Only changed or deleted occurrences can be restored; one appointment of any other
            // type makes the whole call throw.
            if (apts.Any(x => x.Type != XtraScheduler.AppointmentType.ChangedOccurrence && x.Type != XtraScheduler.AppointmentType.DeletedOccurrence))
                throw new InvalidOperationException();
            // Changed occurrences are always kept; deleted occurrences are kept only when
            // BeforeAppointmentItemDeleteCanceled returns false for them.
            apts = apts.Where(x => x.Type == XtraScheduler.AppointmentType.ChangedOccurrence || (BeforeAppointmentItemDeleteCanceled(x) == false)).ToList();
            if (!apts.Any())
                return false;
            // Conflicts are computed against clones in their restored state rather than against
            // the appointments as they are now.
            var conflicts = Internal.AppointmentItemOperationHelper.CalcConflicts(this, apts, CreateRestoredClones(apts), false);
            var restoringEventArgs = new AppointmentRestoringEventArgs(apts, conflicts);
            RaiseAppointmentRestoring(restoringEventArgs);
            if (restoringEventArgs.Cancel)
                return false;
            apts = restoringEventArgs.Appointments.Except(restoringEventArgs.CanceledAppointments).ToList();
            conflicts = Internal.AppointmentItemOperationHelper.GetActualConflicts(restoringEventArgs.Appointments, restoringEventArgs.CanceledAppointments, restoringEventArgs.ConflictedAppointments).ToList();
            if (!apts.Any())
                return false;
            // Unlike adding, a conflict here always shows the message box.
            if (conflicts.Any(x => x.Any())) {
                ShowMessageConflicts(true);
                return false;
            }
            // Restoring sets each remaining appointment back to a plain Occurrence.
            foreach (var apt in apts)
                apt.Type = XtraScheduler.AppointmentType.Occurrence;
            var restoredEventArgs = new AppointmentRestoredEventArgs(apts);
            RaiseAppointmentRestored(restoredEventArgs);
            return true;
        }
        /// <summary>
        /// Builds detached clones in restored form for the conflict check: recurrence id and index
        /// are copied, the type is set to Occurrence, and the collection's
        /// RestorePropertiesOfException is applied to each clone. The clones go only into the
        /// returned list, and the original appointments are not modified.
        /// </summary>
        List<AppointmentItem> CreateRestoredClones(List<AppointmentItem> apts) {
            var toRestore = new List<AppointmentItem>();
            foreach (var apt in apts) {
                var aptClone = apt.Clone(true, true, true, true);
                aptClone.RecurrenceInfoId = apt.RecurrenceInfoId;
                aptClone.RecurrenceIndex = apt.RecurrenceIndex;
                aptClone.Type = XtraScheduler.AppointmentType.Occurrence;
                appointmentItems.RestorePropertiesOfException(aptClone, false);
                toRestore.Add(aptClone);
            }
            return toRestore;
        }
        #endregion
        #endregion
    }
} 
