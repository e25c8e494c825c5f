using Dalrotia.SoftwareUpdater.Core.Interfaces;

namespace Dalrotia.SoftwareUpdater.Core.JobFunctionality
{
    /// <summary>
    /// A job's end state and its result.
    /// </summary>
    public class CompletedEventArgs<T> : StateChangedEventArgs
    {
        public CompletedEventArgs(IJobProgress state, T result) : base(state)
        {
            Result = result;
        }

        public T Result { get; }
    }
}
