using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// The change asked of a product: 0 uninstalls, 1 installs (see ISoftwareUpdater.ChangeProductAsync).
    /// </summary>
    public enum EProductModficationType
    {
        Uninstall = 0,
        Install = 1,
        Repair = 2,
        Modify = 3
    }
}
