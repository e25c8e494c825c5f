/*
 * Downloads one file through a WebClient and forwards its events as this type's own progress and
 * completion events. DownloadFileAsync builds a fresh client for each call and hooks it up before
 * starting. Progress and completion share the captured running total. On completion the outcome is
 * classified, the target file is deleted or measured, and the client is disposed before listeners
 * are told.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace Dalrotia.FileDownloader
{
    /// <summary>
    /// Downloads one file at a time over HTTP(S) to a local path, reporting progress and the end (succeeded,
    /// failed or canceled). A canceled or failed download leaves no partial file behind.
    /// </summary>
    public class FileDownloader
    {
        /// <summary>
        /// The client of the latest DownloadFileAsync call, kept so that CancelDownloadAsync can
        /// reach it.
        /// </summary>
        private WebClient client;

        public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;

        public event EventHandler<DownloadCompletedEventArgs> DownloadFileCompleted;

        public void DownloadFileAsync(Uri source, string fileName)
        {
            client = new WebClient();
            // Captured by both handlers below, so the completion handler sees the last total that
            // progress produced.
            long total = 0;
            client.DownloadProgressChanged += (s, e) =>
            {
                // When the server sends no length, WebClient reports -1 as the total, so the bytes
                // received so far stand in for it: with -1 and 4096 received, listeners see 4096
                // of 4096.
                total = e.TotalBytesToReceive > 0 ? e.TotalBytesToReceive : e.BytesReceived;
                DownloadProgressChanged?.Invoke(this, new DownloadProgressEventArgs { BytesReceived = e.BytesReceived, TotalBytesToReceive = total });
            };
            // The source and file name are captured here, because the completion arguments from
            // WebClient carry neither.
            client.DownloadFileCompleted += (s, e) => OnCompleted(source, fileName, e, total);
            client.DownloadFileAsync(source, fileName);
        }

        public void CancelDownloadAsync()
        {
            // Before any download has been started the client is null, and nothing happens.
            client?.CancelAsync();
        }

        private void OnCompleted(Uri source, string fileName, AsyncCompletedEventArgs e, long total)
        {
            // Cancellation is checked before Error, so a canceled download counts as Canceled even
            // when an error is also set.
            var state = e.Cancelled ? CompletedState.Canceled : e.Error != null ? CompletedState.Failed : CompletedState.Succeeded;
            // A failed or canceled download removes whatever part of the file was written.
            if (state != CompletedState.Succeeded && File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            else if (state == CompletedState.Succeeded)
            {
                // On success the size on disk replaces the progress figure, which stays 0 if no
                // progress event ever came.
                total = new FileInfo(fileName).Length;
            }
            // The client is disposed before listeners run, so a handler that starts a new download
            // gets a fresh client.
            client.Dispose();
            DownloadFileCompleted?.Invoke(this, new DownloadCompletedEventArgs { State = state, Error = e.Error, FileSource = source, FileName = fileName, BytesTotal = total });
        }
    }
}
