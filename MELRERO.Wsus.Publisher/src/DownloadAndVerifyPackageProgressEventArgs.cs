/*
 * Event data for the progress of downloading and verifying one package. The title and optional
 * unique id are fixed when the object is built. The download address, error text, cache hit,
 * percentage and hash-verified flag are plain settable values that whoever raises the event fills
 * in as the work goes on.
 */
using System;

namespace MELRERO.Wsus.Publisher
{
    public sealed class DownloadAndVerifyPackageProgressEventArgs : EventArgs
    {
        #region Fields

        private readonly string _title;
        /// <summary>
        /// Nullable, so a package without an id is reported with UniqueId set to null.
        /// </summary>
        private readonly Guid? _uniqueId;

        private Uri _downloadUri;
        private string _errorDetails;
        private bool _foundInCache;
        private int _progressPercentage;
        private bool _verifiedHash;

        #endregion
        #region Constructors

        public DownloadAndVerifyPackageProgressEventArgs(string title, Guid? uniqueId)
        {
            _title = title;
            _uniqueId = uniqueId;
        }

        #endregion
        #region Properties

        public Uri DownloadUri {
            get { return _downloadUri; }
            set { _downloadUri = value; }
        }

        public string ErrorDetails {
            get { return _errorDetails; }
            set { _errorDetails = value; }
        }

        public bool FoundInCache {
            get { return _foundInCache; }
            set { _foundInCache = value; }
        }

        /// <summary>
        /// Stored as given with no range check, so nothing here holds it between 0 and 100.
        /// </summary>
        public int ProgressPercentage {
            get { return _progressPercentage; }
            set { _progressPercentage = value; }
        }

        public string Title {
            get { return _title; }
        }

        public Guid? UniqueId {
            get { return _uniqueId; }
        }

        public bool VerifiedHash {
            get { return _verifiedHash; }
            set { _verifiedHash = value; }
        }

        #endregion
    }
}
