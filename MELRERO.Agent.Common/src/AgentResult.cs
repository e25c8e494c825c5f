using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents an agent result.</summary>
    public sealed class AgentResult
    {
        private readonly byte[] _digest;
        private readonly HashAlgorithmName _digestAlgorithm;
        private readonly Uri _publicUri;
        private readonly Guid _uid;

        /// <summary>Initializes a new instance of the <see cref="AgentResult"/> class.</summary>
        /// <param name="uid">The identity of the result.</param>
        /// <param name="publicUri">The public URI of the result.</param>
        /// <param name="digest">The result digest data.</param>
        /// <param name="digestAlgorithm">The hash algorithm name.</param>
        /// <exception cref="ArgumentNullException">
        /// Either <paramref name="publicUri"/> or <paramref name="digest"/> is null.
        /// </exception>
        public AgentResult( Guid uid, Uri publicUri, byte[] digest, HashAlgorithmName digestAlgorithm )
        {
            // Both references must be non-null; the digest length is not checked against the
            // algorithm, and an empty digest is accepted.
            Argument.NotNull( publicUri, nameof( publicUri ) );
            Argument.NotNull( digest, nameof( digest ) );

            _uid = uid;
            _publicUri = publicUri;
            // Stored without copying, so GetDigest hands out this same array.
            _digest = digest;
            _digestAlgorithm = digestAlgorithm;
        }

        /// <summary>Gets the result's digest algorithm.</summary>
        /// <value>The result's digest algorithm.</value>
        public HashAlgorithmName DigestAlgorithm => _digestAlgorithm;

        /// <summary>Gets the URI for the result's content.</summary>
        /// <value>The URI for the result's content.</value>
        public Uri PublicUri => _publicUri;

        /// <summary>Gets the identity of the result.</summary>
        /// <value>The identity of the result.</value>
        public Guid Uid => _uid;

        /// <summary>Gets the result's digest data.</summary>
        /// <returns>The result's digest data.</returns>
        public byte[] GetDigest()
        {
            // Returns the internal array; changing it changes the digest this result reports.
            return _digest;
        }
    }
}
