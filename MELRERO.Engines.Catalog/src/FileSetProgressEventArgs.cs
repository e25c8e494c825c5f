using System;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Encapsulates data from <see cref="FileSetDownload.ProcessComplete"/>, describing success/failure and cause for failure.
    /// </summary>
    public sealed class FileSetProgressEventArgs : EventArgs
    {
        private readonly int _affectedFileCount;
        private readonly long _bytesToGo;
        private readonly int _filesToGo;
        private readonly FileDownloadStatusType _status;
        private readonly string _subject;


        /// <summary>
        /// Counts of files and bytes to go are only non-zero for the start message; completion
        /// messages carry zero.
        /// </summary>
        private FileSetProgressEventArgs(int filesToGo, long bytesToGo, FileDownloadStatusType status, int affectedFileCount, string subject)
        {
            _filesToGo = filesToGo;
            _bytesToGo = bytesToGo;
            _status = status;
            _affectedFileCount = affectedFileCount;
            _subject = subject;
        }


        /// <summary>
        /// Gets the amount of files that caused the cancellation of the download process.
        /// </summary>
        public int AffectedFiles
        {
            get { return _affectedFileCount; }
        }


        /// <summary>
        /// Gets the total number of bytes left to transfer.
        /// </summary>
        public long BytesToGo
        {
            get { return _bytesToGo; }
        }


        /// <summary>
        /// Gets the number of files left to transfer.
        /// </summary>
        public int FilesToGo
        {
            get { return _filesToGo; }
        }

        /// <summary>
        /// Gets the status of the files transfer.
        /// </summary>
        public FileDownloadStatusType Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Gets the subject/object that entered into a faulted state.
        /// </summary>
        public string Subject
        {
            get { return _subject; }
        }


        /// <summary>
        /// Create a FileSetProgressEventArgs indicating that the download process was cancelled.
        /// </summary>
        internal static FileSetProgressEventArgs CreateCancelled()
        {
            // AffectedFiles is 1 for cancellation and success regardless of how many files the set
            // holds.
            return new FileSetProgressEventArgs(0, 0, FileDownloadStatusType.Canceled, 1, null);
        }


        /// <summary>
        /// Create a FileSetProgressEventArgs indicating that the download process failed.
        /// </summary>
        internal static FileSetProgressEventArgs CreateError(FileDownloadStatusType fileStatusType, int affectedFileCount, string subject)
        {
            // For failures, affectedFileCount is the number of files that failed or, for lack of
            // disk space, the whole set's file count; subject is the destination directory in that
            // case, otherwise null.
            return new FileSetProgressEventArgs(0, 0, fileStatusType, affectedFileCount, subject);
        }


        /// <summary>
        /// Create a FileSetProgressEventArgs indicating download process for a file-set started.
        /// </summary>
        internal static FileSetProgressEventArgs CreateProgressMessage(int remainingFiles, long bytesRemaining)
        {
            // Used only for ProcessStart; the status is Success and no files are marked affected.
            return new FileSetProgressEventArgs(remainingFiles, bytesRemaining, FileDownloadStatusType.Success, 0, null);
        }


        /// <summary>
        /// Create a FileSetProgressEventArgs indicating that the download process finished successfully.
        /// </summary>
        internal static FileSetProgressEventArgs CreateSuccess()
        {
            return new FileSetProgressEventArgs(0, 0, FileDownloadStatusType.Success, 1, null);
        }
    }
}
