/*
 * A mutable progress record for one download URI. ProgressPercentage can be set only inside the
 * assembly, while callers append text to ErrorDetails. TryDownloadAsync reuses one instance across
 * reports, and failure reports carry 100 with ErrorDetails set.
 */
namespace SYVIRIO.Controllers.Catalog
{
    using System;
    using System.ComponentModel;

    public sealed class DownloadProgress
    {
        private readonly Uri _downloadUri;
        private string _errorDetails;
        private int _progressPercentage;

        internal DownloadProgress(Uri downloadUri)
        {
            _downloadUri = downloadUri;
        }

        public Uri DownloadUri => _downloadUri;

        [Localizable(true)]
        public string ErrorDetails
        {
            get { return _errorDetails; }

            set { _errorDetails = value; }
        }

        public int ProgressPercentage
        {
            get => _progressPercentage;

            internal set => _progressPercentage = value;
        }
    }
}
