/*
 * Keeps a date navigator's selected dates and a scheduler's active view in step. Validate trims a
 * raw selection by modifier keys, selection caps and the scheduler's limit interval, and stores
 * the result in LastSelectedDates so that later over-cap selections can fall back to it.
 * UpdateIntervals, ChangeViewAndUpdateIntervals and ShiftIntervals check the same guards, then
 * dispatch on the active view's type to per-view overloads. The ChangeView overloads may first
 * switch ActiveViewIndex to a week, month or day view that suits the selection, then call that
 * view's UpdateIntervals. The ShiftIntervals overloads shift the current visible intervals and
 * feed the resulting days back into UpdateIntervals.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Themes;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
    static class DateNavigatorOperationsHelper
    {
        /// <summary>
        /// Returns the dates the navigator should show as selected and records them in
        /// LastSelectedDates. Selections made with Shift or Ctrl take a separate path that caps
        /// them and can reject them, while plain selections also pass through ValidateCore.
        /// </summary>
        internal static IList<DateTime> Validate(SchedulerDateNavigatorStyleSettings styleSettings, IList<DateTime> selectedDates)
        {
			// With no style settings there is nothing to check against, so the input passes
			// through unchanged and nothing is recorded.
			if (styleSettings == null)
                return selectedDates;

			bool expandSelection = styleSettings.ShiftPressed;
			bool extendSelection = styleSettings.CtrlPressed;

			// Shift fills the picked dates into a continuous run before any caps are applied, so
			// the caps below count the filled-in days.
			if (expandSelection)
				selectedDates = DaysHelper.CreateContinuousDays(selectedDates);

			SchedulerControl scheduler = styleSettings.Scheduler;
			// A MaxSelectionLength of -1 means no cap: the checks below skip trimming for it.
			int effectiveMaxSelectionLength = styleSettings.DateNavigator.MaxSelectionLength;
			if (extendSelection || expandSelection)
			{
				int maxSelectedNonConsecutiveDates = styleSettings.MaxSelectedNonConsecutiveDates;
				// An over-limit modifier selection is rejected outright rather than trimmed. For
				// example, with a limit of 14, a Shift selection spanning 20 days returns the
				// previous selection unchanged.
				if (maxSelectedNonConsecutiveDates > 0 && selectedDates.Count > maxSelectedNonConsecutiveDates)
					return styleSettings.LastSelectedDates;

				// Without a scheduler there is no limit interval, so the modifier selection is
				// stored as is.
				if (scheduler == null)
				{
					styleSettings.LastSelectedDates = selectedDates;
					return styleSettings.LastSelectedDates;
				}

				// Days outside the scheduler's limit interval are dropped before the length check,
				// so the cap counts only usable days.
				if (scheduler.IsCustomLimitInterval)
					selectedDates = DaysHelper.CreateValidDatesByDayRange(selectedDates, scheduler.LimitInterval);
				// When the count differs from the cap, CreateFirstDays cuts the selection to that
				// length. For example, with a cap of 7 and 10 dates, the result is cut to 7.
				if (effectiveMaxSelectionLength != selectedDates.Count && effectiveMaxSelectionLength != -1)
					selectedDates = DaysHelper.CreateFirstDays(selectedDates, effectiveMaxSelectionLength);
				styleSettings.LastSelectedDates = selectedDates;
				return styleSettings.LastSelectedDates;
			}

			// For a plain selection, the cap is applied both before and after ValidateCore.
			// ValidateCore can widen the selection, for example to whole weeks for a month view,
			// and the cap must still hold on its output.
			if (effectiveMaxSelectionLength != selectedDates.Count && effectiveMaxSelectionLength >= 0)
				selectedDates = DaysHelper.CreateFirstDays(selectedDates, effectiveMaxSelectionLength);
			selectedDates = ValidateCore(styleSettings, selectedDates);
			if (effectiveMaxSelectionLength != selectedDates.Count && effectiveMaxSelectionLength >= 0)
				selectedDates = DaysHelper.CreateFirstDays(selectedDates, effectiveMaxSelectionLength);
			// The stored value is what ValidateCore falls back on when a later selection exceeds
			// its limits.
			styleSettings.LastSelectedDates = selectedDates;
			return selectedDates;
		}

        /// <summary>
        /// Returns without doing anything for a null scheduler, null or empty days, no active view,
        /// or a view with no Scheduler. Otherwise it forwards to the overload for the active view's
        /// type, which keeps that view and only moves its intervals.
        /// </summary>
        internal static void UpdateIntervals(SchedulerControl scheduler, IList<DateTime> days)
        {
            if (scheduler == null || days == null || days.Count == 0)
                return;
            ViewBase view = scheduler.ActiveView;
            if (view == null)
                return;
            if (view.Scheduler == null)
                return;
            switch (view.Type)
            {
				case ViewType.DayView:
					UpdateIntervals((DayView)view, days);
                    break;
				case ViewType.WorkWeekView:
					UpdateIntervals((WorkWeekView)view, days);
                    break;
				case ViewType.WeekView:
					UpdateIntervals((WeekView)view, days);
                    break;
				case ViewType.MonthView:
					// ViewType.MonthView covers both MonthView and OneMonthView, so the runtime
					// type picks the overload.
					if (view is MonthView)
						UpdateIntervals((MonthView)view, days);
					else
						UpdateIntervals((OneMonthView)view, days);
                    break;
				case ViewType.TimelineView:
					UpdateIntervals((TimelineView)view, days);
                    break;
				case ViewType.AgendaView:
					UpdateIntervals((AgendaView)view, days);
                    break;
            }
        }

		/// <summary>
		/// Has the same guards as UpdateIntervals, but the per-view overload may change
		/// ActiveViewIndex before updating. AgendaView has no view-switching overload, so it only
		/// gets its intervals updated.
		/// </summary>
		internal static void ChangeViewAndUpdateIntervals(SchedulerControl scheduler, IList<DateTime> days)
        {
            if (scheduler == null || days == null || days.Count == 0)
                return;
            ViewBase view = scheduler.ActiveView;
            if (view == null)
                return;
            if (view.Scheduler == null)
                return;
            switch (view.Type)
            {
				case ViewType.DayView:
					ChangeViewAndUpdateIntervals((DayView)view, days);
                    break;
				case ViewType.WorkWeekView:
					ChangeViewAndUpdateIntervals((WorkWeekView)view, days);
                    break;
				case ViewType.WeekView:
					ChangeViewAndUpdateIntervals((WeekView)view, days);
                    break;
				case ViewType.MonthView:
					if (view is MonthView)
						ChangeViewAndUpdateIntervals((MonthView)view, days);
					else
						ChangeViewAndUpdateIntervals((OneMonthView)view, days);
                    break;
				case ViewType.TimelineView:
					ChangeViewAndUpdateIntervals((TimelineView)view, days);
                    break;
				case ViewType.AgendaView:
					UpdateIntervals((AgendaView)view, days);
                    break;
            }
        }

        /// <summary>
        /// A zero shift returns at once. Otherwise the shift goes to the active view's overload,
        /// which may clamp it to the limit interval or ignore it.
        /// </summary>
        internal static void ShiftIntervals(SchedulerControl scheduler, TimeSpan shift)
        {
            if (scheduler == null || shift == TimeSpan.Zero)
                return;
            ViewBase view = scheduler.ActiveView;
            if (view == null)
                return;
            if (view.Scheduler == null)
                return;
            switch (view.Type)
            {
				case ViewType.DayView:
					ShiftIntervals((DayView)view, shift);
                    break;
				case ViewType.WorkWeekView:
					ShiftIntervals((WorkWeekView)view, shift);
                    break;
				case ViewType.WeekView:
					ShiftIntervals((WeekView)view, shift);
                    break;
				case ViewType.MonthView:
					if (view is MonthView)
						ShiftIntervals((MonthView)view, shift);
					else
						ShiftIntervals((OneMonthView)view, shift);
                    break;
				case ViewType.TimelineView:
					ShiftIntervals((TimelineView)view, shift);
                    break;
				case ViewType.AgendaView:
					ShiftIntervals((AgendaView)view, shift);
                    break;
            }
        }

		#region UpdateIntervals
		/// <summary>
		/// Does nothing if the days fail the limit-interval check by start day. Otherwise it fits
		/// the selected interval between the first and last picked day, coerces it into the limit
		/// interval, and hands the days and selection to VisibleIntervalsHelper.
		/// </summary>
		static void UpdateIntervals(DayView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			// The base time scale's duration becomes the length of a new selection when the old
			// one is empty or has zero length.
			ITimeScale timeScale = view.GetBaseTimeScale();
			if (view.HasLimitInterval && !LimitIntervalHelper.CheckValidDaysByStartDay(scheduler.LimitInterval, days))
				return;

			DateTimeRange selectedInterval = CreateValidSelectedInterval(scheduler.SelectedInterval, timeScale.GetDuration(), days[0], days[days.Count - 1]);
			if(view.HasLimitInterval)
				selectedInterval = LimitIntervalHelper.CoerceSelectedInterval(view, selectedInterval);
			VisibleIntervalsHelper.Update(view, days, selectedInterval);
			// Runs after VisibleIntervalsHelper.Update and passes the scheduler's Start as it
			// stands at that point.
			view.UpdateVisibleIntervals(view.Scheduler.Start);
		}

		/// <summary>
		/// Only days[0] is used. The view shows the work week that contains it, built from
		/// FirstDayOfWeek and WorkDays, so picking any day shows that day's work week.
		/// </summary>
		static void UpdateIntervals(WorkWeekView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			ITimeScale timeScale = view.GetBaseTimeScale();
			if (view.HasLimitInterval && !LimitIntervalHelper.CheckValidDaysByStartDay(scheduler.LimitInterval, days))
				return;

			DayIntervalCollection workWeek = VisibleIntervalsHelper.CreateWorkWeekIntervals(days[0], scheduler.FirstDayOfWeek, scheduler.WorkDays);
			DateTimeRange selectedInterval = CreateValidSelectedInterval(scheduler.SelectedInterval, timeScale.GetDuration(), workWeek.Start, workWeek.End);
			if (view.HasLimitInterval)
				selectedInterval = LimitIntervalHelper.CoerceSelectedInterval(view, selectedInterval);
			VisibleIntervalsHelper.Update(view, workWeek.Start, selectedInterval);
			view.UpdateVisibleIntervals(view.Scheduler.Start);
		}

		/// <summary>
		/// Like the work-week overload, but it builds the full week containing days[0] from
		/// FirstDayOfWeek.
		/// </summary>
		static void UpdateIntervals(WeekView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			ITimeScale timeScale = view.GetBaseTimeScale();
			if (view.HasLimitInterval && !LimitIntervalHelper.CheckValidDaysByStartDay(view.Scheduler.LimitInterval, days))
				return;

			DayIntervalCollection week = VisibleIntervalsHelper.CreateWeekIntervals(days[0], scheduler.FirstDayOfWeek);
			DateTimeRange selectedInterval = CreateValidSelectedInterval(scheduler.SelectedInterval, timeScale.GetDuration(), week.Start, week.End);
			if (view.HasLimitInterval)
				selectedInterval = LimitIntervalHelper.CoerceSelectedInterval(view, selectedInterval);
			VisibleIntervalsHelper.Update(view, week.Start, selectedInterval);
			view.UpdateVisibleIntervals(view.Scheduler.Start);
		}

		static void UpdateIntervals(MonthView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			ITimeScale timeScale = view.GetBaseTimeScale();
			if (view.HasLimitInterval && !LimitIntervalHelper.CheckValidDaysByStartDay(view.Scheduler.LimitInterval, days))
				return;

			// Widens the span from the first to the last picked day to whole weeks that start on
			// FirstDayOfWeek.
			DateTimeRange dateTimeRange = DaysHelper.CreateWeekRange(new DateTimeRange(days[0], days[days.Count - 1]), scheduler.FirstDayOfWeek);
			DateTime date = dateTimeRange.Start;
			DateTimeRange selectedInterval = CreateValidSelectedInterval(scheduler.SelectedInterval, timeScale.GetDuration(), date, dateTimeRange.End);
			if(view.HasLimitInterval)
				selectedInterval = LimitIntervalHelper.CoerceSelectedInterval(view, selectedInterval);
			// The week count is the widened duration divided by seven with integer division. For
			// example, a 35-day duration gives 5 weeks.
			VisibleIntervalsHelper.Update(view, date, selectedInterval, dateTimeRange.Duration.Days / DateTimeHelper.WeekSpan.Days);
			view.UpdateVisibleIntervals(view.Scheduler.Start);
		}

		/// <summary>
		/// Widens to whole weeks like MonthView but passes no week count to VisibleIntervalsHelper.
		/// </summary>
		static void UpdateIntervals(OneMonthView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			ITimeScale timeScale = view.GetBaseTimeScale();
			if (view.HasLimitInterval && !LimitIntervalHelper.CheckValidDaysByStartDay(view.Scheduler.LimitInterval, days))
				return;

			DateTimeRange dateTimeRange = DaysHelper.CreateWeekRange(new DateTimeRange(days[0], days[days.Count - 1]), scheduler.FirstDayOfWeek);
			DateTime date = dateTimeRange.Start;
			DateTimeRange selectedInterval = CreateValidSelectedInterval(scheduler.SelectedInterval, timeScale.GetDuration(), date, dateTimeRange.End);
			if (view.HasLimitInterval)
				selectedInterval = LimitIntervalHelper.CoerceSelectedInterval(view, selectedInterval);
			VisibleIntervalsHelper.Update(view, date, selectedInterval);
			view.UpdateVisibleIntervals(view.Scheduler.Start);
		}

		/// <summary>
		/// Uses no old selection. The base time scale's range that contains the first day becomes
		/// the selection. If that range has no valid boundaries, the scale controller's next range
		/// is used instead.
		/// </summary>
		static void UpdateIntervals(TimelineView view, IList<DateTime> days)
		{
			if (view.HasLimitInterval && !LimitIntervalHelper.CheckValidDaysByStartDay(view.Scheduler.LimitInterval, days))
				return;

			DateTime firstDay = days[0];
			bool validBoundaries;
			DateTimeRange range = view.GetBaseTimeScale().GetTimeRange(firstDay, out validBoundaries);
			if(!validBoundaries)
                range = view.ScaleController.GetNextTimeRange(firstDay);
			if (view.HasLimitInterval)
				range = LimitIntervalHelper.CoerceSelectedInterval(view, range);
			VisibleIntervalsHelper.Update(view, firstDay, range);
		}

		/// <summary>
		/// Hands the picked days directly to the view and rebuilds its intervals. No selected
		/// interval is derived.
		/// </summary>
		static void UpdateIntervals(AgendaView view, IList<DateTime> days)
		{
			if (view.HasLimitInterval && !LimitIntervalHelper.CheckValidDaysByStartDay(view.Scheduler.LimitInterval, days))
				return;
			SchedulerControl scheduler = view.Scheduler;
			view.Days = days;
			view.UpdateVisibleIntervals();
		}
		#endregion

		#region ShiftIntervals
		/// <summary>
		/// Moves from scheduler.Start. With a limit interval, CoerceDayStart clamps the new start
		/// using the view's DayCount and Days. The delta is measured after clamping, so a shift
		/// that is clamped all the way back gives zero and changes nothing.
		/// </summary>
		static void ShiftIntervals(DayView view, TimeSpan shift)
        {
            SchedulerControl scheduler = view.Scheduler;
            TimeIntervalCollection collection = scheduler.InnerVisibleIntervals;
            DateTime oldDate = scheduler.Start;
            DateTime dateTime = UpdateDateTime(oldDate, shift);
			if (view.HasLimitInterval) {
				IEnumerable<DateTime> availableDays;
				dateTime = LimitIntervalHelper.CoerceDayStart(view.Scheduler.LimitInterval, view.DayCount, view.Days, dateTime, out availableDays);
            }
            TimeSpan delta = dateTime - oldDate;
            if (delta != TimeSpan.Zero)
				UpdateIntervals(view, CreateShiftedDays(collection, delta));
        }

		/// <summary>
		/// Switches view to match whole-week selections. Exactly seven days starting on
		/// FirstDayOfWeek go to a WeekView if one exists, and other whole-week selections go to a
		/// MonthView if one exists. For example, with Monday as first day, Monday to Sunday goes to
		/// WeekView and two such weeks go to MonthView. Anything else stays in this day view.
		/// </summary>
		static void ChangeViewAndUpdateIntervals(DayView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			if (DaysHelper.IsWholeWeekDays(days, scheduler.FirstDayOfWeek)) {
				if (days.Count == 7 && days[0].DayOfWeek == scheduler.FirstDayOfWeek) {
					// FindIndex returns -1 when Views has no such view. ActiveViewIndex is set
					// before the call so that the cast of ActiveView refers to the newly chosen
					// view.
					int index = scheduler.Views.FindIndex(v => v is WeekView);
					if (index != -1) {
						scheduler.ActiveViewIndex = index;
						UpdateIntervals((WeekView)scheduler.ActiveView, days);
						return;
					}
				}
				int monthViewIndex = scheduler.Views.FindIndex(v => v is MonthView);
				if (monthViewIndex != -1) {
					scheduler.ActiveViewIndex = monthViewIndex;
					UpdateIntervals((MonthView)scheduler.ActiveView, days);
					return;
				}
			}
			UpdateIntervals(view, days);
		}

        /// <summary>
        /// Starts from the first visible interval rather than scheduler.Start. After coercion,
        /// CreateWeekOffset turns the gap between the new and old start into the offset, using
        /// FirstDayOfWeek.
        /// </summary>
        static void ShiftIntervals(WorkWeekView view, TimeSpan shift)
        {
            SchedulerControl scheduler = view.Scheduler;
            TimeIntervalCollection collection = scheduler.InnerVisibleIntervals;
            DateTime oldDate = collection.Start;
            DateTime dateTime = UpdateDateTime(oldDate, shift);
            DayOfWeek firstDayOfWeek = scheduler.FirstDayOfWeek;
			if (view.HasLimitInterval)
				dateTime = LimitIntervalHelper.CoerceStart(view, dateTime);
            TimeSpan delta = DaysHelper.CreateWeekOffset(dateTime, oldDate, firstDayOfWeek);
            if (delta != TimeSpan.Zero)
				UpdateIntervals(view, CreateShiftedDays(collection, delta));
        }

		/// <summary>
		/// A single day stays here, and UpdateIntervals shows that day's work week. Whole weeks go
		/// to WeekView or MonthView as in the day-view overload. Other selections go to DayView if
		/// one exists, else stay here.
		/// </summary>
		static void ChangeViewAndUpdateIntervals(WorkWeekView view, IList<DateTime> days)
		{
			int count = days.Count;
			if (count == 1) {
				UpdateIntervals(view, days);
				return;
			}

			SchedulerControl scheduler = view.Scheduler;
			if (DaysHelper.IsWholeWeekDays(days, scheduler.FirstDayOfWeek)) {
				if (count == 7 && days[0].DayOfWeek == scheduler.FirstDayOfWeek) {
					int index = scheduler.Views.FindIndex(v => v is WeekView);
					if (index != -1) {
						scheduler.ActiveViewIndex = index;
						UpdateIntervals((WeekView)scheduler.ActiveView, days);
						return;
					}
				}
				int monthViewIndex = scheduler.Views.FindIndex(v => v is MonthView);
				if (monthViewIndex != -1) {
					scheduler.ActiveViewIndex = monthViewIndex;
					UpdateIntervals((MonthView)scheduler.ActiveView, days);
					return;
				}
			}

			int dayViewIndex = scheduler.Views.FindIndex(v => v is DayView);
			if (dayViewIndex != -1) {
				scheduler.ActiveViewIndex = dayViewIndex;
				UpdateIntervals((DayView)scheduler.ActiveView, days);
				return;
			}
			UpdateIntervals(view, days);
		}

		static void ShiftIntervals(WeekView view, TimeSpan shift)
		{
			SchedulerControl scheduler = view.Scheduler;
			TimeIntervalCollection collection = scheduler.InnerVisibleIntervals;
			DateTime oldDate = collection.Start;
			DateTime dateTime = UpdateDateTime(collection.Start, shift);
			DayOfWeek firstDayOfWeek = scheduler.FirstDayOfWeek;
			if (view.HasLimitInterval)
				dateTime = LimitIntervalHelper.CoerceStart(view, dateTime);
			TimeSpan delta = DaysHelper.CreateWeekOffset(dateTime, oldDate, firstDayOfWeek);
			if (delta != TimeSpan.Zero)
				UpdateIntervals(view, CreateShiftedDays(collection, delta));
		}

		/// <summary>
		/// A single day or one aligned seven-day week stays in this view. Other whole-week
		/// selections go to MonthView, and everything else goes to DayView, with this view as the
		/// last fallback.
		/// </summary>
		static void ChangeViewAndUpdateIntervals(WeekView view, IList<DateTime> days)
		{
			int count = days.Count;
			if (count == 1) {
				UpdateIntervals(view, days);
				return;
			}

			SchedulerControl scheduler = view.Scheduler;
			if (DaysHelper.IsWholeWeekDays(days, scheduler.FirstDayOfWeek)) {
				if (count == 7 && days[0].DayOfWeek == scheduler.FirstDayOfWeek) {
					UpdateIntervals(view, days);
					return;
				}

				int monthViewIndex = scheduler.Views.FindIndex(v => v is MonthView);
				if (monthViewIndex != -1) {
					scheduler.ActiveViewIndex = monthViewIndex;
					UpdateIntervals((MonthView)scheduler.ActiveView, days);
					return;
				}
			}

			int dayViewIndex = scheduler.Views.FindIndex(v => v is DayView);
			if (dayViewIndex != -1) {
				scheduler.ActiveViewIndex = dayViewIndex;
				UpdateIntervals((DayView)scheduler.ActiveView, days);
				return;
			}
			UpdateIntervals(view, days);
		}

		/// <summary>
		/// Coercion here depends on scheduler.IsCustomLimitInterval rather than
		/// view.HasLimitInterval, unlike the day, week and timeline overloads.
		/// </summary>
		static void ShiftIntervals(MonthView view, TimeSpan shift)
		{
			SchedulerControl scheduler = view.Scheduler;
			TimeIntervalCollection collection = scheduler.InnerVisibleIntervals;
			DateTime oldDate = collection.Start;
			DateTime dateTime = UpdateDateTime(collection.Start, shift);
			DayOfWeek firstDayOfWeek = scheduler.FirstDayOfWeek;
			if (scheduler.IsCustomLimitInterval)
				dateTime = LimitIntervalHelper.CoerceStart(view, dateTime);
			TimeSpan delta = DaysHelper.CreateWeekOffset(dateTime, oldDate, firstDayOfWeek);
			if (delta != TimeSpan.Zero)
				UpdateIntervals(view, CreateShiftedDays(collection, delta));
		}

		static void ShiftIntervals(OneMonthView view, TimeSpan shift)
		{
			SchedulerControl scheduler = view.Scheduler;
			TimeIntervalCollection collection = scheduler.InnerVisibleIntervals;
			DateTime oldDate = collection.Start;
			DateTime dateTime = UpdateDateTime(collection.Start, shift);
			DayOfWeek firstDayOfWeek = scheduler.FirstDayOfWeek;
			if (scheduler.IsCustomLimitInterval)
				dateTime = LimitIntervalHelper.CoerceStart(view, dateTime);
			TimeSpan delta = DaysHelper.CreateWeekOffset(dateTime, oldDate, firstDayOfWeek);
			if (delta != TimeSpan.Zero)
				UpdateIntervals(view, CreateShiftedDays(collection, delta));
		}

		/// <summary>
		/// Whole-week selections stay in the month view, unless they are exactly one aligned week
		/// and a WeekView exists. Partial-week selections go to DayView if one exists.
		/// </summary>
		static void ChangeViewAndUpdateIntervals(MonthView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			if (DaysHelper.IsWholeWeekDays(days, scheduler.FirstDayOfWeek)) {
				if (days.Count == 7 && days[0].DayOfWeek == scheduler.FirstDayOfWeek) {
					int index = scheduler.Views.FindIndex(v => v is WeekView);
					if (index != -1) {
						scheduler.ActiveViewIndex = index;
						UpdateIntervals((WeekView)scheduler.ActiveView, days);
						return;
					}
				}
				UpdateIntervals(view, days);
				return;
			}

			int dayViewIndex = scheduler.Views.FindIndex(v => v is DayView);
			if (dayViewIndex != -1) {
				scheduler.ActiveViewIndex = dayViewIndex;
				UpdateIntervals((DayView)scheduler.ActiveView, days);
				return;
			}
			UpdateIntervals(view, days);
		}

		static void ChangeViewAndUpdateIntervals(OneMonthView view, IList<DateTime> days)
		{
			SchedulerControl scheduler = view.Scheduler;
			if (DaysHelper.IsWholeWeekDays(days, scheduler.FirstDayOfWeek)) {
				if (days.Count == 7 && days[0].DayOfWeek == scheduler.FirstDayOfWeek) {
					int index = scheduler.Views.FindIndex(v => v is WeekView);
					if (index != -1) {
						scheduler.ActiveViewIndex = index;
						UpdateIntervals((WeekView)scheduler.ActiveView, days);
						return;
					}
				}
				UpdateIntervals(view, days);
				return;
			}

			int dayViewIndex = scheduler.Views.FindIndex(v => v is DayView);
			if (dayViewIndex != -1) {
				scheduler.ActiveViewIndex = dayViewIndex;
				UpdateIntervals((DayView)scheduler.ActiveView, days);
				return;
			}
			UpdateIntervals(view, days);
		}

		/// <summary>
		/// Like the day-view shift, but it clamps with CoerceStart and uses the raw difference as
		/// the delta without week alignment.
		/// </summary>
		static void ShiftIntervals(TimelineView view, TimeSpan shift)
		{
			SchedulerControl scheduler = view.Scheduler;
			TimeIntervalCollection collection = scheduler.InnerVisibleIntervals;
			DateTime oldDate = scheduler.Start;
			DateTime dateTime = UpdateDateTime(oldDate, shift);

			if (view.HasLimitInterval)
				dateTime = LimitIntervalHelper.CoerceStart(view, dateTime);

			TimeSpan delta = dateTime - oldDate;
			if (delta != TimeSpan.Zero)
				UpdateIntervals(view, CreateShiftedDays(collection, delta));
		}

		/// <summary>
		/// A continuous run of fewer than 15 days stays in the timeline. For example, 10
		/// consecutive days stay, while 21 consecutive whole-week days go to MonthView if one
		/// exists. Anything else falls to DayView, then back to this view.
		/// </summary>
		static void ChangeViewAndUpdateIntervals(TimelineView view, IList<DateTime> days)
		{
			int count = days.Count;
			if (count < 15 && DaysHelper.IsContinuousDays(days)) {
				UpdateIntervals(view, days);
				return;
			}

			SchedulerControl scheduler = view.Scheduler;
			if (DaysHelper.IsWholeWeekDays(days, scheduler.FirstDayOfWeek)) {
				int monthViewIndex = scheduler.Views.FindIndex(v => v is MonthView);
				if (monthViewIndex != -1) {
					scheduler.ActiveViewIndex = monthViewIndex;
					UpdateIntervals((MonthView)scheduler.ActiveView, days);
					return;
				}
			}

			int dayViewIndex = scheduler.Views.FindIndex(v => v is DayView);
			if (dayViewIndex != -1) {
				scheduler.ActiveViewIndex = dayViewIndex;
				UpdateIntervals((DayView)scheduler.ActiveView, days);
				return;
			}
			UpdateIntervals(view, days);
		}

		/// <summary>
		/// With a limit interval, the clamped and shifted days are applied only if they pass
		/// CheckValidDaysByStartDay, otherwise the view is left as it was. Without a limit
		/// interval, any nonzero delta is applied directly to Days.
		/// </summary>
		static void ShiftIntervals(AgendaView view, TimeSpan shift)
		{
			SchedulerControl scheduler = view.Scheduler;
			TimeIntervalCollection collection = scheduler.InnerVisibleIntervals;
			DateTime oldDate = scheduler.Start;
			DateTime dateTime = UpdateDateTime(oldDate, shift);

			if (view.HasLimitInterval) {
				IEnumerable<DateTime> availableDays;
				dateTime = LimitIntervalHelper.CoerceDayStart(view.Scheduler.LimitInterval, view.DayCount, view.Days, dateTime, out availableDays);
				TimeSpan delta1 = dateTime - oldDate;
				if (delta1 != TimeSpan.Zero) {
					IEnumerable<DateTime> newDays = CreateShiftedDays(collection, delta1);
					if (LimitIntervalHelper.CheckValidDaysByStartDay(scheduler.LimitInterval, newDays)) {
						view.Days = newDays;
						view.UpdateVisibleIntervals();
						return;
					}
				}
			}
			else {
				TimeSpan delta2 = dateTime - oldDate;
				if (delta2 != TimeSpan.Zero) {
					view.Days = CreateShiftedDays(collection, delta2);
					view.UpdateVisibleIntervals();
				}
			}
		}
		#endregion

		#region Utils
		/// <summary>
		/// A positive shift is added only when at least that much room remains before
		/// DateTime.MaxValue. Otherwise the date comes back unchanged, so callers see a zero delta
		/// and skip the update.
		/// </summary>
		static DateTime UpdateDateTime(DateTime dateTime, TimeSpan shift)
		{
			if ((shift > TimeSpan.Zero && DateTime.MaxValue - dateTime >= shift) ||
				(shift < TimeSpan.Zero && DateTime.MinValue - dateTime <= shift))
				dateTime += shift;
			return dateTime;
		}

		/// <summary>
		/// Shifts a Clone() of the visible intervals by the offset and expands the result into a
		/// list of days for the UpdateIntervals overloads.
		/// </summary>
		static IList<DateTime> CreateShiftedDays(TimeIntervalCollection oldVisibleIntervals, TimeSpan offset)
		{
			TimeIntervalCollection intervals = oldVisibleIntervals.Clone();
			intervals.Shift(offset);
			return DaysHelper.CreateDays(intervals);
		}

		/// <summary>
		/// An empty old selection becomes start plus one scale duration. An old selection whose
		/// dates lie within start and end is kept if it has a length. If it has zero length, it
		/// moves to the start day at its own time of day with the scale duration. Any other
		/// selection moves to the start day at its time of day and keeps its length, or takes the
		/// scale duration if it has none. For example, 10:00 to 10:30 outside a new week starting
		/// Monday becomes Monday 10:00 to 10:30.
		/// </summary>
		static DateTimeRange CreateValidSelectedInterval(DateTimeRange oldSelection, TimeSpan scaleDuration, DateTime start, DateTime end)
		{
			if (oldSelection.IsEmpty)
				return new DateTimeRange(start, start + scaleDuration);

			if (oldSelection.Start.Date >= start && oldSelection.End.Date <= end) {
				if(oldSelection.Duration != TimeSpan.Zero)
					return oldSelection;
				DateTime newStart = start + oldSelection.Start.TimeOfDay;
				return new DateTimeRange(newStart, newStart + scaleDuration);
			}

			DateTime newSelectionStart = start + oldSelection.Start.TimeOfDay;
			TimeSpan duration = oldSelection.Duration;
			if(duration == TimeSpan.Zero)
				duration = scaleDuration;
			return new DateTimeRange(newSelectionStart, newSelectionStart + duration);
		}

		/// <summary>
		/// Returns the plain selection reshaped for the view CalculateView expects. First it drops
		/// days outside the limit interval. For a month view it expands to month days from the
		/// first date and caps them. For other views it normalizes the days through day intervals
		/// and caps them by the non-consecutive limit.
		/// </summary>
		static IList<DateTime> ValidateCore(SchedulerDateNavigatorStyleSettings styleSettings, IList<DateTime> selectedDates)
		{
			SchedulerControl scheduler = styleSettings.Scheduler;
			if (scheduler == null)
				return selectedDates;

			if (scheduler.IsCustomLimitInterval)
				selectedDates = DaysHelper.CreateValidDatesByDayRange(selectedDates, scheduler.LimitInterval);
			ViewBase view = CalculateView(scheduler, selectedDates);
			// A selection emptied by the limit interval is returned as the empty list.
			if (view == null || selectedDates.Count == 0)
				return selectedDates;

			int maxSelectedNonConsecutiveDates = styleSettings.MaxSelectedNonConsecutiveDates;
			if (view is MonthView) {
				int maxSelectedConsecutiveWeeks = styleSettings.MaxSelectedConsecutiveWeeks;
				IList<DateTime> days = DaysHelper.CreateMonthDays(selectedDates[0], selectedDates.Count, scheduler.FirstDayOfWeek);
				int max = -1;
				// The consecutive-weeks cap takes precedence. For example, 2 weeks gives a cap of
				// 14 days, and only when it is unset does the non-consecutive cap apply.
				if (maxSelectedConsecutiveWeeks > 0)
					max = maxSelectedConsecutiveWeeks * 7;
				else if (maxSelectedNonConsecutiveDates > 0)
					max = maxSelectedNonConsecutiveDates;
				if(max <= 0)
					return days;

				if (days.Count > max) {
					// An empty LastSelectedDates means there is no earlier selection to fall back
					// to, so the first max days are kept instead.
					if (styleSettings.LastSelectedDates.Count == 0)
						return DaysHelper.CreateFirstDays(days, max);
					days = styleSettings.LastSelectedDates;
					// A previous selection shorter than a week is expanded again into month days
					// from its first date before being capped.
					if (days.Count < 7)
						days = DaysHelper.CreateMonthDays(days[0], days.Count, scheduler.FirstDayOfWeek);
				}

				if (days.Count > max)
					return DaysHelper.CreateFirstDays(days, max);
				return days;
			}
			else {
				IList<DateTime> days = DaysHelper.CreateDays(VisibleIntervalsHelper.CreateDaysIntervals(selectedDates));
				if(maxSelectedNonConsecutiveDates <= 0)
					return days;

				// An over-cap selection is replaced by the previous one, which is then trimmed
				// only if it too exceeds the cap.
				if (days.Count > maxSelectedNonConsecutiveDates)
					days = styleSettings.LastSelectedDates;
				if (days.Count > maxSelectedNonConsecutiveDates)
					return DaysHelper.CreateFirstDays(days, maxSelectedNonConsecutiveDates);
				return days;
			}
        }

		/// <summary>
		/// With a single view, the active view is returned. Seven or more continuous dates prefer a
		/// MonthView, and any other selection prefers a DayView. If the preferred view is absent,
		/// the active view is returned.
		/// </summary>
		static ViewBase CalculateView(SchedulerControl scheduler, IList<DateTime> selectedDates)
		{
			IList<ViewBase> views = scheduler.Views;
			if (views.Count == 1)
				return scheduler.ActiveView;

			if (selectedDates.Count >= 7 && DaysHelper.IsContinuousDays(selectedDates)) {
				ViewBase monthView = FindView(views, typeof(MonthView));
				if (monthView != null)
					return monthView;
			}
			else {
				ViewBase dayView = FindView(views, typeof(DayView));
				if (dayView != null)
					return dayView;
			}
			return scheduler.ActiveView;
		}

		/// <summary>
		/// Matches the exact runtime type, so derived view types are not found. Returns the first
		/// match, or null when none matches.
		/// </summary>
		static ViewBase FindView(IList<ViewBase> views, Type viewType)
		{
			foreach (ViewBase view in views)
				if (view.GetType() == viewType)
					return view;
			return null;
		}
		#endregion
    }
}
