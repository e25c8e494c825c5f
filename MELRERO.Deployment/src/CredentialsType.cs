using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using MELRERO.Core;
using MELRERO.Core.Security;

namespace MELRERO.Deployment
{
    /// <summary>
    /// Type of credentials
    /// </summary>
    public enum CredentialsType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// DistributionServerPublisher
        /// </summary>
        DistributionServerPublisher = 1,

        /// <summary>
        /// DistributionServerClient
        /// </summary>
        DistributionServerClient = 2,

        /// <summary>
        /// AgentProxy
        /// </summary>
        AgentProxy = 3,

        /// <summary>
        /// ConsoleProxy
        /// </summary>
        ConsoleProxy = 4,

        /// <summary>
        /// AgentlessMachineAccess
        /// </summary>
        AgentlessMachineAccess = 5,
    }
}
