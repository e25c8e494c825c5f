/*
 * Read-only record that ICredentialStore saves and returns, keyed by owner, credentials type and
 * entity id.
 */
using MELRERO.Core;
using MELRERO.Core.Security;

namespace MELRERO.Deployment
{
    public interface IEntityCredentials
    {
        System.Security.Principal.SecurityIdentifier Owner { get; }
        CredentialsType CredentialsType { get; }
        object EntityId { get; }
        MELRERO.Core.Security.Credential Credentials { get; }
    }
}
