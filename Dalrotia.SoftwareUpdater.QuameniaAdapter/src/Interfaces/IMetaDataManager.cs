using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata;
using System;
using System.Linq;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces
{
    /// <summary>
    /// Reads product, catalog and patch metadata; every call passes the catalog path, license code
    /// and trace settings.
    /// </summary>
    public interface IMetaDataManager
    {
        /// <summary>
        /// Retrieves the custom product IDs for a given installed product.
        /// </summary>
        /// <param name="licenseCode">License code</param>
        /// <param name="traceLevel">Tracing is on or off</param>
        /// <param name="traceFilePath">Log file location</param>
        ProductIdentifierDetails GetProductIdentifier(string[] productIds, string catalogPath, string licenseCode, int traceLevel, string traceFilePath);

        /// <summary>
        /// Reads the catalog files downloaded to identify the releaase date and catalog ID of the catalog currently used
        /// </summary>
        /// <param name="licenseCode">License code</param>
        /// <param name="traceLevel">Tracing is on or off</param>
        /// <param name="traceFilePath">Log file location</param>
        CatalogReleaseDetails GetCatalogReleaseDetails(string catalogPath, string licenseCode, int traceLevel, string traceFilePath);

        /// <summary>
        /// Reads the metadata from the given catalog path for the specified given date
        /// </summary>
        /// <param name="getBulletins">True: Extracts bulletins from given catalog.</param>
        /// <param name="getPatches">True: Extracts patches from given catalog.</param>
        /// <param name="getProducts">True: Extracts products from given catalog.</param>
        /// <param name="catalogPath">Path: Points to vendor catalog</param>
        /// <param name="licenseCode">License code</param>
        /// <param name="traceLevel">Tracing is on or off</param>
        /// <param name="traceFilePath">Log file location</param>
        /// <param name="sinceDate">Sets date after which to start reading data from vendor catalog.</param>
        /// <returns>A catalog release information with details about the release.</returns>
        MetadataResults ReadMetadata(bool getBulletins, bool getPatches, bool getProducts, string catalogPath, string licenseCode, int traceLevel, string traceFilePath, System.DateTime sinceDate);

        /// <summary>
        /// This method is used to get details about metadata for a specific patch id
        /// </summary>
        /// <param name="licenseCode">License code</param>
        /// <param name="traceLevel">Tracing is on or off</param>
        /// <param name="traceFilePath">Path to the log file</param>
        MetadataResults GetPatchDetails(string catalogPath, string licenseCode, string patchId, int traceLevel, string traceFilePath);

        /// <summary>
        /// This method is used to get details about a set of metadata.
        /// </summary>
        PatchDetailsResults GetPatchDetailsEx(string catalogPath, string licenseCode, string[] patchIds, int traceLevel, string traceFilePath);
    }
}
