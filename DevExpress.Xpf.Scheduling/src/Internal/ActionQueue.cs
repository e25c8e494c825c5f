/*
 * Defers scheduler update work to a Background-priority dispatcher pass and merges repeated
 * requests. Each EnqueueAction call drops a pending entry that matches the same delegate, appends
 * the new one, and makes sure one dispatcher operation is pending to drain the list in order.
 * Change-action entries are merged by OR-ing their flags into one entry. EnqueueOrRunChangeActions
 * either queues or applies at once, based on the mode flags, pending work and the time since the
 * last call compared with the average measured run time. Immediate and Batch switch those flags
 * around a callback and flush the queue synchronously.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;

namespace DevExpress.Xpf.Scheduling.Internal {
    internal class ActionQueue {
        readonly LinkedList<ActionStorage> actionQueue = new LinkedList<ActionStorage>();
        SchedulerControl scheduler;
        /// <summary>
        /// Restarted on every EnqueueOrRunChangeActions call and before each queued action runs, so
        /// Elapsed is the gap since the latest of those.
        /// </summary>
        Stopwatch swIdleTime = new Stopwatch();
        DispatcherOperation operation;
        /// <summary>
        /// Starts true so that changes arriving before the scheduler is initialized are queued; the
        /// constructor clears it at once or after a Render-priority pass, and Batch sets it for its
        /// duration.
        /// </summary>
        bool forceQueueMode = true;
        bool forceImmediateMode;
        /// <summary>
        /// Sum of RunAction results; divided by totalActionNumber in AvgActionTime and compared
        /// with elapsed milliseconds.
        /// </summary>
        double totalActionTime;
        int totalActionNumber;

        public ActionQueue(SchedulerControl scheduler) {
            this.scheduler = scheduler;
            if(!this.scheduler.IsInitialized) {
                this.scheduler.Dispatcher.BeginInvoke(new Action(() => {
                    forceQueueMode = false;
                }), DispatcherPriority.Render);
            } else {
                forceQueueMode = false;
            }
        }
        int Count { get { return actionQueue.Count; } }
        /// <summary>
        /// With no action run yet the average is 200, so calls less than 200 ms apart are queued;
        /// after 4 actions totalling 60 it is 15.
        /// </summary>
        double AvgActionTime { get { return totalActionNumber == 0 ? 200 : totalActionTime / totalActionNumber; } }
        public void EnqueueAction(Action updateAction) {
            // Only the latest arguments for a delegate run, and the entry moves to the end of the
            // queue.
            RemovePreviousAction(updateAction);
            actionQueue.AddLast(ActionStorage.Store(updateAction));
            PrepareDeferredActions();
        }
        public void EnqueueAction<T>(Action<T> updateAction, T arg) {
            RemovePreviousAction(updateAction);
            actionQueue.AddLast(ActionStorage.Store(updateAction, arg));
            PrepareDeferredActions();
        }
        public void EnqueueAction<T1, T2>(Action<T1, T2> updateAction, T1 arg1, T2 arg2) {
            RemovePreviousAction(updateAction);
            actionQueue.AddLast(ActionStorage.Store(updateAction, arg1, arg2));
            PrepareDeferredActions();
        }
        public void EnqueueChangeActions(SchedulerChangeActions changeActions) {
            ActionStorage action = ActionStorage.Store<SchedulerChangeActions>(scheduler.ApplyChangesCore, changeActions);
            // Only a pending entry of type Arg1ActionStorage<SchedulerChangeActions> is merged;
            // any other match stays and a second entry is appended.
            var prevAction = actionQueue.FirstOrDefault(a => a.ActionEquals(action)) as Arg1ActionStorage<SchedulerChangeActions>;
            if(prevAction != null) {
                // Flags are OR-ed, so a pending A and a new B become a single A|B entry at the end
                // of the queue.
                var joinedChangeActions = changeActions | prevAction.Arg;
                action = ActionStorage.Store<SchedulerChangeActions>(scheduler.ApplyChangesCore, joinedChangeActions);
                actionQueue.Remove(prevAction);
            }
            actionQueue.AddLast(action);
            PrepareDeferredActions();
        }
        public void EnqueueOrRunChangeActions(SchedulerChangeActions changeActions) {
            // Read before Restart so it measures the gap to the previous call or queued action.
            var elapsedFromLastAction = swIdleTime.Elapsed;
            swIdleTime.Restart();
            // Queues unless in immediate mode, when work is pending (keeps order), queue mode is
            // forced, or the gap is under the average; with average 15, a 10 ms gap queues and a
            // 40 ms gap with an empty queue applies directly.
            if(!forceImmediateMode && (Count != 0 || forceQueueMode || elapsedFromLastAction.TotalMilliseconds < AvgActionTime)) {
                EnqueueChangeActions(changeActions);
            } else { 
                scheduler.ApplyChangesCore(changeActions);
            }
        }
        public void ForceRunAllQueuedActions() {
            // Aborting and clearing the pending operation means the dispatcher won't run an
            // already drained queue again.
            AbortOperation();
            if(Count == 0) return;
            RunQueuedActions();
        }
        public void OpenQueue() {
            if(Count == 0) {
                // A no-op entry makes Count nonzero so later change actions are queued; it is
                // removed when the queue drains.
                actionQueue.AddLast(ActionStorage.Store(() => { }));
            }
        }
        public void Immediate(Action action) {
            // Earlier queued work runs before the immediate action.
            ForceRunAllQueuedActions();
            try {
                forceImmediateMode = true;
                action();
            }
            finally {
                forceImmediateMode = false;
            }
        }
        public void Batch(Action action) {
            try {
                OpenQueue();
                forceQueueMode = true;
                action();
            }
            finally {
                // Queue mode ends up false whatever it was before, and queued work is flushed
                // synchronously.
                forceQueueMode = false;
                ForceRunAllQueuedActions();
            }
        }

        void RemovePreviousAction(Delegate updateAction) {
            var prevAction = actionQueue.FirstOrDefault(a => a.ActionEquals(updateAction));
            if(prevAction != null) actionQueue.Remove(prevAction);
        }
        void PrepareDeferredActions() {
            // At most one dispatcher operation is outstanding.
            if(operation != null) return;
            operation = scheduler.Dispatcher.BeginInvoke(new Action(RunQueuedActions), DispatcherPriority.Background);
        }
        void AbortOperation() {
            if(operation != null) {
                operation.Abort();
                operation = null;
            }
        }
        void RunQueuedActions() {
            // Count is rechecked each pass, so entries added by a running action are drained in
            // the same pass.
            while(actionQueue.Count != 0) {
                var action = actionQueue.First.Value;
                actionQueue.RemoveFirst();
                swIdleTime.Restart();
                totalActionTime += action.RunAction();
                totalActionNumber++;
            }
            // Cleared after draining so the next enqueue schedules a new operation.
            operation = null;
        }
    }
}
