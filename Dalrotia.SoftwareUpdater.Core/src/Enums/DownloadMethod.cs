/*
 * How an update's installer is fetched: automatically or from the vendor's link.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{

    public enum DownloadMethod
    {
        Automatic,
        VendorUri
    }
}
