/*
 * State-action codes 0 to 4 in WinVerifyTrust numbering; Ignore is zero.
 */
namespace SYVIRIO.Controllers
{
    internal enum StateAction
    {
        Ignore = 0x00000000,
        Verify = 0x00000001,
        Close = 0x00000002,
        AutoCache = 0x00000003,
        AutoCacheFlush = 0x00000004
    }
}
