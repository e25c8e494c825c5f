/*
 * Runs one pointer-driven resize of a single appointment through a drag-resize view model that
 * holds the edited start, end and all-day flag. Create registers the instance on the handler as
 * its LegacyResizeController. StartResize and ContinueResize then turn each new hit into a hit
 * time, move the dragged edge, rebuild the edited appointment and its conflicts, and ask the
 * scheduler's AppointmentResize event whether the change is allowed. CommitResize or CancelResize
 * selects the resulting or original appointment, and Clear undoes the handler state set up along
 * the way.
 */
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class LegacyAppointmentResizeController {
		/// <summary>
		/// Returns null when the handler has no active view type, so callers must check the result
		/// before starting a resize.
		/// </summary>
		public static LegacyAppointmentResizeController Create(SchedulerMouseInputHandler handler, AppointmentItem pressedAppointment, ResizedSide resizedSide) {
			if (!handler.ActiveViewType.HasValue)
				return null;
			var result = new LegacyAppointmentResizeController();
			result.Init(handler, pressedAppointment, resizedSide);
			return result;
		}
		internal bool StartResize(SchedulerMouseInputHandler handler) {
			if (!CheckValidLayoutInterval(handler))
				return false;
			// The hit is stored before CanResize because CanResize, and the event it raises, read
			// LayoutHitInfo rather than the handler's current hit.
			LayoutHitInfo = handler.CurrentLayoutHitInfo;
			if (!CanResize(handler, ResizeState.Start))
				return false;
			// Data manipulation stays disallowed until Clear allows it again on commit or cancel.
			handler.DisallowDataManipulation();
			handler.UpdateAppointmentDragDropEffects(DragDropEffects.Move);
			handler.ShowDragResizeAppointments();
			return true;
		}
		internal bool ContinueResize(SchedulerMouseInputHandler handler) {
			// With snapping on, moving inside the same cell element gives the same snapped times,
			// so the move is skipped without recomputing or raising the event again.
			if (!CheckValidLayoutInterval(handler) || CheckEqualLayoutInfo(handler))
				return false;
			LayoutHitInfo = handler.CurrentLayoutHitInfo;
			if (!CanResize(handler, ResizeState.Continue))
				return false;
			handler.ShowDragResizeAppointments();
			return true;
		}
		internal bool CalculateHitTime(SchedulerMouseInputHandler handler) {
			// The hit time is computed relative to the date of the edited start; the last argument
			// tells the handler which edge is being dragged.
			DateTime? hitTime = handler.CreateResizeMouseHitTime(LayoutHitInfo, ViewModel.Start.Date, ResizedSide == ResizedSide.AtStartTime);
			if (!hitTime.HasValue)
				return false;
			MouseHitTime = hitTime.Value;
			return true;
		}
		internal void CommitResize(SchedulerMouseInputHandler handler) {
			// When either the stored hit or the current hit is missing, only the drop effect is
			// reset; Clear is not called in this branch.
			if (LayoutHitInfo == null || handler.CurrentLayoutHitInfo == null)
				handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			else {
				handler.AppointmentSelectionController.SelectSingleAppointment(GetSelectedAppointment(handler));
				Clear(handler);
			}
		}
		internal DateTime MouseHitTime { get; private set; }
		internal AppointmentDragResizeViewModel ViewModel { get; private set; }
		internal ISchedulerHitInfo LayoutHitInfo { get; set; }
		internal ResizedSide ResizedSide { get; set; }
		/// <summary>
		/// Only the dragged appointment shows Move, and only while its edited copy has no
		/// conflicts.
		/// </summary>
		internal DragDropEffects GetDragDropEffects(AppointmentItem appointment) {
			if (ViewModel.Appointment != appointment || ViewModel.HasConflicts)
				return DragDropEffects.None;
			return DragDropEffects.Move;
		}
		internal void CancelResize(SchedulerMouseInputHandler handler) {
			handler.AppointmentSelectionController.SelectSingleAppointment(ViewModel.Appointment);
			Clear(handler);
		}
		internal void ChangeViewModelTime(SchedulerMouseInputHandler handler) {
			var viewType = handler.ActiveViewType;
			if (!viewType.HasValue)
				return;
			ISchedulerHitInfo info = handler.CurrentLayoutHitInfo;
			switch (viewType.Value) {
				case ViewType.DayView:
				case ViewType.WeekView:
				case ViewType.WorkWeekView:
					// In the all-day area the edge snaps to the hit cell's interval, and the
					// result counts as all-day if the original was all-day or now spans at least
					// one day.
					if (info.HitTestType == SchedulerHitTestType.AllDayArea) {
						ChangeAllDayTime(info.ViewModel.Interval);
						ViewModel.AllDay = ViewModel.Appointment.AllDay || ViewModel.End - ViewModel.Start >= TimeSpan.FromDays(1);
					} else {
						// Each edge is bounded by the opposite edge of the original appointment,
						// not the edited one, so the edge cannot cross it and the duration can
						// shrink to zero.
						if (ResizedSide == ResizedSide.AtStartTime)
							ViewModel.Start = GetCellTimeStart(handler, MouseHitTime, ViewModel.Appointment.End);
						else
							ViewModel.End = GetCellTimeEnd(handler, MouseHitTime, ViewModel.Appointment.Start);
						// Over time cells the flag is set only when an all-day area is shown and
						// the span is at least one day.
						ViewModel.AllDay = handler.ShowAllDayArea && ViewModel.End - ViewModel.Start >= TimeSpan.FromDays(1);
					}
					break;
				case ViewType.MonthView:
					ChangeAllDayTime(info.ViewModel.Interval);
					break;
				case ViewType.TimelineView:
					if (ResizedSide == ResizedSide.AtStartTime)
						ViewModel.Start = GetCellTimeStart(handler, MouseHitTime, ViewModel.Appointment.End);
					else
						ViewModel.End = GetCellTimeEnd(handler, MouseHitTime, ViewModel.Appointment.Start);
					// In the timeline an all-day appointment keeps the flag only while it has
					// positive length and starts exactly at midnight.
					ViewModel.AllDay = ViewModel.Appointment.AllDay && ViewModel.End > ViewModel.Start && ViewModel.Start.TimeOfDay.Ticks == 0;
					break;
			}
		}
		void Init(SchedulerMouseInputHandler handler, AppointmentItem appointment, ResizedSide resizedSide) {
			ResizedSide = resizedSide;
			ViewModel = handler.CreateDragResizeViewModel(appointment);
			// The cache callback reads ViewModel each time it is called, so it reflects the latest
			// edited times.
			handler.InitDragResizeCache(x => GetAppointments(new[] { ViewModel }, x));
			handler.InitActualResizeMode();
			// Clear sets this back to null when the resize ends.
			handler.LegacyResizeController = this;
		}
		List<AppointmentItem> GetAppointments(IEnumerable<AppointmentDragResizeViewModel> viewModels, DateTimeRange clientInterval) {
			if (viewModels == null)
				return new List<AppointmentItem>();
			// All edited appointments are built before any conflicts are computed, because the
			// conflict pass below compares each view model against the whole edited set.
			viewModels.ForEach(vm => {
				vm.CalculateEditedAppointment();
			});
			var dragAppointments = viewModels.Select(x => x.EditedAppointment).ToList();
			viewModels.ForEach(vm => {
				vm.CalculateConflicts(dragAppointments);
			});
			// Only edited appointments that overlap the client interval are returned, ordered by
			// start.
			return viewModels.Select(vm => vm.EditedAppointment).Where(apt => apt.Interval.IntersectsWith(clientInterval, false)).OrderBy(apt => apt.Start).ToList();
		}
		AppointmentItem GetSelectedAppointment(SchedulerMouseInputHandler handler) {
			// The changed appointment is selected only if the current hit is in a valid range,
			// there are no conflicts and the AppointmentResize event allows the Commit state;
			// otherwise the original stays selected.
			if (CheckValidLayoutInterval(handler) && !ViewModel.HasConflicts && CanResizeFromEvent(handler, ResizeState.Commit))
				return ViewModel.GetChangedAppointment();
			return ViewModel.Appointment;
		}
		bool CheckEqualLayoutInfo(SchedulerMouseInputHandler handler) {
			return handler.SnapToCell && LayoutHitInfo != null && handler.CurrentLayoutHitInfo != null && LayoutHitInfo.Element == handler.CurrentLayoutHitInfo.Element;
		}
		bool CanResize(SchedulerMouseInputHandler handler, ResizeState state) {
			if (!CalculateHitTime(handler))
				return false;
			ChangeViewModelTime(handler);
			// Conflicts are recomputed even when the edited appointment cannot be built, so
			// HasConflicts matches the current times before false is returned.
			if (!ViewModel.TryCalculateEditedAppointment()) {
				CalculateConflicts();
				return false;
			}
			CalculateConflicts();
			return CanResizeFromEvent(handler, state);
		}
		void CalculateConflicts() {
			ViewModel.CalculateConflicts(ViewModel.EditedAppointment.Yield().ToList());
		}
		bool CheckValidLayoutInterval(SchedulerMouseInputHandler handler) {
			return handler.CurrentLayoutHitInfo != null && handler.CheckValidRange(handler.CurrentLayoutHitInfo.ViewModel.Interval);
		}
		void Clear(SchedulerMouseInputHandler handler) {
			handler.LegacyResizeController = null;
			handler.StopScroll();
			handler.ClearDragResizeAppointments();
			handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			handler.InplaceEditorController.Close();
			handler.AllowDataManipulation();
			handler.ClearDragResizeCache();
		}
		bool CanResizeFromEvent(SchedulerMouseInputHandler handler, ResizeState state) {
			// The event receives the interval and resource of the cell under the stored hit, not
			// the appointment's new times.
			var viewModel = LayoutHitInfo.ViewModel;
			var e = new AppointmentItemResizeEventArgs(ViewModel, viewModel.Interval, viewModel.Resource, ResizedSide, state);
			handler.Scheduler.RaiseAppointmentResize(e);
			return e.Allow;
		}
		void ChangeAllDayTime(DateTimeRange cellInterval) {
			if (ResizedSide == ResizedSide.AtStartTime) {
				var start = cellInterval.Start;
				var appointmentEnd = ViewModel.Appointment.End;
				// Example: dragging the start onto a cell that begins after the original end gives
				// a start equal to that end, a zero-length appointment.
				ViewModel.Start = start >= appointmentEnd ? appointmentEnd : start;
			} else {
				var end = cellInterval.End;
				var appointmentStart = ViewModel.Appointment.Start;
				ViewModel.End = end <= appointmentStart ? appointmentStart : end;
			}
		}
		DateTime GetCellTimeStart(SchedulerMouseInputHandler handler, DateTime mouseHitTime, DateTime maxTime) {
			if (mouseHitTime >= maxTime)
				return maxTime;
			if (!handler.SnapToCell)
				return mouseHitTime;
			// Example: with original end 10:00, a hit at 10:10 returns 10:00 before any snapping;
			// a hit at 9:40 that the base scale floors to 9:30 returns 9:30.
			mouseHitTime = handler.BaseTimeScale.Floor(mouseHitTime);
			if (mouseHitTime >= maxTime)
				return maxTime;
			return mouseHitTime;
		}
		DateTime GetCellTimeEnd(SchedulerMouseInputHandler handler, DateTime mouseHitTime, DateTime minTime) {
			if (mouseHitTime <= minTime)
				return minTime;
			if (!handler.SnapToCell)
				return mouseHitTime;
			// Example: with original start 9:00, a hit at 9:10 is kept as is without snapping, or
			// becomes 9:30 if the base scale rounds it up to 9:30.
			mouseHitTime = handler.BaseTimeScale.Ceil(mouseHitTime);
			if (mouseHitTime <= minTime)
				return minTime;
			return mouseHitTime;
		}
	}
}
