/*
 * Finds which scheduler appointments collide in time and resources with an edited, newly created
 * or dragged appointment. CreateIntersectedAppointments serves an edited or new item and
 * CreateDragIntersectedAppointments a dragged one; both filter by resources, then by time. Plain
 * appointments are tested by interval overlap, while recurring patterns are expanded into
 * occurrences through a PatternController, which is the scheduler's shared one when the pattern is
 * registered there and otherwise a throwaway controller that is emptied again before the call
 * returns. Two patterns are first compared rule by rule: the recurrence settings are split into
 * RecPart pieces, and one pair of same-typed pieces that can never coincide proves the patterns
 * disjoint. Only when that test passes and a pattern has an end are their occurrences enumerated
 * and merge-walked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal {
    /// <summary>
    /// Holds no state: every temporary PatternController it builds lives only for the duration of
    /// one call.
    /// </summary>
    internal static class IntersectionHelper {
        /// <summary>
        /// sourceItem is the appointment as stored and cloneItem the copy whose new time and
        /// resources are tested. The candidate list defaults to every scheduler item. A pattern hit
        /// is the pattern itself, while a pattern hit by a plain clone shows up as its individual
        /// occurrences and exceptions.
        /// </summary>
        public static List<AppointmentItem> CreateIntersectedAppointments(SchedulerControl scheduler, AppointmentItem sourceItem, AppointmentItem cloneItem, List<AppointmentItem> appointments = null, bool isNew = false) {
            List<AppointmentItem> intersectedAppointments = new List<AppointmentItem>();
            bool showOnlyResourceAppointments = scheduler.ShowOnlyResourceAppointments;
            if (appointments == null) appointments = scheduler.AppointmentItems.ToList();
            // Unless the item is new, the stored original is dropped by reference, so the clone is
            // never matched against its own stored self.
            appointments = isNew ? appointments : appointments.Where(a => a != sourceItem).ToList();
            // Shared controller of the scheduler; the helpers below use it only for patterns
            // registered in it and fall back to throwaway controllers otherwise.
            PatternController<AppointmentItem> controller = scheduler.AppointmentItems.PatternController;
            if (cloneItem.Type == AppointmentType.Pattern) {
                // Overall span covered by the clone's pattern, used as a cheap pre-filter for
                // plain appointments before any occurrences are generated.
                DateTimeRange queryInterval = GetAppointmentQueryInterval(cloneItem);
                foreach (AppointmentItem appt in appointments) {
                    bool intersectsByResources = AreIntersectingByResources(showOnlyResourceAppointments, cloneItem, appt);
                    if (appt.Type == AppointmentType.Pattern) {
                        // The && order matters: the costly rule and occurrence comparison runs
                        // only when the resources already overlap.
                        if (intersectsByResources && AreIntersectingPatternsByIntervals(controller, appt, cloneItem))
                            intersectedAppointments.Add(appt);
                    } else {
                        DateTimeRange apptInterval = appt.Interval;
                        // The plain appointment is added as a whole when at least one occurrence
                        // or exception of the clone pattern is produced for its interval; the
                        // cheap span check runs first.
                        if (AreIntersectsWith(apptInterval, queryInterval) && intersectsByResources && HasOccurrencesAndExceptions(controller, cloneItem, apptInterval))
                            intersectedAppointments.Add(appt);
                    }
                }
            } else {
                // A plain clone is tested against its own single interval.
                DateTimeRange appointmentInterval = cloneItem.Interval;
                foreach (AppointmentItem appt in appointments) {
                    bool intersectsByResources = AreIntersectingByResources(showOnlyResourceAppointments, cloneItem, appt);
                    if (appt.Type == AppointmentType.Pattern) {
                        if (intersectsByResources && HasOccurrencesAndExceptions(controller, appt, appointmentInterval)) {
                            // The scheduler expands the pattern within the clone's interval; each
                            // result is checked again for exact overlap and dropped if it is
                            // sourceItem by reference, so the pattern itself is never added.
                            intersectedAppointments.AddRange(scheduler.GetOccurrencesAndExceptions(appt, appointmentInterval)
                                .Where(e => e != sourceItem && AreIntersectsWith(e.Interval, appointmentInterval)));
                        }
                    } else {
                        DateTimeRange interval = appt.Interval;
                        if (AreIntersectsWith(interval, appointmentInterval) && intersectsByResources)
                            intersectedAppointments.Add(appt);
                    }
                }
            }
            // With 0 or more than 2 hits the list is returned as is, deduplicated. With 1 or 2
            // hits, if the first hit is the edited item itself (or the same occurrence of the same
            // pattern), the hits that are the edited item are removed.
            if (intersectedAppointments.Count > 2 || intersectedAppointments.Count == 0)
                return intersectedAppointments.Distinct().ToList();
            // Only the first hit is compared; AreTheSameAppointments also matches an occurrence
            // regenerated as a new object, by pattern and recurrence index. A new item never had
            // its source excluded, so nothing is removed here.
            if (!isNew && AreTheSameAppointments(controller, intersectedAppointments[0], sourceItem))
                intersectedAppointments.RemoveAll(a => AreTheSameAppointments(controller, a, sourceItem));
            // Distinct uses AppointmentItem's default equality.
            return intersectedAppointments.Distinct().ToList();
        }
        /// <summary>
        /// Returns the span a pattern's occurrences can fall in; non-patterns keep the value read
        /// first.
        /// </summary>
        static DateTimeRange GetAppointmentQueryInterval(AppointmentItem appt) {
            DateTimeRange result = appt.QueryInterval;
            if (appt.IsPattern) {
                // The pattern is registered in a throwaway controller while QueryInterval is read
                // again, and Remove(id, false) undoes the registration so nothing outlives the
                // call.
                PatternController<AppointmentItem> controller = new PatternController<AppointmentItem>(CreateOccurrence, DisposeOccurrence);
                controller.Add(appt.RecurrenceInfoId, appt);
                result = appt.QueryInterval;
                controller.Remove(appt.RecurrenceInfoId, false);
            }
            return result;
        }
        /// <summary>
        /// Decides whether two patterns have at least one pair of overlapping occurrences. The
        /// rule-level test runs first and may rule out overlap without generating anything.
        /// </summary>
        static bool AreIntersectingPatternsByIntervals(PatternController<AppointmentItem> controller, AppointmentItem pattern1, AppointmentItem pattern2) {
            bool intersect = AreIntersectingNoEdnPatternsByIntervals(pattern1, pattern2);
            if (!intersect) return false;
            // With no end on either side there is no finite span to enumerate, so the rule-level
            // answer is final.
            if (pattern1.RecurrenceInfo.Range == RecurrenceRange.NoEndDate && pattern2.RecurrenceInfo.Range == RecurrenceRange.NoEndDate)
                return intersect;
            IList<AppointmentItem> occurrences1, occurrences2;
            // Both lists come back sorted by Start, which the merge walk below depends on.
            GetActualOccurrences(controller, pattern1, pattern2, out occurrences1, out occurrences2);
            int count1 = occurrences1.Count;
            int count2 = occurrences2.Count;
            int i = 0, j = 0;
            // Merge walk over two sorted lists. If the earlier-starting occurrence misses the
            // other one, it ends before that one starts and therefore before every later one, so
            // it can be skipped. Example: 9:00–10:00 against 10:30–11:00 misses and advances i.
            // The loop stops as soon as either list runs out.
            while (i < count1 && j < count2) {
                AppointmentItem occurrence1 = occurrences1[i], occurrence2 = occurrences2[j];
                if (AreIntersectsWith(occurrence1.Interval, occurrence2.Interval))
                    return true;
                // A negative tick difference means occurrence1 starts first; on equal starts j
                // advances.
                if ((occurrence1.Start.Ticks - occurrence2.Start.Ticks) < 0)
                    i++;
                else
                    j++;
            }
            return false;
        }
        /// <summary>
        /// Both patterns are expanded over the query interval of one finite pattern; the caller has
        /// already returned when both have no end. In the else branch the outputs are swapped, so
        /// occurrences1 holds pattern2's occurrences, which the symmetric merge walk does not mind.
        /// </summary>
        static void GetActualOccurrences(PatternController<AppointmentItem> controller, AppointmentItem pattern1, AppointmentItem pattern2, out IList<AppointmentItem> occurrences1, out IList<AppointmentItem> occurrences2) {
            PatternController<AppointmentItem> controller1 = GetController(controller, pattern1), controller2 = GetController(controller, pattern2);
            if (pattern1.RecurrenceInfo.Range == RecurrenceRange.NoEndDate) {
                occurrences1 = PreparePatternOccurrences(controller1, pattern1, pattern2.QueryInterval);
                occurrences2 = PreparePatternOccurrences(controller2, pattern2, pattern2.QueryInterval);
            } else {
                occurrences1 = PreparePatternOccurrences(controller2, pattern2, pattern1.QueryInterval);
                occurrences2 = PreparePatternOccurrences(controller1, pattern1, pattern1.QueryInterval);
            }
            // Throwaway controllers from GetController are emptied again; the shared controller is
            // left untouched.
            if (!ReferenceEquals(controller1, controller))
                controller1.Remove(pattern1, false);
            if (!ReferenceEquals(controller2, controller))
                controller2.Remove(pattern2, false);
        }
        /// <summary>
        /// Reuses the shared controller when any pattern with the same RecurrenceInfoId is
        /// registered there (the check is by id, not by instance); otherwise returns a fresh
        /// controller holding this pattern, which the caller must remove again.
        /// </summary>
        static PatternController<AppointmentItem> GetController(PatternController<AppointmentItem> controller, AppointmentItem pattern) {
            if (controller.GetPattern(pattern.RecurrenceInfoId) != null) return controller;
            PatternController<AppointmentItem> newController = new PatternController<AppointmentItem>(CreateOccurrence, DisposeOccurrence);
            newController.Add(pattern.RecurrenceInfoId, pattern);
            return newController;
        }
        /// <summary>
        /// left is the item being tested; when it has no resource it matches everything. When only
        /// resource appointments are shown, right needs a resource of its own shared with left;
        /// otherwise a resource-less right matches anything, and a right with resources must share
        /// one with left.
        /// </summary>
        static bool AreIntersectingByResources(bool showOnlyResourceAppointments, AppointmentItem left, AppointmentItem right) {
            if (left.HasEmptyResource()) return true;
            return showOnlyResourceAppointments
                ? !right.HasEmptyResource() && left.HasAtLeastOneResource(right.ResourceIds, false)
                : right.HasEmptyResource() || left.HasAtLeastOneResource(right.ResourceIds, true);
        }
        /// <summary>
        /// Count() enumerates the generated occurrences in full just to learn whether there is at
        /// least one.
        /// </summary>
        static bool HasOccurrencesAndExceptions(PatternController<AppointmentItem> controller, AppointmentItem pattern, DateTimeRange interval) {
            return GetOccurrencesAndExceptions(controller, pattern, interval).Count() > 0;
        }
        /// <summary>
        /// Two plain Occurrence items are the same when their ids resolve to the same pattern in
        /// the controller and they have the same recurrence index; if both lookups return null,
        /// only the indexes decide. All other cases use reference equality.
        /// </summary>
        static bool AreTheSameAppointments(PatternController<AppointmentItem> controller, AppointmentItem firstAppointment, AppointmentItem secondAppointment) {
            if (firstAppointment.Type == AppointmentType.Occurrence && secondAppointment.Type == AppointmentType.Occurrence)
                return controller.GetPattern(firstAppointment.RecurrenceInfoId) == controller.GetPattern(secondAppointment.RecurrenceInfoId)
                    && firstAppointment.RecurrenceIndex == secondAppointment.RecurrenceIndex;
            return firstAppointment == secondAppointment;
        }
        /// <summary>
        /// All overlap tests go through this one call, so they all pass the same flag to
        /// IntersectsWith.
        /// </summary>
        static bool AreIntersectsWith(DateTimeRange x, DateTimeRange y) {
            return x.IntersectsWith(y, false);
        }
        /// <summary>
        /// Sorted by Start so AreIntersectingPatternsByIntervals can merge-walk two lists.
        /// </summary>
        static IList<AppointmentItem> PreparePatternOccurrences(PatternController<AppointmentItem> controller, AppointmentItem pattern, DateTimeRange interval) {
            return GetOccurrencesAndExceptions(controller, pattern, interval).OrderBy(x => x.Start).ToList();
        }
        /// <summary>
        /// Queries the given controller only when this exact pattern instance is registered there;
        /// an edited clone that shares its id with a registered pattern is expanded in its own
        /// throwaway controller instead.
        /// </summary>
        static IEnumerable<AppointmentItem> GetOccurrencesAndExceptions(PatternController<AppointmentItem> controller, AppointmentItem pattern, DateTimeRange interval) {
            if (controller.GetPattern(pattern.RecurrenceInfoId) == pattern)
                return controller.GetItems(pattern.RecurrenceInfoId, interval);
            PatternController<AppointmentItem> newController = new PatternController<AppointmentItem>(CreateOccurrence, DisposeOccurrence);
            newController.Add(pattern.RecurrenceInfoId, pattern);
            IEnumerable<AppointmentItem> items = newController.GetItems(pattern.RecurrenceInfoId, interval);
            // Removing the pattern leaves the throwaway controller empty before it is discarded.
            newController.Remove(pattern.RecurrenceInfoId, false);
            return items;
        }
        /// <summary>
        /// Occurrence factory handed to every throwaway controller: copies the pattern to start and
        /// start plus the pattern's duration, then links the copy to its pattern by id and index.
        /// </summary>
        static AppointmentItem CreateOccurrence(AppointmentItem pattern, int index, DateTime start) {
            AppointmentItem occurrence = CopyItemCore(pattern, start, start + pattern.Duration);
            occurrence.SetPatternReference(pattern.RecurrenceInfoId, index);
            occurrence.AssignRecurrenceInfoFromPattern(pattern);
            return occurrence;
        }
        /// <summary>
        /// Called by a controller when it discards an occurrence it created.
        /// </summary>
        static void DisposeOccurrence(AppointmentItem occurrence) {
            occurrence.UnInit();
        }
        /// <summary>
        /// Type, times, AllDay and TimeZoneId are set explicitly, and the remaining properties come
        /// from CopyProperties with all four flags false.
        /// </summary>
        static AppointmentItem CopyItemCore(AppointmentItem source, DateTime start, DateTime end) {
            AppointmentItem destination = CreateAppointment();
            destination.Type = AppointmentType.Occurrence;
            destination.Start = start;
            destination.End = end;
            destination.AllDay = source.AllDay;
            destination.TimeZoneId = source.TimeZoneId;
            AppointmentItem.CopyProperties(source, destination, false, false, false, false);
            return destination;
        }
        static AppointmentItem CreateAppointment() {
            return new AppointmentItem();
        }
        /// <summary>
        /// Lazy iterator over drag candidates. Patterns are expanded over the drag interval, and
        /// each overlapping occurrence is yielded unless it is the same occurrence as the dragged
        /// item. Plain items are yielded when they overlap; excluding the dragged source is left to
        /// the caller.
        /// </summary>
        static IEnumerable<AppointmentItem> GetIntersectedAppointmentsByIntervals(IEnumerable<AppointmentItem> appointments, PatternController<AppointmentItem> patternController, AppointmentItem dragAppointment) {
            DateTimeRange dragInterval = dragAppointment.Interval;
            foreach (AppointmentItem currentAppointment in appointments) {
                if (currentAppointment.Type == AppointmentType.Pattern) {
                    foreach (AppointmentItem occurrence in GetOccurrencesAndExceptions(patternController, currentAppointment, dragInterval)) {
                        if (AreIntersectsWith(occurrence.Interval, dragInterval) && !AreEqualsOccurrences(dragAppointment, occurrence))
                            yield return occurrence;
                    }
                } else {
                    if (AreIntersectsWith(currentAppointment.Interval, dragInterval))
                        yield return currentAppointment;
                }
            }
        }
        /// <summary>
        /// Unlike AreTheSameAppointments, compares the raw RecurrenceInfoIds without a controller
        /// lookup and also accepts ChangedOccurrence. Returns false when either item is not an
        /// occurrence.
        /// </summary>
        static bool AreEqualsOccurrences(AppointmentItem occurrence1, AppointmentItem occurrence2) {
            if ((occurrence1.Type == AppointmentType.ChangedOccurrence || occurrence1.Type == AppointmentType.Occurrence) &&
                (occurrence2.Type == AppointmentType.ChangedOccurrence || occurrence2.Type == AppointmentType.Occurrence) &&
                occurrence1.RecurrenceInfoId.Equals(occurrence2.RecurrenceInfoId)) {
                return occurrence1.RecurrenceIndex == occurrence2.RecurrenceIndex;
            }
            return false;
        }
        /// <summary>
        /// dragItem is the moved copy and sourceItem its stored original; dragAppointments are
        /// checked against dragItem without pattern expansion. With copy set, the passed list is
        /// replaced by all scheduler items and the original stays a candidate.
        /// </summary>
        public static List<AppointmentItem> CreateDragIntersectedAppointments(SchedulerControl scheduler, AppointmentItem sourceItem, AppointmentItem dragItem, IEnumerable<AppointmentItem> dragAppointments, bool copy, List<AppointmentItem> appointments = null) {
            bool showOnlyResourceAppointments = scheduler.ShowOnlyResourceAppointments;
            if (appointments == null || copy) appointments = scheduler.AppointmentItems.ToList();
            var result = new List<AppointmentItem>();
            // Deleted occurrences and patterns being dragged report no intersections.
            if (dragItem.Type == AppointmentType.DeletedOccurrence || dragItem.Type == AppointmentType.Pattern) return result;
            // When copying, the original remains where it was, so it can collide with the copy.
            var points = copy ? appointments : GetNotEqualsAppointments(appointments, sourceItem);
            // Resource filtering runs before interval filtering; patterns are expanded with the
            // scheduler's shared controller.
            foreach (AppointmentItem item in GetIntersectedAppointmentsByIntervals(GetIntersectedAppointmentsByResources(points, dragItem, showOnlyResourceAppointments), scheduler.AppointmentItems.PatternController, dragItem)) {
                // Linear Contains keeps the scheduler hits free of repeats.
                if (!result.Contains(item)) result.Add(item);
            }
            // The dragged companions are matched only by their own intervals and appended without
            // checking for repeats against the hits above.
            result.AddRange(GetIntersectedAppointments(GetIntersectedAppointmentsByResources(GetNotEqualsAppointments(dragAppointments, dragItem), dragItem, showOnlyResourceAppointments), dragItem.Interval));
            return result;
        }
        static IEnumerable<AppointmentItem> GetIntersectedAppointmentsByResources(IEnumerable<AppointmentItem> appointments, AppointmentItem appointment, bool showOnlyResourceAppointments) {
            // The tested appointment is passed as left, so a resource-less one matches every
            // candidate.
            return appointments.Where(a => AreIntersectingByResources(showOnlyResourceAppointments, appointment, a));
        }
        static IEnumerable<AppointmentItem> GetIntersectedAppointments(IEnumerable<AppointmentItem> appointments, DateTimeRange interval) {
            return appointments.Where(a => AreIntersectsWith(a.Interval, interval));
        }
        static IEnumerable<AppointmentItem> GetNotEqualsAppointments(IEnumerable<AppointmentItem> appointments, AppointmentItem appointment) {
            // Exclusion is by reference.
            return appointments.Where(a => a != appointment);
        }
        /// <summary>
        /// Rule-level test that ignores where the ranges end: false means the two patterns can
        /// never produce overlapping occurrences, and true only means overlap is not ruled out.
        /// </summary>
        static bool AreIntersectingNoEdnPatternsByIntervals(AppointmentItem x, AppointmentItem y) {
            // Patterns of a day or coarser repeat at the same clock time, so windows that never
            // meet in time of day rule out overlap. Hourly and minutely patterns drift through the
            // day, so they skip this shortcut.
            if (
                !IntersectByTimeOfDay(x, y)
                && x.RecurrenceInfo.Type != RecurrenceType.Hourly && y.RecurrenceInfo.Type != RecurrenceType.Hourly
                && x.RecurrenceInfo.Type != RecurrenceType.Minutely && y.RecurrenceInfo.Type != RecurrenceType.Minutely
            ) return false;
            List<RecPart> xRecParts = GetRecPart(x);
            List<RecPart> yRecParts = GetRecPart(y);
            foreach (var xRecPart in xRecParts) {
                // Each part of x is paired with the first part of y of exactly the same runtime
                // type; if either side has no parts, nothing is ever proved disjoint.
                RecPart intersectedPart = yRecParts.FirstOrDefault(z => z.GetType() == xRecPart.GetType());
                if (intersectedPart != null && xRecPart.HasDisjointRule(intersectedPart))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Splits a recurrence into independent constraints. A daily rule whose weekday set is
        /// neither EveryDay nor WorkDays adds no parts, and neither does any type not listed below.
        /// </summary>
        static List<RecPart> GetRecPart(AppointmentItem apt) {
            List<RecPart> result = new List<RecPart>();
            IRecurrenceInfo appointmentRecurrenceInfo = apt.RecurrenceInfo;
            switch(appointmentRecurrenceInfo.Type) {
                case RecurrenceType.Daily:
                    if(appointmentRecurrenceInfo.WeekDays == WeekDays.EveryDay) {
                        // Every Periodicity days, counted from the recurrence start.
                        result.Add(new DayPart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    } else if(appointmentRecurrenceInfo.WeekDays == WeekDays.WorkDays) {
                        // WorkDays becomes a weekday set plus a one-week step; a step of one never
                        // proves anything disjoint.
                        result.Add(new DayOfWeekPart(WeekDays.WorkDays));
                        result.Add(new WeekPart(1, appointmentRecurrenceInfo.Start));
                    }
                    break;
                case RecurrenceType.Weekly:
                    result.Add(new DayOfWeekPart(appointmentRecurrenceInfo.WeekDays));
                    result.Add(new WeekPart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    break;
                case RecurrenceType.Monthly:
                    // None means a fixed day number; otherwise the rule is an n-th weekday of the
                    // month.
                    if(appointmentRecurrenceInfo.WeekOfMonth == WeekOfMonth.None) {
                        result.Add(new DayOfMonthPart(appointmentRecurrenceInfo.DayNumber));
                        result.Add(new MonthPart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    } else {
                        result.Add(new DayOfWeekOfMonthPart(appointmentRecurrenceInfo.WeekDays, appointmentRecurrenceInfo.WeekOfMonth));
                        result.Add(new MonthPart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    }
                    break;
                case RecurrenceType.Yearly:
                    if(appointmentRecurrenceInfo.WeekOfMonth == WeekOfMonth.None) {
                        result.Add(new DayOfMonthPart(appointmentRecurrenceInfo.DayNumber));
                        result.Add(new MonthOfYearPart(appointmentRecurrenceInfo.Month));
                        result.Add(new YearPart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    } else {
                        result.Add(new DayOfWeekOfMonthPart(appointmentRecurrenceInfo.WeekDays, appointmentRecurrenceInfo.WeekOfMonth));
                        result.Add(new MonthOfYearPart(appointmentRecurrenceInfo.Month));
                        result.Add(new YearPart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    }
                    break;
                case RecurrenceType.Minutely:
                    result.Add(new MinutePart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    break;
                case RecurrenceType.Hourly:
                    result.Add(new HourPart(appointmentRecurrenceInfo.Periodicity, appointmentRecurrenceInfo.Start));
                    break;
            }
            // Adds equivalent parts in other units, so rules of different types can still be
            // compared, such as daily every 14 days against weekly every two weeks.
            AddConvertedRecPart(result);
            return result;
        }
        static void AddConvertedRecPart(List<RecPart> result) {
            // result.Count is read on every pass, so parts added here are converted again.
            // Example: hourly every 168 hours adds DayPart(7), which adds WeekPart(1) and a
            // DayOfWeekPart for the start's weekday.
            for(int i = 0; i < result.Count; i++) {
                DayPart dayPart = result[i] as DayPart;
                if(dayPart != null && dayPart.Period % 7 == 0) {
                    // Every 7k days keeps landing on the start's weekday. Example: every 14 days
                    // from a Wednesday adds WeekPart(2) and DayOfWeekPart(Wednesday).
                    result.Add(new WeekPart(dayPart.Period / 7, dayPart.Start));
                    result.Add(new DayOfWeekPart(dayPart.Start.DayOfWeek));
                }
                MonthPart monthPart = result[i] as MonthPart;
                // Example: every 24 months from March adds YearPart(2) and MonthOfYearPart(3).
                if(monthPart != null && monthPart.Period % 12 == 0) {
                    result.Add(new YearPart(monthPart.Period / 12, monthPart.Start));
                    result.Add(new MonthOfYearPart(monthPart.Start.Month));
                }
                HourPart hourPart = result[i] as HourPart;
                if(hourPart != null && hourPart.Period % 24 == 0) {
                    // Every 24k hours is every k days at the start's time.
                    result.Add(new DayPart(hourPart.Period / 24, hourPart.Start));
                }
                MinutePart minutePart = result[i] as MinutePart;
                if(minutePart != null && minutePart.Period % 60 == 0) {
                    // Every 60k minutes is every k hours.
                    result.Add(new HourPart(minutePart.Period / 60, minutePart.Start));
                }
                DayOfWeekOfMonthPart dayOfWeekOfMonthPart = result[i] as DayOfWeekOfMonthPart;
                if(dayOfWeekOfMonthPart != null) {
                    // An n-th weekday rule always falls on its weekday set. The week slot is added
                    // only when CanConvert accepts the set as one single weekday.
                    result.Add(new DayOfWeekPart(dayOfWeekOfMonthPart.DayOfWeek));
                    if(CanConvert(dayOfWeekOfMonthPart.DayOfWeek)) {
                        result.Add(new WeekOfMonthPart(dayOfWeekOfMonthPart.WeekOfMonth));
                    }
                }
            }
        }
        /// <summary>
        /// True only for one single weekday, not for combined sets such as WorkDays.
        /// </summary>
        static bool CanConvert(WeekDays dayOfWeek) {
            switch(dayOfWeek) {
                case WeekDays.Monday:
                case WeekDays.Tuesday:
                case WeekDays.Wednesday:
                case WeekDays.Thursday:
                case WeekDays.Friday:
                case WeekDays.Saturday:
                case WeekDays.Sunday:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Compares the clock-time windows of two appointments. All-day items and equal start times
        /// always count as overlapping. The extra comparisons shift one window by a day to catch
        /// windows that cross midnight. Example: x at 23:00 for 2 h spans 23h–25h, and y at 00:30
        /// for 1 h spans 0.5h–1.5h; shifting y gives 24.5h–25.5h, which overlaps.
        /// </summary>
        public static bool IntersectByTimeOfDay(AppointmentItem x, AppointmentItem y) {
            if(x.AllDay || y.AllDay) return true;
            // Needed for zero-length items, which the strict test below would never report as
            // overlapping.
            if(x.Start.TimeOfDay.Ticks == y.Start.TimeOfDay.Ticks) return true;
            long xStart = x.Start.TimeOfDay.Ticks, xEnd = xStart + x.Duration.Ticks;
            long yStart = y.Start.TimeOfDay.Ticks, yEnd = yStart + y.Duration.Ticks;
            long day = TimeSpan.TicksPerDay;
            return OverlapsByTicks(xStart, xEnd, yStart, yEnd)
                || OverlapsByTicks(xStart + day, xEnd + day, yStart, yEnd)
                || OverlapsByTicks(xStart, xEnd, yStart + day, yEnd + day);
        }
        /// <summary>
        /// Strict overlap: 9–10 and 10–11 give start 10 and end 10, which is not an overlap.
        /// </summary>
        static bool OverlapsByTicks(long xStart, long xEnd, long yStart, long yEnd) {
            long start = Math.Max(xStart, yStart);
            long end = Math.Min(xEnd, yEnd);
            return end > start;
        }
        /// <summary>
        /// One constraint of a recurrence rule. HasDisjointRule returns true only when no date can
        /// satisfy both constraints; false means it cannot be ruled out.
        /// </summary>
        abstract class RecPart {
            public abstract bool HasDisjointRule(RecPart other);
        }
        /// <summary>
        /// A step of Period units counted from Start.
        /// </summary>
        abstract class PeriodRecPart : RecPart {
            public DateTime Start { get; }
            public int Period { get; }
            public PeriodRecPart(int period, DateTime start) {
                Period = period;
                Start = start;
            }
            protected abstract double GetStartsDistance(DateTime start);
            /// <summary>
            /// Two arithmetic progressions meet only if their start distance is a multiple of the
            /// GCD of their steps. Example: days every 4 from Jan 1 and every 6 from Jan 2 give GCD
            /// 2 and distance 1, and 1 % 2 ≠ 0, so they are disjoint.
            /// </summary>
            public override bool HasDisjointRule(RecPart other) {
                if(GetType() != other.GetType())
                    return false;
                PeriodRecPart otherPart = other as PeriodRecPart;
                // A step of one hits every unit, so nothing can be disjoint from it.
                if(Period == 1 || otherPart.Period == 1)
                    return false;
                int greatestCommonFactor = GetGreatestCommonFactor(Period, otherPart.Period);
                // Coprime periods always meet eventually, so they are never disjoint.
                if(greatestCommonFactor <= 1)
                    return false;
                // Fractional distances are rounded up after taking the absolute value; starts 1.5
                // days apart count as 2.
                double startDistance = Math.Ceiling(Math.Abs(GetStartsDistance(otherPart.Start)));
                return startDistance % greatestCommonFactor != 0;
            }
            /// <summary>
            /// Euclid's algorithm: (4, 6) → (6, 4) → (4, 2) → (2, 0) returns 2.
            /// </summary>
            static int GetGreatestCommonFactor(int p, int q) {
                if(q == 0)
                    return p;
                int remainder = p % q;
                return GetGreatestCommonFactor(q, remainder);
            }
        }
        class DayPart : PeriodRecPart {
            public DayPart(int period, DateTime start) : base(period, start) { }
            protected override double GetStartsDistance(DateTime start) {
                // Whole and fractional days between the starts.
                return (Start - start).TotalDays;
            }
        }
        class WeekPart : PeriodRecPart {
            public WeekPart(int period, DateTime start) : base(period, start) { }
            protected override double GetStartsDistance(DateTime start) {
                // Weeks between the starts, possibly fractional.
                return (Start - start).TotalDays / 7;
            }
        }
        class MonthPart : PeriodRecPart {
            public MonthPart(int period, DateTime start) : base(period, start) { }
            protected override double GetStartsDistance(DateTime start) {
                // Calendar month difference that ignores the day. Example: March 2024 against
                // November 2023 gives 3 − 11 + 12 = 4.
                return Start.Month - start.Month + 12 * (Start.Year - start.Year);
            }
        }
        class YearPart : PeriodRecPart {
            public YearPart(int period, DateTime start) : base(period, start) { }
            protected override double GetStartsDistance(DateTime start) {
                // Calendar year difference.
                return Start.Year - start.Year;
            }
        }
        class HourPart : PeriodRecPart {
            public HourPart(int period, DateTime start) : base(period, start) { }
            protected override double GetStartsDistance(DateTime start) {
                // Hours between the starts, possibly fractional.
                return (Start - start).TotalHours;
            }
        }
        class MinutePart : PeriodRecPart {
            public MinutePart(int period, DateTime start) : base(period, start) { }
            protected override double GetStartsDistance(DateTime start) {
                // Minutes between the starts, possibly fractional.
                return (Start - start).TotalMinutes;
            }
        }
        /// <summary>
        /// The weekday set an occurrence may fall on.
        /// </summary>
        class DayOfWeekPart : RecPart {
            public WeekDays Value { get; }
            public DayOfWeekPart(WeekDays value) {
                Value = value;
            }
            public DayOfWeekPart(DayOfWeek day) {
                // Maps the framework's DayOfWeek to WeekDays by matching the member name.
                Value = (WeekDays)Enum.Parse(typeof(WeekDays), day.ToString());
            }
            public override bool HasDisjointRule(RecPart other) {
                DayOfWeekPart otherPart = other as DayOfWeekPart;
                if(otherPart == null)
                    return false;
                // Two single days are disjoint exactly when they are different days.
                if(IsSingle(this.Value) && IsSingle(otherPart.Value)) {
                    foreach(var day in new[] { WeekDays.Monday, WeekDays.Tuesday, WeekDays.Wednesday, WeekDays.Thursday, WeekDays.Friday, WeekDays.Saturday, WeekDays.Sunday })
                        if(otherPart.Value.HasFlag(day) && this.Value.HasFlag(day))
                            return false;
                    return true;
                }
                // For mixed sets only weekend-only against workday-only is recognized; any other
                // combination is not ruled out.
                return HasNonSingleDisjointRule(Value, otherPart.Value);
            }
            bool HasNonSingleDisjointRule(WeekDays x, WeekDays y) {
                if(IsOnlyWeekendDays(x) && IsOnlyWorkdays(y))
                    return true;
                if(IsOnlyWeekendDays(y) && IsOnlyWorkdays(x))
                    return true;
                return false;
            }
            /// <summary>
            /// Accepts a single workday or exactly the WorkDays set; a mix such as Monday|Tuesday
            /// does not count.
            /// </summary>
            bool IsOnlyWorkdays(WeekDays y) {
                switch(y) {
                    case WeekDays.Monday:
                    case WeekDays.Tuesday:
                    case WeekDays.Wednesday:
                    case WeekDays.Thursday:
                    case WeekDays.Friday:
                    case WeekDays.WorkDays:
                        return true;
                }
                return false;
            }
            bool IsOnlyWeekendDays(WeekDays x) {
                switch(x) {
                    case WeekDays.Saturday:
                    case WeekDays.Sunday:
                    case WeekDays.WeekendDays:
                        return true;
                }
                return false;
            }
            bool IsSingle(WeekDays value) {
                switch(value) {
                    case WeekDays.Monday:
                    case WeekDays.Tuesday:
                    case WeekDays.Wednesday:
                    case WeekDays.Thursday:
                    case WeekDays.Friday:
                    case WeekDays.Saturday:
                    case WeekDays.Sunday:
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// An n-th occurrence of a weekday set within a month.
        /// </summary>
        class DayOfWeekOfMonthPart : RecPart {
            public WeekDays DayOfWeek { get; }
            public WeekOfMonth WeekOfMonth { get; }
            public DayOfWeekOfMonthPart(WeekDays dayOfWeek, WeekOfMonth weekOfMonth) {
                DayOfWeek = dayOfWeek;
                WeekOfMonth = weekOfMonth;
            }
            public override bool HasDisjointRule(RecPart other) {
                DayOfWeekOfMonthPart otherPart = other as DayOfWeekOfMonthPart;
                if(otherPart == null)
                    return false;
                // The same set in different week slots never coincides; Fourth and Last are
                // treated as possibly the same week.
                if(DayOfWeek == otherPart.DayOfWeek && IsDiffWeeks(otherPart))
                    return true;
                // Otherwise the approximate day-of-month ranges decide; touching ranges still
                // count as overlapping.
                return !GetRange().IsIntersect(otherPart.GetRange());
            }
            bool IsDiffWeeks(DayOfWeekOfMonthPart otherPart) {
                if(WeekOfMonth == WeekOfMonth.Fourth && otherPart.WeekOfMonth == WeekOfMonth.Last || 
                   WeekOfMonth == WeekOfMonth.Last && otherPart.WeekOfMonth == WeekOfMonth.Fourth)
                    return false;
                return WeekOfMonth != otherPart.WeekOfMonth;
            }
            /// <summary>
            /// Day-of-month range the occurrence can fall in. Day sets not listed here, and slots
            /// missing from the weekend table, end in the NotImplementedException below.
            /// </summary>
            Range GetRange() {
                bool isNotLast = WeekOfMonth != WeekOfMonth.Last;
                int weekOfMonth = (int)WeekOfMonth;
                switch(DayOfWeek) {
                    case WeekDays.Sunday:
                    case WeekDays.Monday:
                    case WeekDays.Tuesday:
                    case WeekDays.Wednesday:
                    case WeekDays.Thursday:
                    case WeekDays.Friday:
                    case WeekDays.Saturday:
                        if(isNotLast)
                            return new Range(7 * (weekOfMonth - 1) + 1, 7 * weekOfMonth);
                        // The last weekday of a month falls within the final seven days.
                        return new Range(25, 31);
                    case WeekDays.WeekendDays:
                        switch(WeekOfMonth) {
                            case WeekOfMonth.First: return new Range(1, 6);
                            case WeekOfMonth.Second: return new Range(2, 7);
                            case WeekOfMonth.Third: return new Range(8, 13);
                            case WeekOfMonth.Fourth: return new Range(9, 14);
                            case WeekOfMonth.Last: return new Range(26, 31);
                        }
                        // A slot missing from the weekend table leaves the switch and reaches the
                        // exception.
                        break;
                    case WeekDays.WorkDays:
                        if(isNotLast)
                            return new Range(weekOfMonth, weekOfMonth + 2);
                        return new Range(29, 31);
                    case WeekDays.EveryDay:
                        if(isNotLast)
                            return new Range(weekOfMonth);
                        return new Range(31);
                }
                // The exception carries the set's name and is not caught in this class, so it
                // reaches the public callers.
                throw new NotImplementedException(DayOfWeek.ToString());
            }
            /// <summary>
            /// Inclusive range of day numbers.
            /// </summary>
            class Range {
                public int Start { get; }
                public int End { get; }
                public Range(int start) : this(start, start) { }
                public Range(int start, int end) {
                    Start = start;
                    End = end;
                }
                public bool IsIntersect(Range other) {
                    // Inclusive ends: 1–7 and 7–13 intersect.
                    return End >= other.Start && Start <= other.End;
                }
                public override string ToString() {
                    return Start + " - " + End;
                }
            }
        }
        class WeekOfMonthPart : RecPart {
            public WeekOfMonth Value { get; }
            public WeekOfMonthPart(WeekOfMonth value) {
                Value = value;
            }
            /// <summary>
            /// The same slot among First to Third is not disjoint, and Fourth against Last may be
            /// the same week. Every other pair is disjoint, such as First against Second or Third
            /// against Last.
            /// </summary>
            public override bool HasDisjointRule(RecPart other) {
                WeekOfMonthPart otherPart = other as WeekOfMonthPart;
                if(otherPart == null)
                    return false;
                foreach(var weekOfMonth in new[] { WeekOfMonth.First, WeekOfMonth.Second, WeekOfMonth.Third })
                    if(otherPart.Value == weekOfMonth && Value.HasFlag(weekOfMonth))
                        return false;
                if(otherPart.Value == WeekOfMonth.Fourth || otherPart.Value == WeekOfMonth.Last) {
                    if(Value == WeekOfMonth.Fourth || Value == WeekOfMonth.Last)
                        return false;
                }
                return true;
            }
        }
        class MonthOfYearPart : RecPart {
            public int Month { get; }
            public MonthOfYearPart(int month) {
                Month = month;
            }
            public override bool HasDisjointRule(RecPart other) {
                MonthOfYearPart otherPart = other as MonthOfYearPart;
                if(otherPart == null)
                    return false;
                // Different calendar months never coincide.
                return Month != otherPart.Month;
            }
        }
        class DayOfMonthPart : RecPart {
            public int DayNumber { get; }
            public DayOfMonthPart(int dayNumber) {
                DayNumber = dayNumber;
            }
            public override bool HasDisjointRule(RecPart other) {
                DayOfMonthPart otherPart = other as DayOfMonthPart;
                if(otherPart == null)
                    return false;
                // Different day numbers never coincide, such as 15 against 31.
                return DayNumber != otherPart.DayNumber;
            }
        }
    }
}
