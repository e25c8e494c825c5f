using System.Runtime.InteropServices;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>A distribution server: its id, name and address.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_DistributionServer
    {
        internal int Id;
        internal char* Name;
        internal char* Uri;
    }
}
