using System;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Represents a HTTP distribution server.
    /// </summary>
    public sealed class DistributionServer
    {
        private readonly object _credentialId;
        private readonly Uri _uri;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uri">The <see cref="Uri"/> of the distribution server.</param>
        /// <param name="credentialId">Identifies the <see cref="ICredential"/> to use to authenticate to the distribution server.</param>
        public DistributionServer(Uri uri, object credentialId)
        {
            // Only the URI is required; a null credential ID means the server is contacted without
            // authentication.
            MELRERO.Core.Argument.NotNull(uri, "uri");

            _uri = uri;
            _credentialId = credentialId;
        }

        /// <summary>
        /// Gets the credential ID. May be <see langword="null"/>, in which case no authentication is performed.
        /// </summary>
        public object CredentialId => _credentialId;

        /// <summary>
        /// Gets the <see cref="Uri"/> of the distribution server.
        /// </summary>
        public Uri Uri => _uri;
    }
}
