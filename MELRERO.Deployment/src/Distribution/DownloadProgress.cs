/*
 * Holds a fixed snapshot of one file download: the progress type, the file name, the bytes
 * received so far, the download status, an error message and, optionally, the source URI. None of
 * the arguments is validated, so a reference may be null and the byte count may be negative.
 */
using System;
using MELRERO.Engines.Catalog;

namespace MELRERO.Deployment.Distribution
{
    public sealed class DownloadProgress
    {
        /// <summary>
        /// The count is stored as the caller gives it and is not compared with any file size.
        /// </summary>
        private readonly long _bytesReceived;
        private readonly string _errorMessage;
        private readonly DownloadProgressType _progressType;
        private readonly Uri _source;
        private readonly FileDownloadStatusType _status;
        private readonly string _stFileName;

        public DownloadProgress(DownloadProgressType progressType, string stFileName, long bytesReceived,
            FileDownloadStatusType status, string errorMessage)
        {
            this._progressType = progressType;
            this._stFileName = stFileName;
            this._bytesReceived = bytesReceived;
            this._status = status;
            this._errorMessage = errorMessage;
        }

        /// <summary>
        /// Adds the source URI to the five-argument form. That form leaves Source null.
        /// </summary>
        public DownloadProgress(DownloadProgressType progressType, string stFileName, long bytesReceived,
            FileDownloadStatusType status, string errorMessage, Uri source)
            : this(progressType, stFileName, bytesReceived, status, errorMessage)
        {
            this._source = source;
        }

        public long BytesReceived => this._bytesReceived;

        public string ErrorMessage => this._errorMessage;

        public DownloadProgressType ProgressType => this._progressType;

        public Uri Source => this._source;

        public FileDownloadStatusType Status => this._status;

        public string STFileName => this._stFileName;
    }
}
