/*
 * Connects appointment controls to the settings of the scheduler view that hosts them, one public
 * entry point per kind of appointment control. Each public Bind_ method first checks the runtime
 * type of the view and does nothing on a mismatch. On a match it calls two private BindCore_
 * helpers, which chain BindOneWay registrations on the shared binder. Each registration names a
 * view dependency property and gives a setter that writes an Actual* value on the control. For
 * most settings the setter uses `local ?? viewValue`, so a non-null value set on the control wins
 * over the view's value.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
#pragma warning disable DX0000
	static class AppointmentBindingHelper {
		/// <summary>
		/// Registers the seven visibility flags and the two interval format strings from
		/// SchedulerViewBase properties. Example: if ShowStatus is false and the view's
		/// ShowAppointmentStatus is true, ActualShowStatus becomes false; if ShowStatus is null, it
		/// becomes true. Each call passes true for the final flag, which
		/// BindCore_AppointmentControl names notifyInitial.
		/// </summary>
		static void BindCore_AppointmentControlBase(IDataBinder<AppointmentControlBase> binder) {
			binder
				.BindOneWay(SchedulerViewBase.ShowAppointmentStatusProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowStatus = x.ShowStatus ?? v, true)
				.BindOneWay(SchedulerViewBase.ShowAppointmentIntervalProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowInterval = x.ShowInterval ?? v, true)
				.BindOneWay(SchedulerViewBase.ShowAppointmentLocationProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowLocation = x.ShowLocation ?? v, true)
				.BindOneWay(SchedulerViewBase.ShowAppointmentDescriptionProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowDescription = x.ShowDescription ?? v, true)
				.BindOneWay(SchedulerViewBase.ShowAppointmentArrowImagesProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowArrowImages = x.ShowArrowImages ?? v, true)
				.BindOneWay(SchedulerViewBase.ShowAppointmentRecurrenceImageProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowRecurrenceImage = x.ShowRecurrenceImage ?? v, true)
				.BindOneWay(SchedulerViewBase.ShowAppointmentReminderImageProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowReminderImage = x.ShowReminderImage ?? v, true)

				.BindOneWay(SchedulerViewBase.AppointmentIntervalStringFormatProperty.Name, (AppointmentControlBase x, string v) => { x.ActualIntervalStringFormat = x.IntervalStringFormat ?? v; }, true)
				.BindOneWay(SchedulerViewBase.AppointmentFullIntervalStringFormatProperty.Name, (AppointmentControlBase x, string v) => { x.ActualFullIntervalStringFormat = x.FullIntervalStringFormat ?? v; }, true)
				;
		}
		/// <summary>
		/// Same nine settings and the same `??` rule as BindCore_AppointmentControlBase, but read
		/// from the AgendaView properties of the same names.
		/// </summary>
		static void BindCore_AppointmentControlBase_AgendaView(IDataBinder<AppointmentControlBase> binder) {
			binder
				.BindOneWay(AgendaView.ShowAppointmentStatusProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowStatus = x.ShowStatus ?? v, true)
				.BindOneWay(AgendaView.ShowAppointmentIntervalProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowInterval = x.ShowInterval ?? v, true)
				.BindOneWay(AgendaView.ShowAppointmentLocationProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowLocation = x.ShowLocation ?? v, true)
				.BindOneWay(AgendaView.ShowAppointmentDescriptionProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowDescription = x.ShowDescription ?? v, true)
				.BindOneWay(AgendaView.ShowAppointmentArrowImagesProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowArrowImages = x.ShowArrowImages ?? v, true)
				.BindOneWay(AgendaView.ShowAppointmentRecurrenceImageProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowRecurrenceImage = x.ShowRecurrenceImage ?? v, true)
				.BindOneWay(AgendaView.ShowAppointmentReminderImageProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowReminderImage = x.ShowReminderImage ?? v, true)

				.BindOneWay(AgendaView.AppointmentIntervalStringFormatProperty.Name, (AppointmentControlBase x, string v) => { x.ActualIntervalStringFormat = x.IntervalStringFormat ?? v; }, true)
				.BindOneWay(AgendaView.AppointmentFullIntervalStringFormatProperty.Name, (AppointmentControlBase x, string v) => { x.ActualFullIntervalStringFormat = x.FullIntervalStringFormat ?? v; }, true)
				;
		}
		/// <summary>
		/// Same nine Actual* targets, fed from the DayViewBase ShowAllDay* and AllDay*StringFormat
		/// properties, so all-day appointments are configured apart from ordinary ones.
		/// </summary>
		static void BindCore_AllDayAppointmentControlBase(IDataBinder<AppointmentControlBase> binder) {
			binder
				.BindOneWay(DayViewBase.ShowAllDayAppointmentStatusProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowStatus = x.ShowStatus ?? v, true)
				.BindOneWay(DayViewBase.ShowAllDayAppointmentIntervalProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowInterval = x.ShowInterval ?? v, true)
				.BindOneWay(DayViewBase.ShowAllDayAppointmentLocationProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowLocation = x.ShowLocation ?? v, true)
				.BindOneWay(DayViewBase.ShowAllDayAppointmentDescriptionProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowDescription = x.ShowDescription ?? v, true)
				.BindOneWay(DayViewBase.ShowAllDayAppointmentArrowImagesProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowArrowImages = x.ShowArrowImages ?? v, true)
				.BindOneWay(DayViewBase.ShowAllDayAppointmentRecurrenceImageProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowRecurrenceImage = x.ShowRecurrenceImage ?? v, true)
				.BindOneWay(DayViewBase.ShowAllDayAppointmentReminderImageProperty.Name, (AppointmentControlBase x, bool v) => x.ActualShowReminderImage = x.ShowReminderImage ?? v, true)

				.BindOneWay(DayViewBase.AllDayAppointmentIntervalStringFormatProperty.Name, (AppointmentControlBase x, string v) => { x.ActualIntervalStringFormat = x.IntervalStringFormat ?? v; }, true)
				.BindOneWay(DayViewBase.AllDayAppointmentFullIntervalStringFormatProperty.Name, (AppointmentControlBase x, string v) => { x.ActualFullIntervalStringFormat = x.FullIntervalStringFormat ?? v; }, true)
				;
		}
		/// <summary>
		/// Casts every control to AppointmentControl, so the binder must only hold
		/// AppointmentControl instances; anything else throws InvalidCastException when a setter
		/// runs. It adds the left and right arrow text formats on top of the base settings.
		/// </summary>
		static void BindCore_AppointmentControl(IDataBinder<AppointmentControlBase> binder) {
			binder
				.BindOneWay(SchedulerViewBase.AppointmentLeftArrowTextStringFormatProperty.Name, (AppointmentControlBase x, string v) => { ((AppointmentControl)x).ActualLeftArrowTextStringFormat = ((AppointmentControl)x).LeftArrowTextStringFormat ?? v; }, notifyInitial: true)
				.BindOneWay(SchedulerViewBase.AppointmentRightArrowTextStringFormatProperty.Name, (AppointmentControlBase x, string v) => { ((AppointmentControl)x).ActualRightArrowTextStringFormat = ((AppointmentControl)x).RightArrowTextStringFormat ?? v; }, notifyInitial: true)
				;
		}
		/// <summary>
		/// The all-day counterpart of BindCore_AppointmentControl, reading the DayViewBase AllDay
		/// arrow format properties, with the same cast precondition.
		/// </summary>
		static void BindCore_AllDayAppointmentControl(IDataBinder<AppointmentControlBase> binder) {
			binder
				.BindOneWay(DayViewBase.AllDayAppointmentLeftArrowTextStringFormatProperty.Name, (AppointmentControlBase x, string v) => { ((AppointmentControl)x).ActualLeftArrowTextStringFormat = ((AppointmentControl)x).LeftArrowTextStringFormat ?? v; }, notifyInitial: true)
				.BindOneWay(DayViewBase.AllDayAppointmentRightArrowTextStringFormatProperty.Name, (AppointmentControlBase x, string v) => { ((AppointmentControl)x).ActualRightArrowTextStringFormat = ((AppointmentControl)x).RightArrowTextStringFormat ?? v; }, notifyInitial: true)
				;
		}
		/// <summary>
		/// Every setter here casts to AgendaAppointmentControl. Style, content template and
		/// template selector are handed to the control's SetXxxFromView methods rather than
		/// resolved with `??`. The all-day text and the label and resource flags follow the usual
		/// local-over-view rule.
		/// </summary>
		static void BindCore_AgendaAppointmentControl(IDataBinder<AppointmentControlBase> binder) {
			binder
				.BindOneWay(AgendaView.AppointmentStyleProperty.Name, (AppointmentControlBase x, Style v) => ((AgendaAppointmentControl)x).SetStyleFromView(v), notifyInitial: true)
				.BindOneWay(AgendaView.AppointmentContentTemplateProperty.Name, (AppointmentControlBase x, DataTemplate v) => ((AgendaAppointmentControl)x).SetContentTemplateFromView(v), notifyInitial: true)
				.BindOneWay(AgendaView.AppointmentContentTemplateSelectorProperty.Name, (AppointmentControlBase x, DataTemplateSelector v) => ((AgendaAppointmentControl)x).SetContentTemplateSelectorFromView(v), notifyInitial: true)
				.BindOneWay(AgendaView.AppointmentAllDayTextProperty.Name, (AppointmentControlBase x, string v) => { ((AgendaAppointmentControl)x).ActualAllDayText = ((AgendaAppointmentControl)x).AllDayText ?? v; }, notifyInitial: true)
				.BindOneWay(AgendaView.ShowAppointmentLabelProperty.Name, (AppointmentControlBase x, bool v) => ((AgendaAppointmentControl)x).ActualShowLabel = ((AgendaAppointmentControl)x).ShowLabel ?? v, true)
				.BindOneWay(AgendaView.ShowAppointmentResourceProperty.Name, (AppointmentControlBase x, bool v) => ((AgendaAppointmentControl)x).ActualShowResource = ((AgendaAppointmentControl)x).ShowResource ?? v, true)
				;
		}
		/// <summary>
		/// Returns true when the runtime type of view is T or derives from T, for example a class
		/// derived from DayViewBase passes the DayViewBase check. view must not be null, because
		/// GetType is called on it.
		/// </summary>
		static bool IsViewType<T>(object view) where T : class
		{
			var viewType = view.GetType();
			var baseViewType = typeof(T);
			return baseViewType.IsAssignableFrom(viewType) || viewType == baseViewType;
		}
		/// <summary>
		/// Used for ordinary appointments in any DayViewBase-derived view: the general base
		/// settings plus the arrow text formats.
		/// </summary>
		public static void Bind_DayAppointmentControl(object view, IDataBinder<AppointmentControlBase> binder)
		{
			// A view of another type leaves the binder untouched, so calling every Bind_ method on
			// one view only registers the matching set.
			if (!IsViewType<DayViewBase>(view))
				return;
			BindCore_AppointmentControlBase(binder);
			BindCore_AppointmentControl(binder);
		}
		/// <summary>
		/// Also gated on DayViewBase, but registers the all-day property set, so the same view
		/// feeds two differently configured kinds of appointment control.
		/// </summary>
		public static void Bind_AllDayAppointmentControl(object view, IDataBinder<AppointmentControlBase> binder)
		{
			if (!IsViewType<DayViewBase>(view))
				return;
			BindCore_AllDayAppointmentControlBase(binder);
			BindCore_AllDayAppointmentControl(binder);
		}
		/// <summary>
		/// Month views reuse the SchedulerViewBase properties and the arrow formats, exactly as day
		/// and timeline views do.
		/// </summary>
		public static void Bind_MonthAppointmentControl(object view, IDataBinder<AppointmentControlBase> binder)
		{
			if (!IsViewType<MonthView>(view))
				return;
			BindCore_AppointmentControlBase(binder);
			BindCore_AppointmentControl(binder);
		}
		/// <summary>
		/// Timeline views register the same general set as day and month views.
		/// </summary>
		public static void Bind_TimelineAppointmentControl(object view, IDataBinder<AppointmentControlBase> binder)
		{
			if (!IsViewType<TimelineView>(view))
				return;
			BindCore_AppointmentControlBase(binder);
			BindCore_AppointmentControl(binder);
		}
		/// <summary>
		/// Agenda views use their own property set, and the second step casts to
		/// AgendaAppointmentControl instead of AppointmentControl.
		/// </summary>
		public static void Bind_AgendaAppointmentControl(object view, IDataBinder<AppointmentControlBase> binder)
		{
			if (!IsViewType<AgendaView>(view))
				return;
			BindCore_AppointmentControlBase_AgendaView(binder);
			BindCore_AgendaAppointmentControl(binder);
		}
	}
#pragma warning restore DX0000
}
