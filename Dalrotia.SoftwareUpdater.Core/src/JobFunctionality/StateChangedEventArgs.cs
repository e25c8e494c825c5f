using System;
using Dalrotia.SoftwareUpdater.Core.Interfaces;

namespace Dalrotia.SoftwareUpdater.Core.JobFunctionality
{
    /// <summary>
    /// A job's new state, sent while the job runs.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(IJobProgress state)
        {
            State = state;
        }

        public IJobProgress State { get; }
    }
}
