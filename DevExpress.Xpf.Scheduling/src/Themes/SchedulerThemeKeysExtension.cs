/*
 * Declares one markup extension per scheduler theme-key enum. Each class has an empty body and
 * gets all of its behavior from its generic base class, with the enum type as the only thing that
 * differs. Two base families are used, ThemeKeyExtensionBase and IndependentThemeKeyExtensionBase,
 * so a new key enum has to derive from the same base as the group it belongs to.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.Xpf.Utils.Themes;
	using System.Windows;
	/// <summary>
	/// The first four extensions (scheduler, control, button, editor keys) derive from
	/// ThemeKeyExtensionBase.
	/// </summary>
	public class SchedulerThemeKeyExtension : ThemeKeyExtensionBase<SchedulerThemeKeys> { }
	public class SchedulerControlThemeKeyExtension : ThemeKeyExtensionBase<SchedulerControlThemeKeys> { }
	public class SchedulerButtonThemeKeyExtension : ThemeKeyExtensionBase<SchedulerButtonThemeKeys> { }
	public class SchedulerEditorThemeKeyExtension : ThemeKeyExtensionBase<SchedulerEditorThemeKeys> { }
	/// <summary>
	/// From here to the end, every extension derives from IndependentThemeKeyExtensionBase: common
	/// keys, command bars, the dialog windows, flyout, resource tree and list grid.
	/// </summary>
	public class SchedulerCommonThemeKeyExtension : IndependentThemeKeyExtensionBase<SchedulerCommonThemeKeys> { }
	public class SchedulerCommandBarThemeKeyExtension : IndependentThemeKeyExtensionBase<SchedulerCommandBarThemeKeys> { }
	/// <summary>
	/// The window extensions (appointment, go-to-date, time ruler, reminders, recurrence, delete
	/// and edit occurrence) follow the same pattern with no extra members.
	/// </summary>
	public class AppointmentWindowThemeKeyExtension : IndependentThemeKeyExtensionBase<AppointmentWindowThemeKeys> { }
	public class AppointmentWindowCommandBarThemeKeyExtension : IndependentThemeKeyExtensionBase<AppointmentWindowCommandBarThemeKeys> { }
	public class GotoDateWindowThemeKeyExtension : IndependentThemeKeyExtensionBase<GotoDateWindowThemeKeys> { }
	public class TimeRulerWindowThemeKeyExtension : IndependentThemeKeyExtensionBase<TimeRulerWindowThemeKeys> { }
	public class RemindersWindowThemeKeyExtension : IndependentThemeKeyExtensionBase<RemindersWindowThemeKeys> { }
	public class RecurrenceWindowThemeKeyExtension : IndependentThemeKeyExtensionBase<RecurrenceWindowThemeKeys> { }
	public class DeleteOccurrenceWindowThemeKeyExtension : IndependentThemeKeyExtensionBase<DeleteOccurrenceWindowThemeKeys> { }
	public class EditOccurrenceWindowThemeKeyExtension : IndependentThemeKeyExtensionBase<EditOccurrenceWindowThemeKeys> { }
	public class SchedulerFlyoutThemeKeyExtension : IndependentThemeKeyExtensionBase<SchedulerFlyoutThemeKeys> { }
	public class ResourceTreeThemeKeyExtension : IndependentThemeKeyExtensionBase<ResourceTreeThemeKeys> { }
	public class ResourceTreeCommandBarThemeKeyExtension : IndependentThemeKeyExtensionBase<ResourceTreeCommandBarThemeKeys> { }
	public class ListViewGridThemeKeyExtension : IndependentThemeKeyExtensionBase<ListViewGridThemeKeys> { }
}
