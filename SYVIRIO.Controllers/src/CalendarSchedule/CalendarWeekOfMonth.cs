namespace SYVIRIO.Controllers.CalendarSchedule
{
    /// <summary>
    /// Calendar week of month.
    /// </summary>
    public enum CalendarWeekOfMonth
    {
        /// <summary>
        /// None is the default and means no week is selected.
        /// </summary>
        None,
        First,
        Second,
        Third,
        Fourth,
        Last
    }
}
