using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// A list of patches that the packager returns; the array of <see cref="ST_PatchSpecifier"/> is the packager's memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct ST_ReturnedPatchSpecifiers
    {
        internal NativeArray Patches;
    }
}
