/*
 * Registers the scheduler control's WPF metadata once per type. This covers style and metadata
 * overrides, dependency, attached and read-only properties, clipboard command bindings, and
 * bubbling routed events. Everything runs in the static constructor, which the runtime executes
 * before the first instance is created or any static member is used. Each registration writes its
 * result through an out parameter into a static field, so those fields hold values only once the
 * constructor has finished. Change and coerce callbacks send each new value back to instance
 * methods or helper controllers, and these keep derived values such as the actual brush provider
 * and brush set in step with their inputs.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Internal.Diagnostics;
using DevExpress.XtraScheduler.Native;
using System;
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, IAppointmentFlyoutProvider {
		/// <summary>
		/// The order matters here. The reminders default is set first, then the trace switch, then
		/// the whole property chain, then the routed events. The clipboard command bindings are
		/// registered between the resize events and the appointment data events. A static
		/// constructor runs at most once per type, so none of this is repeated for later instances.
		/// Any exception thrown here would leave the type unusable for the rest of the process.
		/// </summary>
		static SchedulerControl() {
			// This assignment must come before the property chain. The AllowReminders registration
			// below reads DefaultAllowReminders as its default value at the moment Register is
			// called. If the assignment were moved after the chain, the registered default would
			// be whatever the member held before, and it would not change afterwards.
			DefaultAllowReminders = true;
			// The trace switch is installed before any instance exists, so diagnostics written
			// through the scheduler trace source during construction of the first control already
			// use this switch.
			SchedulerTraceSource.TraceSwitch = new SchedulerTraceSwitch();
			// Change callbacks only fire on instance changes after construction. Some reach
			// straight into instance state: x.appointmentItems.RemindersController and
			// x.CellSelectionController. Those members must therefore exist before
			// RemindersCheckInterval or a selection property first changes. Setting either
			// BrushProvider or DefaultBrushProvider rebuilds ActualBrushProvider from both, and
			// BrushSet works the same way with ActualBrushSet. For example, changing BrushSet to X
			// while DefaultBrushSet is D yields CompositeBrushSet(D, X). The ActiveView callback
			// acts only when the target is a SchedulerControl, so inheriting descendants are
			// ignored. Worked defaults: WorkTime spans 9 to 18 hours, and
			// AppointmentSearchInterval is 2 × 365 = 730 days.
			var registrator = DependencyPropertyRegistrator<SchedulerControl>.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(BarNameScope.IsScopeOwnerProperty, true)
				.OverrideMetadata(UIElement.ClipToBoundsProperty, true)
				.OverrideMetadata(UIElement.FocusableProperty, true)
				.OverrideMetadata(FrameworkElement.FocusVisualStyleProperty, (Action<SchedulerControl>)null)
				.RegisterReadOnly(x => x.SchedulerPrintAdapter, out SchedulerPrintAdapterPropertyKey, out SchedulerPrintAdapterProperty, null)
				.Register(x => x.DefaultBrushProvider, out DefaultBrushProviderProperty, null, (x, oldValue, newValue) => x.ActualBrushProvider = new CompositeBrushProvider(x.DefaultBrushProvider, x.BrushProvider))
				.Register(x => x.BrushProvider, out BrushProviderProperty, null, (x, oldValue, newValue) => x.ActualBrushProvider = new CompositeBrushProvider(x.DefaultBrushProvider, x.BrushProvider))
				.RegisterReadOnly(x => x.ActualBrushProvider, out ActualBrushProviderPropertyKey, out ActualBrushProviderProperty, null)
				.Register(x => x.DefaultBrushSet, out DefaultBrushSetProperty, null, (x, oldValue, newValue) => x.ActualBrushSet = new CompositeBrushSet(x.DefaultBrushSet, x.BrushSet))
				.Register(x => x.BrushSet, out BrushSetProperty, null, (x, oldValue, newValue) => x.ActualBrushSet = new CompositeBrushSet(x.DefaultBrushSet, x.BrushSet))
				.RegisterReadOnly(x => x.ActualBrushSet, out ActualBrushSetPropertyKey, out ActualBrushSetProperty, null)
				.RegisterAttached(x => GetOptionsDefaultContextMenuTemplate(x), out OptionsDefaultContextMenuTemplateProperty, null, (x, oldValue, newValue) => x.OptionsDefaultContextMenu = TemplateHelper.LoadFromTemplate<OptionsContextMenu>(newValue))
				.Register(x => x.OptionsDefaultContextMenu, out OptionsDefaultContextMenuProperty, null, (x, oldValue, newValue) => x.OnPropertyChanged(oldValue, newValue), (x, value) => x.CoerceProperty(value, true))
				.RegisterAttached(x => GetScheduler(x), out SchedulerProperty, null, (Action<DependencyObject>)null, FrameworkPropertyMetadataOptions.Inherits)
				.RegisterAttachedReadOnly(x => GetActiveView(x), out ActiveViewPropertyKey, out ActiveViewProperty, null, (x, oldValue, newValue) => (x as SchedulerControl)?.OnActiveViewChanged(oldValue, newValue), FrameworkPropertyMetadataOptions.Inherits)
				.Register(x => x.ActiveViewIndex, out ActiveViewIndexProperty, -1, (x, oldValue, newValue) => x.OnActiveViewIndexChanged(oldValue, newValue), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
				.Register(x => x.ActiveViewType, out ActiveViewTypeProperty, null, (x, oldValue, newValue) => x.OnActiveViewTypeChanged(oldValue, newValue), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
				.Register(x => x.OptionsContextMenu, out OptionsContextMenuProperty, null, (x, oldValue, newValue) => x.OnPropertyChanged(oldValue, newValue),(x, value) => x.CoerceProperty(value, false))
				.Register(x => x.OptionsWindows, out OptionsWindowsProperty, null, (x, oldValue, newValue) => x.OnPropertyChanged(oldValue, newValue), (x, value) => x.CoerceProperty(value, false))
				.Register(x => x.OptionsPrinting, out OptionsPrintingProperty, null, (x, oldValue, newValue) => x.OnPropertyChanged(oldValue, newValue), (x, value) => x.CoerceProperty(value, false))
				.Register(x => x.Commands, out CommandsProperty, null, (x, oldValue, newValue) => x.OnPropertyChanged(oldValue, newValue), (x, value) => x.CoerceProperty(value, false))
				.Register(x => x.AllowAppointmentCreate, out AllowAppointmentCreateProperty, true)
				.Register(x => x.AllowAppointmentEdit, out AllowAppointmentEditProperty, true)
				.Register(x => x.AllowAppointmentDelete, out AllowAppointmentDeleteProperty, true)
				.Register(x => x.AllowAppointmentDragBetweenResources, out AllowAppointmentDragBetweenResourcesProperty, true)
				.Register(x => x.AllowAppointmentConflicts, out AllowAppointmentConflictsProperty, true)
				.Register(x => x.AllowAppointmentMultiSelect, out AllowAppointmentMultiSelectProperty, true, (x, oldValue, newValue) => x.OnAllowAppointmentMultiSelectChanged(oldValue, newValue))
				.Register(x => x.AllowCellMultiSelect, out AllowCellMultiSelectProperty, true, (x, oldValue, newValue) => x.OnAllowCellMultiSelectChanged(oldValue, newValue))
				.Register(x => x.AllowInplaceEditor, out AllowInplaceEditorProperty, true)
				.Register(x => x.AllowAppointmentResize, out AllowAppointmentResizeProperty, true)
				.Register(x => x.AllowAppointmentDrag, out AllowAppointmentDragProperty, true)
				.Register(x => x.AllowAppointmentCopy, out AllowAppointmentCopyProperty, true)
				.Register(x => x.AllowReminders, out AllowRemindersProperty, DefaultAllowReminders)
				.Register(x => x.KeepResourceDistanceOnAppointmentDrag, out KeepResourceDistanceOnAppointmentDragProperty, false)
				.Register(x => x.ScrollOnDrag, out ScrollOnDragProperty, ScrollOnDragMode.ScrollAll)
				.Register(x => x.AppointmentDragMode, out AppointmentDragModeProperty, AppointmentDragResizeMode.SnapToCell)
				.Register(x => x.AppointmentResizeMode, out AppointmentResizeModeProperty, AppointmentDragResizeMode.SnapToCell)
				.Register(x => x.ShowOnlyResourceAppointments, out ShowOnlyResourceAppointmentsProperty, false, (x, oldValue, newValue) => x.OnShowOnlyResourceAppointmentsChanged())
				.Register(x => x.ShowOnlyResourceTimeRegions, out ShowOnlyResourceTimeRegionsProperty, false, (x, oldValue, newValue) => x.OnShowOnlyResourceTimeRegionsChanged())
				.Register(x => x.ShowDateNavigationPanel, out ShowDateNavigationPanelProperty, false)
				.Register(x => x.DataSource, out DataSourceProperty, null, (x, oldValue, newValue) => x.OnDataSourceChanged(oldValue, newValue))
				.Register(x => x.Start, out StartProperty, default(DateTime), (x, oldValue, newValue) => x.OnStartChanged(oldValue, newValue))
				.Register(x => x.GroupType, out GroupTypeProperty, SchedulerGroupType.None, (x, oldValue, newValue) => x.OnGroupTypeChanged(oldValue, newValue))
				.Register(x => x.FirstDayOfWeek, out FirstDayOfWeekProperty, DayOfWeek.Sunday, (x, oldValue, newValue) => x.OnFirstDayOfWeekChanged(oldValue, newValue))
				.Register(x => x.WorkDays, out WorkDaysProperty, WeekDays.WorkDays, (x, oldValue, newValue) => x.OnWorkDaysChanged(oldValue, newValue))
				.Register(x => x.WorkTime, out WorkTimeProperty, new TimeSpanRange(TimeSpan.FromHours(9), TimeSpan.FromHours(18)), (x, oldValue, newValue) => x.OnWorkTimeChanged(oldValue, newValue))
				.Register(x => x.TimeZone, out TimeZoneProperty, null, (x, oldValue, newValue) => x.OnTimeZoneChanged(oldValue, newValue))
				.Register(x => x.AppointmentSearchInterval, out AppointmentSearchIntervalProperty, TimeSpan.FromDays(2 * 365))
				.Register(x => x.LimitInterval, out LimitIntervalProperty, NotificationTimeInterval.FullRange.ToDateTimeRange(),
					(x, oldValue, newValue) => x.OnLimitIntervalChanged(oldValue, newValue), (x, value) => x.CoerceLimitInterval(value))
				.Register(x => x.RemindersCheckInterval, out RemindersCheckIntervalProperty, TimeSpan.FromSeconds(5),
					(x, oldValue, newValue) => x.appointmentItems.RemindersController.UpdateTimerInterval())
				.Register(x => x.DefaultReminderTime, out DefaultReminderTimeProperty, null)
				.Register(x => x.SelectedInterval, out SelectedIntervalProperty, DateTimeRange.Empty,
					(x, oldValue, newValue) => x.CellSelectionController.OnSelectedIntervalChanged(oldValue, newValue))
				.Register(x => x.SelectedAppointmentsSource, out SelectedAppointmentsSourceProperty, null,
					(x, oldValue, newValue) => x.OnSelectedAppointmentsSourceChanged(oldValue, newValue))
				.Register(x => x.SelectedResource, out SelectedResourceProperty, ResourceItemEmpty.Resource,
					(x, oldValue, newValue) => x.CellSelectionController.OnSelectedResourceChanged(oldValue, newValue))
				.Register(x => x.SelectedResourceSource, out SelectedResourceSourceProperty, null,
					(x, oldValue, newValue) => x.CellSelectionController.OnSelectedResourceSourceChanged(oldValue, newValue))
				.RegisterReadOnly(x => x.VisibleIntervals, out VisibleIntervalsPropertyKey, out VisibleIntervalsProperty, null)
				.RegisterReadOnly(x => x.IsDataManipulationAllowed, out IsDataManipulationAllowedPropertyKey, out IsDataManipulationAllowedProperty, true,
					(x, oldValue, newValue) => x.OnIsDataManipulationAllowedChanged(oldValue, newValue))
				.RegisterReadOnly(x => x.ActualGroupType, out ActualGroupTypePropertyKey, out ActualGroupTypeProperty, SchedulerGroupType.None)
				.RegisterAttached(x => GetShowBorder(x), out ShowBorderProperty, true, FrameworkPropertyMetadataOptions.Inherits)
				.Register(x => x.CornerRadius, out CornerRadiusProperty)
				.Register(x => x.MessageBoxService, out MessageBoxServiceProperty, null)
				.Register(x => x.CommandBarStyle, out CommandBarStyleProperty, CommandBarStyle.Empty)
				.Register(x => x.ResourceBrushSchemas, out ResourceBrushSchemasProperty)
				.Register(x => x.ResourceColors, out ResourceColorsProperty)
				.Register(x => x.LabelColors, out LabelColorsProperty)
				.Register(x => x.DefaultResourceBrushSchemas, out DefaultResourceBrushSchemasProperty)
				.Register(x => x.DefaultResourceColors, out DefaultResourceColorsProperty)
				.Register(x => x.DefaultLabelColors, out DefaultLabelColorsProperty)
				.Register(x => x.FlyoutContentTemplate, out FlyoutContentTemplateProperty, null)
				.Register(x => x.ToolTipContentTemplate, out ToolTipContentTemplateProperty, null)
				.Register(x => x.ToolTipMode, out ToolTipModeProperty, ToolTipMode.Flyout)
				.Register(x => x.AppointmentFilterString, out AppointmentFilterStringProperty, string.Empty, (x, oldValue, newValue) => x.OnFilterStringAppointmentsChanged(oldValue, newValue))
				.Register(x => x.AppointmentFilterCriteria, out AppointmentFilterCriteriaProperty, null, (x, oldValue, newValue) => x.OnFilterCriteriaAppointmentsChanged(oldValue, newValue))
				.Register(x => x.TimeRegionFilterString, out TimeRegionFilterStringProperty, string.Empty, (x, oldValue, newValue) => x.OnFilterStringTimeRegionsChanged(oldValue, newValue))
				.Register(x => x.TimeRegionFilterCriteria, out TimeRegionFilterCriteriaProperty, null, (x, oldValue, newValue) => x.OnFilterCriteriaTimeRegionsChanged(oldValue, newValue));
			// Every event here is registered with RoutingStrategy.Bubble. It is raised on the
			// control and then travels up through its ancestors, so an enclosing element can
			// handle it via AddHandler with the static field. WPF rejects a second registration of
			// the same name for the same owner type. Each name string therefore has to stay unique
			// within SchedulerControl.
			PopupMenuShowingEvent = EventManager.RegisterRoutedEvent("PopupMenuShowing", RoutingStrategy.Bubble, typeof(PopupMenuShowingEventHandler), typeof(SchedulerControl));
			// Each window-showing event pairs a name with its own handler delegate type. WPF
			// checks that delegate type when a handler is attached with AddHandler and throws if
			// the handler's type does not match. Changing the type here changes which handlers
			// callers may attach.
			AppointmentWindowShowingEvent = EventManager.RegisterRoutedEvent("AppointmentWindowShowing", RoutingStrategy.Bubble, typeof(AppointmentWindowShowingEventHandler), typeof(SchedulerControl));
			// The registered name string, not the field name, is what RoutedEvent.Name reports for
			// this event. The same holds for every registration in this constructor.
			GotoDateWindowShowingEvent = EventManager.RegisterRoutedEvent("GotoDateWindowShowing", RoutingStrategy.Bubble, typeof(GotoDateWindowShowingEventHandler), typeof(SchedulerControl));
			RecurrenceWindowShowingEvent = EventManager.RegisterRoutedEvent("RecurrenceWindowShowing", RoutingStrategy.Bubble, typeof(RecurrenceWindowShowingEventHandler), typeof(SchedulerControl));
			TimeRulerWindowShowingEvent = EventManager.RegisterRoutedEvent("TimeRulerWindowShowing", RoutingStrategy.Bubble, typeof(TimeRulerWindowShowingEventHandler), typeof(SchedulerControl));
			// The reminders window event sits in the same group as the other dialog events. It
			// uses its own delegate type, like each of them.
			RemindersWindowShowingEvent = EventManager.RegisterRoutedEvent("RemindersWindowShowing", RoutingStrategy.Bubble, typeof(RemindersWindowShowingEventHandler), typeof(SchedulerControl));
			// Occurrence deletion and editing each have a separate event and delegate type, so
			// handlers for one are not attached to the other.
			DeleteOccurrenceWindowShowingEvent = EventManager.RegisterRoutedEvent("DeleteOccurrenceWindowShowing", RoutingStrategy.Bubble, typeof(DeleteOccurrenceWindowShowingEventHandler), typeof(SchedulerControl));
			EditOccurrenceWindowShowingEvent = EventManager.RegisterRoutedEvent("EditOccurrenceWindowShowing", RoutingStrategy.Bubble, typeof(EditOccurrenceWindowShowingEventHandler), typeof(SchedulerControl));
			// The three clipboard events are registered before the clipboard command bindings
			// further down. All three use the control as owner type and bubble like the rest.
			CopyingToClipboardEvent = EventManager.RegisterRoutedEvent("CopyingToClipboard", RoutingStrategy.Bubble, typeof(SchedulerCopyingToClipboardEventHandler), typeof(SchedulerControl));
			PastingFromClipboardEvent = EventManager.RegisterRoutedEvent("PastingFromClipboard", RoutingStrategy.Bubble, typeof(SchedulerPastingFromClipboardEventHandler), typeof(SchedulerControl));
			// CustomAllowPastingFromClipboard has a delegate type distinct from the pasting event.
			// Handlers written for PastingFromClipboard cannot be attached to it.
			CustomAllowPastingFromClipboardEvent = EventManager.RegisterRoutedEvent("CustomAllowPastingFromClipboard", RoutingStrategy.Bubble, typeof(CustomAllowPastingFromClipboardEventHandler), typeof(SchedulerControl));
			// The drag events from here through StartAppointmentDragFromOutside form one group.
			// Each has a dedicated handler delegate type.
			StartAppointmentDragEvent = EventManager.RegisterRoutedEvent("StartAppointmentDrag", RoutingStrategy.Bubble, typeof(StartAppointmentDragEventHandler), typeof(SchedulerControl));
			QueryContinueAppointmentDragEvent = EventManager.RegisterRoutedEvent("QueryContinueAppointmentDrag", RoutingStrategy.Bubble, typeof(QueryContinueAppointmentDragEventHandler), typeof(SchedulerControl));
			DragAppointmentOverEvent = EventManager.RegisterRoutedEvent("DragAppointmentOver", RoutingStrategy.Bubble, typeof(DragAppointmentOverEventHandler), typeof(SchedulerControl));
			GiveAppointmentDragFeedbackEvent = EventManager.RegisterRoutedEvent("GiveAppointmentDragFeedback", RoutingStrategy.Bubble, typeof(GiveAppointmentDragFeedbackEventHandler), typeof(SchedulerControl));
			// DropAppointment and CompleteAppointmentDragDrop are separate events with separate
			// delegate types.
			DropAppointmentEvent = EventManager.RegisterRoutedEvent("DropAppointment", RoutingStrategy.Bubble, typeof(DropAppointmentEventHandler), typeof(SchedulerControl));
			CompleteAppointmentDragDropEvent = EventManager.RegisterRoutedEvent("CompleteAppointmentDragDrop", RoutingStrategy.Bubble, typeof(CompleteAppointmentDragDropEventHandler), typeof(SchedulerControl));
			// This registration finishes the drag group. The next registrations are the resize
			// events.
			StartAppointmentDragFromOutsideEvent = EventManager.RegisterRoutedEvent("StartAppointmentDragFromOutside", RoutingStrategy.Bubble, typeof(StartAppointmentDragFromOutsideEventHandler), typeof(SchedulerControl));
			// The registered names of the resize events include an "Event" suffix, so
			// RoutedEvent.Name reports, for example, "StartAppointmentResizeEvent" rather than the
			// field's own name. Anything that looks events up by name must use these exact
			// strings.
			StartAppointmentResizeEvent = EventManager.RegisterRoutedEvent("StartAppointmentResizeEvent", RoutingStrategy.Bubble, typeof(StartAppointmentResizeEventHandler), typeof(SchedulerControl));
			QueryContinueAppointmentResizeEvent = EventManager.RegisterRoutedEvent("QueryContinueAppointmentResizeEvent", RoutingStrategy.Bubble, typeof(QueryContinueAppointmentResizeEventHandler), typeof(SchedulerControl));
			// ResizeAppointmentOver follows the same naming pattern, with the suffix in its
			// registered name.
			ResizeAppointmentOverEvent = EventManager.RegisterRoutedEvent("ResizeAppointmentOverEvent", RoutingStrategy.Bubble, typeof(ResizeAppointmentOverEventHandler), typeof(SchedulerControl));
			CommitAppointmentResizeEvent = EventManager.RegisterRoutedEvent("CommitAppointmentResizeEvent", RoutingStrategy.Bubble, typeof(CommitAppointmentResizeEventHandler), typeof(SchedulerControl));
			// CompleteAppointmentResize ends the resize group. Like the rest, it bubbles and is
			// owned by SchedulerControl.
			CompleteAppointmentResizeEvent = EventManager.RegisterRoutedEvent("CompleteAppointmentResizeEvent", RoutingStrategy.Bubble, typeof(CompleteAppointmentResizeEventHandler), typeof(SchedulerControl));
			// This call sits inside the static constructor, so it runs once for the type however
			// many controls are created. Whatever bindings it registers therefore apply at the
			// type level rather than to one instance.
			SchedulerClipboardController.RegisterClipboardCommandBindings();
			// The appointment data events come in pairs. There is a name ending in "ing" and
			// another ending in "ed" for adding, removing, editing and restoring, and each
			// registered name again carries the "Event" suffix.
			AppointmentAddingEvent = EventManager.RegisterRoutedEvent("AppointmentAddingEvent", RoutingStrategy.Bubble, typeof(AppointmentAddingEventHandler), typeof(SchedulerControl));
			AppointmentAddedEvent = EventManager.RegisterRoutedEvent("AppointmentAddedEvent", RoutingStrategy.Bubble, typeof(AppointmentAddedEventHandler), typeof(SchedulerControl));
			// The removing and removed events each get their own delegate type, so a handler for
			// one cannot be attached to the other.
			AppointmentRemovingEvent = EventManager.RegisterRoutedEvent("AppointmentRemovingEvent", RoutingStrategy.Bubble, typeof(AppointmentRemovingEventHandler), typeof(SchedulerControl));
			AppointmentRemovedEvent = EventManager.RegisterRoutedEvent("AppointmentRemovedEvent", RoutingStrategy.Bubble, typeof(AppointmentRemovedEventHandler), typeof(SchedulerControl));
			// The editing and edited pair follows the same pattern as adding and removing.
			AppointmentEditingEvent = EventManager.RegisterRoutedEvent("AppointmentEditingEvent", RoutingStrategy.Bubble, typeof(AppointmentEditingEventHandler), typeof(SchedulerControl));
			AppointmentEditedEvent = EventManager.RegisterRoutedEvent("AppointmentEditedEvent", RoutingStrategy.Bubble, typeof(AppointmentEditedEventHandler), typeof(SchedulerControl));
			// The restoring and restored pair are the last registrations. Once they complete, the
			// constructor returns and every static event field assigned here holds its registered
			// RoutedEvent.
			AppointmentRestoringEvent = EventManager.RegisterRoutedEvent("AppointmentRestoringEvent", RoutingStrategy.Bubble, typeof(AppointmentRestoringEventHandler), typeof(SchedulerControl));
			AppointmentRestoredEvent = EventManager.RegisterRoutedEvent("AppointmentRestoredEvent", RoutingStrategy.Bubble, typeof(AppointmentRestoredEventHandler), typeof(SchedulerControl));
		}
	}
}
