/*
 * Drives a pointer resize of one appointment as a state machine. Initialize records the pressed
 * hit and handle and enters MouseMove. The first move beyond the minimum drag distance creates an
 * edited copy and enters Continue, and mouse-up, Escape or a cancelled start ends the session
 * through commit, cancel or CompleteResize. Each step recomputes the copy's start, end, all-day
 * flag, type, conflicts and differences in CalculateResize, and scheduler events let handlers
 * cancel the start, replace the action taken or cancel the commit. CompleteResize resets every
 * field and undoes the capture, scrolling and data-manipulation lock on the handler, so the
 * instance can be initialized again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class ResizeAppointmentController {
		public ResizeAppointmentController() {
			ConflictedAppointments = new List<AppointmentItem>();
		}
		public AppointmentItem SourceAppointment { get; private set; }
		public AppointmentItem ResizeAppointment { get; private set; }
		public DragResizeAppointmentsError Errors { get; private set; }
		public AppointmentsDifferences Differences { get; private set; }
		public List<AppointmentItem> ConflictedAppointments { get; private set; }
		public DateTime? MouseHitTime { get; private set; }
		public ISchedulerHitInfo LayoutHitInfo { get; private set; }
		public ResizeAppointmentState State { get; private set; }
		public ResizeHandle Handle { get; private set; }
		public bool IsInitialized { get; private set; }
		/// <summary>
		/// MouseMove means the button is down but the drag distance has not yet been passed; this
		/// is true only for a state other than None and MouseMove, such as Continue.
		/// </summary>
		public bool IsStarted { get { return IsInitialized && State != ResizeAppointmentState.None && State != ResizeAppointmentState.MouseMove; } }
		public void Initialize(SchedulerMouseInputHandler handler, AppointmentItem sourceAppointment, ResizeHandle handle) {
			this.LayoutHitInfo = handler.CurrentLayoutHitInfo;
			this.SourceAppointment = sourceAppointment;
			this.MouseHitTime = handler.CreateResizeMouseHitTime(LayoutHitInfo, sourceAppointment.Start, handle == ResizeHandle.Start);
			this.Handle = handle;
			this.IsInitialized = true;
			handler.InitActualResizeMode();
			// The callback reads ResizeAppointment when the cache calls it, so it yields an empty
			// list until the edited copy exists.
			handler.InitDragResizeCache(x => GetAppointments(ResizeAppointment, x));
			// If no hit time can be computed, State stays None, and the next mouse move ends the
			// session through CompleteResize without raising the completion event.
			if (MouseHitTime != null)
				ChangeState(ResizeAppointmentState.MouseMove);
		}
		public void OnMouseMove(SchedulerMouseInputHandler handler) {
			ISchedulerHitInfo layoutHitInfo = handler.CurrentLayoutHitInfo;
			switch (State) {
				case ResizeAppointmentState.MouseMove:
					// LayoutHitInfo still holds the pressed position here, so CanStart measures
					// the drag distance from the press.
					if (CanStart(handler, layoutHitInfo)) {
						LayoutHitInfo = layoutHitInfo;
						this.MouseHitTime = handler.CreateResizeMouseHitTime(LayoutHitInfo, SourceAppointment.Start, Handle == ResizeHandle.Start);
						if (this.MouseHitTime != null) {
							// The edited copy is created only once the drag starts; every later
							// calculation writes into it and leaves SourceAppointment untouched
							// until commit.
							this.ResizeAppointment = handler.CreateEditedAppointmentCopy(SourceAppointment);
							StartAppointmentResizeEventArgs e = new StartAppointmentResizeEventArgs(this.SourceAppointment, this.ResizeAppointment, Handle);
							handler.Scheduler.RaiseStartAppointmentResize(e);
							if (e.Cancel) {
								CancelResize(handler);
							}
							else {
								// Hot zones and mouse capture are set up before the first
								// calculation, then data edits are locked and the Move effect
								// shown; CompleteResize undoes all of these.
								handler.CreateScrollViewersAndHotZones();
								handler.CaptureMouse();
								CalculateResize(handler);
								handler.DisallowDataManipulation();
								handler.UpdateAppointmentDragDropEffects(DragDropEffects.Move);
								ChangeState(ResizeAppointmentState.Continue);
								handler.ShowDragResizeAppointments();
								handler.ScrollController.StopScroll(handler);
							}
						}
					}
					break;
				case ResizeAppointmentState.Continue:
					// During Continue the copy is recalculated only when the pointer reaches a
					// position that can yield a different time, so moves inside the same cell
					// raise no events.
					if (CanContinue(handler, layoutHitInfo) && CanRecalculateTime(handler, layoutHitInfo))
						ContinueResize(handler, layoutHitInfo, false, ResizeAction.Continue);
					break;
				default:
					// Any other state, including None after an Initialize that found no hit time,
					// ends the session.
					CompleteResize(handler);
					break;
			}
		}
		public void OnScrollChanged(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			// A null hit keeps the previous hit info, and the hit time is recomputed from it after
			// the scroll.
			if (layoutHitInfo != null)
				LayoutHitInfo = layoutHitInfo;
			MouseHitTime = handler.CreateResizeMouseHitTime(LayoutHitInfo, SourceAppointment.Start, Handle == ResizeHandle.Start);
			if (MouseHitTime != null) {
				CalculateResize(handler);
				handler.Scheduler.RaiseResizeAppointmentOver(new ResizeAppointmentOverEventArgs(SourceAppointment, ResizeAppointment, ConflictedAppointments, Handle));
				handler.ShowDragResizeAppointments();
			}
		}
		public void OnMouseUp(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			if (!IsInitialized)
				return;
			this.LayoutHitInfo = layoutHitInfo;
			// Releasing outside any cell commits the last calculated copy directly, without the
			// query event; releasing before the drag has started only ends the session.
			if (LayoutHitInfo == null)
				CommitResize(handler);
			else if (State != ResizeAppointmentState.Continue)
				CompleteResize(handler);
			else if (CanContinue(handler, LayoutHitInfo))
				ContinueResize(handler, LayoutHitInfo, false, ResizeAction.Commit);
		}
		public void OnEscapePressed(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			// Escape before the drag starts only ends the session; during the drag, the query
			// event gets escapePressed set to true and a proposed Cancel action.
			if (State != ResizeAppointmentState.Continue)
				CompleteResize(handler);
			else if (CanContinue(handler, layoutHitInfo))
				ContinueResize(handler, layoutHitInfo, true, ResizeAction.Cancel);
		}
		/// <summary>
		/// The distance is measured between the stored pressed point and the current point, and the
		/// target cell must lie within the handler's valid range.
		/// </summary>
		protected virtual bool CanStart(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			return SourceAppointment != null && layoutHitInfo != null && LayoutHitInfo != null &&
				DragResizeAppointmentHelper.IsLeaveMinimumDragDistance(LayoutHitInfo.HitPoint, layoutHitInfo.HitPoint) &&
				handler.CheckValidRange(layoutHitInfo.ViewModel.Interval);
		}
		protected virtual bool CanRecalculateTime(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			// Over the time ruler without snapping, every move recalculates; with snapping, the
			// move counts only if the ruler cell's span (Time plus TimeScale) does not overlap the
			// stored cell, and a non-ruler view model blocks it.
			if (layoutHitInfo.HitTestType == SchedulerHitTestType.Ruler) {
				if (!handler.SnapToCell)
					return true;
				TimeRulerCellViewModel ruler = layoutHitInfo.ViewModel as TimeRulerCellViewModel;
				if (ruler == null)
					return false;
				return !LayoutHitInfo.ViewModel.Interval.IntersectsWith(new DateTimeRange(ruler.Time, ruler.TimeScale), false);
			}
			return DragResizeAppointmentHelper.CanRecalculateTime(LayoutHitInfo, layoutHitInfo, handler.SnapToCell, handler.ActiveViewType == ViewType.TimelineView);
		}
		bool CanContinue(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			return SourceAppointment != null && ResizeAppointment != null && LayoutHitInfo != null && layoutHitInfo != null &&
				handler.CheckValidRange(layoutHitInfo.ViewModel.Interval);
		}
		public DragDropEffects GetDragDropEffects(AppointmentItem appointment) {
			if (ResizeAppointment != appointment || ConflictedAppointments.Count == 0)
				return DragDropEffects.None;
			return DragDropEffects.Move;
		}
		void ContinueResize(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo, bool escapePressed, ResizeAction action) {
			// The action passed in is only a proposal: handlers of QueryContinueAppointmentResize
			// may replace it, and the switch acts on their choice.
			QueryContinueAppointmentResizeEventArgs e = new QueryContinueAppointmentResizeEventArgs(this.SourceAppointment, this.ResizeAppointment, escapePressed, Handle);
			e.Action = action;
			handler.Scheduler.RaiseQueryContinueAppointmentResize(e);
			switch (e.Action) {
				case ResizeAction.Continue:
					ContinueResizeCore(handler, layoutHitInfo);
					break;
				case ResizeAction.Commit:
					CommitResize(handler);
					break;
				case ResizeAction.Cancel:
					CancelResize(handler);
					break;
			}
		}
		void ContinueResizeCore(SchedulerMouseInputHandler handler, ISchedulerHitInfo layoutHitInfo) {
			// State is set to Continue before the hit-time check, so the session stays in Continue
			// even when no time can be computed for this hit.
			ChangeState(ResizeAppointmentState.Continue);
			this.LayoutHitInfo = layoutHitInfo;
			this.MouseHitTime = handler.CreateResizeMouseHitTime(LayoutHitInfo, SourceAppointment.Start, Handle == ResizeHandle.Start);
			if (MouseHitTime != null) {
				CalculateResize(handler);
				// When the new times fall outside the limit interval, the over event and the
				// preview update are skipped, and the previous preview stays on screen.
				if (Errors == DragResizeAppointmentsError.None) {
					handler.Scheduler.RaiseResizeAppointmentOver(new ResizeAppointmentOverEventArgs(SourceAppointment, ResizeAppointment, ConflictedAppointments, Handle));
					handler.ShowDragResizeAppointments();
				}
			}
		}
		void CancelResize(SchedulerMouseInputHandler handler) {
			ChangeState(ResizeAppointmentState.Cancel);
			CompleteResize(handler);
		}
		void CommitResize(SchedulerMouseInputHandler handler) {
			ChangeState(ResizeAppointmentState.Commit);
			CommitAppointmentResizeEventArgs e = new CommitAppointmentResizeEventArgs(this.SourceAppointment, this.ResizeAppointment, ConflictedAppointments, Handle);
			handler.Scheduler.RaiseCommitAppointmentResize(e);
			// A cancelled commit event switches the state to Cancel, so the completion event
			// reports cancellation.
			if (e.Cancel)
				ChangeState(ResizeAppointmentState.Cancel);
			else if (Errors == DragResizeAppointmentsError.None && Differences != AppointmentsDifferences.Empty)
				handler.EditAppointment(this.SourceAppointment, this.ResizeAppointment, false);
			CompleteResize(handler);
		}
		void CompleteResize(SchedulerMouseInputHandler handler) {
			// The completion event fires only if some state was entered, and its flag is true
			// exactly when the session ended in Cancel.
			if (State != ResizeAppointmentState.None)
				handler.Scheduler.RaiseCompleteAppointmentResize(new CompleteAppointmentResizeEventArgs(State == ResizeAppointmentState.Cancel));
			if (handler.ScrollController.IsActive)
				handler.ScrollController.StopScroll(handler);
			// Every field returns to its uninitialized value before the handler is cleaned up, so
			// IsStarted and IsInitialized both read false afterwards.
			State = ResizeAppointmentState.None;
			Errors = DragResizeAppointmentsError.None;
			Differences = AppointmentsDifferences.Empty;
			SourceAppointment = null;
			ResizeAppointment = null;
			IsInitialized = false;
			MouseHitTime = null;
			LayoutHitInfo = null;
			ConflictedAppointments.Clear();
			handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			handler.ClearDragResizeCache();
			handler.StopScroll();
			handler.ClearDragResizeAppointments();
			handler.AllowDataManipulation();
			handler.ReleaseMouseCapture();
		}
		void CalculateResize(SchedulerMouseInputHandler handler) {
			DateTime start, end;
			bool hasResourcesDifferences;
			bool hasTimeDifferences;
			bool hasCoreDifferences;
			// ActiveViewType.Value throws when the nullable has no value, so this must only run
			// while the handler has an active view.
			switch (handler.ActiveViewType.Value) {
				case ViewType.DayView:
				case ViewType.WeekView:
				case ViewType.WorkWeekView:
					if (LayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
						CalculateAllDayTime(out start, out end);
						// In the all-day area the flag holds if the source was all-day or the new
						// span is at least one day; over time cells it holds only when an all-day
						// area is shown and the span is at least one day.
						ResizeAppointment.AllDay = SourceAppointment.AllDay || end - start >= TimeSpan.FromDays(1);
						ResizeAppointment.Start = start;
						ResizeAppointment.End = end;
					} else {
						CalculateCellTime(handler.BaseTimeScale, handler.SnapToCell, out start, out end);
						ResizeAppointment.AllDay = handler.ShowAllDayArea && end - start >= TimeSpan.FromDays(1);
						ResizeAppointment.Start = start;
						ResizeAppointment.End = end;
					}
					break;
				case ViewType.MonthView:
					CalculateAllDayTime(out start, out end);
					ResizeAppointment.Start = start;
					ResizeAppointment.End = end;
					break;
				case ViewType.TimelineView:
					CalculateCellTime(handler.BaseTimeScale, handler.SnapToCell, out start, out end);
					// In the timeline an all-day source keeps the flag only while the copy has
					// positive length and starts exactly at midnight.
					ResizeAppointment.AllDay = SourceAppointment.AllDay && end > start && start.TimeOfDay.Ticks == 0;
					ResizeAppointment.Start = start;
					ResizeAppointment.End = end;
					break;
			}
			ConflictedAppointments.Clear();
			// The list is rebuilt on every calculation, so it holds only overlaps with the current
			// times.
			ConflictedAppointments.AddRange(handler.CalculateConflicts(SourceAppointment, ResizeAppointment));
			hasResourcesDifferences = DragResizeAppointmentHelper.HasResourcesDifferences(SourceAppointment, ResizeAppointment);
			hasTimeDifferences = DragResizeAppointmentHelper.HasTimeDifferences(SourceAppointment, ResizeAppointment);
			hasCoreDifferences = DragResizeAppointmentHelper.HasCoreDifferences(SourceAppointment, ResizeAppointment);
			// When nothing differs, the copy gets back the source's Type and no differences are
			// reported, so a commit changes nothing.
			if (!hasResourcesDifferences && !hasTimeDifferences && !hasCoreDifferences) {
				Errors = DragResizeAppointmentsError.None;
				Differences = AppointmentsDifferences.Empty;
				ResizeAppointment.Type = SourceAppointment.Type;
				return;
			}
			// The new type depends on whether the source is Normal and on whether its resources
			// changed.
			ResizeAppointment.Type = DragResizeAppointmentHelper.CreateEditedAppointmentType((SourceAppointment.Type == AppointmentType.Normal), hasResourcesDifferences);
			var limitTimeScale = handler.BaseTimeScale;
			// Times outside the handler's limit interval, checked against the base time scale, set
			// InvalidChangeTime and leave Differences empty, so a commit does not apply them.
			if (!DragResizeAppointmentHelper.IsValidEditedRange(handler.LimitInterval, limitTimeScale, ResizeAppointment.Interval)) {
				Errors = DragResizeAppointmentsError.InvalidChangeTime;
				Differences = AppointmentsDifferences.Empty;
				return;
			}
			Errors = DragResizeAppointmentsError.None;
			Differences = AppointmentsDifferences.Empty;
			// The flags combine; for example, if only the time check reports a change, Differences
			// is exactly Time.
			if (hasResourcesDifferences)
				Differences |= AppointmentsDifferences.Resources;
			if (hasTimeDifferences)
				Differences |= AppointmentsDifferences.Time;
			if (hasCoreDifferences)
				Differences |= AppointmentsDifferences.Core;
		}
		void CalculateCellTime(ITimeScale timeScale, bool snapToCell, out DateTime start, out DateTime end) {
			// Dragging the start keeps the source end fixed, and dragging the end keeps the source
			// start fixed, so only one edge moves.
			if (Handle == ResizeHandle.Start) {
				end = SourceAppointment.End;
				start = GetCellTimeStart(timeScale, end, snapToCell);
			} else {
				start = SourceAppointment.Start;
				end = GetCellTimeEnd(timeScale, start, snapToCell);
			}
		}
		void CalculateAllDayTime(out DateTime start, out DateTime end) {
			if (Handle == ResizeHandle.Start) {
				DateTime start2 = LayoutHitInfo.ViewModel.Interval.Start;
				end = SourceAppointment.End;
				// Example: for a source spanning day 3 to day 5, dropping the start handle on the
				// day 6 cell gives start equal to end, a zero-length copy; on the day 2 cell the
				// start becomes that cell's start.
				start = (start2 >= end) ? end : start2;
			} else {
				DateTime end2 = LayoutHitInfo.ViewModel.Interval.End;
				start = SourceAppointment.Start;
				end = (end2 <= start) ? start : end2;
			}
		}
		DateTime GetCellTimeStart(ITimeScale timeScale, DateTime maxTime, bool snapToCell) {
			// Value requires a hit time; every path into CalculateResize checks MouseHitTime for
			// null first.
			DateTime mouseHitTime = this.MouseHitTime.Value;
			if (mouseHitTime >= maxTime)
				return maxTime;
			if (!snapToCell)
				return mouseHitTime;
			// After snapping, the start is clamped again to the fixed end.
			mouseHitTime = timeScale.Floor(mouseHitTime);
			if (mouseHitTime >= maxTime)
				return maxTime;
			return mouseHitTime;
		}
		DateTime GetCellTimeEnd(ITimeScale timeScale, DateTime minTime, bool snapToCell) {
			DateTime mouseHitTime = this.MouseHitTime.Value;
			if (mouseHitTime <= minTime)
				return minTime;
			if (!snapToCell)
				return mouseHitTime;
			// After snapping, the end is clamped again to the fixed start.
			mouseHitTime = timeScale.Ceil(mouseHitTime);
			if (mouseHitTime <= minTime)
				return minTime;
			return mouseHitTime;
		}
		List<AppointmentItem> GetAppointments(AppointmentItem appointment, DateTimeRange clientInterval) {
			List<AppointmentItem> res = new List<AppointmentItem>();
			if (appointment != null) {
				if (appointment.Interval.IntersectsWith(clientInterval, false))
					res.Add(appointment);
			}
			return res;
		}
		/// <summary>
		/// Every transition except the reset to None in CompleteResize goes through this method, so
		/// an override sees each of them.
		/// </summary>
		protected virtual void ChangeState(ResizeAppointmentState state) {
			State = state;
		}
	}
}
