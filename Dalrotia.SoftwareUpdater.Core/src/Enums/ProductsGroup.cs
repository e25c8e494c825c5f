/*
 * Bit flags for the groups a product falls in; Products is another name for Managed, and the value
 * 128 is not used.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// Groups a product belongs to (flags).
    /// </summary>
    [Flags]
    public enum ProductsGroup
    {
        None = 0,
        Installed = 1,
        Uptodate = 2,
        Outdated = 4,
        Managed = 8,
        Unsupported = 16,
        SYSTEM = 32,
        HOTFIX_AND_UPDATE = 64,
        Products = Managed,
        Drivers = 256,
        OtherProducts = 512,
        OtherDrivers = 1024,
        UnkownSoftware = 2048
    }
}
