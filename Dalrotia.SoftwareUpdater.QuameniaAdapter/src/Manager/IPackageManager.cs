using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager
{
    public interface IPackageManager
    {
        /// <summary>
        /// Get a reference to the download url
        /// </summary>
        /// <param name="patchId">The guid path id of the patch being packaged</param>
        /// <param name="region">The language id to be packaged</param>
        /// <returns>A reference to the download url</returns>
        PackagingResults GetDownloadInformation(string patchId, int region);

        /// <summary>
        /// Check if the patch installer file has a valid signature
        /// </summary>
        /// <param name="patchId">The path id of the patch being packaged</param>
        /// <param name="languageId">The language id to be packaged</param>
        /// <param name="installerFilePath">Local copy of the installer file</param>
        /// <returns>True if patch signature is valid, otherwise false.</returns>
        PackagingResults IsPatchSignatureValid(string patchId, int languageId, string installerFilePath);

        /// <summary>
        /// Packages a vendor patch and all the content that is found within with the calvavex certificate.
        /// </summary>
        /// <param name="patchId">The patch id of the patch being packaged</param>
        /// <param name="languageId">The language to be packaged</param>
        /// <param name="packagezipFilename">The package zip filename</param>
        PackagingResults StartPackaging(string patchId, int languageId, string packagezipFilename);

        /// <summary>
        /// Packages multiple vendor patches and all the content that is found within with the calvavex certificate.
        /// </summary>
        PackagingResults StartPackagingEx(int patchCount, string[] patchIds, int[] regions, string packagezipFilename);
    }
}
