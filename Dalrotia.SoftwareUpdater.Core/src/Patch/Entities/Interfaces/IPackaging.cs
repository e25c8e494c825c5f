/*
 * Declares the packaging calls of a patch engine, keyed by patch id and language or region; most
 * answers come back as PackagingResults with an Error string.
 */
using System;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces
{
    /// <summary>Download information, signature checks and packages of vendor patches.</summary>
    public interface IPackaging
    {
        PackagingResults GetDownloadInformation(string patchId, int languageId);

        PackagingResults IsPatchSignatureValid(string patchId, int languageId, string installerFilePath);

        PackagingResults StartPackaging(string patchId, int languageId, string packagezipFilename);

        PackagingResults StartPackagingEx(int patchCount, string[] patchIds, int[] regions, string packagezipFilename);

        /// <summary>
        /// The IntPtr comes from InitCachedDownloadInformation and is handed back to
        /// ReleasePackager once the cached lookups are done.
        /// </summary>
        PackagingResults GetCachedDownloadInformation(IntPtr ptr, string patchId);

        IntPtr InitCachedDownloadInformation(int patchCount, string[] patchIds, int[] regions);

        void ReleasePackager(IntPtr ptr);
    }
}
