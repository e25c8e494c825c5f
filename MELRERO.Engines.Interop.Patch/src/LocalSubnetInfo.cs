using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Asks to scan every machine of the local subnet.
    /// </summary>
    public sealed class LocalSubnetInfo
    {
        public Credential Credential { get; set; }
    }
}
