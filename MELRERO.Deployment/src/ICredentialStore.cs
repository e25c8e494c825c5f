using System;
using System.Security.Principal;
using MELRERO.Core.Security;

namespace MELRERO.Deployment
{
    /// <summary>
    /// Represents the basic primitive operations for the member of ICredentialStore
    /// </summary>
    public interface ICredentialStore
    {
        /// <summary>
        /// Note that IEntityCredentials.Credentials may be null if c ommunication to the remote machine stopped before it could retreive the machine's credentials 
        /// </summary>
        void SetCredentials(IEntityCredentials credentials);
        /// <summary>
        /// The owner, credentials type and entity id together identify one stored credential; the
        /// same three values are used by DeleteCredentials.
        /// </summary>
        IEntityCredentials GetCredentials(SecurityIdentifier owner, CredentialsType credentialsType, object entityId);
        /// <param name="owner">The user or system who owns these credentials.</param>
        /// <param name="entityId">The PSGUID of a machine, a generic Guid for agent and console proxies, or a SID for credentials stored on behalf of an AD user.</param>
        void DeleteCredentials(SecurityIdentifier owner, CredentialsType credentialsType, object entityId);
    }
}
