/*
 * Describes a job as the job engine runs it: its ids, its serialized parameters and result, its
 * timing, type, state and cancellation. It also covers the calls that report progress and move the
 * job to an end state, and the events that announce each change.
 */
using System;
using System.Threading;
using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    ///     A job run by the job engine (see JobObject)
    /// </summary>
    public interface IJobObject : IJobProgress
    {
        string ChildJobId { get; set; }
        string SerializedParameters { get; set; }
        string SerializedResult { get; set; }
        string SerializedResultType { get; set; }
        Type ResultType { get; set; }
        object Controller { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        DateTime? Begin { get; set; }
        DateTime? End { get; set; }
        EJobType JobType { get; set; }
        /// <summary>
        /// CurrentJobType can differ from JobType; StartNewJobType sets the type of the step that
        /// the job is running now.
        /// </summary>
        EJobType CurrentJobType { get; set; }
        bool Start { get; set; }
        /// <summary>
        /// The property has only a getter, so callers can cancel through the source but cannot
        /// replace it.
        /// </summary>
        CancellationTokenSource TokenSource { get; }
        EJobState State { get; set; }
        JobStateChanged CallbackChange { get; set; }
        event JobStateChanged Changed;
        event JobStateChanged Completed;
        void ResendState();
        void UpdateProgress(long currentCount, int percentage, long totalCount);
        void UpdateEndState(EJobState state, int errorId = 0, string error = null);
        void UpdatePartialEndState();
        /// <summary>
        /// A call to UpdateEndState() with no arguments binds to this overload, because the other
        /// overload needs a state.
        /// </summary>
        void UpdateEndState(bool canceled = false, Exception error = null);
        bool JobEnded();
        void UpdateDate();
        void StartNewJobType(EJobType currentJobType);
    }
}
