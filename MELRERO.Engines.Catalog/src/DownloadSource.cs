namespace MELRERO.Engines.Catalog
{
    using System;
    using MELRERO.Core.Security;

    /// <summary>
    /// The source of update files to download.
    /// </summary>
    public sealed class DownloadSource
    {
        private readonly Uri _baseUri;
        private readonly Credential _credentials;
        private readonly bool _isVendor;
        private readonly string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadSource"/> class.
        /// </summary>
        /// <remarks>
        /// vendor by default
        /// </remarks>
        public DownloadSource()
        {
            // The parameterless form describes the vendor itself, with no base URI or credential.
            _isVendor = true;
            _name = "vendor";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadSource"/> class.
        /// </summary>
        /// <param name="name">
        /// The arbitrary name of this source.
        /// </param>
        /// <param name="sourceUri">
        /// The URI at which update files are made available.
        /// </param>
        /// <param name="credential">
        /// The credential to use to authenticate to the source.
        /// </param>
        public DownloadSource(string name, Uri sourceUri, Credential credential)
        {
            // Sources built this way are never treated as the vendor.
            _name = name;
            _baseUri = sourceUri;
            _credentials = credential;
        }

        /// <summary>
        /// Gets the URI of the source.
        /// </summary>
        public Uri BaseUri => _baseUri;

        /// <summary>
        /// Gets the credential to use to authenticate to the source.
        /// </summary>
        public Credential Credential => _credentials;

        /// <summary>
        /// Gets a value indicating whether this source is the vendor.
        /// </summary>
        public bool IsVendor => _isVendor;

        /// <summary>
        /// Gets the name.
        /// </summary>
        ///
        /// <value>
        /// The name.
        /// </value>
        public string Name => _name;
    }
}
