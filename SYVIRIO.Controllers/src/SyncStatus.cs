/*
 * Lists the states a sync can report, from not started through connection and timeout failures to
 * completion.
 */
namespace SYVIRIO.Controllers {
    public enum SyncStatus {
        None,
        CannotConnect,
        SaveInProgress,
        CouldNotGetSubscription,
        SyncInProgress,
        Timeout,
        Complete,
        ExpectationFinished,
        ExpectationTimedOut
    }
}
