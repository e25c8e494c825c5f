/*
 * Severity values use only the top two bits of the uint.
 */
namespace SYVIRIO.Controllers.StatusMessaging
{
    public enum MessageSeverity : uint
    {
        Invalid = 0x0,
        Informational = 0x40000000,
        Warning = 0x80000000,
        Error = 0xC0000000
    }
}
