namespace SYVIRIO.Controllers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using MELRERO.Core;

    /// <summary>
    ///     Simple monitor that continuously checks if there is an update
    ///     in the <see cref="OperationStateRecord" /> database.
    /// </summary>
    public static class OperationStateWatcher
    {
        /// <summary>
        /// The slow interval is used at rest; the fast interval is used only while enhanced polling
        /// is active.
        /// </summary>
        private static readonly TimeSpan _longPoll = TimeSpan.FromMinutes(5);
        private static bool _enhancedPolling;
        private static bool _foundRecently;
        private static DateTime _lastPoll;
        private static readonly object _pollingTaskLock = new object();
        private static PollingTask _pollingTask;
        private static readonly TimeSpan _recentDelay = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan _shortPoll = TimeSpan.FromSeconds(2);

        /// <summary>
        ///     Event raised when there is a change in the
        ///     <see cref="OperationState" />.
        /// </summary>
        public static event EventHandler OperationStatusChanged;

        /// <summary>
        ///     The highest level method that determines whether
        ///     <see cref="OperationState" /> changes have occurred,
        ///     and raises <see cref="OperationStatusChanged" />.
        /// </summary>
        /// <remarks>
        ///     Because the <see cref="OperationStateRecord" /> table is queried
        ///     on every poll, do not run the method too frequently.
        /// </remarks>
        /// <param name="cancellationToken">Signaled when the <see cref="Task" /> should stop.</param>
        private static async Task RefreshOperationStatusAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Only records newer than the previous poll count, so each change raises the event
                // at most once per poll window.
                if (await ActiveOperationStates.AnySinceAsync(_lastPoll, cancellationToken).ConfigureAwait(false))
                {
                    OperationStatusChanged?.Invoke(null, EventArgs.Empty);
                    // Setting this flag keeps enhanced polling going for another delay window.
                    _foundRecently = true;
                }
            }
            catch (Exception e)
            {
                // Non-critical errors are swallowed so one failed query does not stop the polling
                // task.
                if (e.IsCritical()) throw;
            }

            // The timestamp moves forward even after a failed query, so changes made during that
            // window can be missed.
            _lastPoll = DateTime.UtcNow;
        }

        /// <summary>
        ///     Emits more event polls for a short period.
        /// </summary>
        /// <remarks>
        ///     This method is expected to be called immediately before updating
        ///     the database with new <see cref="OperationState" /> and/or
        ///     <see cref="OperationStateRecord" />.  All other times, the monitor
        ///     should poll at a slower rate.
        /// </remarks>
        public static void EnhancePolling()
        {
            // A second call while enhanced polling is running returns at once instead of starting
            // another loop.
            if (_enhancedPolling) return;

            Task.Run(async () =>
            {
                try
                {
                    _enhancedPolling = true;
                    lock (_pollingTaskLock)
                    {
                        _pollingTask?.Dispose();
                        _pollingTask = new PollingTask(RefreshOperationStatusAsync, TimeSpan.Zero, _shortPoll);
                    }

                    // Fast polling continues in one-minute windows for as long as each window
                    // found a change, and stops after the first window with none.
                    do
                    {
                        _foundRecently = false;
                        await Task.Delay(_recentDelay).ConfigureAwait(false);
                    } while (_foundRecently);

                    // Afterwards polling drops back to the slow rate, even if Stop was called
                    // while the fast loop was running.
                    lock (_pollingTaskLock)
                    {
                        _pollingTask?.Dispose();
                        _pollingTask = new PollingTask(RefreshOperationStatusAsync, TimeSpan.Zero, _longPoll);
                    }

                    _enhancedPolling = false;
                }
                catch (Exception e)
                {
                    if (e.IsCritical()) throw;
                }
            });
        }

        /// <summary>
        ///     Begins polling the database pre-emptively,
        ///     looking for database changes that might affect PUG.
        /// </summary>
        public static void Start()
        {
            lock (_pollingTaskLock)
            {
                // Calling Start again is a no-op, so the poll start time is not reset.
                if (_pollingTask != null) return;

                // The first poll counts only changes made after Start, not older records.
                _lastPoll = DateTime.UtcNow;
                _pollingTask = new PollingTask(RefreshOperationStatusAsync, TimeSpan.Zero, _longPoll);
            }
        }

        /// <summary>
        ///     Stop polling the database.
        /// </summary>
        public static void Stop()
        {
            lock (_pollingTaskLock)
            {
                _pollingTask?.Dispose();
                _pollingTask = null;
            }
        }
    }
}
