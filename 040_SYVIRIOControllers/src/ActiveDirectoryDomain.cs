using System.Net.NetworkInformation;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The domain this machine is joined to.
    /// </summary>
    public static class ActiveDirectoryDomain
    {
        /// <summary>
        /// Empty when the machine is in no domain.
        /// </summary>
        public static string GetDomainName()
        {
            return IPGlobalProperties.GetIPGlobalProperties().DomainName;
        }
    }
}
