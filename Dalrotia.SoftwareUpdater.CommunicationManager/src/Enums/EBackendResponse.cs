/*
 * Backend response outcomes with explicit numeric values; any code casting to or from int relies
 * on these exact numbers.
 */
namespace Dalrotia.SoftwareUpdater.CommunicationManager.Enums
{
    public enum EBackendResponse
    {
        Timeout = 2, //0x00000002
        HashInvalid = 4, //0x00000004
        NothingChanged = 6, //0x00000006
        Success = 8, //0x00000008
        Error = 12, //0x0000000C
    }
}
