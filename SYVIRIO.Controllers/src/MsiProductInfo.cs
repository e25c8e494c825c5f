using System;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// What the installer database knows of the installed product.
    /// </summary>
    internal sealed class MsiProductInfo
    {
        public string Name { get; set; }

        public Version Version { get; set; }

        public string InstallLocation { get; set; }
    }
}
