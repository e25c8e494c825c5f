using System;
using System.Threading.Tasks;

namespace MELRERO.Core.Threading.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>
        /// The task in the Begin/End pattern: the result carries <paramref name="state"/> and
        /// <paramref name="callback"/> runs once the task has finished. End it by waiting on the task.
        /// </summary>
        public static Task ToAsync(this Task task, AsyncCallback callback, object state)
        {
            Argument.NotNull(task, nameof(task));

            var completion = new TaskCompletionSource<object>(state);
            task.ContinueWith(finished =>
            {
                if (finished.IsFaulted)
                    completion.TrySetException(finished.Exception.InnerExceptions);
                else if (finished.IsCanceled)
                    completion.TrySetCanceled();
                else
                    completion.TrySetResult(null);
                callback?.Invoke(completion.Task);
            }, TaskScheduler.Default);
            return completion.Task;
        }
    }
}
