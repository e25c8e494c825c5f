/*
 * Runs a one-shot System.Threading.Timer that raises ActionHandler and then rearms itself, so the
 * event repeats every IntervalInMinutes until the object is disposed. The constructor creates the
 * timer with no due time, so nothing fires until Start is called. Each callback raises the event
 * first and calls Start again only after the handlers return.
 */
using System;
using System.Threading;

namespace Dalrotia.SoftwareUpdater.ServiceLibrary
{
    internal class ActionScheduler : IDisposable
    {
        public readonly int IntervalInMinutes;       
                       
        private Timer scheduler;       
        private bool disposed;

        public ActionScheduler(int intervalInMinutes)
        {
            IntervalInMinutes = intervalInMinutes;
            this.scheduler = new Timer(this.SchedulerCallback);
        }

        ~ActionScheduler()
        {
            Dispose(false);
        }

        public event EventHandler ActionHandler;

        /// <summary>
        /// Init start for the scheduler
        /// </summary>
        public void Start(int intervalInMinutesForNextRound)
        {
            try
            {
                // The due time is now plus the given minutes; e.g. Start(5) at 10:00 gives 10:05,
                // which is about 300000 ms.
                DateTime interval = DateTime.Now.AddMinutes(intervalInMinutesForNextRound);

                if (DateTime.Now > interval)
                {
                    interval = interval.AddMinutes(intervalInMinutesForNextRound);
                }

                TimeSpan timespan = interval.Subtract(DateTime.Now);

                // Convert.ToInt32 throws for waits longer than Int32.MaxValue ms, about 35791
                // minutes; that and any other exception is swallowed by the empty catch, and the
                // timer keeps its previous schedule.
                int diff = Convert.ToInt32(timespan.TotalMilliseconds);
                
                this.scheduler.Change(diff, Timeout.Infinite);
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.scheduler == null)
                {
                    return;
                }

                this.scheduler.Dispose();
                this.scheduler = null;
            }

            this.disposed = true;
        }

        protected virtual void OnIntervalReached(EventArgs e)
        {
            EventHandler handler = this.ActionHandler;
            if (handler != null)
            {
                handler(this, e); 
            }
        }

        private void SchedulerCallback(object e)
        {
            this.OnIntervalReached(EventArgs.Empty);

            Start(IntervalInMinutes);
        }
    }
}
