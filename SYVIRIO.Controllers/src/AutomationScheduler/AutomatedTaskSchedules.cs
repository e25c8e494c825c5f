/*
 * Turns the stored automation tasks into calendar appointments, and looks tasks up or deletes
 * them, all through ScheduledTaskController. Each query reloads the full task list through
 * LoadTasksAsync. PopulateScheduledTasks sends every task through
 * ConvertTaskScheduleToAppointment, which drops run-now tasks and hands the rest to
 * ConvertPeriodicTask. That method fixes the start time and subject, while BuildRecurrence and
 * ConvertWeek translate the scheduler's interval settings into calendar recurrence values. No
 * state is kept between calls.
 */
namespace SYVIRIO.Controllers.AutomationScheduler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using SYVIRIO.Controllers.CalendarSchedule;
    using SYVIRIO.Controllers.Scheduler;
    using SYVIRIO.Controllers.TaskSchedulerWrapper;
    using WeeksOfMonth = SYVIRIO.Controllers.Scheduler.WeeksOfMonth;

    /// <summary>Provides helpers to delete and query scheduled automation tasks.</summary>
    public static class AutomatedTaskSchedules
    {
        /// <summary>
        /// Deletes the scheduled task asynchronously.
        /// </summary>
        /// <param name="task">Metadata for the task that should be removed.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns><see cref="Task"/> that completes when the scheduler entry has been removed.</returns>
        public static Task DeleteTaskAsync(ScheduledTask task, CancellationToken cancellationToken)
        {
            return ScheduledTaskController.DeleteTaskAsync(task, cancellationToken);
        }

        /// <summary>Returns the scheduled task that matches the specified identifier.</summary>
        /// <param name="id">Identifier of the task to locate.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>The matching <see cref="ScheduledTask"/> instance, or <see langword="null"/> when not found.</returns>
        public static async Task<ScheduledTask?> GetTaskByIdAsync(string id, CancellationToken cancellationToken)
        {
            // Every lookup reloads the whole task list and scans it, so repeated calls each go
            // back to the controller.
            IReadOnlyList<ScheduledTask> allScheduledTasks = await LoadTasksAsync(cancellationToken).ConfigureAwait(false);

            // Matching is ordinal, so it is case-sensitive, and it is done on TaskName. If names
            // repeat, the first loaded task wins, and no match yields null.
            return allScheduledTasks.FirstOrDefault(task => id.Equals(task.TaskName, StringComparison.Ordinal));
        }

        /// <summary>Enumerates all automation tasks and converts them to appointments for the calendar UI.</summary>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>A read-only list of <see cref="AppointmentInfo"/> instances.</returns>
        public static async Task<IReadOnlyList<AppointmentInfo>> PopulateScheduledTasks(CancellationToken cancellationToken)
        {
            IReadOnlyList<ScheduledTask> allScheduledTasks = await LoadTasksAsync(cancellationToken).ConfigureAwait(false);

            // Run-now tasks come back as null from the converter and are filtered out here, so the
            // result can be shorter than the task list. The null-forgiving operator only silences
            // the nullable warning after that filter.
            return allScheduledTasks
                .Select(ConvertTaskScheduleToAppointment)
                .Where(item => item != null)
                .ToArray()!;
        }

        private static CalendarRecurrenceInfo BuildRecurrence(Schedule schedule, DateTime start)
        {
            // Interval types other than the three handled below keep these defaults: Yearly, with
            // DayNumber and Periodicity of 0 and no week data.
            CalendarRecurrenceType recurrenceType = CalendarRecurrenceType.Yearly;
            int dayNumber = 0;
            int periodicity = 0;
            CalendarWeekDays? weekDays = null;
            CalendarWeekOfMonth weekOfMonth = CalendarWeekOfMonth.None;

            switch (schedule.IntervalType)
            {
                case IntervalType.MonthlyOnSpecificDaysOfMonth:
                    recurrenceType = CalendarRecurrenceType.Monthly;
                    // Taking the base-2 logarithm, truncating it and adding one turns the value
                    // into a day number. A value of 4 gives log 2, so day 3. A value of 5 gives
                    // about 2.32, which truncates to 2, so also day 3; only the highest set bit
                    // counts.
                    dayNumber = (int)Math.Log(schedule.DaysOfMonth, 2) + 1;
                    periodicity = 1;
                    break;
                case IntervalType.MonthlyOnRelativeDaysOfMonth:
                    recurrenceType = CalendarRecurrenceType.Monthly;
                    periodicity = 1;
                    weekOfMonth = ConvertWeek(schedule.WeeksOfMonth);
                    // The cast keeps the numeric value, so CalendarWeekDays must use the same bit
                    // values as the scheduler's days of week. The same cast is used in the weekly
                    // case.
                    weekDays = (CalendarWeekDays)schedule.DaysOfWeek;
                    break;
                case IntervalType.DailyOnSpecifiedDays:
                    // Periodicity is 1 for the weekly case, as for the monthly cases.
                    recurrenceType = CalendarRecurrenceType.Weekly;
                    periodicity = 1;
                    weekDays = (CalendarWeekDays)schedule.DaysOfWeek;
                    break;
            }

            CalendarRecurrenceInfo result = new CalendarRecurrenceInfo { Start = start, Type = recurrenceType, DayNumber = dayNumber, Periodicity = periodicity };

            // These optional properties are set only when a case chose them. ConvertWeek maps
            // unknown weeks to None, which leaves WeekOfMonth at its default.
            if (weekOfMonth != CalendarWeekOfMonth.None)
            {
                result.WeekOfMonth = weekOfMonth;
            }

            if (weekDays.HasValue)
            {
                result.WeekDays = weekDays.Value;
            }

            return result;
        }

        private static AppointmentInfo ConvertPeriodicTask(ScheduledTask task, Schedule schedule)
        {
            // With no start boundary the series starts today, and TimeOfDay is added on top: a
            // null boundary with 02:30 gives today at 02:30. A boundary that already carries a
            // time is shifted further by TimeOfDay.
            DateTime start = schedule.StartBoundary ?? DateTime.Today;

            start += schedule.TimeOfDay ?? TimeSpan.Zero;
            CalendarRecurrenceInfo recurrenceInfo = BuildRecurrence(schedule, start);

            string subject;

            // A user description takes priority over the type-based label. None and Custom share
            // one label, and types outside the listed ones get the Unknown label.
            if (!string.IsNullOrWhiteSpace(task.UserDescription))
            {
                subject = task.UserDescription;
            }
            else
            {
                switch (task.TaskType)
                {
                    case TaskType.None:
                    case TaskType.Custom:
                        subject = Properties.Resources.Custom;
                        break;
                    case TaskType.Cve:
                        subject = Properties.Resources.Cve;
                        break;
                    case TaskType.RecommendedProducts:
                        subject = Properties.Resources.RecommendedProducts;
                        break;
                    default:
                        subject = Properties.Resources.Unknown;
                        break;
                }
            }

            // End equals Start, so each occurrence has zero length. Description carries TaskName,
            // the same key GetTaskByIdAsync matches on.
            AppointmentInfo result = new AppointmentInfo(AppointmentInfoType.Pattern)
            {
                Subject = subject,
                Description = task.TaskName,
                LabelId = 1,
                Start = start,
                End = start,
                RecurrenceInfo = recurrenceInfo,
            };

            return result;
        }

        private static AppointmentInfo? ConvertTaskScheduleToAppointment(ScheduledTask task)
        {
            Schedule schedule = task.Schedule;

            // Run-now tasks have no recurring slot on the calendar, so they yield null and
            // PopulateScheduledTasks drops them.
            if (schedule.IsRunNow)
            {
                return null;
            }

            return ConvertPeriodicTask(task, schedule);
        }

        private static CalendarWeekOfMonth ConvertWeek(WeeksOfMonth weeksOfMonth)
        {
            switch (weeksOfMonth)
            {
                case WeeksOfMonth.First:
                    return CalendarWeekOfMonth.First;
                case WeeksOfMonth.Second:
                    return CalendarWeekOfMonth.Second;
                case WeeksOfMonth.Third:
                    return CalendarWeekOfMonth.Third;
                case WeeksOfMonth.Fourth:
                    return CalendarWeekOfMonth.Fourth;
                case WeeksOfMonth.Last:
                    return CalendarWeekOfMonth.Last;
                default:
                    return CalendarWeekOfMonth.None;
            }
        }

        /// <summary>
        /// Returns the controller's List as is, and callers only read it.
        /// </summary>
        private static Task<List<ScheduledTask>> LoadTasksAsync(CancellationToken cancellationToken)
        {
            return ScheduledTaskController.LoadTasksAsync(cancellationToken);
        }
    }
}
