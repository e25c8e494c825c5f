using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// A patch of a package manifest with the prerequisite patches deployed before it; built from <see cref="GroupPatches"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct ST_GroupPatches
    {
        internal ST_PackagerPatch TargetPatch;
        internal NativeArray PrerequisitePatches;

        internal static ST_GroupPatches Create(GCHandleHolder handles, GroupPatches group)
        {
            return new ST_GroupPatches
            {
                TargetPatch = ST_PackagerPatch.Create(handles, group.TargetPatch),
                PrerequisitePatches = NativeArray.Create(handles, group.PrerequisitePatchesToDeploy, ST_PackagerPatch.Create)
            };
        }
    }
}
