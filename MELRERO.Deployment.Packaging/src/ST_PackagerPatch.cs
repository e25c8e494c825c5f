/*
 * Converts one manifest patch to its native layout. The instance name and the file-name override
 * are handed to the holder, and the patch specifier is embedded by value. ST_GroupPatches uses it
 * for the target patch and for each prerequisite patch.
 */
using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// A patch of a package manifest; built from <see cref="PackagerPatch"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_PackagerPatch
    {
        internal char* InstanceName;
        /// <summary>
        /// Stored inline rather than behind a pointer, unlike in ST_CustomAction, so no holder
        /// allocation is made for it.
        /// </summary>
        internal ST_PatchSpecifier PatchSpecifier;
        internal long StatusId;
        internal char* PatchFileNameOverride;

        internal static ST_PackagerPatch Create(GCHandleHolder handles, PackagerPatch patch)
        {
            return new ST_PackagerPatch
            {
                InstanceName = handles.Alloc(patch.InstanceName),
                PatchSpecifier = ST_InitializeParameters2.ToNative(patch.PatchSpecifier),
                StatusId = patch.StatusId,
                PatchFileNameOverride = handles.Alloc(patch.PatchFileNameOverride)
            };
        }
    }
}
