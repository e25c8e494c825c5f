/*
 * Flag set of follow-up work a scheduler change calls for, plus named combinations for common
 * changes. Test single flags with a bitwise AND, since every composite also sets other bits.
 */
using System;
namespace DevExpress.Xpf.Scheduling.Internal {
	[Flags]
	enum SchedulerChangeActions {
		None = 0x000,
		RecreateVisualData = 0x001,
		RaiseVisibleIntervalsChanged = 0x002,
		UpdateLayoutAppointments = 0x004,
		ClearLayoutAppointments = 0x008,
		UpdateVisibleResources = 0x010,
		UpdateNavigationButtons = 0x020,
		UpdateMoreButtons = 0x040,
		UpdateCellSelection = 0x080,
		RaiseAppointmentDatesChanged = 0x100,
		RaiseAppointmentsUpdated = 0x200,
		UpdateLayoutTimeRegions = 0x400,
		LayoutAppointmentsChanged = UpdateLayoutAppointments | ClearLayoutAppointments,
		AppointmentsChanged = LayoutAppointmentsChanged | UpdateNavigationButtons | RaiseAppointmentsUpdated,
		/// <summary>
		/// ActiveViewChanged is 0x22F: AppointmentsChanged (0x22C) plus RecreateVisualData and
		/// RaiseVisibleIntervalsChanged.
		/// </summary>
		ActiveViewChanged = AppointmentsChanged | RecreateVisualData | RaiseVisibleIntervalsChanged,
		VisibleIntervalsChanged = AppointmentsChanged | RaiseVisibleIntervalsChanged | UpdateCellSelection,
		StorageAppointmentsChanged = AppointmentsChanged | RaiseVisibleIntervalsChanged | RaiseAppointmentDatesChanged,
		/// <summary>
		/// StorageResourcesChanged is 0x33E; UpdateLayoutTimeRegions (0x400) belongs to no
		/// composite.
		/// </summary>
		StorageResourcesChanged = StorageAppointmentsChanged | UpdateVisibleResources
	}
}
