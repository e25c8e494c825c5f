/*
 * Kinds of appointment entry; Normal is zero and the others count up from one in order.
 */
namespace SYVIRIO.Controllers.CalendarSchedule
{
    /// <summary>
    /// Appoointment information types.
    /// </summary>
    public enum AppointmentInfoType
    {
        Normal,
        Pattern,
        Occurrence,
        ChangedOccurrence,
        DeletedOccurrence
    }
}
