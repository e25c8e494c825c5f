/*
 * None is the zero default; Timeout (5) and SyncTimedOut (8) are separate members.
 */
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.Wsus
{
    public enum SyncStatus
    {
        None,
        CannotConnect,
        SaveInProgress,
        CouldNotGetSubscription,
        SyncInProgress,
        Timeout,
        Complete,
        SyncStarted,
        SyncTimedOut
    }
}
