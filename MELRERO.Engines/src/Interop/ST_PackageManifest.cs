using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// What a deployment package holds for one machine: the patches to deploy and the groups of a
    /// patch with its prerequisites, each array of the packager's own patch structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    public unsafe struct ST_PackageManifest
    {
        public char* MachineName;
        public int MachineId;
        public NativeArray PatchesToDeploy;
        public NativeArray GroupPatchesToDeploy;
    }
}
