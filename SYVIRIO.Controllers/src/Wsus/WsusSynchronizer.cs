namespace SYVIRIO.Controllers.Wsus
{
    #region references

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;

    using global::Microsoft.UpdateServices.Administration;

    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.Categories;
    using SYVIRIO.Controllers.Properties;
    using MELRERO.Core;
    using MELRERO.Wsus.Publisher;

    #endregion

    /// <summary>
    /// Class that handles update synchronization.
    /// </summary>
    public sealed class WsusSynchronizer : IWsusSynchronizer
    {
        #region Constants and Fields

        /// <summary>
        /// Represents the default number of time out seconds when waiting for a category synchronization to complete.
        /// </summary>
        private const int DefaultSyncCategoryTimeoutSeconds = 60;

        /// <summary>
        /// Represents a map of all known classifications to their types.
        /// </summary>
        /// <remarks>
        /// This value will be <c>null</c>, in the case where no classification was ever discovered.
        /// </remarks>
        private readonly Dictionary<Guid, Tuple<PackageUpdateClassification, string>> _classificationMap;

        /// <summary>
        /// Represents the WSUS configuration object.
        /// </summary>
        private readonly IUpdateServerConfiguration _wsusConfiguration;

        /// <summary>
        /// Represents the WSUS publishing provider.
        /// </summary>
        private readonly IUpdateServer _wsusServer;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WsusSynchronizer" /> class.
        /// </summary>
        /// <param name="wsusServer">
        /// The WSUS Server.
        /// </param>
        /// <param name="wsusConfiguration">
        /// The WSUS Configuration.
        /// </param>
        /// <param name="classificationMap">
        /// The Classification Map.
        /// </param>
        public WsusSynchronizer(
            IUpdateServer wsusServer,
            IUpdateServerConfiguration wsusConfiguration,
            Dictionary<Guid, Tuple<PackageUpdateClassification, string>> classificationMap)
        {
            _wsusServer = wsusServer;
            _wsusConfiguration = wsusConfiguration;
            _classificationMap = classificationMap;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Adjusts the existing categories locally after a category-only sync.
        /// </summary>
        /// <param name="categories">
        /// The categories.
        /// </param>
        /// <param name="existingCategories">
        /// The WSUS categories.
        /// </param>
        public static void AdjustForNewAndDeletedCategories(IList<Category> categories, IEnumerable<Category> existingCategories)
        {
            Argument.NotNull(categories, "categories");

            // Categories that are newly introduced in WSUS must be inserted in our database.
            var wsusCategories = existingCategories as Category[] ?? existingCategories.ToArray();
            // Companies are inserted in a pass before products. A WSUS category matches a stored
            // one only when both the category type and the name are equal.
            foreach (var wsusCategory in wsusCategories.Where(category => category.CategoryType == CategoryType.Company))
            {
                var sccmCategory = categories.FirstOrDefault(
                    category => category.CategoryType == wsusCategory.CategoryType && category.Name == wsusCategory.Name);

                // If there is no matching category in the database, insert it.
                if (sccmCategory == null)
                {
                    // Also note that new categories must be initially NOT selected.
                    WsusManager.InsertNewCategory(
                        categories, 
                        new Category(
                            wsusCategory.Company, 
                            wsusCategory.ProductFamily, 
                            wsusCategory.Product, 
                            Guid.Empty, 
                            wsusCategory.CategoryType, 
                            true));
                }
            }

            // The second pass handles products in the same way. New entries are built with an
            // empty Guid and the final flag set to true.
            foreach (var wsusCategory in wsusCategories.Where(category => category.CategoryType == CategoryType.Product))
            {
                var sccmCategory = categories.FirstOrDefault(
                    category => category.CategoryType == wsusCategory.CategoryType && category.Name == wsusCategory.Name);

                // If there is no matching category in the database, insert it.
                if (sccmCategory == null)
                {
                    // Also note that new categories must be initially NOT selected.
                    WsusManager.InsertNewCategory(
                        categories, 
                        new Category(
                            wsusCategory.Company, 
                            wsusCategory.ProductFamily, 
                            wsusCategory.Product, 
                            Guid.Empty, 
                            wsusCategory.CategoryType, 
                            true));
                }
            }

            // Check the reverse as well, for those categories that no longer exist in WSUS but we currently have in the database. Those will not be returned
            // by GetCategories.
            foreach (var sccmCategory in categories)
            {
                // For each category that is in our database, check whether it still exists in WSUS. If not, mark it as deleted.
                if (wsusCategories.FirstOrDefault(
                    wsusCategory =>
                    wsusCategory.CategoryType == sccmCategory.CategoryType && wsusCategory.Name == sccmCategory.Name) == null)
                {
                    // A stored category missing from the WSUS list is flagged as deleted, never
                    // removed. This loop only sets the flag and never clears it. Entries inserted
                    // above are in the list by now, and since they come from WSUS they are found
                    // and left unflagged.
                    sccmCategory.IsDeleted = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets a reference to the subscription object.
        /// </summary>
        public async Task<ISubscription> FindSubscriptionAsync()
        {
            try
            {
                // The subscription call runs on a worker thread so the caller is not blocked. Only
                // WebException is logged here, and it is rethrown unchanged.
                return await Task.Run(() => _wsusServer.GetSubscription()).ConfigureAwait(false);
            }
            catch (System.Net.WebException e)
            {
                Logging.WriteLog(
                    Resources.ExceptionMessage_3, 
                    e.GetType(), 
                    Resources.Dash, 
                    e.Message);

                // If we get an exception, throw it up as well.
                throw;
            }
        }

        /// <summary>
        /// Finds the sync support status.
        /// </summary>
        /// <param name="wsusUpdate">
        /// The WSUS Update.
        /// </param>
        /// <param name="classificationId">
        /// The classification Id.
        /// </param>
        public async Task<string> FindSyncSupportedStatusAsync(WsusUpdate wsusUpdate, Guid classificationId)
        {
            Argument.NotNull(wsusUpdate, "wsusUpdate");

            Tuple<PackageUpdateClassification, string> classificationDetail;
            // A classification Id that is not in the map returns the classification warning at
            // once. It uses the update's own description text, and no subscription lookup is made.
            if (!_classificationMap.TryGetValue(classificationId, out classificationDetail))
            {
                return string.Format(
                    CultureInfo.CurrentCulture, 
                    Resources.SyncClassificationWarning_1, 
                    wsusUpdate.ClassificationDescription);
            }

            var subscription = await FindSubscriptionAsync().ConfigureAwait(false);
            return await FindSyncSupportedStatusAsync(subscription, classificationDetail.Item1, wsusUpdate.Vendor, wsusUpdate.Product).ConfigureAwait(false);
        }

        /// <summary>
        /// Finds the sync support status.
        /// </summary>
        /// <param name="package">
        /// The package info.
        /// </param>
        public async Task<string> FindSyncSupportedStatusAsync(PackageInfo package)
        {
            Argument.NotNull(package, "package");

            var subscription = await FindSubscriptionAsync().ConfigureAwait(false);
            return await FindSyncSupportedStatusAsync(subscription, package.Classification, package.VendorName, package.ProductName)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Find the sync status for the spcefied collection of packages
        /// </summary>
        /// <param name="packages">Packages to check</param>
        public async Task<IReadOnlyList<string>> FindSyncSupportedStatusAsync(IReadOnlyCollection<PackageInfo> packages)
        {
            Argument.NotNull(packages, nameof(packages));

            // The subscription is fetched once and shared by every package in the batch. Only the
            // classification and category lists are queried per package.
            var subscription = await FindSubscriptionAsync().ConfigureAwait(false);

            var warnings = new List<string>();
            foreach (var package in packages)
            {
                var warning = await FindSyncSupportedStatusAsync(subscription, package.Classification, package.VendorName, package.ProductName)
                    .ConfigureAwait(false);
                // Only packages that produce a warning appear in the result. Each entry has the
                // form "Title [Language]- warning", so an empty list means every package is
                // covered.
                if (!string.IsNullOrEmpty(warning))
                    warnings.Add(string.Format(CultureInfo.CurrentCulture, "{0} [{1}]- {2}", package.Title, package.Language, warning));
            }
            return warnings;
        }

        /// <summary>
        /// Stops the active WSUS synchronization.
        /// </summary>
        public async Task<bool> StopSynchronizationAsync()
        {
            // Unlike the other methods, this one reads the subscription and the status
            // synchronously on the caller's thread.
            var subscription = _wsusServer.GetSubscription();
            if (subscription == null)
            {
                // With no subscription there is nothing to stop, so this counts as success.
                return true;
            }

            var syncStatus = subscription.GetSynchronizationStatus();
            if (syncStatus == SynchronizationStatus.Running)
            {
                // This loop reuses the 60 from the category timeout, but it counts polls, not
                // seconds. With 500 ms per poll, it waits about 30 seconds at most.
                var countdown = DefaultSyncCategoryTimeoutSeconds;

                subscription.StopSynchronization();

                // Synchronization may not in WSUS stopped instantaneously, loop
                // Until WSUS reports its status as something other than Running or until we time-out
                do
                {
                    await Task.Delay(500).ConfigureAwait(false);
                    countdown--;
                    syncStatus = subscription.GetSynchronizationStatus();
                }
                while (syncStatus == SynchronizationStatus.Running && countdown > 0);
            }

            // True is returned whether or not WSUS left the Running state before the countdown ran
            // out. It is also returned when no synchronization was running.
            return true;
        }

        /// <summary>
        /// Synchronizes the WSUS update categories only.
        /// </summary>
        public async Task<SyncStatus> SynchronizeCategoriesOnlyAsync()
        {
            Logging.WriteLog(Resources.SynchronizeCategoriesStart);

            var syncOutcome = await SynchronizeCategoriesOnlyInternalAsync(DefaultSyncCategoryTimeoutSeconds).ConfigureAwait(false);

            Logging.WriteLog(Resources.SynchronizeCategoriesOutcome_1, syncOutcome.ToString());

            return syncOutcome;
        }

        /// <summary>
        /// Gets the current WsusUpdateConfiguration state.
        /// </summary>
        public UpdateServerConfigurationState UpdateConfigurationState()
        {
            // This reads the configuration state directly, with no caching.
            return _wsusConfiguration.GetUpdateServerConfigurationState();
        }

        /// <summary>
        /// Finds the sync support status.
        /// </summary>
        /// <param name="subscription">
        /// The subscription.
        /// </param>
        /// <param name="classification">
        /// The classification.
        /// </param>
        /// <param name="vendorName">
        /// The vendor name.
        /// </param>
        /// <param name="productName">
        /// The product name.
        /// </param>
        private async Task<string> FindSyncSupportedStatusAsync(
            ISubscription subscription, 
            PackageUpdateClassification classification, 
            string vendorName,
            string productName)
        {
            // Make sure the classification is a type that we currently support
            var subscribedClassifications = await SubscribedClassificationsAsync(subscription).ConfigureAwait(false);
            var isClassificationSupported = IsClassificationSupported(classification, subscribedClassifications);

            var subscribedCategories = await SubscribedCategoriesAsync(subscription).ConfigureAwait(false);
            var isProductSyncSupported = IsProductSyncSupported(vendorName, productName, subscribedCategories);

            if (isClassificationSupported && isProductSyncSupported)
            {
                // An empty string means the package raises no warning. Callers test for empty to
                // decide whether to report it.
                return string.Empty;
            }

            if (!isClassificationSupported && !isProductSyncSupported)
            {
                // When both checks fail, the two warnings are joined with a space. The
                // classification text comes first, then the product text. The description is the
                // first map entry whose classification matches.
                return $"{string.Format(CultureInfo.CurrentCulture, Resources.SyncClassificationWarning_1, _classificationMap.Values.FirstOrDefault(tuple => tuple.Item1 == classification)?.Item2 ?? classification.ToString())} {Resources.SyncProductWarning}";
            }

            if (!isProductSyncSupported)
            {
                return Resources.SyncProductWarning;
            }

            return string.Format(
                CultureInfo.CurrentCulture,
                Resources.SyncClassificationWarning_1,
                _classificationMap.Values.FirstOrDefault(tuple => tuple.Item1 == classification)?.Item2 ?? classification.ToString());
        }

        /// <summary>
        /// Determines whether classification is supported.
        /// </summary>
        /// <param name="classification">
        /// The classification.
        /// </param>
        /// <param name="subscribedClassifications">
        /// The subscribed classifications.
        /// </param>
        /// <returns>
        /// Indicates whether the classification is supported.
        /// </returns>
        private bool IsClassificationSupported(
            PackageUpdateClassification classification, UpdateClassificationCollection subscribedClassifications)
        {
            // If there were no classifications in our hash-table, assume the classification is supported. This will happen during the initial bring-up phase prior to any update syncing activity.
            if (_classificationMap.IsEmpty())
            {
                // An empty map makes every classification count as supported, whatever WSUS
                // reports as subscribed.
                return true;
            }

            // A null subscribed list counts as supported. Otherwise a subscribed classification
            // counts only if its Id is in the map and maps to the same package classification.
            // Subscribed Ids missing from the map are ignored.
            return (subscribedClassifications) == null
                   || subscribedClassifications.Cast<IUpdateClassification>().Any(
                       c => _classificationMap.ContainsKey(c.Id) && _classificationMap[c.Id].Item1 == classification);
        }

        /// <summary>
        /// Determines whether product sync is supported.
        /// </summary>
        /// <param name="vendorName">
        /// The vendor name.
        /// </param>
        /// <param name="productName">
        /// The product name.
        /// </param>
        /// <param name="subscribedCategories">
        /// The subscribed categories.
        /// </param>
        /// <returns>
        /// Indicates whether or not the product is supported.
        /// </returns>
        private static bool IsProductSyncSupported(
            string vendorName, string productName, UpdateCategoryCollection subscribedCategories)
        {
            // A null collection, such as from a null subscription, is treated as no restriction,
            // so the product counts as supported.
            if (subscribedCategories == null)
            {
                return true;
            }

            // A single subscribed category is enough. A Company whose title equals the vendor
            // name, or a Product whose title equals the product name, returns true at once. The
            // comparison ignores case. Here "continue" moves on to the next category in the
            // foreach, not out of the switch. Category types other than Company and Product are
            // never matched.
            foreach (IUpdateCategory category in subscribedCategories)
            {
                switch (category.Type)
                {
                    case UpdateCategoryType.Company:
                        if (!string.Equals(vendorName, category.Title, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        break;
                    case UpdateCategoryType.Product:
                        if (!string.Equals(productName, category.Title, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        break;
                    default:
                        continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the subscribed categories.
        /// </summary>
        /// <param name="subscription">The subscription.</param>
        private static Task<UpdateCategoryCollection> SubscribedCategoriesAsync(ISubscription subscription)
        {
            return Task.Run(() => subscription?.GetUpdateCategories());
        }

        /// <summary>
        /// Gets the subscribed classifications.
        /// </summary>
        /// <param name="subscription">The subscription.</param>
        private async Task<UpdateClassificationCollection> SubscribedClassificationsAsync(ISubscription subscription)
        {
            // Changing the preferred language is a costly operation, try to do it only when necessary and then restore it
            var savedCulture = _wsusServer.PreferredCulture;
            // Classifications are fetched with the preferred culture set to "en", and the caller's
            // culture is put back straight afterward. Code running between these lines on the same
            // server object sees "en".
            _wsusServer.PreferredCulture = @"en";
            var result = await Task.Run(() => subscription?.GetUpdateClassifications()).ConfigureAwait(false);
            _wsusServer.PreferredCulture = savedCulture;

            return result;
        }

        /// <summary>
        /// Synchronizes the categories only internal.
        /// </summary>
        /// <param name="maxSeconds">The maximum seconds.</param>
        private async Task<SyncStatus> SynchronizeCategoriesOnlyInternalAsync(int maxSeconds)
        {
            // Each poll waits 500 ms, so the countdown is twice the seconds allowed. The default
            // of 60 seconds gives 120 polls, or about 60 seconds in total.
            var countdown = maxSeconds * 2;

            var subscription = await Task.Run(() => _wsusServer.GetSubscription()).ConfigureAwait(false);
            if (subscription == null)
            {
                return SyncStatus.CouldNotGetSubscription;
            }

            // Test if a WSUS save is in progress...
            var state = await Task.Run(() => _wsusConfiguration.GetUpdateServerConfigurationState()).ConfigureAwait(false);
            // A pending configuration save makes this call return before the subscription's
            // synchronization status is read or a sync is started.
            if (state == UpdateServerConfigurationState.SaveInProgress)
            {
                return SyncStatus.SaveInProgress;
            }

            // If subscription exists, begin synch and loop until complete or we timeout
            var status = await Task.Run(() => subscription.GetSynchronizationStatus()).ConfigureAwait(false);
            // Any state other than NotProcessing is treated as a synchronization already under
            // way, so no second one is started on top of it.
            if (status != SynchronizationStatus.NotProcessing)
            {
                return SyncStatus.SyncInProgress;
            }

            // The start request is only made when WSUS reports NotProcessing. The loop then waits
            // for the status to return to NotProcessing, which marks the end of this category-only
            // pass.
            subscription.StartSynchronizationForCategoryOnly();
            do
            {
                await Task.Delay(500).ConfigureAwait(false);
                countdown--;
                status = await Task.Run(() => subscription.GetSynchronizationStatus()).ConfigureAwait(false);
            }
            while (status != SynchronizationStatus.NotProcessing && countdown > 0);

            // A zero countdown means the status never left the busy states within the allowed
            // polls. Otherwise the synchronization ran and finished inside the window.
            return countdown <= 0 ? SyncStatus.SyncTimedOut : SyncStatus.SyncStarted;
        }
    }
}
