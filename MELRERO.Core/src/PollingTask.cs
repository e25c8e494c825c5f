using System;
using System.Threading;
using System.Threading.Tasks;

namespace MELRERO.Core
{
    /// <summary>
    /// Runs an asynchronous action after a first delay and then again each period after the last
    /// run has finished, until disposed; disposing cancels the token handed to the action.
    /// </summary>
    public sealed class PollingTask : IDisposable
    {
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        public PollingTask(Func<CancellationToken, Task> action, TimeSpan dueTime, TimeSpan period)
        {
            Argument.NotNull(action, nameof(action));
            Argument.Nonnegative(dueTime, nameof(dueTime));
            Argument.Nonnegative(period, nameof(period));

            CancellationToken token = _cancellation.Token;
            Task = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(dueTime, token).ConfigureAwait(false);
                    while (!token.IsCancellationRequested)
                    {
                        await action(token).ConfigureAwait(false);
                        await Task.Delay(period, token).ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                }
            });
        }

        /// <summary>
        /// The polling loop; it ends once the task is disposed, or with the action's exception.
        /// </summary>
        public Task Task { get; }

        public void Dispose()
        {
            _cancellation.Cancel();
        }
    }
}
