using System;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Helpers;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata;

namespace Dalrotia.SoftwareUpdater.QuameniaNetWrapper.BusinessLayer
{
    /// <summary>
    /// Wraps MetaDataManager. Each call passes catalog path, password and trace settings
    /// explicitly, because the manager is created without them.
    /// </summary>
    public class QuameniaMetadata : IMetadata
    {
        private string _catalogPath;

        private string _licensingPassword;

        private string _logResultXmlFilename;

        private MetaDataManager _metaDataManager;

        private PatchTraceLevelEnum _traceLevel;

        private string _traceLogPath = ProductInfo.CalvavexMetTraceFilePath;

        /// <summary>
        /// This overload appends kdec.Fetch() to the given password and leaves the trace level at
        /// its enum default. The trace path stays ProductInfo.CalvavexMetTraceFilePath.
        /// </summary>
        public QuameniaMetadata(string licensingPwd, string catalogPath)
        {
            var kdec = new Kdec();

            _licensingPassword = licensingPwd + kdec.Fetch();
            _catalogPath       = catalogPath;

            _metaDataManager = new MetaDataManager();
        }

        /// <summary>
        ///     Overrided constructor
        /// </summary>
        /// <param name="licensingPassword">licensing password string</param>
        /// <param name="catalogPath">catalog path string</param>
        /// <param name="logResultXmlFilename">name of the log result xml file</param>
        public QuameniaMetadata(string licensingPassword, string catalogPath,
                              string logResultXmlFilename, PatchTraceLevelEnum traceLevel, string traceLogPath)
        {
            // This overload stores the password as given, with no kdec.Fetch() suffix, and takes
            // trace settings from the caller.
            _licensingPassword     = licensingPassword;
            _catalogPath           = catalogPath;
            _logResultXmlFilename  = logResultXmlFilename;
            _traceLevel            = traceLevel;
            _traceLogPath          = traceLogPath;
            _metaDataManager       = new MetaDataManager();
        }

        /// <summary>
        ///     Method that returns details about the release of the xml catalog (annual catalog release approach).
        /// </summary>
        /// <returns></returns>
        public CatalogReleaseDetails GetCatalogReleaseDetails()
        {
            // When the call succeeds, the manager's result is returned directly, so this instance
            // is used only to carry the error text.
            var result = new CatalogReleaseDetails();

            try
            {
                // The trace level is passed as the underlying integer of PatchTraceLevelEnum.
                return _metaDataManager.GetCatalogReleaseDetails(_catalogPath, _licensingPassword, (int) _traceLevel,
                                                                 _traceLogPath);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     This method will fetch meta data information about a specified bulletin/patch. This method also fetches the
        ///     language information that is applicable to the bulletin/patch.
        /// </summary>
        /// <param name="patchId"></param>
        /// <returns></returns>
        public MetadataResults GetPatchDetails(string patchId)
        {
            var result = new MetadataResults();

            try
            {
                // The patchId is passed straight through, with no empty or format check in this
                // wrapper.
                return _metaDataManager.GetPatchDetails(_catalogPath, _licensingPassword, patchId,
                                                        (int) _traceLevel, _traceLogPath);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     This method will fetch meta data information about a set of specified bulletins/patches. This method also fetches
        ///     the
        ///     language information that is applicable to each returned bulletin/patch.
        /// </summary>
        /// <param name="patchIds"></param>
        /// <returns></returns>
        public PatchDetailsResults GetPatchDetailsEx(string[] patchIds)
        {
            var result = new PatchDetailsResults();

            try
            {
                // The patchIds array is passed through unchanged, so a null array or null entries
                // are left to the manager to reject.
                result = _metaDataManager.GetPatchDetailsEx(_catalogPath, _licensingPassword, patchIds, (int) _traceLevel,
                                                            _traceLogPath);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     This method allows fetching product descriptions and details for a list of product identifiers.
        /// </summary>
        /// <param name="productIds"></param>
        /// <returns></returns>
        public ProductIdentifierDetails GetProductIndentifier(string[] productIds)
        {
            var result = new ProductIdentifierDetails();

            try
            {
                // The argument order differs from the other calls: the ids come first, then the
                // catalog path and password.
                result = _metaDataManager.GetProductIdentifier(productIds, _catalogPath, _licensingPassword,
                                                               (int) _traceLevel, _traceLogPath);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }

        /// <summary>
        ///     This method returns all metadata which was updated since the last download of the catalog.
        /// </summary>
        /// <param name="showBulletins"></param>
        /// <param name="showPatches"></param>
        /// <param name="showProducts"></param>
        /// <param name="modifiedSince"></param>
        /// <returns></returns>
        public MetadataResults ReadMetadata(bool showBulletins, bool showPatches, bool showProducts,
                                            DateTime modifiedSince)
        {
            var result = new MetadataResults();

            try
            {
                // The modifiedSince value goes last in the call and is forwarded unchanged,
                // including DateTime.MinValue.
                result = _metaDataManager.ReadMetadata(showBulletins, showPatches, showProducts, _catalogPath,
                                                       _licensingPassword, (int) _traceLevel, _traceLogPath, modifiedSince);
            }
            catch (ArgumentNullException e)
            {
                result.Error = e.Message;
            }

            return result;
        }
    }
}
