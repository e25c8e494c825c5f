/*
 * Four kinds of update message; Notification is the zero default value.
 */
namespace SYVIRIO.Controllers.AutoUpdate
{
    public enum UpdateMessage
    {
        Notification,
        Approaching,
        Modal,
        EndOfLife
    }
}
