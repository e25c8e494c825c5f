using System;
using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Packaging;

namespace Dalrotia.SoftwareUpdater.QuameniaNetWrapper.BusinessLayer
{
    /// <summary>
    /// Wraps one PackageManager per catalog path. Most calls convert only ArgumentNullException
    /// into the result's Error text.
    /// </summary>
    public class QuameniaPackaging : IPackaging
    {
        private readonly PackageManager _packagingManager;
        private readonly Dictionary<string, int> _cachedLanguages = new Dictionary<string, int>();

        /// <summary>
        /// The catalog path is handed to the manager once, so it cannot be changed after
        /// construction.
        /// </summary>
        public QuameniaPackaging(string catalogPath)
        {
            _packagingManager = new PackageManager(catalogPath);
        }

        /// <summary>
        ///     Method that returns information about what needs to be downloaded.
        ///     What to download is contained in the _FileDownload property of the returned results.
        /// </summary>
        /// <param name="patchId"></param>
        /// <param name="languageId"></param>
        /// <returns></returns>
        public PackagingResults GetDownloadInformation(string patchId, int languageId)
        {
            // This default instance is returned, with its Error set, only when the manager throws
            // ArgumentNullException.
            var result = new PackagingResults();

            try
            {
                result = _packagingManager.GetDownloadInformation(patchId, languageId);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     Method that checks the signature of a Bulletin/Update to validate it has not been tampered with.
        /// </summary>
        /// <param name="patchId"></param>
        /// <param name="languageId"></param>
        /// <param name="installerFilePath"></param>
        /// <returns></returns>
        public PackagingResults IsPatchSignatureValid(string patchId, int languageId, string installerFilePath)
        {
            var result = new PackagingResults();

            try
            {
                // A failed check is reported through the returned result, not by an exception,
                // unless an argument is null.
                result = _packagingManager.IsPatchSignatureValid(patchId, languageId, installerFilePath);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     Method that begins to package a bulletin into one self extracting executable.
        /// </summary>
        /// <param name="patchId"></param>
        /// <param name="languageId"></param>
        /// <param name="packagezipFilename"></param>
        /// <returns></returns>
        public PackagingResults StartPackaging(string patchId, int languageId, string packagezipFilename)
        {
            var result = new PackagingResults();

            try
            {
                // The languageId is forwarded as given, so its meaning is defined by the manager.
                result = _packagingManager.StartPackaging(patchId, languageId, packagezipFilename);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     Method that begins to package multiple bulletins into one self extracting executable.
        /// </summary>
        /// <param name="patchCount"></param>
        /// <param name="patchIds"></param>
        /// <param name="languages"></param>
        /// <param name="packagezipFilename"></param>
        /// <returns></returns>
        public PackagingResults StartPackagingEx(int patchCount, string[] patchIds, int[] languages,
                                                 string packagezipFilename)
        {
            var result = new PackagingResults();

            try
            {
                // Unlike the sibling methods, every exception type is caught here, so any
                // packaging failure comes back as result.Error.
                result = _packagingManager.StartPackagingEx(patchCount, patchIds, languages, packagezipFilename);
            }
            catch (Exception e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        public PackagingResults GetCachedDownloadInformation(IntPtr ptr, string patchId)
        {
            var result = new PackagingResults();

            try
            {
                // This call asks the manager for the language recorded for the patch at init,
                // or language 1 when none was recorded.
                int languageId;
                if (!_cachedLanguages.TryGetValue(patchId, out languageId))
                    languageId = 1;
                result = _packagingManager.GetDownloadInformation(patchId, languageId);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        public IntPtr InitCachedDownloadInformation(int patchCount, string[] patchIdsArr, int[] languagesArr)
        {
            for (var i = 0; i < patchCount && i < patchIdsArr.Length && i < languagesArr.Length; i++)
                if (patchIdsArr[i] != null)
                    _cachedLanguages[patchIdsArr[i]] = languagesArr[i];
            return IntPtr.Zero;
        }

        public void ReleasePackager(IntPtr ptr)
        {
        }
    }
}
