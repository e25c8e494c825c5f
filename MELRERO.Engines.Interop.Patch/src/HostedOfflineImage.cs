using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// An offline virtual machine image held on a host machine.
    /// </summary>
    public sealed class HostedOfflineImage
    {
        public string HostName { get; set; }

        public string ImagePath { get; set; }

        public Credential Credential { get; set; }
    }
}
