/*
 * Task states are numbered explicitly from Unknown at 0 to Running at 4.
 */
namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    public enum TaskState
    {
        Unknown = 0,
        Disabled = 1,
        Queued = 2,
        Ready = 3,
        Running = 4
    }
}
