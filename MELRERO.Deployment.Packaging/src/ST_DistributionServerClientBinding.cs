using System.Runtime.InteropServices;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>The distribution servers of the target machines in one address range.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_DistributionServerClientBinding
    {
        internal char* IPRange;
        internal char* PrimaryServerName;
        internal char* BackupServerName;
    }
}
