using System;

namespace MELRERO.Wsus.Publisher
{
    /// <summary>
    /// Holds the file informations of a file.
    /// </summary>
    public sealed class InstallationFile
    {
        /// <summary>
        /// A plain data holder. No field is validated, so callers must supply consistent values.
        /// </summary>
        private string _digest;
        private string _fileName;
        private string _language;
        private DateTime _modified;
        /// <summary>
        /// Held as a raw string; nothing here checks that it parses as a URI.
        /// </summary>
        private string _originUri;
        /// <summary>
        /// Only NeverReboots, AlwaysRequiresReboot, CanRequestReboot or null are accepted by
        /// consumers, but the setter does not check the value.
        /// </summary>
        private string _rebootBehavior;
        /// <summary>
        /// Size in bytes is assumed; no check stops the value from being negative.
        /// </summary>
        private long _size;

        /// <summary>
        /// Digest.
        /// </summary>
        public string Digest
        {
            get { return _digest; }
            set { _digest = value; }
        }

        /// <summary>
        /// File name.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Language.
        /// </summary>
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// File modification date.
        /// </summary>
        public DateTime Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }

        /// <summary>
        /// Source URL where file was orginally obtained.
        /// </summary>
        public string OriginUri
        {
            get { return _originUri; }
            set { _originUri = value; }
        }

        /// <summary>
        /// Rebot behavior.
        /// </summary>
        /// <remarks>
        /// Values must be "NeverReboots", "AlwaysRequiresReboot", "CanRequestReboot" or <see langword="null"/>.
        /// </remarks>
        public string RebootBehavior
        {
            get { return _rebootBehavior; }
            set { _rebootBehavior = value; }
        }

        /// <summary>
        /// File size.
        /// </summary>
        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }
    }
}
