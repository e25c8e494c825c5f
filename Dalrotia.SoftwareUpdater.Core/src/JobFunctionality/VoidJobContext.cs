using System;
using Dalrotia.SoftwareUpdater.Core.Interfaces;

namespace Dalrotia.SoftwareUpdater.Core.JobFunctionality
{
    /// <summary>
    /// The client's handle on a job without a result: raises StateChanged while it runs and
    /// Completed when it ends.
    /// </summary>
    public class VoidJobContext : IJobContextResult
    {
        public event StateChangedEventHandler StateChanged;

        public event ResultEventHandler Completed;

        public string JobId { get; set; }

        public Action<string> StartExecuter { get; set; }

        /// <summary>
        /// Starts a job that was created without starting at once; a job already started has no StartExecuter.
        /// </summary>
        public void StartJob()
        {
            StartExecuter?.Invoke(JobId);
        }

        public virtual void ChangeState(IJobProgress jobState)
        {
            StateChanged?.Invoke(this, new StateChangedEventArgs(jobState));
        }

        public virtual void Complete(IJobProgress jobState, object obj = null)
        {
            Completed?.Invoke(this, new CompletedEventArgs<object>(jobState, obj));
        }
    }
}
