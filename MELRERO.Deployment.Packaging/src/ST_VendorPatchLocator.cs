using System.Runtime.InteropServices;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// Where and how a patch's file is downloaded from its vendor, as the packager reports it; the strings are the packager's memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_VendorPatchLocator
    {
        internal char* DownloadUri;
        internal long FileSize;
        internal short IsSignedByVendor;
        internal char* LocalFileName;
        internal int DownloadMethod;
    }
}
