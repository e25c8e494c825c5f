using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A machine to scan, named by its host name.
    /// </summary>
    public sealed class HostNameInfo
    {
        public string HostName { get; set; }

        public Credential Credential { get; set; }
    }
}
