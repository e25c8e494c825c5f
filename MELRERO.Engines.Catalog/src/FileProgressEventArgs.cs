using System;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Identifies a download file action that has been reported on.
    /// </summary>
    public sealed class FileProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Zero for completion events; progress events carry the running count reported by the
        /// single-file download.
        /// </summary>
        private readonly long _bytesReceived;
        private readonly FileDownloadStatusType _statusCode;
        private readonly Exception _error;
        private readonly string _remotePath;
        /// <summary>
        /// Carries the status and error of one file event; all fields are set once in the
        /// constructor and never change.
        /// </summary>
        private readonly DownloadableFile _subject;

        /// <param name="subject">The file that is being acted upon.</param>
        /// <param name="bytesReceived">The number of bytes transfered at the time of the event.</param>
        /// <param name="statusCode">The <see cref="FileDownloadStatusType"/> code at the time of the event.</param>
        /// <param name="error">An exception, if any occured.</param>
        /// <param name="remotePath">The remote URI location of this file.</param>
        public FileProgressEventArgs(DownloadableFile subject, long bytesReceived, FileDownloadStatusType statusCode,
            Exception error, string remotePath)
        {
            _subject = subject;
            _bytesReceived = bytesReceived;
            _statusCode = statusCode;
            _error = error;
            // RemotePath is only filled for failed completions; start, progress and successful
            // completion events pass null.
            _remotePath = remotePath;
        }

        /// <summary>
        /// The number of bytes transfered at the time of the event.
        /// </summary>
        public long BytesReceived
        {
            get { return _bytesReceived; }
        }


        /// <summary>
        /// The <see cref="FileDownloadStatusType"/> code at the time of the event.
        /// </summary>
        public FileDownloadStatusType Status
        {
            get { return _statusCode; }
        }


        /// <summary>
        /// An exception, if any occured.
        /// </summary>
        public Exception Error
        {
            // Null unless Status is Failed.
            get { return _error; }
        }


        /// <summary>
        /// The file that is being acted upon.
        /// </summary>
        public DownloadableFile Subject
        {
            get { return _subject; }
        }


        /// <summary>
        /// The remote URI location of this file, if any.
        /// </summary>
        public string RemotePath
        {
            get { return _remotePath; }
        }
    }
}
