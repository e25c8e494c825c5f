/*
 * Describes what clients learn of a job: its id and text, numeric type and state values, counts
 * and percentage for progress, and error details. It also carries a semaphore used as the job's
 * busy flag, and a check of whether the job ended well.
 */
using System.Threading;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    ///     Progress and state of a job, as sent to the clients (see JobProgress)
    /// </summary>
    public interface IJobProgress
    {
        string Id { get; }
        string CustomText { get; set; }
        bool FromService { get; set; }
        int CurrentJobTypeValue { get; set; }
        int StateValue { get; set; }
        long TotalCount { get; set; }
        long CurrentCount { get; set; }
        int ProgressPercentage { get; set; }
        int ErrorId { get; set; }
        string ErrorMessage { get; set; }
        string ErrorExceptionType { get; set; }
        string ObjectId { get; set; }
        bool HasSuccessorJob { get; set; }
        Semaphore BusyFlag { get; set; }
        bool SuccessfullEnd();
    }
}
