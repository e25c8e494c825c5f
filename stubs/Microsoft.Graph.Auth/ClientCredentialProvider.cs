// Stand-in for Microsoft.Graph.Auth's ClientCredentialProvider: signs Graph requests in with an application's own
// credentials. The identity service that would issue the token is not here, so every sign-in is refused with a
// ServiceException (401), which the callers report as a failed connection.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Identity.Client;

namespace Microsoft.Graph.Auth
{
    public sealed class ClientCredentialProvider : IAuthenticationProvider
    {
        public ClientCredentialProvider(IConfidentialClientApplication confidentialClientApplication, string scope)
        {
            ClientApplication = confidentialClientApplication ?? throw new ArgumentNullException(nameof(confidentialClientApplication));
            Scope = scope;
        }

        public IConfidentialClientApplication ClientApplication { get; }

        public string Scope { get; }

        public Task AuthenticateRequestAsync(HttpRequestMessage request) =>
            throw new ServiceException(
                new Error { Code = "signInRefused", Message = $"Sign-in of application {ClientApplication.AppConfig.ClientId} refused: the identity service can't be reached from here." },
                HttpStatusCode.Unauthorized);
    }
}
