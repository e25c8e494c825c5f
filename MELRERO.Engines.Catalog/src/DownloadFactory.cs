namespace MELRERO.Engines.Catalog
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MELRERO.Core;

    /// <summary>
    /// A factory for performing update set downloads.
    /// </summary>
    public static class DownloadFactory
    {
        /// <summary>
        /// Downloads update files as specified in the file set download.
        /// </summary>
        /// <param name="fileSetDownload">
        /// The file set download to perform (all files).
        /// </param>
        /// <param name="exceptionHandler">
        /// A delegate to process exceptions during file set acquisition.
        /// </param>
        /// <param name="fileComplete">
        /// A delegate to process progress and success/failure outcomes for
        /// each update file in the file set.
        /// </param>
        /// <param name="processComplete">
        /// A delegate to process progress and success/failure outcomes for
        /// the file set as a whole after all children files are complete
        /// or skipped.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation signaling mechanism.
        /// </param>
        /// <returns>
        /// An awaitable instance.
        /// </returns>
        public static async Task DownloadFileSetAsync(
            FileSetDownload fileSetDownload,
            Action<Exception> exceptionHandler,
            IProgress<FileProgressEventArgs> fileComplete,
            IProgress<FileSetProgressEventArgs> processComplete,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(fileSetDownload, nameof(fileSetDownload));
            Argument.NotNull(exceptionHandler, nameof(exceptionHandler));

            // Completes when the file set raises ProcessComplete; the returned task waits on it.
            var taskCompletion = new TaskCompletionSource<bool>();
            // Cancellation is forwarded to the file set, which is still expected to raise
            // ProcessComplete to end the wait.
            using (cancellationToken.Register(fileSetDownload.CancelFileSet))
            {
                void ReportFileComplete(object sender, FileProgressEventArgs args) =>
                    fileComplete?.Report(args);
                void ReportProcessComplete(object sender, FileSetProgressEventArgs args)
                {
                    processComplete?.Report(args);
                    // SetResult throws if ProcessComplete is raised more than once.
                    taskCompletion.SetResult(true);
                }

                try
                {
                    fileSetDownload.FileComplete += ReportFileComplete;
                    fileSetDownload.ProcessComplete += ReportProcessComplete;
                    fileSetDownload.StartFileSet(exceptionHandler);
                    // ConfigureAwait(false) keeps the continuation off the caller's
                    // synchronization context; the handlers are detached afterwards even on
                    // failure.
                    await taskCompletion.Task.ConfigureAwait(false);
                }
                finally
                {
                    fileSetDownload.FileComplete -= ReportFileComplete;
                    fileSetDownload.ProcessComplete -= ReportProcessComplete;
                }
            }
        }
    }
}
