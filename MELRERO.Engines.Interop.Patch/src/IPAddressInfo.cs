using System.Net;
using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A machine to scan, named by its IP address.
    /// </summary>
    public sealed class IPAddressInfo
    {
        public IPAddress IPAddress { get; set; }

        public Credential Credential { get; set; }
    }
}
