/*
 * Downloads and parses the vendor catalogs, refills the caller's package lists with the parsed
 * packages, and records for each catalog whether it holds bundles or detectoids. The lists are
 * passed in by the caller and changed in place, so the caller sees every clear and add.
 * DownloadAndParseCatalogsAsync should run before GetPublishingContentFromCatalog. The second
 * method reads the catalog file at the configured path and the filtered list, and the download
 * leaves that list empty until the caller fills it again. Failures come back as ReturnCode values,
 * and critical exceptions are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Settings;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.AutoPublish
{
    internal sealed class CatalogHandler
    {
        private readonly AlertsController _alertsController;
        /// <summary>
        /// Keyed by catalog id. These maps and the detectoid one are never cleared, so ids from an
        /// earlier parse keep their old entries.
        /// </summary>
        private readonly Dictionary<Guid,bool> _catalogHasBundles = new Dictionary<Guid, bool>();
        private readonly Dictionary<Guid, bool> _catalogHasDetectoids = new Dictionary<Guid, bool>();
        private readonly IList<PackageInfo> _filteredPackages;
        private readonly IList<PackageInfo> _packageInfos;
        private readonly PackagePublisher _packagePublisher;
        private readonly SettingsData _settingsData;

        public CatalogHandler(IList<PackageInfo> packageInformation, IList<PackageInfo> filteredPackages,
            PackagePublisher packagePublisher, AlertsController alertsController , SettingsData settingsData)
        {
            _packageInfos = packageInformation;
            _filteredPackages = filteredPackages;
            _packagePublisher = packagePublisher;
            _alertsController = alertsController;
            _settingsData = settingsData;
        }

        public Dictionary<Guid, bool> CatalogHasBundles
        {
            get { return _catalogHasBundles; }
        }

        public Dictionary<Guid, bool> CatalogHasDetectoids
        {
            get { return _catalogHasDetectoids; }
        }

        internal async Task<ReturnCode> DownloadAndParseCatalogsAsync(AllImportedCatalogs allImportedCatalogs)
        {
            try
            {
                CatalogParseState parseResult = await CatalogManager
                    .BuildCatalogViewModelWorkflowAsync(_settingsData, allImportedCatalogs, _alertsController, ForceDownload.Yes, _packagePublisher)
                    .ConfigureAwait(false);

                // The filtered list is emptied too and is not refilled here; with it left empty,
                // the publishing lookup has no ids to request.
                _packageInfos.Clear();
                _filteredPackages.Clear();
                foreach (PackageInfo pkg in parseResult.ViewModel.Packages)
                {
                    _packageInfos.Add(pkg);
                }

                SetCatalogDetails();
            }
            catch (System.Exception ex)
            {
                // Critical exceptions propagate. Database, version and data errors map to
                // DatabaseError, and any other error maps to DownloadCatalogFailure.
                if (ex.IsCritical())
                {
                    throw;
                }
                Logging.WriteLog(ex);
                return ex is DatabaseFrameworkException || ex is VersionException || ex is DataException ? ReturnCode.DatabaseError : ReturnCode.DownloadCatalogFailure;
            }

            // A parse that succeeds still counts as a download failure when no catalog file exists
            // at the configured path.
            if (!File.Exists(_settingsData.CatalogFilePath))
            {
                Logging.WriteLog(Resources.ErrorDownloadingCatalogs_1, _settingsData.CatalogFilePath);
                try
                {
                    await _alertsController.TriggerAlertAsync(AlertId.CatalogDownloadFailed).ConfigureAwait(false);
                }
                catch (Exception e) when (e is VersionException || e is DatabaseFrameworkException || e is DataException)
                {
                    Logging.WriteLog(e.Message);
                }
                    
                return ReturnCode.DownloadCatalogFailure;
            }
            return ReturnCode.Success;
        }

        internal Dictionary<Guid, PublicationContent> GetPublishingContentFromCatalog()
        {
            Dictionary<Guid, PublicationContent> catalogDictionary;
            try
            {
                var vendorCatalog = new CatalogAccessor(_settingsData.CatalogFilePath);
                var idsToPublish = _filteredPackages
                    .Select(pkg => new CatalogPackageId(pkg.CatalogId, pkg.PackageId))
                    .ToArray();
                catalogDictionary = CatalogManager.GetPublishingContent(idsToPublish, vendorCatalog);
            }
            catch (System.InvalidOperationException e)
            {
                Logging.WriteLog(Resources.ErrorRetrievingData_2, e.Message, e.InnerException?.Message ?? string.Empty);
                return null;
            }

            // Both null and an empty result become null, so callers need only a null check.
            return catalogDictionary == null || catalogDictionary.IsEmpty() ? null : catalogDictionary;
        }

        private void SetCatalogDetails()
        {
            // Null catalog ids are skipped, and the full list is scanned twice per distinct id.
            // Example: A(cat1, bundle), B(cat1), C(cat2, detectoid) gives bundles {cat1: true,
            // cat2: false} and detectoids {cat1: false, cat2: true}.
            foreach (Guid? catalogId in _packageInfos.Select(pkg => pkg.CatalogId).Distinct().Where(id => id.HasValue))
            {
                _catalogHasBundles[catalogId.Value] = _packageInfos.Any(pkg => pkg.CatalogId == catalogId && pkg.IsBundle);
                _catalogHasDetectoids[catalogId.Value] = _packageInfos.Any(pkg => pkg.CatalogId == catalogId && pkg.IsDetectoid);
            }
        }
    }
}
