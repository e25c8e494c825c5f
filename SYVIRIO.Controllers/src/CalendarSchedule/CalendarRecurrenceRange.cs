namespace SYVIRIO.Controllers.CalendarSchedule
{
    /// <summary>
    /// Calendar ranges.
    /// </summary>
    public enum CalendarRecurrenceRange
    {
        /// <summary>
        /// No end date.
        /// </summary>
        NoEndDate,

        /// <summary>
        /// Occurence count.
        /// </summary>
        OccurrenceCount,

        /// <summary>
        /// End by date.
        /// </summary>
        EndByDate
    }
}
