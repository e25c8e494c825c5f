using System.Net;
using MELRERO.Core.Net;
using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A range of IP addresses to scan.
    /// </summary>
    public sealed class IPAddressRangeInfo
    {
        public IPRange IPRange { get; set; }

        public Credential Credential { get; set; }
    }
}
