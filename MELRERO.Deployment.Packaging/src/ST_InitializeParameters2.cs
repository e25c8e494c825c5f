/*
 * Builds the parameters the packager is initialized with. The paths are handed to the holder as
 * strings, the patch list becomes a native array of patch specifiers, the custom patch files
 * become a native string array, and the support-file check becomes a two-byte flag.
 */
using System;
using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// What the packager is initialized with; built from <see cref="DeploymentPackagerInitParameters"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_InitializeParameters2
    {
        internal Guid PackagerId;
        internal char* CatalogPath;
        internal NativeArray Patches;
        internal NativeStringArray CustomPatchFiles;
        internal char* VendorPatchesPath;
        internal char* SupportFilesPath;
        /// <summary>
        /// 1 when VerifyListOfSupportFiles is true, 0 when it is false.
        /// </summary>
        internal short VerifyListOfSupportFiles;

        internal static ST_InitializeParameters2 Create(GCHandleHolder handles, DeploymentPackagerInitParameters parameters)
        {
            return new ST_InitializeParameters2
            {
                PackagerId = parameters.PackagerId,
                CatalogPath = handles.Alloc(parameters.CatalogPath),
                Patches = NativeArray.Create(handles, parameters.Patches, (h, patch) => ToNative(patch)),
                CustomPatchFiles = NativeStringArray.Create(handles, parameters.CustomPatchFiles),
                VendorPatchesPath = handles.Alloc(parameters.VendorPatchesPath),
                SupportFilesPath = handles.Alloc(parameters.SupportFilesPath),
                VerifyListOfSupportFiles = parameters.VerifyListOfSupportFiles ? (short)1 : (short)0
            };
        }

        /// <summary>
        /// Copies the patch id and region unchanged and maps IsServicePack to 1 or 0. It allocates
        /// nothing from a holder, so ST_PackagerPatch embeds its result by value, while
        /// ST_CustomAction copies it into holder memory.
        /// </summary>
        internal static ST_PatchSpecifier ToNative(PatchSpecifier patch)
        {
            return new ST_PatchSpecifier { PatchId = patch.PatchId, IsServicePack = patch.IsServicePack ? (short)1 : (short)0, Region = patch.Region };
        }
    }
}
