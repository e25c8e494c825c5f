/*
 * Keeps one process-wide CatalogViewModel together with the operations that fill and query it.
 * BuildCatalogViewModelWorkflowAsync runs under a single-entry semaphore. It loads the catalog
 * index and, when ShouldAttemptDownload allows, synchronizes the manifest cache and referenced
 * catalogs into that index. It then clears and rebinds the view model and hands it to
 * PackageInfoBuilder to populate packages. Packages, GetPackageInfoById and the non-MELRERO branch
 * of GetPublishingContent read whatever the last build bound. PopulateTemplatesAsync stamps a
 * template name, or a conflict marker, on each package, keyed by the head of its superseded chain.
 */
namespace SYVIRIO.Controllers.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Microsoft.UpdateServices.Administration;

    using MELRERO.Core;
    using SYVIRIO.Controllers.Alerts;
    using SYVIRIO.Controllers.Licensing;
    using SYVIRIO.Controllers.Settings;
    using SYVIRIO.Controllers.UpdateTemplate;
    using MELRERO.Wsus.Publisher;

    public static class CatalogManager
    {
        /// <summary>
        /// Lets one catalog build run at a time; in this file only
        /// BuildCatalogViewModelWorkflowAsync takes it. It is released in a finally block, so a
        /// failed or cancelled build does not block the next one.
        /// </summary>
        private static readonly SemaphoreSlim _catalogAccessLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The single shared view model behind every static member here; each build clears and
        /// rebinds it in place rather than replacing it.
        /// </summary>
        private static readonly CatalogViewModel _catalogViewModel = new CatalogViewModel();

        public static bool IsTimeToSynchronize
        {
            get
            {
                // ToUniversalTime puts the stored sync time on the same clock as UtcNow before
                // subtracting.
                var delta = DateTime.UtcNow - PropertiesController.LastSyncTime.ToUniversalTime();
                // Strictly greater than the interval: with a 60-minute interval, 90 minutes since
                // the last sync gives true, and exactly 60 minutes gives false.
                return delta.TotalMinutes > PropertiesController.CatalogCheckIntervalMinutes;
            }
        }

        /// <summary>
        /// The list read here comes from the last bound build and is emptied by ClearPackages at
        /// the start of the next one.
        /// </summary>
        public static IReadOnlyList<PackageInfo> Packages => _catalogViewModel.Packages;

        /// <summary>
        /// Outside an active trial this is a no-op, so callers need not check the license state
        /// themselves.
        /// </summary>
        public static void AddPublishedProductInTrialMode(PackageInfo info)
        {
            Argument.NotNull(info, nameof(info));
            if (Licensing.IsTrialActive)
            {
                _catalogViewModel.AddPublishedProduct(info);
            }
        }

        /// <summary>
        /// Convenience overload that keeps the current catalog views (AllImportedCatalogs.No) and
        /// reorders the arguments into the full overload.
        /// </summary>
        public static Task<CatalogParseState> BuildCatalogViewModelWorkflowAsync(
            PackagePublisher packagePublisher,
            SettingsData settingsData,
            AlertsController alertsController,
            ForceDownload forceDownload,
            IProgress<CatalogProgress> catalogProgress,
            CancellationToken cancellationToken)
        {
            return BuildCatalogViewModelWorkflowAsync(settingsData, AllImportedCatalogs.No, alertsController, forceDownload, packagePublisher, catalogProgress, cancellationToken);
        }

        /// <summary>
        /// Fetches the latest update catalog data, refreshes view models and returns if there
        /// were catalog parsing issues.
        /// </summary>
        /// <param name="settingsData">Settings to use.</param>
        /// <param name="allImportedCatalogs">Use 'Yes' to replace the views with all catalogs of the XCat index file.</param>
        /// <param name="alertsController">To report errors (optional).</param>
        /// <param name="forceDownload">If Yes, a new data Catalog is downloaded and parsed, irrespective of when it was last checked.</param>
        /// <param name="packagePublisher"> Used for determining information about the STPackages found in a catalog. If null, then no inspection happens.</param>
        /// <param name="catalogProgress">For progress reporting (optional).</param>
        /// <param name="cancellationToken">To allow user aborting.</param>
        /// <returns>
        /// Indicating if the catalog parser reported any error.
        /// </returns>
        public static async Task<CatalogParseState> BuildCatalogViewModelWorkflowAsync(
            SettingsData settingsData,
            AllImportedCatalogs allImportedCatalogs,
            AlertsController alertsController,
            ForceDownload forceDownload,
            PackagePublisher packagePublisher,
            IProgress<CatalogProgress> catalogProgress = null,
            CancellationToken cancellationToken = default)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            // Waiting happens before the try block: if the token cancels the wait, the exception
            // escapes without Release being called for a slot that was never taken.
            await _catalogAccessLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                // The index is loaded before any download so that DownloadInternalAsync updates
                // and saves this same collection, which is then bound below.
                var updatesCatalog = UpdatesCatalogCollectionBuilder.Create(PropertiesController.CatalogIndexFilePath);
                if (ShouldAttemptDownload(settingsData, forceDownload))
                {
                    await DownloadInternalAsync(settingsData, allImportedCatalogs, alertsController, updatesCatalog, catalogProgress, cancellationToken).ConfigureAwait(false);
                }

                // Checked before ClearPackages, so a cancellation after the download leaves the
                // previously built package list untouched.
                cancellationToken.ThrowIfCancellationRequested();
                // Clearing before Bind keeps packages from the previous catalog from mixing with
                // those of the newly bound one.
                _catalogViewModel.ClearPackages();
                _catalogViewModel.Bind(updatesCatalog);
                return await PackageInfoBuilder
                               .PopulateCatalogViewModelWorkflowAsync(
                                   _catalogViewModel,
                                   settingsData,
                                   allImportedCatalogs,
                                   alertsController,
                                   packagePublisher,
                                   catalogProgress,
                                   cancellationToken)
                               .ConfigureAwait(false);
            }
            finally
            {
                _catalogAccessLock.Release();
            }
        }

        /// <summary>
        /// Runs the manifest and referenced-manifest steps of DownloadInternalAsync and saves the
        /// index. It skips UpdateCatalogsAsync and leaves the shared view model unbound, returning
        /// the collection to the caller instead.
        /// </summary>
        public static async Task<UpdatesCatalogCollection> EnsureLatestCatalogIndexAsync(
            SettingsData settingsData,
            AlertsController alertsController,
            IProgress<CatalogProgress> catalogProgress,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            var catalogs = UpdatesCatalogCollectionBuilder.Create(PropertiesController.CatalogIndexFilePath);
            await ManifestDownloader.SynchronizeCacheToLatestManifestAsync(settingsData, alertsController, catalogProgress, cancellationToken).ConfigureAwait(true);
            cancellationToken.ThrowIfCancellationRequested();
            // The parsed referenced catalogs returned here are discarded, whereas
            // DownloadInternalAsync passes them on to UpdateCatalogsAsync.
            await ReferencedManifestDownloader.DownloadReferencedManifestAndParseAsync(catalogs, settingsData).ConfigureAwait(true);
            catalogs.Save();
            return catalogs;
        }

        /// <summary>
        /// Returns version and date information from the (parsed) catalog.
        /// </summary>
        /// <param name="catalogFilePath">The path to the parsed Software Updates catalog file (*.xcat file).</param>
        /// <returns>(version, date).</returns>
        public static (Version version, DateTime date) FindVersionInformation(string catalogFilePath)
        {
            Argument.NotNullOrEmpty(catalogFilePath, nameof(catalogFilePath));

            // Each call opens a new accessor over the given file; no accessor is cached.
            return new CatalogAccessor(catalogFilePath).FindVersionInformation();
        }

        public static PackageInfo GetPackageInfoById(Guid updateId)
        {
            return _catalogViewModel.GetPackageInfoById(updateId);
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "To catch any kind of parsing errors from the SDP files. Returning null is detected appropriately.")]
        public static Dictionary<Guid, PublicationContent> GetPublishingContent(Guid? catalogId, Guid packageId, CatalogAccessor catalogAccessor)
        {
            Argument.NotNull(catalogAccessor, nameof(catalogAccessor));

            // Wraps the single id in a one-element array so both overloads share the lookup and
            // error handling below.
            return GetPublishingContent(new[] { new CatalogPackageId(catalogId, packageId) }, catalogAccessor);
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "To catch any kind of parsing errors from the SDP files. Returning null is detected appropriately.")]
        public static Dictionary<Guid, PublicationContent> GetPublishingContent(IReadOnlyCollection<CatalogPackageId> catalogPackageIds, CatalogAccessor catalogAccessor)
        {
            Argument.NotNull(catalogPackageIds, nameof(catalogPackageIds));
            Argument.NotNull(catalogAccessor, nameof(catalogAccessor));

            Dictionary<Guid, PublicationContent> publishingContent;
            try
            {
                // Packages from the MELRERO catalog are read through the accessor, and all other
                // packages come from the bound view model's catalogs.
                if (catalogPackageIds.Any(package => package.IsSTCatalog))
                {
                    // Only the ids marked as MELRERO catalog packages go to the accessor;
                    // ToHashSet also drops repeated ids.
                    publishingContent = catalogAccessor.GetPublishingContent(catalogPackageIds.Where(pkgId => pkgId.IsSTCatalog).Select(pkgId => pkgId.PackageId).ToHashSet());
                }
                else
                {
                    publishingContent = new Dictionary<Guid, PublicationContent>();
                }

                // Every id not in the MELRERO catalog lands here, including ids whose catalog id
                // is null.
                var oemPackages = catalogPackageIds.Where(pkgId => !pkgId.IsSTCatalog).ToArray();
                if (oemPackages.Any())
                {
                    // Fills the same dictionary, so an id already filled by the accessor is
                    // skipped there rather than overwritten.
                    AddOemPublishingContent(oemPackages, _catalogViewModel.UpdatesCatalog, publishingContent);
                }
            }
            catch (Exception e)
            {
                // Any failure, including one corrupt SDP among many ids, discards all content
                // gathered so far for this call.
                Logging.WriteLog(Properties.Resources.ErrorRetrievingData_2, e.Message, e.InnerException?.Message ?? string.Empty);

                // if we have one or more corrupted sdp we cannot show package content
                return null;
            }

            // An empty result is turned into null, so callers test for null both when nothing
            // matched and when reading failed.
            return publishingContent.Count != 0 ? publishingContent : null;
        }

        public static SoftwareDistributionPackage GetSoftwareDistributionPackage(PackageInfo packageInfo, SettingsData settingsData)
        {
            Argument.NotNull(packageInfo, nameof(packageInfo));
            Argument.NotNull(settingsData, nameof(settingsData));

            // Reads from the catalog file named in the settings, not from CatalogIndexFilePath.
            var cat = new CatalogAccessor(settingsData.CatalogFilePath);
            var publishingContent = GetPublishingContent(packageInfo.CatalogId, packageInfo.PackageId, cat);
            // Keyed by PackageId, matching the id the lookup was made with.
            return publishingContent != null ? PackageParser.CreateSoftwareDistributionPackage(publishingContent[packageInfo.PackageId].SdpXml) : null;
        }

        /// <summary>
        /// Runs the template pass against the shared view model.
        /// </summary>
        public static Task<ISet<Guid>> PopulateTemplatesAsync(CancellationToken cancellationToken)
        {
            return PopulateTemplatesAsync(_catalogViewModel, cancellationToken);
        }

        public static void SetPublishedProducts(IEnumerable<WsusUpdate> wsusUpdates)
        {
            _catalogViewModel.SetPublishedProducts(wsusUpdates);
        }

        public static TrialLicenseInfo STProductCounts(IEnumerable<string> productNamesToPublish)
        {
            // The first count is the MELRERO products already published. Except is set-based, so
            // the second count is the distinct new names: with published {A, B} and requested {B,
            // C, C}, the result is (2, 1).
            var existingProducts = _catalogViewModel.PublishedSTProducts;
            return new TrialLicenseInfo(existingProducts.Count, productNamesToPublish.Except(existingProducts).Count());
        }

        /// <summary>
        /// Works in three passes over the model's packages: clear every template name, assign names
        /// from template associations, then overwrite conflicting packages with the conflict
        /// marker. Each package is matched by TopOfSupersededChain, falling back to PackageId, so
        /// every update in a chain shares its head's template.
        /// </summary>
        internal static async Task<ISet<Guid>> PopulateTemplatesAsync(CatalogViewModel model, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var lookup = new TemplateLookup();
            // The returned set holds chain-head ids that LoadTemplatesAndAssociationsAsync reports
            // as conflicting; it is also the method's result.
            var conflicts = await lookup.LoadTemplatesAndAssociationsAsync(true, cancellationToken).ConfigureAwait(false);

            var packages = model.Packages;
            foreach (var pkg in packages)
            {
                // Resetting first means a package whose association was removed ends up with an
                // empty name instead of a stale one.
                pkg.UpdateTemplate = string.Empty;
            }

            foreach (var templateBase in lookup.SelectAllTemplates())
            {
                // If several templates list the same head, the template visited last in
                // SelectAllTemplates order wins.
                var associationHeads = lookup.GetAllAssociations(templateBase.TemplateId);
                foreach (var package in packages.Where(
                    p => !conflicts.Contains(p.TopOfSupersededChain ?? p.PackageId) && associationHeads.Contains(p.TopOfSupersededChain ?? p.PackageId)))
                {
                    package.UpdateTemplate = templateBase.TemplateName;
                }
            }

            // Runs after the assignment pass so the conflict marker always replaces any template
            // name for conflicting heads.
            foreach (var package in packages.Where(p => conflicts.Contains(p.TopOfSupersededChain ?? p.PackageId)))
            {
                package.UpdateTemplate = Properties.Resources.TemplateConflict;
            }

            return conflicts;
        }

        /// <summary>
        /// Add a <see cref="PublicationContent"/> object for each of the identified packages,
        /// unless one already exists for that id.
        /// </summary>
        /// <param name="oemPackages">An array of <see cref="CatalogPackageId"/> to retrieve content for.</param>
        /// <param name="updatesCatalog">For retrieval of the SDP xml.</param>
        /// <param name="publishingContent">The dictionary to populate.</param>
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "To catch any kind of parsing errors from the SDP files. Returning null is detected appropriately.")]
        private static void AddOemPublishingContent(
            CatalogPackageId[] oemPackages,
            UpdatesCatalogCollection updatesCatalog,
            IDictionary<Guid, PublicationContent> publishingContent)
        {
            // Collects duplicates so that only one log entry is written, however many ids repeat.
            var warn = false;
            foreach (var id in oemPackages)
            {
                // The first entry for an id wins, whether it came from the MELRERO accessor or
                // from an earlier entry in this array.
                if (publishingContent.ContainsKey(id.PackageId))
                {
                    warn = true;
                    continue;
                }

                // An empty or missing SDP leaves the id out of the dictionary, with no log entry.
                var sdp = updatesCatalog.GetSdpXml(id.CatalogId, id.PackageId);
                if (!string.IsNullOrEmpty(sdp))
                {
                    var pubContent = new PublicationContent(sdp, null);
                    publishingContent.Add(id.PackageId, pubContent);
                }
            }

            if (warn)
            {
                Logging.WriteLog(Properties.Resources.DuplicatePackageIds);
            }
        }

        private static async Task DownloadInternalAsync(
            SettingsData settingsData,
            AllImportedCatalogs allImportedCatalogs,
            AlertsController alertsController,
            UpdatesCatalogCollection updatesCatalog,
            IProgress<CatalogProgress> catalogProgress,
            CancellationToken cancellationToken)
        {
            // Order matters: refresh the manifest cache, fetch and parse referenced manifests,
            // update the catalogs from them, then save. Checks between the steps make cancellation
            // skip the later steps, so Save is never reached after a partial update.
            await ManifestDownloader.SynchronizeCacheToLatestManifestAsync(settingsData, alertsController, catalogProgress, cancellationToken).ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();
            var refCatalogs = await ReferencedManifestDownloader.DownloadReferencedManifestAndParseAsync(updatesCatalog, settingsData).ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();
            await updatesCatalog.UpdateCatalogsAsync(allImportedCatalogs, refCatalogs, settingsData, cancellationToken).ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();
            updatesCatalog.Save();
        }

        /// <summary>
        /// Precedence is disconnected mode, then a forced download, then the sync interval or a
        /// missing catalog file. For example, RunDisconnected with ForceDownload.Yes still returns
        /// false.
        /// </summary>
        private static bool ShouldAttemptDownload(
            SettingsData settingsData,
            ForceDownload forceDownload)
        {
            if (settingsData.RunDisconnected)
            {
                return false;
            }

            if (forceDownload == ForceDownload.Yes)
            {
                return true;
            }

            // A missing catalog file forces a download even when the interval has not elapsed.
            if (IsTimeToSynchronize || !System.IO.File.Exists(settingsData.CatalogFilePath))
            {
                return true;
            }

            return false;
        }
    }
}
