/*
 * Values are implicit and count up from None at 0 to MarkKeyInvalid at 27, so inserting or
 * reordering a member changes the number of every member after it.
 */
namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A general-purpose operation label.
    /// </summary>
    public enum Operation
    {
        /// <summary>
        /// As the zero member, None is what an unset Operation holds.
        /// </summary>
        None,
        Renamed,
        Deleted,
        Copied,
        Edit,
        /// <summary>
        /// Delete (5) and Deleted (2) are separate members with different values.
        /// </summary>
        Delete,
        Create,
        Continue,
        Stop,
        Error,
        Starting,
        Reload,
        Retry,
        Scheduled,
        FailedWrite,
        Select,
        Saved,
        Preserve,
        Success,
        Warning,
        Failure,
        ErrorOccurred,
        ResetStatus,
        ActivateSuccess,
        ActivateFailedKey,
        ActivateDuplicateKey,
        MarkKeyValid,
        MarkKeyInvalid
    }
}
