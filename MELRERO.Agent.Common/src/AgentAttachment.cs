using System.Diagnostics.CodeAnalysis;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents an attachment sent by an agent.</summary>
    public sealed class AgentAttachment
    {
        /// <summary>
        /// AgentIdentity is a struct, so only the attachment reference can be null and needs a
        /// check.
        /// </summary>
        private readonly AgentIdentity _agentIdentity;
        private readonly Attachment _attachment;

        /// <summary>Initializes a new instance of the <see cref="AgentAttachment"/> class.</summary>
        /// <param name="agentIdentity">The agent identity.</param>
        /// <param name="attachment">The attachment.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="attachment"/> is <c>null</c>.</exception>
        public AgentAttachment( AgentIdentity agentIdentity, Attachment attachment )
        {
            Argument.NotNull( attachment, nameof( attachment ) );

            // Both values are stored as given; the attachment object is shared with the caller,
            // not copied.
            _agentIdentity = agentIdentity;
            _attachment = attachment;
        }

        /// <summary>Gets the agent identity.</summary>
        /// <value>The agent identity.</value>
        public AgentIdentity AgentIdentity => _agentIdentity;

        /// <summary>Gets the attachment.</summary>
        /// <value>The attachment.</value>
        public Attachment Attachment => _attachment;
    }
}
