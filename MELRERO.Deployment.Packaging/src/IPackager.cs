/*
 * Declares a COM interface, based on IUnknown and bound to a fixed GUID, through which managed
 * code drives a native packaging engine. The methods initialize the engine, list installable,
 * uninstallable and unresolved patches, and give per-patch file names and download details. They
 * also check a patch file's signature, extract an interpreter from a catalog and build a
 * deployment package.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("698203E8-DEC0-4FDF-B827-BDE979A3E32E")]
    unsafe interface IPackager
    {
        /// <summary>
        /// With PreserveSig, each method hands back its raw int status instead of raising an
        /// exception, so every caller must check the returned code itself.
        /// </summary>
        [PreserveSig]
        int Initialize(
            ref ST_InitializeParameters2 parameters);

        [PreserveSig]
        int GetInstallablePatches(
            out ST_ReturnedPatchSpecifiers installablePatches);

        [PreserveSig]
        int GetUninstallablePatches(
            out ST_ReturnedPatchSpecifiers uninstallablePatches);

        [PreserveSig]
        int GetUnresolvedPatches(
            out ST_ReturnedPatchSpecifiers unresolvedPatches);

        [PreserveSig]
        int GetPatchFileName(
            ref ST_PatchSpecifier patch,
            out Char* fileName);

        [PreserveSig]
        int GetDownloadInformation(
            ref ST_PatchSpecifier patchSpecifier,
            out ST_VendorPatchLocator patchLocator);

        [PreserveSig]
        int IsPatchFileSignatureValid(
            ref ST_PatchSpecifier patch,
            Char* filePath,
            out short isValid);
        
        [PreserveSig]
        int ExtractDeployInterpreter(
            Char* catalogPath,
            Char* extractPath);

        [PreserveSig]
        int BuildDeploymentPackage(
            ref ST_PackageManifest manifest,
            Char* packagePath,
            ref ST_DeploymentOptions2 deploymentOptions);
    }
}
