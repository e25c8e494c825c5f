/*
 * Downloads the files of a FileSet at the same time, one SingleFileDownload per file, and passes
 * their start, progress and completion on as FileStart, FileProgress and FileComplete, with
 * ProcessStart and ProcessComplete for the set as a whole. A counter of pending completions is
 * raised when downloads begin and lowered as each file completes; when it reaches zero the set is
 * reported as canceled, failed or successful. A periodic timer looks for downloads whose progress
 * has stalled for longer than the timer interval and retries them until the retry budget is spent,
 * then cancels the set. When the set has a mutex id, the work runs on a background task that holds
 * a named system mutex until a done event is signaled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Diagnostics;
using MELRERO.Core.Security;
using MELRERO.Engines.Catalog.Properties;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Contains the "file set" to startup, it's destination, and keeps track of the individual file downloads in the set.
    /// </summary>
    public sealed class FileSetDownload : IDisposable
    {
        /// <summary>
        /// Used as the retry budget when the caller gives none; each detected stall spends one
        /// retry.
        /// </summary>
        private const int DefaultMaxRetries = 3;
        /// <summary>
        /// In seconds; it is both the timer period and the time without progress after which a busy
        /// download counts as stalled.
        /// </summary>
        private const int DefaultTimerInterval = 25;

        /// <summary>
        /// Filled once in the constructor with one entry per file in the set and never reassigned.
        /// </summary>
        private readonly List<SingleFileDownload> _downloadsInSet;
        private readonly FileSet _setToDownload;
        private readonly TimeSpan _timerInterval;

        /// <summary>
        /// Guards _timer, which the timer thread, completion handling and Dispose can each dispose
        /// or change.
        /// </summary>
        private readonly object _timerLock = new object();
        /// <summary>
        /// Created only on the mutex path, so that the thread holding the mutex can block until
        /// SetCompleted signals it; it stays null otherwise.
        /// </summary>
        private ManualResetEventSlim _downloadsDoneEvent;
        private int _errorCount;

        /// <summary>
        /// Raised by the number of downloads when they start and lowered once per file completion;
        /// the decrement that reaches zero raises ProcessComplete.
        /// </summary>
        private int _pendingCompletions;
        private Timer _timer;
        /// <summary>
        /// Spent one at a time by TimerCallback when a stall is detected.
        /// </summary>
        private int _triesRemaining;
        /// <summary>
        /// 0 or 1; an int so that Interlocked.CompareExchange can switch it exactly once.
        /// </summary>
        private int _wasCanceled;


        /// <summary>
        /// Uses a 25-second stall interval, 3 retries and progress events at most once per second.
        /// </summary>
        public FileSetDownload(FileSet downloadThese) :
            this(downloadThese, TimeSpan.FromSeconds(DefaultTimerInterval), DefaultMaxRetries, TimeSpan.FromSeconds(1))
        {
        }


        /// <summary>
        /// Uses the default DownloadSource for every file in the set.
        /// </summary>
        public FileSetDownload(FileSet downloadThese, TimeSpan timerInterval, int maxRetries,
            TimeSpan eventReportingInterval)
            : this(downloadThese, timerInterval, new DownloadSource(), eventReportingInterval, maxRetries)
        {
        }


        /// <summary>
        /// Uses a named source location with a credential, together with the default interval,
        /// retry count and reporting rate.
        /// </summary>
        public FileSetDownload(FileSet downloadThese, string name, Uri sourceUri, Credential credential) :
            this(downloadThese, name, sourceUri, credential, TimeSpan.FromSeconds(DefaultTimerInterval),
                DefaultMaxRetries, TimeSpan.FromSeconds(1))
        {
        }


        public FileSetDownload(FileSet downloadThese, string name, Uri sourceUri, Credential credential,
            TimeSpan timerInterval, int maxRetries, TimeSpan eventReportingInterval) :
            this(downloadThese, timerInterval, new DownloadSource(name, sourceUri, credential), eventReportingInterval,
                maxRetries)
        {
        }


        private FileSetDownload(FileSet downloadThese, TimeSpan timerInterval, DownloadSource downloadSource,
            TimeSpan eventReportingInterval, int maxRetries)
        {
            Argument.NotNull(downloadThese, "downloadThese");

            // Accepts 0 to 100 inclusive; with 0, the first stall the timer detects cancels the
            // whole set.
            if ((maxRetries < 0) || (maxRetries > 100))
            {
                throw new ArgumentOutOfRangeException("maxRetries", maxRetries, Resources.InvalidMaxRetries);
            }

            _timerInterval = timerInterval;

            _triesRemaining = maxRetries;

            // add the files to download to the collection
            _setToDownload = downloadThese;

            _downloadsInSet = new List<SingleFileDownload>();
            // FilesInSet returns a copy, so files added to the set after this point are not
            // downloaded by this instance.
            foreach (DownloadableFile df in _setToDownload.FilesInSet)
            {
                // Each download gets a reference to this instance and shares the same
                // DownloadSource.
                var sfd = new SingleFileDownload(df, this, downloadSource);

                // configure the reporting event rate
                sfd.DownloadProgressChangedEventInterval = eventReportingInterval;

                // register event handlers
                sfd.DownloadFileCompleted += AsyncFileDownloadFileCompleted;
                sfd.DownloadProgressChanged += AsyncFileDownloadProgressChanged;

                _downloadsInSet.Add(sfd);
            }

            // An infinite due time keeps the timer idle until ResetTimer arms it in
            // StartFileSetCore.
            _timer = new Timer(TimerCallback, null, Timeout.InfiniteTimeSpan, _timerInterval);
        }

        /// <summary>
        /// Fires as the file is being downloaded.
        /// <remarks>
        /// The equivalent event in <see cref="SingleFileDownload"/> is <i>DownloadProgressChanged</i>.
        /// </remarks>
        /// </summary>
        public event EventHandler<FileProgressEventArgs> FileProgress;

        /// <summary>
        /// Fires as the file is requested to be downloaded.
        /// </summary>
        public event EventHandler<FileProgressEventArgs> FileStart;

        /// <summary>
        /// Fires when the file is downloaded.
        /// <remarks>
        /// The equivalent event in <see cref="SingleFileDownload"/> is <i>DownloadFileCompleted</i>.
        /// </remarks>
        /// </summary>
        public event EventHandler<FileProgressEventArgs> FileComplete;

        /// <summary>
        /// Fires when the <see cref="FileSet" /> has finished processing all of the requested <see cref="SingleFileDownload" />s.
        /// <remarks>
        /// There is not equivalent event in <see cref="SingleFileDownload"/>.
        /// </remarks>
        /// </summary>
        public event EventHandler<FileSetProgressEventArgs> ProcessComplete;


        /// <summary>
        /// Fires when the <see cref="FileSet" /> has qualified to start downloading.
        /// <remarks>
        /// There is not equivalent event in <see cref="SingleFileDownload"/>.
        /// </remarks>
        /// </summary>
        public event EventHandler<FileSetProgressEventArgs> ProcessStart;


        /// <summary>
        /// The collection of files that are being managed for download.
        /// </summary>
        public IReadOnlyList<SingleFileDownload> DownloadsInSet
        {
            get { return _downloadsInSet; }
        }


        /// <summary>
        /// The destination where downloads will be placed.
        /// </summary>
        public string FileSetDestination
        {
            get { return _setToDownload.DestinationDirectory; }
        }


        /// <summary>
        /// Indicates to caller if all downloads are complete on the File Set.
        /// </summary>
        public bool IsDone
        {
            // Also true before the set has started, because the counter begins at zero.
            get { return (Thread.VolatileRead(ref _pendingCompletions) <= 0); }
        }


        public long TotalBytesTransferred
        {
            get
            {
                // Reads the field into a local so that the null check and the sum work on the same
                // list.
                List<SingleFileDownload> fileSetData = _downloadsInSet;

                if (fileSetData == null)
                {
                    return 0;
                }

                return fileSetData.Sum(file => file.BytesReceived);
            }
        }


        public bool WasCanceled
        {
            get { return (Thread.VolatileRead(ref _wasCanceled) == 1); }
        }

        /// <summary>
        /// Cancel all file transfers for this file set (including any subsequent retries). Additionally, cancel any operation to wait for downstream "mutex" locks.
        /// </summary>
        public void CancelFileSet()
        {
            Trace.Out().Verbose("Canceling remaining items in the set.");

            // Only the first caller flips the flag and cancels the downloads; later calls,
            // including the one from Dispose, only write the trace line.
            if (Interlocked.CompareExchange(ref _wasCanceled, 1, 0) == 0)
            {
                Parallel.ForEach(_downloadsInSet, d => d.Cancel());
            }
        }

        /// <summary>
        /// Start all of the file downloads in the set.
        /// </summary>
        public void StartFileSet()
        {
            StartFileSet(exp => Trace.Out().Critical(exp));
        }

        /// <summary>
        /// Start all of the file downloads in the set.
        /// </summary>
        public void StartFileSet(Action<Exception> onError)
        {
            Argument.NotNull(onError, "onError");

            // On too little space the set is marked complete and ProcessComplete reports
            // InsufficientDiskSpace with the total file count before the IOException is thrown, so
            // the caller gets both the event and the exception.
            if (!DownloadableFile.SufficientDiskSpace(_setToDownload.DestinationDirectory, _setToDownload.TotalBytes))
            {
                string message = String.Format(CultureInfo.CurrentCulture,
                    "Insufficient disk space at '{0}'.",
                    _setToDownload.DestinationDirectory);
                SetCompleted();
                OnProcessComplete(this,
                    FileSetProgressEventArgs.CreateError(FileDownloadStatusType.InsufficientDiskSpace,
                        _setToDownload.TotalFiles, _setToDownload.DestinationDirectory));
                throw new IOException(message);
            }

            if (_setToDownload.UseMutexForDownload)
            {
                // Returns at once; onError is called only when the background task faults, and a
                // canceled task is ignored.
                Task.Run(() => DownloadInMutex())
                    .ContinueWith(task => HandleException(onError, task),
                        TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled |
                        TaskContinuationOptions.ExecuteSynchronously);
            }
            else
            {
                // Without a mutex the downloads are started on the caller's thread.
                StartFileSetCore();
            }
        }
        /// <summary>
        /// Handler for each task of type <see cref="SingleFileDownload"/> in the set.
        /// </summary>
        private void AsyncFileDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var download = (SingleFileDownload)sender;
            // A null event argument is treated as a successful completion.
            FileCompleted(download, e?.Error);
        }


        /// <summary>
        /// Handler for each task of type <see cref="SingleFileDownload"/> in the set.
        /// </summary>
        private void AsyncFileDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            var file = ((SingleFileDownload)sender).FileInfo;

            // Progress is always reported with Success status and no remote path; BytesReceived
            // comes from the download's own event.
            FileProgress?.Invoke(this, new FileProgressEventArgs(file, e.BytesReceived, FileDownloadStatusType.Success, null, null));
        }


        private bool CheckIfRetryNeeded()
        {
            // check to see if any downloads are stalled
            // if they are, then we will retry those files.
            foreach (SingleFileDownload dl in _downloadsInSet)
            {
                // A download is skipped if it is not busy, has never reported progress, or
                // reported within the interval. For example, with a 25-second interval, a busy
                // download whose last progress was 30 seconds ago counts as stalled, and the
                // method returns true at the first stalled download it finds.
                if ((dl == null) ||
                    (!dl.IsBusy) ||
                    (dl.LastReportedProgressChanged <= DateTime.MinValue) ||
                    ((DateTime.UtcNow - dl.LastReportedProgressChanged) <= _timerInterval))
                {
                    continue;
                }

                // we found one that is stalled
                Trace.Out().Information("Need to retry");
                return true;
            }

            return false;
        }


        /// <summary>
        /// Release and dispose all resources for all downloads in the set.
        /// </summary>
        public void Dispose()
        {
            // cancel downloads and timers before disposing downloads and timers
            CancelFileSet();

            // Only the mutex path creates this event; Dispose waits at most five seconds for it
            // and then disposes it whether or not it was set.
            if (_downloadsDoneEvent != null)
            {
                if (!_downloadsDoneEvent.Wait(TimeSpan.FromSeconds(5)))
                {
                    Trace.Out().Warning("Done event not set");
                }

                _downloadsDoneEvent.Dispose();
                _downloadsDoneEvent = null;
            }

            foreach (SingleFileDownload dl in _downloadsInSet)
            {
                if (null != dl)
                {
                    // Handlers are removed before disposal so that late events from a download no
                    // longer reach this instance.
                    dl.DownloadFileCompleted -= AsyncFileDownloadFileCompleted;
                    dl.DownloadProgressChanged -= AsyncFileDownloadProgressChanged;
                    dl.Dispose();
                }
            }

            // The timer is destroyed last, after the downloads have been canceled and disposed.
            DestroyTimer();
        }


        private void DestroyTimer()
        {
            lock (_timerLock)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }


        private void DisableTimer()
        {
            lock (_timerLock)
            {
                Timer timer = _timer;
                if (timer == null)
                {
                    // timer was destroyed, nothing to disable
                    return;
                }

                // Stops further callbacks without disposing the timer, so ResetTimer can arm it
                // again.
                timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }


        private void DownloadInMutex()
        {
            // Gives authenticated users full control so that instances running under other
            // accounts can open the same named mutex.
            var mutexSecurity = new MutexSecurity();
            var mutexAccessRule =
                new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                    MutexRights.FullControl, AccessControlType.Allow);
            mutexSecurity.AddAccessRule(mutexAccessRule);

            using (var exclusive = new Mutex(false, _setToDownload.MutexId, out _, mutexSecurity))
            {
                Trace.Out().Verbose("Attempt to acquire mutex '{0}'.", _setToDownload.MutexId);
                try
                {
                    // Blocks with no timeout until no other holder of this mutex id remains.
                    exclusive.WaitOne(Timeout.Infinite);
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex is still acquired by this thread, so the download goes
                    // on.
                    Trace.Out().Warning("Mutex '{0}' was abandoned, continue execution.", _setToDownload.MutexId);
                }

                Trace.Out().Verbose("Acquired mutex '{0}'.", _setToDownload.MutexId);
                try
                {
                    // The event must exist before StartFileSetCore runs, so that SetCompleted,
                    // which may run during that call or later, finds it and signals it.
                    if (_downloadsDoneEvent == null)
                    {
                        _downloadsDoneEvent = new ManualResetEventSlim(false);
                    }

                    StartFileSetCore();

                    Trace.Out().Verbose("Waiting on downloads to complete, mutex '{0}'.", _setToDownload.MutexId);
                    // Keeps the mutex held until the whole set has completed, so only one holder
                    // of this id downloads at a time.
                    _downloadsDoneEvent?.Wait();
                }
                finally
                {
                    // Released in finally so that the mutex is freed even if StartFileSetCore
                    // throws.
                    exclusive.ReleaseMutex();

                    Trace.Out().Verbose("Released mutex '{0}'.", _setToDownload.MutexId);
                }
            }
        }


        /// <summary>
        /// Fires when a single file in the file-set has completed successfully -OR- timed out after N attempts.
        /// </summary>
        private void FileCompleted(SingleFileDownload singleFile, Exception ex)
        {
            try
            {
                if (ex == null)
                {
                    // The byte count is always 0 for completion events.
                    FileComplete?.Invoke(this, new FileProgressEventArgs(singleFile.FileInfo, 0, FileDownloadStatusType.Success, null, null));
                }
                else
                {
                    FileComplete?.Invoke(
                        this,
                        new FileProgressEventArgs(
                            singleFile.FileInfo,
                            0,
                            FileDownloadStatusType.Failed,
                            ex,
                            singleFile.RemoteLocation.ToString()));
                    // Failures are counted so that the final ProcessComplete can report how many
                    // files failed.
                    Interlocked.Add(ref _errorCount, 1);
                }
            }
            finally
            {
                // In finally so that the counter still falls even if a FileComplete handler
                // throws; only the decrement that reaches zero reports the outcome for the set.
                if (Interlocked.Decrement(ref _pendingCompletions) <= 0)
                {
                    // A negative count means more completions than started downloads; this is
                    // logged and the outcome is reported anyway.
                    if (_pendingCompletions < 0)
                    {
                        Trace.Out().Error("Pending Completions = '{0}'.", _pendingCompletions);
                    }

                    SetCompleted();

                    int errorCount = Thread.VolatileRead(ref _errorCount);

                    // Cancellation takes priority over errors. For example, with three files of
                    // which one failed and no cancel, the result is Failed with an affected count
                    // of 1.
                    if (WasCanceled)
                    {
                        OnProcessComplete(this, FileSetProgressEventArgs.CreateCancelled());
                    }
                    else if (errorCount > 0)
                    {
                        OnProcessComplete(
                            this,
                            FileSetProgressEventArgs.CreateError(
                                FileDownloadStatusType.Failed,
                                errorCount,
                                null));
                    }
                    else
                    {
                        OnProcessComplete(this, FileSetProgressEventArgs.CreateSuccess());
                    }
                }
            }
        }

        private static void HandleException(Action<Exception> onError, Task task)
        {
            if (task.Exception == null)
            {
                return;
            }

            // Flattens nested aggregates and passes on the first inner exception, or the aggregate
            // itself if it has none.
            AggregateException aggregate = task.Exception.Flatten();
            Exception exception = aggregate.InnerException ?? aggregate;

            onError(exception);
        }


        private void OnProcessComplete(object sender, FileSetProgressEventArgs e)
        {
            // The timer is destroyed before handlers run, so no stall check fires after the
            // outcome is reported.
            DestroyTimer();
            ProcessComplete?.Invoke(sender, e);
        }


        private void ResetTimer()
        {
            lock (_timerLock)
            {
                Timer timer = _timer;
                if (timer == null)
                {
                    // timer was destroyed, nothing to reset
                    return;
                }

                // Due time and period are both the interval, so the first check comes one full
                // interval after each reset.
                timer.Change(_timerInterval, _timerInterval);
            }
        }


        private void RetryFilesNotFinished()
        {
            // After cancellation no download is restarted.
            if (WasCanceled)
            {
                return;
            }

            foreach (SingleFileDownload file in _downloadsInSet)
            {
                file.RetryIfNecessary();
            }
        }


        /// <summary>
        /// All Done - destroy timer, used to state completion after downloading all files.
        /// </summary>
        private void SetCompleted()
        {
            // Signaling the done event lets DownloadInMutex stop waiting and release the mutex.
            DestroyTimer();
            if (_downloadsDoneEvent != null)
            {
                _downloadsDoneEvent.Set();
                Trace.Out().Verbose("Completed '{0}'.", _setToDownload.MutexId);
            }
            else
            {
                Trace.Out().Verbose("Completed");
            }
        }


        /// <summary>
        /// Start downloading all files.
        /// </summary>
        private void StartFileSetCore()
        {
            Trace.Out().Verbose("Started '{0}'.", _setToDownload.MutexId);

            // make sure directory exists
            Directory.CreateDirectory(FileSetDestination);

            // ProcessStart fires even for an empty set, reporting the file count and total bytes.
            ProcessStart?.Invoke(this,
                FileSetProgressEventArgs.CreateProgressMessage(_downloadsInSet.Count, _setToDownload.TotalBytes));

            if (_downloadsInSet.Count > 0)
            {
                // The full count is added before any download starts, so a file that completes
                // early cannot bring the counter to zero too soon.
                Interlocked.Add(ref _pendingCompletions, _downloadsInSet.Count);

                // start timer
                ResetTimer();

                foreach (SingleFileDownload file in _downloadsInSet)
                {
                    try
                    {
                        // FileStart reports the file's expected size in the bytes field.
                        FileStart?.Invoke(this, new FileProgressEventArgs(file.FileInfo, file.FileInfo.FileSize, FileDownloadStatusType.Success, null, null));
                        file.StartAsync();
                    }
                    catch (IOException ex)
                    {
                        Trace.Out().Error(ex.Message);
                        // A start that fails with an IOException counts as a failed completion, so
                        // the counter can still reach zero; other exception types propagate to the
                        // caller.
                        FileCompleted(file, ex);
                    }
                }
            }
            else
            {
                Trace.Out().Verbose("No files in the fileset.");
                // An empty set completes at once as a success.
                SetCompleted();
                OnProcessComplete(this, FileSetProgressEventArgs.CreateSuccess());
            }
        }


        private void TimerCallback(object state)
        {
            lock (_timerLock)
            {
                // A callback already queued when the timer was destroyed returns here without
                // doing any work.
                if (_timer == null)
                {
                    Trace.Out().Information("Timer has been destroyed");
                    return;
                }
            }

            // stop timer while working
            DisableTimer();

            if (CheckIfRetryNeeded())
            {
                TraceInfo info = Trace.Out();
                info.Warning("At least one download did not respond in {0} seconds. Number of retries available is {1}.",
                    _timerInterval.TotalSeconds, _triesRemaining);

                // Post-decrement: with 3 tries remaining, stalls are retried while the value is 3,
                // 2 and 1, and the fourth detected stall cancels the set.
                if (_triesRemaining-- > 0)
                {
                    RetryFilesNotFinished();
                    ResetTimer();
                }
                else
                {
                    // not trying anymore, cancel the whole file set
                    CancelFileSet();
                    SetCompleted();
                    // Reports Cancelled for the set once the retry budget is used up.
                    OnProcessComplete(this, FileSetProgressEventArgs.CreateCancelled());
                }
            }
            else
            {
                ResetTimer();
            }
        }
    }
}
