/*
 * Type values are multiples of 0x100, from Milestone 0x100 to NTEvent 0x400.
 */
namespace SYVIRIO.Controllers.StatusMessaging
{
    public enum MessageType
    {
        Invalid = 0x0,
        Milestone = 0x100,
        Detail = 0x200,
        Audit = 0x300,
        NTEvent = 0x400
    }
}
