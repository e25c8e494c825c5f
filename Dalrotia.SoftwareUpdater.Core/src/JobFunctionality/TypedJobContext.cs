using Dalrotia.SoftwareUpdater.Core.Interfaces;

namespace Dalrotia.SoftwareUpdater.Core.JobFunctionality
{
    /// <summary>
    /// The client's handle on a job with a result of type <typeparamref name="T"/>; the result is
    /// kept in Result and handed to the Completed handlers.
    /// </summary>
    public class TypedJobContext<T> : VoidJobContext
    {
        public T Result { get; private set; }

        public override void Complete(IJobProgress jobState, object obj = null)
        {
            Result = obj is T ? (T)obj : default(T);
            base.Complete(jobState, Result);
        }
    }
}
