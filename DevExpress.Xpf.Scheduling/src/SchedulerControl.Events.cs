/*
 * Declares the scheduler control's dependency-property wrappers and public events, plus the raiser
 * methods the rest of the control calls to notify subscribers. Property accessors go straight to
 * GetValue and SetValue. Read-only properties such as VisibleIntervals expose only an internal
 * setter that writes through a property key. Events come in two shapes: routed events, whose
 * accessors forward to AddHandler and RemoveHandler and which are raised by RaiseEvent with
 * prebuilt arguments, and field-like events, which are invoked directly as delegates. Drag-drop
 * and resize event accessors also keep two running subscription counters held in class fields.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl :
		SchedulerControlBase,
		ITimeZoneHost,
		IAppointmentFlyoutProvider {
		/// <summary>
		/// Browsable(false) hides this from the designer property grid. Reads and writes go
		/// straight to SelectedResourceProperty, so bindings and styles that target the dependency
		/// property see the same value as code using this wrapper.
		/// </summary>
		[Browsable(false)]
		public ResourceItem SelectedResource {
			get { return (ResourceItem)GetValue(SelectedResourceProperty); }
			set { SetValue(SelectedResourceProperty, value); }
		}
		/// <summary>
		/// Untyped companion to SelectedResource, stored in its own dependency property; the getter
		/// returns the raw object with no cast.
		/// </summary>
		[Browsable(false)]
		public object SelectedResourceSource {
			get { return GetValue(SelectedResourceSourceProperty); }
			set { SetValue(SelectedResourceSourceProperty, value); }
		}
		/// <summary>
		/// The setter is internal and writes through VisibleIntervalsPropertyKey, because a
		/// read-only dependency property can only be set with its key. Outside code can read or
		/// bind the collection but cannot replace it, and the ReadOnlyObservableCollection type
		/// also prevents adding or removing intervals through this reference.
		/// </summary>
		public ReadOnlyObservableCollection<DateTimeRange> VisibleIntervals {
			get { return (ReadOnlyObservableCollection<DateTimeRange>)GetValue(VisibleIntervalsProperty); }
			internal set { SetValue(VisibleIntervalsPropertyKey, value); }
		}
		/// <summary>
		/// Same read-only pattern: only code inside the assembly can assign the flag, through
		/// IsDataManipulationAllowedPropertyKey.
		/// </summary>
		public bool IsDataManipulationAllowed {
			get { return (bool)GetValue(IsDataManipulationAllowedProperty); }
			internal set { SetValue(IsDataManipulationAllowedPropertyKey, value); }
		}
		/// <summary>
		/// Published through ActualGroupTypePropertyKey, so external callers can read or bind to it
		/// but never set it.
		/// </summary>
		public SchedulerGroupType ActualGroupType {
			get { return (SchedulerGroupType)GetValue(ActualGroupTypeProperty); }
			internal set { SetValue(ActualGroupTypePropertyKey, value); }
		}
		[Description("Gets or sets whether to show the SchedulerControl border. This is a dependency property.")]
		public bool ShowBorder {
			get { return (bool)GetValue(ShowBorderProperty); }
			set { SetValue(ShowBorderProperty, value); }
		}
		[Description("")]
		public CornerRadius CornerRadius {
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}
		/// <summary>
		/// Because this is a dependency property, the service can be supplied by binding or style
		/// as well as in code.
		/// </summary>
		[Description("Gets or sets an object which provides a service to display message boxes in the Scheduler. This is a dependency property.")]
		public IMessageBoxService MessageBoxService {
			get { return (IMessageBoxService)GetValue(MessageBoxServiceProperty); }
			set { SetValue(MessageBoxServiceProperty, value); }
		}
		[Description("Gets or sets the command bar for the SchedulerControl. This is a dependency property.")]
		public CommandBarStyle CommandBarStyle {
			get { return (CommandBarStyle)GetValue(CommandBarStyleProperty); }
			set { SetValue(CommandBarStyleProperty, value); }
		}
		/// <summary>
		/// Obsolete and hidden from both the property grid and code completion, yet it still reads
		/// and writes its own dependency property. Existing markup that sets it therefore keeps
		/// working, while code that uses it gets an obsolete warning.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use the SchedulerControl.ResourceColors property instead (BC4919).")]
		public ResourceBrushSchemaCollection ResourceBrushSchemas {
			get { return (ResourceBrushSchemaCollection)GetValue(ResourceBrushSchemasProperty); }
			set { SetValue(ResourceBrushSchemasProperty, value); }
		}
		/// <summary>
		/// Hidden from the designer and code completion but still public, so markup or code that
		/// names it directly can set it.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ColorCollection ResourceColors {
			get { return (ColorCollection)GetValue(ResourceColorsProperty); }
			set { SetValue(ResourceColorsProperty, value); }
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ColorCollection LabelColors {
			get { return (ColorCollection)GetValue(LabelColorsProperty); }
			set { SetValue(LabelColorsProperty, value); }
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ResourceBrushSchemaCollection DefaultResourceBrushSchemas {
			get { return (ResourceBrushSchemaCollection)GetValue(DefaultResourceBrushSchemasProperty); }
			set { SetValue(DefaultResourceBrushSchemasProperty, value); }
		}
		/// <summary>
		/// Each Default collection has its own dependency property, separate from ResourceColors
		/// and LabelColors, so setting one through these accessors never changes the other.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ColorCollection DefaultResourceColors {
			get { return (ColorCollection)GetValue(DefaultResourceColorsProperty); }
			set { SetValue(DefaultResourceColorsProperty, value); }
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ColorCollection DefaultLabelColors {
			get { return (ColorCollection)GetValue(DefaultLabelColorsProperty); }
			set { SetValue(DefaultLabelColorsProperty, value); }
		}
		[Description("Gets or sets the data template used to display the appointment flyout. This is a dependency property.")]
		public DataTemplate FlyoutContentTemplate {
			get { return (DataTemplate)GetValue(FlyoutContentTemplateProperty); }
			set { SetValue(FlyoutContentTemplateProperty, value); }
		}
		[Description("Gets or sets the data template used to display the appointment tooltip. This is a dependency property.")]
		public DataTemplate ToolTipContentTemplate {
			get { return (DataTemplate)GetValue(ToolTipContentTemplateProperty); }
			set { SetValue(ToolTipContentTemplateProperty, value); }
		}
		[Description("Specifies which visual element the SchedulerControl should display when the mouse pointer hovers over an appointment.")]
		public ToolTipMode ToolTipMode {
			get { return (ToolTipMode)GetValue(ToolTipModeProperty); }
			set { SetValue(ToolTipModeProperty, value); }
		}
		/// <summary>
		/// The string form and the CriteriaOperator form live in two separate dependency
		/// properties, and these accessors do not convert between them.
		/// </summary>
		[Description("Gets or sets the scheduler's filter expression for appointments. This is a dependency property.")]
		public string AppointmentFilterString {
			get { return (string)GetValue(AppointmentFilterStringProperty); }
			set { SetValue(AppointmentFilterStringProperty, value); }
		}
		[Description("Gets or sets the scheduler's filter criteria for appointments. This is a dependency property.")]
		public CriteriaOperator AppointmentFilterCriteria {
			get { return (CriteriaOperator)GetValue(AppointmentFilterCriteriaProperty); }
			set { SetValue(AppointmentFilterCriteriaProperty, value); }
		}
		/// <summary>
		/// Time regions have their own filter pair, independent of the appointment filters above,
		/// so filtering appointments leaves time regions untouched through these accessors.
		/// </summary>
		[Description("Gets or sets the scheduler's filter expression for time regions. This is a dependency property.")]
		public string TimeRegionFilterString {
			get { return (string)GetValue(TimeRegionFilterStringProperty); }
			set { SetValue(TimeRegionFilterStringProperty, value); }
		}
		[Description("Gets or sets the scheduler's filter criteria for time regions. This is a dependency property.")]
		public CriteriaOperator TimeRegionFilterCriteria {
			get { return (CriteriaOperator)GetValue(TimeRegionFilterCriteriaProperty); }
			set { SetValue(TimeRegionFilterCriteriaProperty, value); }
		}
		#region events
		/// <summary>
		/// Routed event: subscriptions go into the element's handler store through AddHandler
		/// rather than into a delegate field. There is no field to null-check, and the event fires
		/// only when a raiser passes matching args to RaiseEvent.
		/// </summary>
		[Category("Events")]
		public event PopupMenuShowingEventHandler PopupMenuShowing {
			add { AddHandler(PopupMenuShowingEvent, value); }
			remove { RemoveHandler(PopupMenuShowingEvent, value); }
		}
		[Category("Events")]
		public event AppointmentWindowShowingEventHandler AppointmentWindowShowing {
			add { AddHandler(AppointmentWindowShowingEvent, value); }
			remove { RemoveHandler(AppointmentWindowShowingEvent, value); }
		}
		[Category("Events")]
		public event GotoDateWindowShowingEventHandler GotoDateWindowShowing {
			add { AddHandler(GotoDateWindowShowingEvent, value); }
			remove { RemoveHandler(GotoDateWindowShowingEvent, value); }
		}
		[Category("Events")]
		public event RecurrenceWindowShowingEventHandler RecurrenceWindowShowing {
			add { AddHandler(RecurrenceWindowShowingEvent, value); }
			remove { RemoveHandler(RecurrenceWindowShowingEvent, value); }
		}
		[Category("Events")]
		public event TimeRulerWindowShowingEventHandler TimeRulerWindowShowing {
			add { AddHandler(TimeRulerWindowShowingEvent, value); }
			remove { RemoveHandler(TimeRulerWindowShowingEvent, value); }
		}
		[Category("Events")]
		public event RemindersWindowShowingEventHandler RemindersWindowShowing {
			add { AddHandler(RemindersWindowShowingEvent, value); }
			remove { RemoveHandler(RemindersWindowShowingEvent, value); }
		}
		[Category("Events")]
		public event DeleteOccurrenceWindowShowingEventHandler DeleteOccurrenceWindowShowing {
			add { AddHandler(DeleteOccurrenceWindowShowingEvent, value); }
			remove { RemoveHandler(DeleteOccurrenceWindowShowingEvent, value); }
		}
		[Category("Events")]
		public event EditOccurrenceWindowShowingEventHandler EditOccurrenceWindowShowing {
			add { AddHandler(EditOccurrenceWindowShowingEvent, value); }
			remove { RemoveHandler(EditOccurrenceWindowShowingEvent, value); }
		}
		[Category("Events")]
		public event SchedulerCopyingToClipboardEventHandler CopyingToClipboard {
			add { AddHandler(CopyingToClipboardEvent, value); }
			remove { RemoveHandler(CopyingToClipboardEvent, value); }
		}
		[Category("Events")]
		public event SchedulerPastingFromClipboardEventHandler PastingFromClipboard {
			add { AddHandler(PastingFromClipboardEvent, value); }
			remove { RemoveHandler(PastingFromClipboardEvent, value); }
		}
		[Category("Events")]
		public event CustomAllowPastingFromClipboardEventHandler CustomAllowPastingFromClipboard {
			add { AddHandler(CustomAllowPastingFromClipboardEvent, value); }
			remove { RemoveHandler(CustomAllowPastingFromClipboardEvent, value); }
		}
		/// <summary>
		/// Field-like events from here on keep their subscribers in a delegate field of this class.
		/// They do not route through the element tree and are invoked directly by the raiser
		/// methods further down.
		/// </summary>
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowAppointmentCreate;
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowAppointmentEdit;
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowAppointmentDragBetweenResources;
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowInplaceEditor;
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowAppointmentDelete;
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowAppointmentResize;
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowAppointmentDrag;
		/// <summary>
		/// Uses its own conflict handler type, so its subscribers receive
		/// AppointmentItemConflictEventArgs rather than the operation args that the other
		/// CustomAllow events share.
		/// </summary>
		[Category("Events")]
		public event AppointmentItemConflictEventHandler CustomAllowAppointmentConflicts;
		[Category("Events")]
		public event AppointmentItemOperationEventHandler CustomAllowAppointmentCopy;
		[Category("Events"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event CustomAppointmentBackgroundEventHandler CustomAppointmentBackground;
		[Category("Events")]
		public event ValueChangedEventHandler<bool> IsDataManipulationAllowedChanged;
		[Category("Events")]
		public event VisibleIntervalsChangedEventHandler VisibleIntervalsChanged;
		[Category("Events")]
		public event AppointmentItemEventHandler InitNewAppointment;
		[Category("Events")]
		public event ItemsCollectionChangedEventHandler ItemsCollectionChanged;
		/// <summary>
		/// Invokes the TimeRegionsRendering delegate with no null check, so it expects at least one
		/// subscriber; with none attached the call throws NullReferenceException.
		/// </summary>
		internal void RaiseTimeRegionsRendering(TimeRegionsRenderingEventArgs args) {
			TimeRegionsRendering(this, args);
		}
		[Category("Events")]
		public event ItemPropertyChangedEventHandler ItemPropertyChanged;
		[Category("Events")]
		public event System.EventHandler AppointmentsUpdated;
		[Category("Events"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[Obsolete("Use the SchedulerControl.DragAppointmentOver event instead (BC4918).")]
		public event AppointmentItemDragDropEventHandler AppointmentDrag;
		[Category("Events"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[Obsolete("Use the SchedulerControl.DropAppointment event instead (BC4918).")]
		public event AppointmentItemDragDropEventHandler AppointmentDrop;
		[Category("Events"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[Obsolete("Use the SchedulerControl.StartAppointmentResize, SchedulerControl.ResizeAppointmentOver, SchedulerControl.CommitAppointmentResize properties instead (BC5117).")]
		public event AppointmentItemResizeEventHandler AppointmentResize;
		/// <summary>
		/// Obsolete but still raised by RaiseBeforeAppointmentItemDelete, so existing subscribers
		/// keep receiving the cancelable args.
		/// </summary>
		[Category("Events"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use the SchedulerControl.AppointmentRemoving event instead (t809526).")]
		public event AppointmentItemCancelEventHandler BeforeAppointmentItemDelete;
		[Category("Events")]
		public event CustomWorkTimeEventHandler CustomWorkTime;
		[Category("Events")]
		public event MoreButtonClickEventHandler MoreButtonClick;
		[Category("Events"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public event TimeRegionsRenderingEventHandler TimeRegionsRendering;
		/// <summary>
		/// Each accessor of the seven drag-drop events changes newDragDropSubscriptionCount before
		/// touching the handler store. The counter is therefore the combined number of add calls
		/// minus remove calls across all seven events, not a count for any single event.
		/// </summary>
		[Category("Events")]
		public event StartAppointmentDragEventHandler StartAppointmentDrag {
			add {
				// For example, subscribing once to StartAppointmentDrag and once to
				// DropAppointment takes the counter from 0 to 2; removing either handler brings it
				// back to 1.
				++newDragDropSubscriptionCount;
				AddHandler(StartAppointmentDragEvent, value);
			}
			remove {
				--newDragDropSubscriptionCount;
				RemoveHandler(StartAppointmentDragEvent, value);
			}
		}
		[Category("Events")]
		public event QueryContinueAppointmentDragEventHandler QueryContinueAppointmentDrag {
			add {
				++newDragDropSubscriptionCount;
				AddHandler(QueryContinueAppointmentDragEvent, value);
			}
			remove {
				--newDragDropSubscriptionCount;
				RemoveHandler(QueryContinueAppointmentDragEvent, value);
			}
		}
		[Category("Events")]
		public event DragAppointmentOverEventHandler DragAppointmentOver {
			add {
				++newDragDropSubscriptionCount;
				AddHandler(DragAppointmentOverEvent, value);
			}
			remove {
				--newDragDropSubscriptionCount;
				RemoveHandler(DragAppointmentOverEvent, value);
			}
		}
		[Category("Events")]
		public event GiveAppointmentDragFeedbackEventHandler GiveAppointmentDragFeedback {
			add {
				++newDragDropSubscriptionCount;
				AddHandler(GiveAppointmentDragFeedbackEvent, value);
			}
			remove {
				--newDragDropSubscriptionCount;
				RemoveHandler(GiveAppointmentDragFeedbackEvent, value);
			}
		}
		[Category("Events")]
		public event DropAppointmentEventHandler DropAppointment {
			add {
				++newDragDropSubscriptionCount;
				AddHandler(DropAppointmentEvent, value);
			}
			remove {
				--newDragDropSubscriptionCount;
				RemoveHandler(DropAppointmentEvent, value);
			}
		}
		[Category("Events")]
		public event CompleteAppointmentDragDropEventHandler CompleteAppointmentDragDrop {
			add {
				++newDragDropSubscriptionCount;
				AddHandler(CompleteAppointmentDragDropEvent, value);
			}
			remove {
				--newDragDropSubscriptionCount;
				RemoveHandler(CompleteAppointmentDragDropEvent, value);
			}
		}
		/// <summary>
		/// Drags that begin outside the control count toward the same drag-drop counter as drags
		/// inside it.
		/// </summary>
		[Category("Events")]
		public event StartAppointmentDragFromOutsideEventHandler StartAppointmentDragFromOutside {
			add {
				++newDragDropSubscriptionCount;
				AddHandler(StartAppointmentDragFromOutsideEvent, value);
			}
			remove {
				--newDragDropSubscriptionCount;
				RemoveHandler(StartAppointmentDragFromOutsideEvent, value);
			}
		}
		/// <summary>
		/// The five resize events share newResizeSubscriptionCount in the same way, kept apart from
		/// the drag-drop counter, so a resize subscription never changes
		/// newDragDropSubscriptionCount.
		/// </summary>
		[Category("Events")]
		public event StartAppointmentResizeEventHandler StartAppointmentResize {
			add {
				// For example, adding handlers to ResizeAppointmentOver and
				// CommitAppointmentResize raises this counter by 2, while the drag-drop counter
				// stays where it was.
				++newResizeSubscriptionCount;
				AddHandler(StartAppointmentResizeEvent, value);
			}
			remove {
				--newResizeSubscriptionCount;
				RemoveHandler(StartAppointmentResizeEvent, value);
			}
		}
		[Category("Events")]
		public event QueryContinueAppointmentResizeEventHandler QueryContinueAppointmentResize {
			add {
				++newResizeSubscriptionCount;
				AddHandler(QueryContinueAppointmentResizeEvent, value);
			}
			remove {
				--newResizeSubscriptionCount;
				RemoveHandler(QueryContinueAppointmentResizeEvent, value);
			}
		}
		[Category("Events")]
		public event ResizeAppointmentOverEventHandler ResizeAppointmentOver {
			add {
				++newResizeSubscriptionCount;
				AddHandler(ResizeAppointmentOverEvent, value);
			}
			remove {
				--newResizeSubscriptionCount;
				RemoveHandler(ResizeAppointmentOverEvent, value);
			}
		}
		[Category("Events")]
		public event CommitAppointmentResizeEventHandler CommitAppointmentResize {
			add {
				++newResizeSubscriptionCount;
				AddHandler(CommitAppointmentResizeEvent, value);
			}
			remove {
				--newResizeSubscriptionCount;
				RemoveHandler(CommitAppointmentResizeEvent, value);
			}
		}
		[Category("Events")]
		public event CompleteAppointmentResizeEventHandler CompleteAppointmentResize {
			add {
				++newResizeSubscriptionCount;
				AddHandler(CompleteAppointmentResizeEvent, value);
			}
			remove {
				--newResizeSubscriptionCount;
				RemoveHandler(CompleteAppointmentResizeEvent, value);
			}
		}
		[Category("Events")]
		public event FilterAppointmentEventHandler FilterAppointment;
		[Category("Events")]
		public event FilterTimeRegionEventArgsHandler FilterTimeRegion;
		/// <summary>
		/// The paired -ing and -ed appointment events are all routed events, each backed by its own
		/// RoutedEvent identifier and none tied to either subscription counter.
		/// </summary>
		[Category("Events")]
		public event AppointmentAddingEventHandler AppointmentAdding {
			add { AddHandler(AppointmentAddingEvent, value); }
			remove { RemoveHandler(AppointmentAddingEvent, value); }
		}
		[Category("Events")]
		public event AppointmentAddedEventHandler AppointmentAdded {
			add { AddHandler(AppointmentAddedEvent, value); }
			remove { RemoveHandler(AppointmentAddedEvent, value); }
		}
		[Category("Events")]
		public event AppointmentRemovingEventHandler AppointmentRemoving {
			add { AddHandler(AppointmentRemovingEvent, value); }
			remove { RemoveHandler(AppointmentRemovingEvent, value); }
		}
		[Category("Events")]
		public event AppointmentRemovedEventHandler AppointmentRemoved {
			add { AddHandler(AppointmentRemovedEvent, value); }
			remove { RemoveHandler(AppointmentRemovedEvent, value); }
		}
		[Category("Events")]
		public event AppointmentEditingEventHandler AppointmentEditing {
			add { AddHandler(AppointmentEditingEvent, value); }
			remove { RemoveHandler(AppointmentEditingEvent, value); }
		}
		[Category("Events")]
		public event AppointmentEditedEventHandler AppointmentEdited {
			add { AddHandler(AppointmentEditedEvent, value); }
			remove { RemoveHandler(AppointmentEditedEvent, value); }
		}
		[Category("Events")]
		public event AppointmentRestoringEventHandler AppointmentRestoring {
			add { AddHandler(AppointmentRestoringEvent, value); }
			remove { RemoveHandler(AppointmentRestoringEvent, value); }
		}
		[Category("Events")]
		public event AppointmentRestoredEventHandler AppointmentRestored {
			add { AddHandler(AppointmentRestoredEvent, value); }
			remove { RemoveHandler(AppointmentRestoredEvent, value); }
		}
		#endregion
		#region Raise event
		/// <summary>
		/// Reads VisibleIntervals at the moment of raising, so handlers receive the collection
		/// currently stored in the dependency property. With no subscribers, no args object is
		/// created.
		/// </summary>
		protected internal virtual void RaiseVisibleIntervalsChanged() {
			if (VisibleIntervalsChanged != null)
				VisibleIntervalsChanged(this, new VisibleIntervalsChangedEventArgs(VisibleIntervals));
		}
		/// <summary>
		/// This and the next guarded raisers check for subscribers first and pass a fresh
		/// EventArgs, since handlers get no data beyond the sender.
		/// </summary>
		protected virtual void RaiseFirstDayOfWeekChanged() {
			if (FirstDayOfWeekChanged != null)
				FirstDayOfWeekChanged(this, new EventArgs());
		}
		protected internal virtual void RaiseWorkDaysChanged() {
			if (WorkDaysChanged != null)
				WorkDaysChanged(this, new EventArgs());
		}
		protected internal virtual void RaiseWorkTimeChanged() {
			if (WorkTimeChanged != null)
				WorkTimeChanged(this, new EventArgs());
		}
		/// <summary>
		/// Passes both views through unchanged, old first and new second, so handlers can compare
		/// the previous and current view.
		/// </summary>
		protected internal virtual void RaiseActiveViewChanged(ViewBase oldValue, ViewBase newValue) {
			if (ActiveViewChanged != null)
				ActiveViewChanged(this, new ValueChangedEventArgs<ViewBase>(oldValue, newValue));
		}
		protected internal virtual void RaiseAppointmentsUpdated() {
			if (AppointmentsUpdated != null)
				AppointmentsUpdated(this, new EventArgs());
		}
		/// <summary>
		/// Unlike the guarded raisers, this method and the CustomAllow raisers below call the
		/// delegate with no null check, so they expect a subscriber. With none attached, the call
		/// throws NullReferenceException.
		/// </summary>
		protected internal virtual void RaiseAppointmentItemConflictsEvent(AppointmentItemConflictEventArgs args) {
			CustomAllowAppointmentConflicts(this, args);
		}
		/// <summary>
		/// The caller builds the args and keeps the same instance, so any value a handler sets on
		/// it can be read once this returns.
		/// </summary>
		protected internal virtual void RaiseCustomAllowAppointmentCreate(AppointmentItemOperationEventArgs e) {
			CustomAllowAppointmentCreate(this, e);
		}
		protected internal virtual void RaiseCustomAllowAppointmentEdit(AppointmentItemOperationEventArgs e) {
			CustomAllowAppointmentEdit(this, e);
		}
		protected internal virtual void RaiseCustomAllowInplaceEditor(AppointmentItemOperationEventArgs e) {
			CustomAllowInplaceEditor(this, e);
		}
		protected internal virtual void RaiseCustomAllowAppointmentCopy(AppointmentItemOperationEventArgs e) {
			CustomAllowAppointmentCopy(this, e);
		}
		protected internal virtual void RaiseCustomAllowAppointmentDelete(AppointmentItemOperationEventArgs e) {
			CustomAllowAppointmentDelete(this, e);
		}
		protected internal virtual void RaiseCustomAllowAppointmentResize(AppointmentItemOperationEventArgs e) {
			CustomAllowAppointmentResize(this, e);
		}
		protected internal virtual void RaiseCustomAllowAppointmentDrag(AppointmentItemOperationEventArgs e) {
			CustomAllowAppointmentDrag(this, e);
		}
		protected internal virtual void RaiseCustomAllowAppointmentDragBetweenResources(AppointmentItemOperationEventArgs e) {
			CustomAllowAppointmentDragBetweenResources(this, e);
		}
		/// <summary>
		/// Guarded raiser: with no subscriber it returns without calling anything, and the args
		/// reach the caller exactly as passed in.
		/// </summary>
		protected internal virtual void RaiseCustomAppointmentBackground(CustomAppointmentBackgroundEventArgs e) {
			if (CustomAppointmentBackground != null) {
				CustomAppointmentBackground(this, e);
			}
		}
		/// <summary>
		/// Protected rather than protected internal, so only this class and its subclasses can
		/// raise the change; handlers receive the old value first and the new value second.
		/// </summary>
		protected virtual void RaiseIsDataManipulationAllowedChanged(bool oldValue, bool newValue) {
			if (IsDataManipulationAllowedChanged != null)
				IsDataManipulationAllowedChanged(this, new ValueChangedEventArgs<bool>(oldValue, newValue));
		}
		/// <summary>
		/// The obsolete drag, drop and resize events still fire through these raisers whenever
		/// someone is subscribed.
		/// </summary>
		protected internal virtual void RaiseAppointmentDrag(AppointmentItemDragDropEventArgs e) {
			if (AppointmentDrag != null)
				AppointmentDrag(this, e);
		}
		protected internal virtual void RaiseAppointmentDrop(AppointmentItemDragDropEventArgs e) {
			if (AppointmentDrop != null)
				AppointmentDrop(this, e);
		}
		protected internal virtual void RaiseAppointmentResize(AppointmentItemResizeEventArgs e) {
			if (AppointmentResize != null)
				AppointmentResize(this, e);
		}
		protected internal virtual void RaiseInitNewAppointment(AppointmentItemEventArgs e) {
			if (InitNewAppointment != null)
				InitNewAppointment(this, e);
		}
		/// <summary>
		/// RaiseEvent dispatches by the routed event stored in e, so the args must be created for
		/// PopupMenuShowingEvent. This method neither sets nor checks which routed event it raises.
		/// </summary>
		protected internal virtual void RaisePopupMenuShowing(PopupMenuShowingEventArgs e) {
			RaiseEvent(e);
		}
		/// <summary>
		/// Handlers receive cancelable args; the caller reads the outcome from the same args
		/// instance after the call returns.
		/// </summary>
		protected internal virtual void RaiseBeforeAppointmentItemDelete(AppointmentItemCancelEventArgs e) {
			if (BeforeAppointmentItemDelete != null)
				BeforeAppointmentItemDelete(this, e);
		}
		protected internal virtual void RaiseCustomWorkTime(CustomWorkTimeEventArgs e) {
			if (CustomWorkTime != null)
				CustomWorkTime(this, e);
		}
		/// <summary>
		/// Guarded like the others; with no subscriber, the args the caller passed stay untouched.
		/// </summary>
		protected internal virtual void RaiseMoreButtonClick(MoreButtonClickEventArgs e) {
			if (MoreButtonClick != null)
				MoreButtonClick(this, e);
		}
		/// <summary>
		/// Internal and non-virtual, so subclasses outside the assembly can neither call nor
		/// override it; the args are forwarded exactly as received.
		/// </summary>
		internal void RaiseItemsCollectionChanged(ItemsCollectionChangedEventArgs e) {
			if (ItemsCollectionChanged != null)
				ItemsCollectionChanged(this, e);
		}
		internal void RaiseItemPropertyChanged(ItemPropertyChangedEventArgs e) {
			if (ItemPropertyChanged != null)
				ItemPropertyChanged(this, e);
		}
		/// <summary>
		/// Carries no data: handlers must query the control itself for the changed dates.
		/// </summary>
		protected internal virtual void RaiseAppointmentDatesChanged() {
			if (AppointmentDatesChanged != null)
				AppointmentDatesChanged(this, new EventArgs());
		}
		/// <summary>
		/// Each window-showing raiser hands its args to RaiseEvent as is, so the routed event named
		/// in e is the one that runs. Under WPF routing rules, a handler that marks it handled
		/// stops later handlers that did not ask to see handled events.
		/// </summary>
		protected internal virtual void RaiseAppointmentWindowShowing(AppointmentWindowShowingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseGotoDateWindowShowing(GotoDateWindowShowingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseRecurrenceWindowShowing(RecurrenceWindowShowingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseTimeRulerWindowShowing(TimeRulerWindowShowingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseRemindersWindowShowing(RemindersWindowShowingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseDeleteOccurrenceWindowShowing(DeleteOccurrenceWindowShowingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseEditOccurrenceWindowShowing(EditOccurrenceWindowShowingEventArgs e) {
			// Last of the window-showing raisers; like the others, it relies on the caller to
			// build args for the matching routed event.
			RaiseEvent(e);
		}
		#endregion
	}
}
