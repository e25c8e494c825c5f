using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents a certificate sent to agents as part of a certificate update.</summary>
    [SuppressMessage( "Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers" )]
    public sealed class AgentCertificationUpdate
    {
        private readonly AgentIdentity _agentId;
        private readonly X509Certificate2 _cert;

        /// <summary>Initializes a new instance of the <see cref="AgentCertificationUpdate"/> class.</summary>
        /// <param name="certificate">The agent's currently active certificate.</param>
        /// <param name="agentId">The agent identity.</param>
        /// <exception cref="ArgumentNullException"><paramref name="certificate"/> is null.</exception>
        public AgentCertificationUpdate( X509Certificate2 certificate, AgentIdentity agentId )
        {
            // Only the certificate is checked; AgentIdentity is a struct and cannot be null.
            Argument.NotNull( certificate, nameof( certificate ) );

            // The certificate is held by reference and never disposed here; its creator keeps
            // ownership, and disposing it also affects the Certificate this update returns.
            _cert = certificate;
            _agentId = agentId;
        }

        /// <summary>Gets the agent identity.</summary>
        /// <value>The agent identity.</value>
        public AgentIdentity AgentId => _agentId;

        /// <summary>Gets the agent's currently active certificate.</summary>
        /// <value>The agent's currently active certificate.</value>
        public X509Certificate2 Certificate => _cert;
    }
}
