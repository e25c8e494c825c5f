/*
 * Event data for a download. It is built with only the URI. Error details and progress can be set
 * later by whoever raises or handles the event.
 */
using System;

namespace SYVIRIO.Controllers.Catalog {
    public class DownloadEventArgs : EventArgs {
        private Uri _downloadUri;
        private string _errorDetails;
        private int _progressPercentage;

        /// <summary>
        /// Until they are assigned, ErrorDetails stays null and ProgressPercentage stays 0.
        /// </summary>
        public DownloadEventArgs(Uri downloadUri) {
            _downloadUri = downloadUri;
        }

        public Uri DownloadUri {
            get => _downloadUri;
            set => _downloadUri = value;
        }

        public string ErrorDetails {
            get => _errorDetails;
            set => _errorDetails = value;
        }

        public int ProgressPercentage {
            get => _progressPercentage;
            set => _progressPercentage = value;
        }
    }
}
