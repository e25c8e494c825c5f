namespace SYVIRIO.Controllers.CalendarSchedule
{
    /// <summary>
    /// Recurrence type.
    /// </summary>
    public enum CalendarRecurrenceType
    {
        /// <summary>
        /// Daily.
        /// </summary>
        Daily,

        /// <summary>
        /// Weekly.
        /// </summary>
        Weekly,

        /// <summary>
        /// Monthly.
        /// </summary>
        Monthly,

        /// <summary>
        /// Yearly.
        /// </summary>
        Yearly,

        /// <summary>
        /// Every minute.
        /// </summary>
        Minutely,

        /// <summary>
        /// Every hour.
        /// </summary>
        Hourly
    }
}
