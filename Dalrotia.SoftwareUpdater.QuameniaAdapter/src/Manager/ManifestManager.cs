/*
 * Opens the manifest file anew on each call, parses it into the catalog engine's core-file model,
 * and answers from that model. ReadManifestFiles lists the components by key and name. The three
 * sync methods all go through SyncInfo, which finds one component by key and checks a local file
 * against its digests. I/O, data, access and XML errors become an Error text in the result instead
 * of an exception. Missing arguments still throw.
 */
using System;
using System.IO;
using System.Linq;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest;
using MELRERO.Engines.Catalog;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager
{
    /// <summary>
    /// Reads the vendor manifest with the engine's catalog model and checks local component files
    /// against the digests it lists; a file is in sync when one of its digests matches.
    /// </summary>
    public class ManifestManager : IManifestManager
    {
        private readonly string manifestFilename;
        private readonly string downloadDirectory;
        private readonly string traceFilePath;

        public ManifestManager(string manifestFilename, string downloadDirectory, string traceFilePath)
        {
            this.manifestFilename = manifestFilename;
            this.downloadDirectory = downloadDirectory;
            this.traceFilePath = traceFilePath;
        }

        public ManifestReadResults ReadManifestFiles()
        {
            var result = new ManifestReadResults();
            try
            {
                // Each core file's key becomes ComponentId and its name becomes ComponentName.
                // Status is not set here, because no digests are checked.
                result.Components = ReadModel(manifestFilename, downloadDirectory).CoreFiles
                    .Select(file => new ManifestComponent { ComponentId = file.Key, ComponentName = file.Name }).ToArray();
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                // Only the listed exception kinds are turned into this text, and Components is not
                // assigned then.
                result.Error = "Failed to read the manifest: " + ex.Message;
            }

            return result;
        }

        public ManifestSyncResults GetComponentSyncInfo(string componentId, string pathToLocalFile)
        {
            // Uses the manifest and download folder given to the constructor.
            return SyncInfo(componentId, pathToLocalFile, manifestFilename, downloadDirectory);
        }

        public ManifestSyncResults CheckComponentSignature(string componentId, string pathToLocalFile, string manifestFilename,
            string downLoadDirectory, int traceLevel, string traceFilePath)
        {
            // The given manifest and folder are used; the trace level and trace path are not
            // passed on.
            return SyncInfo(componentId, pathToLocalFile, manifestFilename, downLoadDirectory);
        }

        /// <summary>
        /// The deltas the caller downloaded are not applied here: the result tells whether the local
        /// file now matches the manifest, and otherwise where its latest version downloads from.
        /// </summary>
        public ManifestSyncResults SynchronizeComponent(string compId, string pathToLocalFile, string manifestFilename,
            string downLoadDirectory, int traceLevel, string traceFilePath)
        {
            return SyncInfo(compId, pathToLocalFile, manifestFilename, downLoadDirectory);
        }

        private static ManifestSyncResults SyncInfo(string componentId, string pathToLocalFile, string manifest, string directory)
        {
            // Empty strings are refused as well as null, both with ArgumentNullException. These
            // checks run before the try, so they throw instead of becoming an Error text.
            if (string.IsNullOrEmpty(componentId))
            {
                throw new ArgumentNullException(nameof(componentId));
            }

            if (string.IsNullOrEmpty(pathToLocalFile))
            {
                throw new ArgumentNullException(nameof(pathToLocalFile));
            }

            var result = new ManifestSyncResults();
            try
            {
                var model = ReadModel(manifest, directory);
                // Keys match without regard to case, so "ABC" finds "abc". If the manifest repeats
                // a key, the first entry wins.
                var file = model.CoreFiles.FirstOrDefault(f => string.Equals(f.Key, componentId, StringComparison.OrdinalIgnoreCase));
                if (file == null)
                {
                    result.Error = "Component not found in the manifest: " + componentId;
                    return result;
                }

                // When a component lists no digests it counts as out of sync, and the local file
                // is not read at all; otherwise FileIntegrityCheck.ValidateDigests decides.
                bool inSync = file.Digests.Count > 0 && FileIntegrityCheck.ValidateDigests(pathToLocalFile, file.Digests);
                result.Component = new ManifestComponent { ComponentId = file.Key, ComponentName = file.Name, Status = inSync };
                // The download Uri is null when the component has no download address.
                // VersionDifferencesDownloadInfo is always an empty array.
                result.LocalFileInfo = new LocalFileInfo
                {
                    IsLocalFileInSync = inSync,
                    LatestVersionDownloadInfo = new DownloadInfo { Uri = file.DownloadUri?.ToString() },
                    VersionDifferencesDownloadInfo = new DownloadInfo[0]
                };
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                // These exceptions arise before Component is set, so on failure Component and
                // LocalFileInfo stay unassigned and only Error is filled.
                result.Error = "Failed to read the manifest: " + ex.Message;
            }

            return result;
        }

        private static CoreFilesModel ReadModel(string manifest, string directory)
        {
            // The file is opened read-only and disposed when Create returns, so no handle stays
            // open between calls.
            using (var stream = File.OpenRead(manifest))
            {
                return CoreFilesModel.Create(stream, directory);
            }
        }
    }
}
