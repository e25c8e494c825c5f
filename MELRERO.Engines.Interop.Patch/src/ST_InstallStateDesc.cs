using System.Runtime.InteropServices;

namespace MELRERO.Engines.Patch
{
    /// <summary>
    /// The install state of a patch with the engine's note on it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal unsafe struct ST_InstallStateDesc
    {
        internal byte InstallState;
        internal char* Note;
    }
}
