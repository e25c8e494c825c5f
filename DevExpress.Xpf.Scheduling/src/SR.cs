/*
 * Builds one internal table of strings for the scheduler. It has two kinds of entries: property
 * names of view-model types, and fixed message texts and member names. The view-model groups fill
 * static readonly fields in static constructors, each by handing a member-access lambda to
 * ExpressionHelper.GetPropertyName. The other groups are plain constants: member-name literals,
 * exception messages and obsolescence notes. Each nested class is independent, shares no state
 * with the others, and is initialized by the runtime on first use.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Scheduling {
    /// <summary>
    /// Entries are grouped by the type they describe. Because the nested classes reuse type names
    /// from the namespace, such as AppointmentItem or ResourceItem, code inside SR must qualify
    /// those types to reach them rather than the nested class of the same name.
    /// </summary>
    static class SR {
        const string NewLine = "\r\n";
        /// <summary>
        /// The view-model names here come from expressions, so renaming a property on
        /// VisualData.AppointmentViewModel breaks compilation here instead of leaving a stale
        /// string.
        /// </summary>
        public static class AppointmentViewModel {
            public static readonly string Appointment;
            public static readonly string Resource;
            public static readonly string Label;
            public static readonly string Status;
            public static readonly string Resources;
            public static readonly string HasStartBorder;
            public static readonly string HasEndBorder;
            public static readonly string VisibleInterval;
            public static readonly string ShowReminderImage;
            public static readonly string ShowRecurrenceImage;
            public static readonly string ShowChangedRecurrenceImage;
            public static readonly string StatusSize;
            public static readonly string StatusOffset;
            public static readonly string IsSelected;
            public static readonly string DragDropEffects;
            public static readonly string EditorViewModel;
            /// <summary>
            /// These texts are const, so they can be used as attribute arguments, which must be
            /// compile-time constants.
            /// </summary>
            public const string Obsolete_Background = "Use Label.Color.";
            public const string Obsolete_StatusBrush = "Use Status.Brush.";
            /// <summary>
            /// The static constructor runs once, before the first read of any field in this class,
            /// so every field is set before a caller sees it. The fields have no initializers, so
            /// declaring them before or after the constructor makes no difference.
            /// </summary>
            static AppointmentViewModel() {
                // The lambda only describes a member access. default(...) gives it a receiver of
                // the right type without needing an instance. The type argument names the
                // property's type. Scheduling.AppointmentItem is qualified because the bare name
                // would bind to the nested SR.AppointmentItem class.
                Appointment = ExpressionHelper.GetPropertyName<Scheduling.AppointmentItem>(() => default(VisualData.AppointmentViewModel).Appointment);
                Resource = ExpressionHelper.GetPropertyName<Scheduling.ResourceItem>(() => default(VisualData.AppointmentViewModel).Resource);
                Label = ExpressionHelper.GetPropertyName<Scheduling.AppointmentLabelItem>(() => default(VisualData.AppointmentViewModel).Label);
                Status = ExpressionHelper.GetPropertyName<Scheduling.AppointmentStatusItem>(() => default(VisualData.AppointmentViewModel).Status);
                // The generic type argument must spell out the full property type, here a list of
                // resource items, for the lambda to be typed as the property.
                Resources = ExpressionHelper.GetPropertyName<IList<Scheduling.ResourceItem>>(() => default(VisualData.AppointmentViewModel).Resources);
                HasStartBorder = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.AppointmentViewModel).HasStartBorder);
                HasEndBorder = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.AppointmentViewModel).HasEndBorder);
                VisibleInterval = ExpressionHelper.GetPropertyName<DateTimeRange>(() => default(VisualData.AppointmentViewModel).VisibleInterval);
                ShowReminderImage = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.AppointmentViewModel).ShowReminderImage);
                ShowRecurrenceImage = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.AppointmentViewModel).ShowRecurrenceImage);
                ShowChangedRecurrenceImage = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.AppointmentViewModel).ShowChangedRecurrenceImage);
                StatusSize = ExpressionHelper.GetPropertyName<double>(() => default(VisualData.AppointmentViewModel).StatusSize);
                StatusOffset = ExpressionHelper.GetPropertyName<double>(() => default(VisualData.AppointmentViewModel).StatusOffset);
                IsSelected = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.AppointmentViewModel).IsSelected);
                // The enum type is fully qualified because, inside this class, the simple name
                // DragDropEffects would find the field declared above, not the System.Windows
                // type.
                DragDropEffects = ExpressionHelper.GetPropertyName<System.Windows.DragDropEffects>(() => default(VisualData.AppointmentViewModel).DragDropEffects);
                EditorViewModel = ExpressionHelper.GetPropertyName<AppointmentInplaceEditorViewModel>(() => default(VisualData.AppointmentViewModel).EditorViewModel);
            }
        }
        /// <summary>
        /// Covers the members shared by the cell view model: selection, in-place editor and owning
        /// resource.
        /// </summary>
        public static class CellViewModel {
            /// <summary>
            /// The constructor comes before the field declarations here. Static readonly fields
            /// without initializers are only assigned in this constructor, so the order in the
            /// source does not matter.
            /// </summary>
            static CellViewModel() {
                IsSelected = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.CellViewModel).IsSelected);
                EditorViewModel = ExpressionHelper.GetPropertyName<AppointmentInplaceEditorViewModel>(() => default(VisualData.CellViewModel).EditorViewModel);
                Resource = ExpressionHelper.GetPropertyName<Scheduling.ResourceItem>(() => default(VisualData.CellViewModel).Resource);
            }

            public static readonly string IsSelected;
            public static readonly string EditorViewModel;
            public static readonly string Resource;
        }
        /// <summary>
        /// Month and timeline cells expose the same four members. Each group is read from its own
        /// view-model type, so the two stay separate even though their names match.
        /// </summary>
        public static class MonthCellViewModel {
            static MonthCellViewModel() {
                ShowUpMoreButton = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.MonthCellViewModel).ShowUpMoreButton);
                ShowDownMoreButton = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.MonthCellViewModel).ShowDownMoreButton);
                GoUpCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.MonthCellViewModel).GoUpCommand);
                GoDownCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.MonthCellViewModel).GoDownCommand);
            }
            public static readonly string ShowUpMoreButton;
            public static readonly string ShowDownMoreButton;
            public static readonly string GoUpCommand;
            public static readonly string GoDownCommand;
        }
        /// <summary>
        /// Kept apart from MonthCellViewModel so that each name is checked against the timeline
        /// type's own property.
        /// </summary>
        public static class TimelineCellViewModel {
            static TimelineCellViewModel() {
                ShowUpMoreButton = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.TimelineCellViewModel).ShowUpMoreButton);
                ShowDownMoreButton = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.TimelineCellViewModel).ShowDownMoreButton);
                GoUpCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.TimelineCellViewModel).GoUpCommand);
                GoDownCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.TimelineCellViewModel).GoDownCommand);
            }
            public static readonly string ShowUpMoreButton;
            public static readonly string ShowDownMoreButton;
            public static readonly string GoUpCommand;
            public static readonly string GoDownCommand;
        }
        /// <summary>
        /// Names for the base container of cells. A property's name is the same for every
        /// construction of a generic type, so one closed type, built over CellViewModel, gives
        /// names valid for all cell types.
        /// </summary>
        public static class CellContainerViewModel {
            static CellContainerViewModel() {
                // Appointments and DragAppointments share an element type. Only the member in the
                // expression decides which name is produced.
                Appointments = ExpressionHelper.GetPropertyName<IEnumerable<VisualData.AppointmentViewModel>>(() => default(VisualData.CellContainerViewModel<VisualData.CellViewModel>).Appointments);
                DragAppointments = ExpressionHelper.GetPropertyName<IEnumerable<VisualData.AppointmentViewModel>>(() => default(VisualData.CellContainerViewModel<VisualData.CellViewModel>).DragAppointments);
                Cells = ExpressionHelper.GetPropertyName<DXObservableCollection<VisualData.CellViewModel>>(() => default(VisualData.CellContainerViewModel<VisualData.CellViewModel>).Cells);
                // global:: makes the lookup start at the root namespace. Without it, DevExpress
                // could first resolve against names inside DevExpress.Xpf.Scheduling.
                CellSelection = ExpressionHelper.GetPropertyName<global::DevExpress.XtraScheduler.TimeInterval>(() => default(VisualData.CellContainerViewModel<VisualData.CellViewModel>).CellSelection);
                AppointmentsViewport = ExpressionHelper.GetPropertyName<double>(() => default(VisualData.CellContainerViewModel<VisualData.CellViewModel>).AppointmentsViewport);
            }
            public static readonly string Appointments;
            public static readonly string DragAppointments;
            public static readonly string Cells;
            public static readonly string CellSelection;
            public static readonly string AppointmentsViewport;
        }
        /// <summary>
        /// Day containers add the time indicator flag to the up/down scroll members, which are
        /// named again here because they are read from the day container type.
        /// </summary>
        public static class DayCellContainerViewModel {
            static DayCellContainerViewModel() {
                ShowTimeIndicator = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.DayCellContainerViewModel).ShowTimeIndicator);
                ShowUpMoreButton = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.DayCellContainerViewModel).ShowUpMoreButton);
                ShowDownMoreButton = ExpressionHelper.GetPropertyName<bool>(() => default(VisualData.DayCellContainerViewModel).ShowDownMoreButton);
                GoUpCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.DayCellContainerViewModel).GoUpCommand);
                GoDownCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.DayCellContainerViewModel).GoDownCommand);
            }
            public static readonly string ShowTimeIndicator;
            public static readonly string ShowUpMoreButton;
            public static readonly string ShowDownMoreButton;
            public static readonly string GoUpCommand;
            public static readonly string GoDownCommand;
        }
        /// <summary>
        /// Holds just the cell width, read from the timeline base container type so that derived
        /// timeline containers share one name.
        /// </summary>
        public static class TimelineCellContainerViewModelBase {
            static TimelineCellContainerViewModelBase() {
                CellWidth = ExpressionHelper.GetPropertyName<double>(() => default(VisualData.TimelineCellContainerViewModelBase).CellWidth);
            }
            public static readonly string CellWidth;
        }

        /// <summary>
        /// Names for the day group, which separates regular and all-day cell containers and carries
        /// resource and date headers.
        /// </summary>
        public static class DayGroupViewModel {
            static DayGroupViewModel() {
                // The element type is the cell container interface, so the type argument has to
                // name the interface list, not a concrete container list.
                CellContainers = ExpressionHelper.GetPropertyName<IList<Scheduling.VisualData.ICellContainerViewModel>>(() => default(VisualData.DayGroupViewModel).CellContainers);
                AllDayCellContainers = ExpressionHelper.GetPropertyName<IList<Scheduling.VisualData.ICellContainerViewModel>>(() => default(VisualData.DayGroupViewModel).AllDayCellContainers);
                ResourceHeaders = ExpressionHelper.GetPropertyName<IList<VisualData.ResourceHeaderViewModel>>(() => default(VisualData.DayGroupViewModel).ResourceHeaders);
                DateHeaders = ExpressionHelper.GetPropertyName<IList<VisualData.DateHeaderViewModel>>(() => default(VisualData.DayGroupViewModel).DateHeaders);
            }
            public static readonly string CellContainers;
            public static readonly string AllDayCellContainers;
            public static readonly string ResourceHeaders;
            public static readonly string DateHeaders;
        }
        /// <summary>
        /// Navigation command names for the interval/resource view model.
        /// </summary>
        public static class IntervalResourceViewModel {
            static IntervalResourceViewModel() {
                GoBackCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.IntervalResourceViewModel).GoBackCommand);
                GoNextCommand = ExpressionHelper.GetPropertyName<System.Windows.Input.ICommand>(() => default(VisualData.IntervalResourceViewModel).GoNextCommand);
            }
            public static readonly string GoBackCommand;
            public static readonly string GoNextCommand;
        }

        /// <summary>
        /// Unlike the expression-derived groups, these are literal strings. The compiler does not
        /// tie them to any member, so renaming a property elsewhere will not flag them.
        /// </summary>
        public static class AppointmentItem {
            /// <summary>
            /// Each constant's value equals its own field name, so a lookup by name and by value
            /// yields the same text.
            /// </summary>
            public const string Type = "Type";
            public const string AllDay = "AllDay";
            public const string Subject = "Subject";
            public const string Location = "Location";
            public const string Description = "Description";
            public const string LabelId = "LabelId";
            public const string StatusId = "StatusId";
            public const string Reminder = "Reminder";
            public const string Reminders = "Reminders";
            public const string HasReminder = "HasReminder";

            /// <summary>
            /// Obsolescence texts that point callers to the scheduler-level replacement API. The
            /// text is shown as written, code samples included.
            /// </summary>
            public const string Obsolete_HasExceptions = "Use the following API instead: scheduler.GetExceptions(AppointmentItem pattern).Count() > 0";
            public const string Obsolete_RecurrencePattern = "Use the following API instead: scheduler.GetPattern(AppointmentItem occurrenceOrException)";
            public const string Obsolete_CreateException = "Use the following API instead: scheduler.GetOccurrenceOrException(pattern, recurrenceIndex: 0).Type = AppointmentType.ChangedOccurrence;";
            public const string Obsolete_SetExceptionRecurrenceIndex = "Use the following API instead: appointmentItem.SetPatternReference(AppointmentItem pattern, int recurrenceIndex)";
            public const string Obsolete_SetExceptionRecurrencePattern = "Use the following API instead: appointmentItem.SetPatternReference(AppointmentItem pattern, int recurrenceIndex)";
            public const string Obsolete_GetExceptions = "Use the following API instead: scheduler.GetExceptions(AppointmentItem pattern)";
            public const string Obsolete_GetOccurrence = "Use the following API instead: scheduler.GetOccurrenceOrException(AppointmentItem pattern, int recurrenceIndex)";
            public const string Obsolete_FindException = "Use the following API instead: scheduler.GetOccurrenceOrException(AppointmentItem pattern, int recurrenceIndex)";
            /// <summary>
            /// The suggested replacement removes each exception of the appointment from the
            /// scheduler's AppointmentItems collection.
            /// </summary>
            public const string Obsolete_DeleteExceptions = "Use the following API instead: var exceptions = scheduler.GetExceptions(appointment).ToList().ForEach(x => scheduler.AppointmentItems.Remove(x))";

            /// <summary>
            /// Message for a ResourceIds collection that holds the value the scheduler reserves for
            /// the empty resource.
            /// </summary>
            public const string Exception_ResourceIds = "The ResourceIds collection cannot contain the EmptyResourceId.Id value.";
        }

        /// <summary>
        /// Messages for changing an appointment's type. There is one constant per source and target
        /// pair even where texts repeat, so each disallowed transition can be named on its own.
        /// </summary>
        public static class AppointmentItemCollection {
            const string exception_Normal = "Normal appointments can only be converted to Pattern.";
            const string exception_Pattern = "Pattern appointments can only be converted to Normal.";

            /// <summary>
            /// Normal to any occurrence kind shares one text, since Pattern is the only allowed
            /// target for Normal.
            /// </summary>
            public const string Exception_NormalToOccurrence = "Normal appointments can only be converted to Pattern.";
            public const string Exception_NormalToChangedOccurrence = "Normal appointments can only be converted to Pattern.";
            public const string Exception_NormalToDeletedOccurrence = "Normal appointments can only be converted to Pattern.";
            /// <summary>
            /// Pattern to any occurrence kind shares one text, since Normal is the only allowed
            /// target for Pattern.
            /// </summary>
            public const string Exception_PatternToOccurrence = "Pattern appointments can only be converted to Normal.";
            public const string Exception_PatternToChangedOccurrence = "Pattern appointments can only be converted to Normal.";
            public const string Exception_PatternToDeletedOccurrence = "Pattern appointments can only be converted to Normal.";

            /// <summary>
            /// The concatenation uses only literals, so the whole message is still a compile-time
            /// constant. Each "\r\n" puts one step of the workaround on its own line.
            /// </summary>
            public const string Exception_OccurrenceToNormal = "Cannot convert Occurrence appointments to Normal directly." + "\r\n" +
                                                               "You can do the following:" + "\r\n" +
                                                               "occurrence.Type = AppointmentType.DeletedOccurrence;" + "\r\n" +
                                                               "var newNormalApt = scheduler.CopyAppointment(occurrence);" + "\r\n" +
                                                               "newNormalApt.Type = AppointmentType.Normal;" + "\r\n" +
                                                               "scheduler.AppointmentItems.Add(newNormalApt);";
            /// <summary>
            /// Same steps as the Normal case, except the copy's type is set to Pattern.
            /// </summary>
            public const string Exception_OccurrenceToPattern = "Cannot convert Occurrence appointments to Pattern directly." + "\r\n" +
                                                               "You can do the following:" + "\r\n" +
                                                               "occurrence.Type = AppointmentType.DeletedOccurrence;" + "\r\n" +
                                                               "var newPatternApt = scheduler.CopyAppointment(occurrence);" + "\r\n" +
                                                               "newPatternApt.Type = AppointmentType.Pattern;" + "\r\n" +
                                                               "scheduler.AppointmentItems.Add(newPatternApt);";
            /// <summary>
            /// The changed-occurrence variants repeat the occurrence messages with the variable
            /// renamed: mark the original deleted, copy it, set the copy's type, then add it.
            /// </summary>
            public const string Exception_ChangedOccurrenceToNormal = "Cannot convert ChangedOccurrence appointments to Normal directly." + "\r\n" +
                                                               "You can do the following:" + "\r\n" +
                                                               "changedOccurrence.Type = AppointmentType.DeletedOccurrence;" + "\r\n" +
                                                               "var newNormalApt = scheduler.CopyAppointment(changedOccurrence);" + "\r\n" +
                                                               "newNormalApt.Type = AppointmentType.Normal;" + "\r\n" +
                                                               "scheduler.AppointmentItems.Add(newNormalApt);";
            public const string Exception_ChangedOccurrenceToPattern = "Cannot convert ChangedOccurrence appointments to Pattern directly." + "\r\n" +
                                                               "You can do the following:" + "\r\n" +
                                                               "changedOccurrence.Type = AppointmentType.DeletedOccurrence;" + "\r\n" +
                                                               "var newPatternApt = scheduler.CopyAppointment(changedOccurrence);" + "\r\n" +
                                                               "newPatternApt.Type = AppointmentType.Pattern;" + "\r\n" +
                                                               "scheduler.AppointmentItems.Add(newPatternApt);";
            /// <summary>
            /// Per these texts, a deleted occurrence may only go back to Occurrence, so both Normal
            /// and Pattern targets share one message.
            /// </summary>
            public const string DeletedOccurrenceToNormal = "DeletedOccurrence appointments can only be converted to Occurrence.";
            public const string DeletedOccurrenceToPattern = "DeletedOccurrence appointments can only be converted to Occurrence.";
        }

        /// <summary>
        /// Member-name literals for label items.
        /// </summary>
        public static class AppointmentLabelItem {
            public const string Caption = "Caption";
            public const string Color = "Color";
            public const string Brush = "Brush";
        }

        /// <summary>
        /// Member-name literals for status items. Type here refers to the status item's own member.
        /// </summary>
        public static class AppointmentStatusItem {
            public const string Caption = "Caption";
            public const string Brush = "Brush";
            public const string Type = "Type";
        }

        /// <summary>
        /// Note for an event argument that has been retired. The text directs initialization of new
        /// appointments to the InitNewAppointment event.
        /// </summary>
        public static class DataSource {
            public const string Obsolete_CreateSourceObjectEventArgs_Appointment = "This parameter is no longer supported. This event can only be used to create a new source object. If you need to initialize newly created appointment, use the SchedulerControl.InitNewAppointment event.";
        }
        public static class DayViewControlBase {
            public const string Obsolete_AllDayAreaSeparatorTemplate = "";
        }
        /// <summary>
        /// Recurrence errors. The first message is a composite format string.
        /// </summary>
        public static class RecurrenceInfo {
            /// <summary>
            /// The placeholders {0} and {1} need two arguments from the formatting call, for
            /// example two property names giving "The A and B properties cannot be set
            /// simultaneously."
            /// </summary>
            public const string Exception_Incompatible_Properties = "The {0} and {1} properties cannot be set simultaneously.";
            /// <summary>
            /// The text states the accepted range as 1 to 5. The range check itself lives in the
            /// caller.
            /// </summary>
            public const string Exception_DayNumber_OutOfRange = "Day number shoul be in the range from 1 to 5.";
        }
        /// <summary>
        /// Names and errors for reminder items.
        /// </summary>
        public static class ReminderItem {
            /// <summary>
            /// AlertTime and TimeBeforeStart are separate member names, so a change to either can
            /// be reported under its own name.
            /// </summary>
            public const string AlertTime = "AlertTime";
            public const string TimeBeforeStart = "TimeBeforeStart";

            public const string Obsolete_CustomFields = "Use AppointmentItem's Custom Fields instead.";

            /// <summary>
            /// Used when dismiss or snooze is called on a reminder that has no appointment. The
            /// text is used as written.
            /// </summary>
            public const string Exception_Dismiss_Snooze = "Reminder is not attached. Assign the reminder to the Appointment before performing  this action.";
            /// <summary>
            /// Raised for the opposite case, when a reminder that already belongs to an appointment
            /// is initialized again.
            /// </summary>
            public const string Exception_Init = "This reminder is already assigned to an appointment.";
        }

        /// <summary>
        /// Member names and the error for resource items.
        /// </summary>
        public static class ResourceItem {
            public const string Caption = "Caption";
            public const string Color = "Color";
            public const string Visible = "Visible";
            public const string Group = "Group";

            /// <summary>
            /// Message for an attempt to change properties of the empty resource item.
            /// </summary>
            public const string Exception_ResourceItemEmptyReadonly = "Cannot change properties of EmptyResourceItem";
        }
        /// <summary>
        /// Errors and obsolescence notes for the scheduler control's drag, drop, resize and delete
        /// events.
        /// </summary>
        public static class SchedulerControl {
            /// <summary>
            /// The message lists the newer drag-drop events that may not be combined with the
            /// legacy AppointmentDrag and AppointmentDrop handlers. The line break separates the
            /// rule from the event list.
            /// </summary>
            public const string Exception_LegacyDragDrop = "The SchedulerControl.AppointmentDrag and SchedulerControl.AppointmentDrop events are obsolete and cannot be used together with any of the following events (BC4918):" + "\r\n" +
                                                            "StartAppointmentDrag, QueryContinueAppointmentDrag, DragAppointmentOver, GiveAppointmentDragFeedback, DropAppointment, CompleteAppointmentDragDrop, StartAppointmentDragFromOutside.";
            /// <summary>
            /// Same structure for resizing: the legacy AppointmentResize event against its
            /// replacement events.
            /// </summary>
            public const string Exception_LegacyResize = "The SchedulerControl.AppointmentResize event is obsolete and cannot be used together with any of the following events (BC5117):" + "\r\n" +
                                                         "StartAppointmentResize, QueryContinueAppointmentResize, ResizeAppointmentOver, CommitAppointmentResize, CompleteAppointmentResize.";

            /// <summary>
            /// Each obsolescence text names the member to use instead.
            /// </summary>
            public const string Obsolete_AppointmentDrag = "Use the SchedulerControl.DragAppointmentOver event instead (BC4918).";
            public const string Obsolete_AppointmentDrop = "Use the SchedulerControl.DropAppointment event instead (BC4918).";
            public const string Obsolete_ResourceBrushSchemas = "Use the SchedulerControl.ResourceColors property instead (BC4919).";
            public const string Obsolete_AppointmentResize = "Use the SchedulerControl.StartAppointmentResize, SchedulerControl.ResizeAppointmentOver, SchedulerControl.CommitAppointmentResize properties instead (BC5117).";
            public const string Obsolete_BeforeAppointmentItemDelete = "Use the SchedulerControl.AppointmentRemoving event instead (t809526).";
        }

        /// <summary>
        /// Shared member-name literals for scheduler items: time range, time zone, recurrence,
        /// query range and resource.
        /// </summary>
        public static class SchedulerItemBase {
            public const string Start = "Start";
            public const string End = "End";
            public const string Duration = "Duration";
            public const string Interval = "Interval";
            public const string TimeZoneId = "TimeZoneId";
            public const string RecurrenceInfo = "RecurrenceInfo";
            public const string RecurrenceInfoId = "RecurrenceInfoId";
            public const string RecurrenceIndex = "RecurrenceIndex";

            /// <summary>
            /// Query names sit apart from Start, End and Interval so that the query range can be
            /// reported separately from the item's own range.
            /// </summary>
            public const string QueryStart = "QueryStart";
            public const string QueryEnd = "QueryEnd";
            public const string QueryInterval = "QueryInterval";

            /// <summary>
            /// Singular and plural resource names are distinct constants.
            /// </summary>
            public const string ResourceId = "ResourceId";
            public const string ResourceIds = "ResourceIds";
        }

        /// <summary>
        /// Names for the id and source object, and notes sending field access to CustomFields.
        /// </summary>
        public static class SourceObjectContainer {
            public const string Id = "Id";
            public const string SourceObject = "SourceObject";

            /// <summary>
            /// The replacement for Add is an indexer assignment. The other entries use the indexer
            /// read.
            /// </summary>
            public const string Obsolete_Add = "Use the following API instead: obj.CustomFields['myField'] = value";
            public const string Obsolete_GetFieldByIndex = "Use the following API instead: obj.CustomFields['myField']";
            public const string Obsolete_GetFieldByName = "Use the following API instead: obj.CustomFields['myField']";
            public const string Obsolete_Indexer = "Use the following API instead: obj.CustomFields['myField']";


            const string obsolete_UseIndexer = "Use the following API instead: obj.CustomFields['myField']";
        }

        /// <summary>
        /// Notes for retired theme keys, each naming the replacement key.
        /// </summary>
        public static class ThemeKeys {
            public const string Obsolete_AllDayAreaSeparatorTemplate = "";

            /// <summary>
            /// The window and button keys map to their ThemedWindow counterparts.
            /// </summary>
            public const string Obsolete_Window = "Use the ThemedWindow key instead.";
            public const string Obsolete_Button_Ok = "Use the ThemedWindowButton_Ok key instead.";
            public const string Obsolete_Button_Cancel = "Use the ThemedWindowButton_Cancel key instead.";
            public const string Obsolete_Button_Delete = "Use the ThemedWindowButton_Delete key instead.";
        }
        /// <summary>
        /// Member-name literal for time region items.
        /// </summary>
        public static class TimeRegionItem {
            public const string Brush = "Brush";
        }
        /// <summary>
        /// Member-name literal for the time ruler.
        /// </summary>
        public static class TimeRuler {
            public const string Caption = "Caption";
        }
    }
}
