/*
 * Severity stored with each alert; Critical is the zero default.
 */
namespace SYVIRIO.Controllers.Alerts
{
    public enum AlertSeverity
    {
        Critical = 0x0,
        Informational = 0x1,
        Warning = 0x2
    }
}
