/*
 * Turns deployment records into calendar appointments. PopulateScheduledDeployments reads the
 * scheduled deployments and passes each enabled one to MakeScheduledDeployment, which builds a
 * parent Pattern appointment and asks BuildAppointmentSchedule for child appointments; if none
 * come back as a list, the parent itself is used. For automatic deployments the schedule text is
 * split into a start half and a recurrence half, each hex value is widened to a 32-character
 * binary string, and fixed character ranges of those strings become the start, end and recurrence
 * settings. Other deployments read a yyyyMMddHHmmss timestamp into a single appointment. Some
 * recurrence builders change the parent's RecurrenceInfo in place and return null, while others
 * return explicit appointment lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MELRERO.Core;
using SYVIRIO.Controllers.CalendarSchedule;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.Controllers.DeploymentSchedule
{
    /// <summary>
    /// The deployment schedules class.
    /// </summary>
    public static class DeploymentSchedules
    {
        /// <summary>
        /// Creates the appointment schedule.
        /// </summary>
        /// <param name="appointment">The appointment.</param>
        /// <param name="schedule">The schedule.</param>
        /// <param name="lastRunTime">The last run time.</param>
        /// <param name="isAutoDeployment">if set to <c>true</c> [is automatic deployment].</param>
        /// <returns>Returns the appointments for the input schedule.</returns>
        public static IReadOnlyList<AppointmentInfo> BuildAppointmentSchedule(AppointmentInfo appointment, string? schedule, string? lastRunTime, bool isAutoDeployment)
        {
            // Only the appointment is required; schedule and lastRunTime may be null, and each
            // null or empty case leads to a different branch below.
            Argument.NotNull(appointment, nameof(appointment));

            IReadOnlyList<AppointmentInfo>? appointments = null;
            if (isAutoDeployment)
            {
                // An automatic deployment without a schedule falls back to its last run time as
                // one timestamp entry, and with neither it yields an empty list.
                if (string.IsNullOrEmpty(schedule))
                {
                    if (!string.IsNullOrEmpty(lastRunTime))
                        return BuildAppointmentDeployment(appointment, lastRunTime);
                    else
                        return Array.Empty<AppointmentInfo>();
                }
                // Both halves come back empty when the schedule is too short (under 8 characters
                // for the start, under 16 for the recurrence), so the check below treats that as a
                // parse error.
                var start = GetScheduleStart(schedule);
                var recurrence = GetScheduleRecurrence(schedule);
                if (string.IsNullOrEmpty(start) || string.IsNullOrEmpty(recurrence))
                {
                    Logging.WriteLog(Resources.ErrorParsingDeploymentSchedule_2, appointment.Subject, schedule);
                    return Array.Empty<AppointmentInfo>();
                }
                // An empty result here means the half was not valid hex.
                string binaryStart = HexStringToBinaryString32(start);
                string binaryRecurrence = HexStringToBinaryString32(recurrence);
                if (string.IsNullOrEmpty(binaryStart) || string.IsNullOrEmpty(binaryRecurrence))
                {
                    Logging.WriteLog(Resources.ErrorParsingDeploymentSchedule_2, appointment.Subject, schedule);
                    return Array.Empty<AppointmentInfo>();
                }
                // This must run before the recurrence builders, because they copy
                // appointment.Start into RecurrenceInfo and the offset builder measures End minus
                // Start.
                if (!BuildAppointmentTime(appointment, binaryStart, binaryRecurrence))
                {
                    Logging.WriteLog(Resources.ErrorParsingDeploymentSchedule_2, appointment.Subject, schedule);
                    return Array.Empty<AppointmentInfo>();
                }
                // Null here means the recurrence was written onto the parent itself, or the type
                // code was unknown; MakeScheduledDeployment then shows the parent.
                appointments = BuildAppointmentRecurrence(appointment, binaryRecurrence);
            }
            else
                appointments = BuildAppointmentDeployment(appointment, schedule);
            // Non-automatic deployments read the schedule text itself as a yyyyMMddHHmmss
            // timestamp.
            return appointments;
        }

        /// <summary>
        /// Populates the scheduled deployments.
        /// </summary>
        /// <param name="commandsFactory">The commands factory.</param>
        /// <param name="sccmConnection">The SCCM connection.</param>
        /// <returns>Returns the list of appointments in existence.</returns>
        public static IReadOnlyList<AppointmentInfo> PopulateScheduledDeployments(ISccmCommandsFactory commandsFactory, ISccmConnection sccmConnection)
        {
            Argument.NotNull(commandsFactory, nameof(commandsFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            var appointments = new List<AppointmentInfo>();
            // The commands object is disposed once the scan ends, so all results are gathered into
            // the list before it closes.
            using (var sccmCommands = commandsFactory.CreateSccmCommands(sccmConnection))
            {
                foreach (var deployment in sccmCommands.FindScheduledDeployments())
                {
                    // Disabled deployments add nothing, not even a parent appointment.
                    if (deployment.Enabled)
                        appointments.AddRange(MakeScheduledDeployment(deployment));
                }
            }

            return appointments;
        }

        private static AppointmentInfo[] BuildAppointmentDeployment(AppointmentInfo appointment, string? schedule)
        {
            // The result starts and ends at the parsed schedule date, and LabelId 2
            // marks it apart from the parent's label 1.
            var start = ParseDeploymentStart(schedule);
            return new[] { new AppointmentInfo(AppointmentInfoType.Normal) { Start = start, End = start, Subject = appointment.Subject, Description = appointment.Description, LabelId = 2 } };
        }

        private static void BuildAppointmentRecurInterval(AppointmentInfo appointment, string binaryRecurrence)
        {
            // Period fields: minutes in characters 13–18, hours in 19–23, days in 24–28. For
            // example, 30 minutes, 2 hours and 1 day give 30 + 60 × (2 + 24) = 1590 minutes.
            int minutes = Convert.ToInt32(binaryRecurrence.Substring(13, 6), 2);
            int hours = Convert.ToInt32(binaryRecurrence.Substring(19, 5), 2);
            int days = Convert.ToInt32(binaryRecurrence.Substring(24, 5), 2);

            // With a minutely type, Periodicity holds the total interval in minutes.
            appointment.RecurrenceInfo.Type = CalendarRecurrenceType.Minutely;
            appointment.RecurrenceInfo.Start = appointment.Start;
            appointment.RecurrenceInfo.Periodicity = minutes + (60 * (hours + (24 * days)));
            appointment.RecurrenceInfo.Range = CalendarRecurrenceRange.NoEndDate;
        }

        private static void BuildAppointmentRecurMonthlyByDate(AppointmentInfo appointment, string binaryRecurrence)
        {
            // Day of month is in characters 13–17 and the month interval is in 18–21.
            int dayOfMonth = Convert.ToInt32(binaryRecurrence.Substring(13, 5), 2);
            int monthInterval = Convert.ToInt32(binaryRecurrence.Substring(18, 4), 2);
            if (dayOfMonth > 31)
            {
                appointment.Type = AppointmentInfoType.Normal;
                return;
            }

            appointment.RecurrenceInfo.Type = CalendarRecurrenceType.Monthly;
            appointment.RecurrenceInfo.Start = appointment.Start;
            // A stored day of zero becomes day 31.
            appointment.RecurrenceInfo.DayNumber = dayOfMonth == 0 ? 31 : dayOfMonth;
            appointment.RecurrenceInfo.Periodicity = monthInterval;
            appointment.RecurrenceInfo.WeekOfMonth = CalendarWeekOfMonth.None;
            appointment.RecurrenceInfo.Range = CalendarRecurrenceRange.NoEndDate;
        }

        private static IReadOnlyList<AppointmentInfo>? BuildAppointmentRecurMonthlyByOffset(AppointmentInfo appointment, string binaryRecurrence)
        {
            // Fields: weekday in characters 13–15 minus one, month interval in 16–19, week ordinal
            // in 20–22 and day offset in 23–25. The weekday is compared with DayOfWeek numbering
            // in FindOffsetFromNthWeekdayOfMonth.
            int weekDay = Convert.ToInt32(binaryRecurrence.Substring(13, 3), 2) - 1;
            int ordinal = Convert.ToInt32(binaryRecurrence.Substring(20, 3), 2);
            int monthInterval = Convert.ToInt32(binaryRecurrence.Substring(16, 4), 2);

            int offset = Convert.ToInt32(binaryRecurrence.Substring(23, 3), 2); // Any positive offset.

            // An out-of-range weekday or ordinal turns the parent into a Normal appointment and
            // returns null, so the parent is shown once without recurrence.
            if (weekDay > 6 || ordinal > 5)
            {
                appointment.Type = AppointmentInfoType.Normal;
                return null;
            }

            // If the specificed offset is zero, go back to simple recurrence pattern, just without the offset.
            if (offset == 0)
            {
                appointment.RecurrenceInfo.Type = CalendarRecurrenceType.Monthly;
                appointment.RecurrenceInfo.Start = appointment.Start;
                // Ordinal 0 means the last week; values 1–5 are cast directly.
                appointment.RecurrenceInfo.WeekOfMonth = ordinal == 0 ? CalendarWeekOfMonth.Last : (CalendarWeekOfMonth)ordinal;
                // The weekday becomes a single bit flag, for example weekDay 2 gives 4.
                appointment.RecurrenceInfo.WeekDays = (CalendarWeekDays)Math.Pow(2, weekDay);
                appointment.RecurrenceInfo.Periodicity = monthInterval;
                appointment.RecurrenceInfo.Range = CalendarRecurrenceRange.NoEndDate;

                return null;
            }

            // The specified offset means that every instance of the meeting is going to have a *different* date, meeting length and it might even not show up in some specific months (e.g. offset of three and meeting is on Tue/5).
            // As Outlook as no concept for this pattern we need to define the other appointments ourselves.

            var appointments = new List<AppointmentInfo>();

            // Each generated occurrence keeps the parent's duration.
            var length = appointment.End.Subtract(appointment.Start);
            // Tries the start's own month first, and moves on by one month interval if that match
            // falls before the start.
            var recurrenceStart = FindOffsetFromNthWeekdayOfMonth(appointment.Start, weekDay, ordinal, offset);

            if (recurrenceStart < appointment.Start)
                recurrenceStart = FindOffsetFromNthWeekdayOfMonth(appointment.Start.AddMonths(monthInterval), weekDay, ordinal, offset);

            // Occurrences are generated up to two years past the current clock time, so the list
            // depends on when this runs.
            var recurrenceEnd = DateTime.Now.AddYears(2);

            while (recurrenceStart < recurrenceEnd)
            {
                // Each copy is a Normal appointment carrying the parent's subject, description and
                // label.
                var a = new AppointmentInfo(AppointmentInfoType.Normal);

                a.Start = recurrenceStart;
                a.End = a.Start + length;
                a.Subject = appointment.Subject;
                a.Description = appointment.Description;
                a.LabelId = appointment.LabelId;

                appointments.Add(a);

                // Each next occurrence is found from the previous one's month plus the interval;
                // FindOffsetFromNthWeekdayOfMonth resets the day to 1, so day clamping by
                // AddMonths has no effect.
                recurrenceStart = FindOffsetFromNthWeekdayOfMonth(recurrenceStart.AddMonths(monthInterval), weekDay, ordinal, offset);
            }

            return appointments;
        }

        private static void BuildAppointmentRecurMonthlyByWeekday(AppointmentInfo appointment, string binaryRecurrence)
        {
            int weekDay = Convert.ToInt32(binaryRecurrence.Substring(13, 3), 2) - 1;
            int ordinal = Convert.ToInt32(binaryRecurrence.Substring(20, 3), 2);
            int monthInterval = Convert.ToInt32(binaryRecurrence.Substring(16, 4), 2);

            if (weekDay > 6 || ordinal > 5)
            {
                appointment.Type = AppointmentInfoType.Normal;
                return;
            }

            appointment.RecurrenceInfo.Type = CalendarRecurrenceType.Monthly;
            appointment.RecurrenceInfo.Start = appointment.Start;
            appointment.RecurrenceInfo.WeekOfMonth = ordinal == 0 ? CalendarWeekOfMonth.Last : (CalendarWeekOfMonth)ordinal;
            appointment.RecurrenceInfo.WeekDays = (CalendarWeekDays)(int)Math.Pow(2, weekDay);
            appointment.RecurrenceInfo.Periodicity = monthInterval;
            appointment.RecurrenceInfo.Range = CalendarRecurrenceRange.NoEndDate;
        }

        /// <summary>
        /// Returns a copy rather than the parent, so the Pattern parent is left out of the results
        /// for this type.
        /// </summary>
        private static IReadOnlyList<AppointmentInfo>? BuildAppointmentRecurNone(AppointmentInfo appointment)
        {
            // There is no recurring pattern, just a single appointment.

            var appointments = new List<AppointmentInfo>();
            var a = new AppointmentInfo(AppointmentInfoType.Normal);

            a.Start = appointment.Start;
            a.End = appointment.End;
            a.Subject = appointment.Subject;
            a.Description = appointment.Description;
            a.LabelId = appointment.LabelId;

            appointments.Add(a);

            return appointments;
        }

        private static IReadOnlyList<AppointmentInfo>? BuildAppointmentRecurrence(AppointmentInfo appointment, string binaryRecurrence)
        {
            // Type codes 1 to 6 map to builders. Codes 1 and 6 return lists, codes 2 to 5 work in
            // place, and any other code falls through to null.
            switch (GetRecurrenceType(binaryRecurrence))
            {
                case 1:
                    return BuildAppointmentRecurNone(appointment);

                case 2:
                    BuildAppointmentRecurInterval(appointment, binaryRecurrence);
                    break;

                case 3:
                    BuildAppointmentRecurWeekly(appointment, binaryRecurrence);
                    break;

                case 4:
                    BuildAppointmentRecurMonthlyByWeekday(appointment, binaryRecurrence);
                    break;

                case 5:
                    BuildAppointmentRecurMonthlyByDate(appointment, binaryRecurrence);
                    break;

                case 6:
                    return BuildAppointmentRecurMonthlyByOffset(appointment, binaryRecurrence);
            }

            return null;
        }

        private static void BuildAppointmentRecurWeekly(AppointmentInfo appointment, string binaryRecurrence)
        {
            const int sat = 6;


            // Day of week is in characters 13–15 minus one, and the week interval is in 16–18.
            int dayOfWeek = Convert.ToInt32(binaryRecurrence.Substring(13, 3), 2) - 1;
            int weekInterval = Convert.ToInt32(binaryRecurrence.Substring(16, 3), 2);

            // A day past Saturday (index 6) makes the parent a one-off Normal appointment.
            if (dayOfWeek > sat)
            {
                appointment.Type = AppointmentInfoType.Normal;
                return;
            }

            appointment.RecurrenceInfo.Type = CalendarRecurrenceType.Weekly;
            appointment.RecurrenceInfo.Start = appointment.Start;
            // The day becomes one bit flag, for example dayOfWeek 3 gives 8.
            appointment.RecurrenceInfo.WeekDays = (CalendarWeekDays)(int)Math.Pow(2, dayOfWeek);
            appointment.RecurrenceInfo.Periodicity = weekInterval;
            appointment.RecurrenceInfo.Range = CalendarRecurrenceRange.NoEndDate;
        }

        private static bool BuildAppointmentTime(AppointmentInfo appointment, string binaryStart, string binaryRecurrence)
        {
            // Start half fields: minute 0–5, hour 6–10, day 11–15, month 16–19, years since 1970
            // in 20–25, and duration minutes 26–31. From the recurrence half it takes duration
            // hours 0–4, duration days 5–9 and a UTC flag at 31.
            int minute = Convert.ToInt32(binaryStart.Substring(0, 6), 2);
            int hour = Convert.ToInt32(binaryStart.Substring(6, 5), 2);
            int day = Convert.ToInt32(binaryStart.Substring(11, 5), 2);
            int month = Convert.ToInt32(binaryStart.Substring(16, 4), 2);
            int year = Convert.ToInt32(binaryStart.Substring(20, 6), 2) + 1970;
            int duration = Convert.ToInt32(binaryStart.Substring(26, 6), 2);
            bool utc = Convert.ToInt32(binaryRecurrence.Substring(31, 1), 2) == 1;
            int durationHours = Convert.ToInt32(binaryRecurrence.Substring(0, 5), 2);
            int durationDays = Convert.ToInt32(binaryRecurrence.Substring(5, 5), 2);

            // A false result makes BuildAppointmentSchedule log a parse error and return no
            // appointments.
            if (minute > 59 || hour > 23 || day > 31 || month > 12) // Some sanity checks
                return false;

            // The UTC flag decides whether the start is stored as Utc or Local.
            appointment.Start = new DateTime(year, month, day, hour, minute, 0, utc ? DateTimeKind.Utc : DateTimeKind.Local);
            // For example, 30 duration minutes and 1 duration hour put End 30 + 60 × 1 = 90
            // minutes after Start.
            appointment.End = appointment.Start.AddMinutes(duration + (60 * (durationHours + (24 * durationDays))));

            return true;
        }

        /// <summary>
        /// For example, if the 1st is a Wednesday (3) and we want Tuesday (2) of week 2 with offset
        /// 3: diff = 7 − 3 + 2 = 6 reaches the 7th, adding 7 reaches the 14th, and adding 3 gives
        /// the 17th.
        /// </summary>
        private static DateTime FindOffsetFromNthWeekdayOfMonth(DateTime date, int weekDay, int week, int offset)
        {
            // Given a date, weekday offset (absolute), week number and weekday offset (relative), it finds
            // the first occurrence of a date that matches this parameters.

            int diff = 0;
            // Restarts at day 1 of the given month and keeps its time of day.
            var next = new DateTime(date.Year, date.Month, 1, date.Hour, date.Minute, date.Second);
            int dayOfWeek = (int)next.DayOfWeek;

            if (dayOfWeek < weekDay)
                diff += weekDay - dayOfWeek;
            else
            if (dayOfWeek > weekDay)
                diff += 7 - dayOfWeek + weekDay;

            // Week 0, used for the last week, takes the fifth occurrence when it is still in this
            // month, else the fourth.
            if (week == 0)
            {
                // Four weeks after the first match is the fifth occurrence; if that spills into
                // the next month, step back one week to the fourth.
                diff += 7 * 4;
                if (next.AddDays(diff).Month != date.Month)
                    diff -= 7;
            }
            else
                diff += 7 * (week - 1);
            diff += offset;

            next = next.AddDays(diff);

            // Subtracting the day number lands on the last day of the previous month, so an offset
            // that passes the month end is clamped to that month's last day.
            if (next.Month != date.Month)
                next = next.AddDays(-1 * next.Day); // We went over border: goto last day of month.

            return next;
        }

        private static int GetRecurrenceType(string binaryRecurrence)
        {
            const int recurOffset = 10;
            const int recurLength = 3;

            // The "RecurrenceType" is coded in 3 bits at offset 10 of the binary recurring string.
            string recurrence = binaryRecurrence.Substring(recurOffset, recurLength);

            // Three bits give 0–7, but BuildAppointmentRecurrence only handles 1–6.
            return Convert.ToInt32(recurrence, 2);
        }

        /// <summary>
        /// Characters 8–15 hold the recurrence half.
        /// </summary>
        private static string GetScheduleRecurrence(string schedule)
        {
            // For some unknown reason SCCM chooses to hexadecimally encode values. We only need the recurring part.
            // This part is the last 8 characters of the schedule string, which is always 16 characters long.
            return schedule.Length >= 16 ? schedule.Substring(8, 8) : string.Empty;
        }

        private static string GetScheduleStart(string schedule)
        {
            // For some unknown reason SCCM chooses to hexadecimally encode values. We only need the start time.
            // This part is the first 8 characters of the schedule string, which is always 16 characters long.
            return schedule.Length >= 8 ? schedule.Substring(0, 8) : string.Empty;
        }

        /// <summary>
        /// For example, "1F" parses to 31 and gives "11111", which is padded with 27 zeros.
        /// Left-padding keeps every fixed character index counted from the most significant bit.
        /// </summary>
        private static string HexStringToBinaryString32(string hex)
        {
            // Convert the hexadecimal to binary and pad the result to at least 32 characters with zeroes at the beginning.
            if (!long.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var dumbInt64))
                return string.Empty;
            // Base-2 conversion drops leading zeros, which is why the padding below is needed.
            string dumbString = Convert.ToString(dumbInt64, 2);

            if (dumbString.Length < 32)
            {
                var sb = new StringBuilder(32);

                sb.Append('0', 32 - dumbString.Length);
                sb.Append(dumbString);
                dumbString = sb.ToString();
            }

            return dumbString;
        }

        private static IReadOnlyList<AppointmentInfo> MakeScheduledDeployment(UpdateDeployment deployment)
        {
            // The parent carries label 1 and the raw schedule, and may be returned itself or
            // replaced by child appointments.
            var parentAppointment = new AppointmentInfo(AppointmentInfoType.Pattern);

            parentAppointment.Subject = deployment.Name;
            // The description has two localized lines: the deployment description, then the
            // collection name.
            parentAppointment.Description = $"{string.Format(CultureInfo.CurrentCulture, Resources.DeploymentDescription_1, deployment.Description)}{Environment.NewLine}{string.Format(CultureInfo.CurrentCulture, Resources.DeploymentCollection_1, deployment.CollectionName)}";
            parentAppointment.LabelId = 1;
            parentAppointment.Schedule = deployment.Schedule;

            var appointments = new List<AppointmentInfo>();
            IReadOnlyList<AppointmentInfo>? childrenAppointments = null;
            // A null schedule skips building entirely, so the parent stands alone.
            if (deployment.Schedule != null)
            {
                childrenAppointments = BuildAppointmentSchedule(
                    parentAppointment,
                    deployment.Schedule,
                    deployment.LastRunTime,
                    deployment.IsAutoDeployment
                );
            }
            // An empty list from BuildAppointmentSchedule is not null, so after a parse error this
            // deployment adds no appointment at all.
            if (childrenAppointments != null)
                appointments.AddRange(childrenAppointments);
            else
            {
                // No separate appointments were built: use the parent appointment itself.
                appointments.Add(parentAppointment);
            }

            return appointments;
        }

        /// <summary>
        /// Reads the first 14 characters as invariant-culture integers; shorter or non-numeric text
        /// makes Substring or Convert throw. The result has unspecified DateTimeKind.
        /// </summary>
        private static DateTime ParseDeploymentStart(string? schedule)
        {
            // yyyyMMddHHmmss is the first wmic output digits

            int year = Convert.ToInt32(schedule.Substring(0, 4), CultureInfo.InvariantCulture);
            int month = Convert.ToInt32(schedule.Substring(4, 2), CultureInfo.InvariantCulture);
            int day = Convert.ToInt32(schedule.Substring(6, 2), CultureInfo.InvariantCulture);
            int hour = Convert.ToInt32(schedule.Substring(8, 2), CultureInfo.InvariantCulture);
            int minute = Convert.ToInt32(schedule.Substring(10, 2), CultureInfo.InvariantCulture);
            int second = Convert.ToInt32(schedule.Substring(12, 2), CultureInfo.InvariantCulture);

            return new DateTime(year, month, day, hour, minute, second);
        }
    }
}
