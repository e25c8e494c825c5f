/*
 * Runs one caller-supplied job on a BackgroundWorker. StartProcess queues the worker. Its DoWork
 * handler raises ProcessToExecute on a pool thread and passes the worker, so the job can poll
 * CancellationPending. When the job ends, ProcessCompleted carries the worker's result, error and
 * cancelled flag, and the worker is then disposed.
 */
using System;
using System.ComponentModel;

namespace Dalrotia.SoftwareUpdater.Core
{
    public class AsyncProcessRunner : IDisposable
    {
        public class BackgroundWorkerEventArgs : EventArgs
        {
            public BackgroundWorkerEventArgs(BackgroundWorker bckgroundWorker)
            {
                BackgroundWorker = bckgroundWorker;
            }
            public BackgroundWorker BackgroundWorker { get; private set; }
        }

        public event EventHandler<RunWorkerCompletedEventArgs> ProcessCompleted;
        public event EventHandler<BackgroundWorkerEventArgs> ProcessToExecute;

        private BackgroundWorker backgroundWorker;
        
        public AsyncProcessRunner()
        {
            InitBackgroundWorker();
        }

        /// <summary>
        /// Dispose(false) releases nothing, so the worker is only cleaned up through Dispose().
        /// </summary>
        ~AsyncProcessRunner()
        {
            //Cleanup of resources
            Dispose(false);
        }
        private void InitBackgroundWorker()
        {
            backgroundWorker = new BackgroundWorker();
            // Without this, CancelAsync throws InvalidOperationException.
            backgroundWorker.WorkerSupportsCancellation = true;

            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerOnRunWorkerCompleted;
        }

        private void BackgroundWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            var handler = ProcessCompleted;
            var bgWorker = sender as BackgroundWorker;
            // Exceptions thrown by the job arrive here in Error rather than being rethrown.
            handler?.Invoke(this, runWorkerCompletedEventArgs);

            bgWorker?.Dispose();
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var bgWorker = sender as BackgroundWorker;
            var handler = ProcessToExecute;
            handler?.Invoke(this, new BackgroundWorkerEventArgs(bgWorker));

            // A cancel requested before the handler returns marks the run cancelled, even if the
            // job finished its work.
            if (bgWorker != null && bgWorker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        public void StartProcess()
        {
            // Throws InvalidOperationException if a run is still in progress.
            backgroundWorker.RunWorkerAsync();
        }

        public void CancelAsyncProcess()
        {
            backgroundWorker.CancelAsync();
        }

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nulling the field makes repeated Dispose calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && backgroundWorker != null)
            {
                backgroundWorker.CancelAsync();
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }
        }
        #endregion
    }
}
