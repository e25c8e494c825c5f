using System;
using MELRERO.Core;
using MELRERO.Core.Security.Cryptography;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents a certification request from an agent.</summary>
    public sealed class AgentCertificationRequest
    {
        /// <summary>
        /// Only the request is checked for null; AgentIdentity is a struct and cannot be null.
        /// </summary>
        private readonly AgentIdentity _agentId;
        private readonly CertificationRequestInfo _certRequest;

        /// <summary>Initializes a new instance of the <see cref="AgentCertificationRequest"/> class.</summary>
        /// <param name="agentId">The agent identity.</param>
        /// <param name="certificationRequest">The certification request.</param>
        /// <exception cref="ArgumentNullException"><paramref name="certificationRequest"/> is null.</exception>
        public AgentCertificationRequest( AgentIdentity agentId, CertificationRequestInfo certificationRequest )
        {
            Argument.NotNull( certificationRequest, nameof( certificationRequest ) );

            // The request object is stored by reference, not copied, so it stays shared with the
            // caller.
            _certRequest = certificationRequest;
            _agentId = agentId;
        }

        /// <summary>Gets the agent identity.</summary>
        /// <value>The agent identity.</value>
        public AgentIdentity AgentId => _agentId;

        /// <summary>Gets the certification request.</summary>
        /// <value>The certification request.</value>
        public CertificationRequestInfo CertificationRequest => _certRequest;
    }
}
