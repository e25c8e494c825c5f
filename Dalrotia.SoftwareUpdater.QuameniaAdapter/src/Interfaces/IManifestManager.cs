using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces
{
    /// <summary>
    /// Operations over the engine's manifest and the component files it describes.
    /// </summary>
    public interface IManifestManager
    {
        /// <summary>
        /// Read manifest files using the calvavex manifest synchronizer.
        /// </summary>
        ManifestReadResults ReadManifestFiles();

        /// <summary>
        /// Get local component file details from manifest
        /// </summary>
        /// <param name="componentId">ComponentId</param>
        /// <param name="pathToLocalFile">Path to local file</param>
        ManifestSyncResults GetComponentSyncInfo(string componentId, string pathToLocalFile);

        /// <summary>
        /// Verify file signature 
        /// </summary>
        /// <param name="componentId">ComponentId</param>
        /// <param name="pathToLocalFile">Path to local file</param>
        /// <param name="manifestFilename">Vendor manifest catalog file name</param>
        /// <param name="downLoadDirectory">Temporary catalog fie download folder</param>
        /// <param name="traceLevel">Tracing is on or off</param>
        /// <param name="traceFilePath">Log file location</param>
        ManifestSyncResults CheckComponentSignature(
            string componentId,
            string pathToLocalFile,
            string manifestFilename,
            string downLoadDirectory,
            int traceLevel,
            string traceFilePath);

        /// <summary>
        /// Verify file signature and downloads new file if signature is not valid.
        /// </summary>
        /// <param name="compId">Component id</param>
        /// <param name="pathToLocalFile">Path to local file</param>
        /// <param name="manifestFilename">Manifest name</param>
        /// <param name="downLoadDirectory">Directory where file is temporarily saved while downloading</param>
        /// <param name="traceLevel">Tracing is on or off</param>
        /// <param name="traceFilePath">Log file location</param>
        ManifestSyncResults SynchronizeComponent(
            string compId,
            string pathToLocalFile,
            string manifestFilename,
            string downLoadDirectory,
            int traceLevel,
            string traceFilePath);

    }
}
