using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using SYVIRIO.Controllers.Products;
using SYVIRIO.Controllers.SmartFilter;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.Controllers.AutomationScheduler
{
    /// <summary>
    ///   Helpers that create, name and look up the smart filters used by the automation scheduler.
    /// </summary>
    public static class FilterOptions
    {
        /// <summary>
        ///   Create a new composite filter with the given filter rules.
        /// </summary>
        /// <param name="initialFilterName">The first filter rule's name used to initialize this composite filter.</param>
        /// <param name="nestedFilterRules">The filter rules described for this composite filter.</param>
        /// <param name="filterCategory">The filter category to assign to this smart filter.</param>
        /// <param name="smartFiltersController">
        ///   The smart filter controller that provides fields and has access to the sccm
        ///   connection.
        /// </param>
        /// <returns>The new composite smart filter.</returns>
        public static SmartFilterGroup CreateCompositeFilter(
            string initialFilterName,
            IReadOnlyList<SmartFilterRule> nestedFilterRules,
            FilterCategory filterCategory,
            ISmartFiltersController smartFiltersController)
        {
            Argument.NotNullOrEmpty(initialFilterName, nameof(initialFilterName));
            Argument.NotNullOrEmpty(nestedFilterRules, nameof(nestedFilterRules));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            // The category is validated before any builder is created, so Default or an unknown
            // value throws without touching the controller.
            var filterName = CreateNewFilterName(filterCategory);

            var builderController = new CompositeFilterBuilderController(
                smartFiltersController,
                GroupTypes.PackageComposite);
            // The first rule is the initial filter added as a composite Add member; the nested
            // rules follow it in their given order.
            var filter = builderController.CurrentFilter;
            filter.AddRule(
                new SmartFilterRule(
                    initialFilterName,
                    SearchOperator.Is,
                    CompositeType.Add.ToString()));
            filter.AddFilterRules(nestedFilterRules);
            // Name and category are set last, after the rules, and the name carries a UTC
            // timestamp to the second.
            filter.Name = filterName;
            filter.FilterCategory = filterCategory;

            return filter;
        }

        /// <summary>
        ///   Creates a cve smart filter.
        /// </summary>
        /// <param name="packageInfoIds">The <see cref="PackageInfo.Id" /> the filter should include.</param>
        /// <param name="smartFiltersController">
        ///   The smart filter controller that provides fields and has access to the sccm
        ///   connection.
        /// </param>
        /// <returns>The cve smart filter.</returns>
        public static SmartFilterGroup CreateCveSmartFilter(
            IReadOnlyCollection<Guid> packageInfoIds,
            ISmartFiltersController smartFiltersController)
        {
            Argument.NotNull(packageInfoIds, nameof(packageInfoIds));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            // An empty id collection passes the guard and yields a filter with no rules.
            var filterName = CreateNewFilterName(FilterCategory.AutomationSchedulerCve);

            var controller = new SmartFilterBuilderController(smartFiltersController, GroupTypes.Package);
            // One Is rule per package id, e.g. two ids give two rules; duplicate ids give
            // duplicate rules.
            var rules = packageInfoIds.Select(
                    packageInfoId => new SmartFilterRule("Id", SearchOperator.Is, packageInfoId.ToString()))
                .ToArray();
            var filter = controller.CurrentFilter;
            filter.SetRules(rules);
            filter.FilterCategory = FilterCategory.AutomationSchedulerCve;
            filter.Name = filterName;

            // This is the same object as filter, so the name and category set above are on the
            // returned value.
            return controller.CurrentFilter;
        }

        /// <summary>
        ///   Create a new smart filter name with the current date time as a suffix
        /// </summary>
        /// <returns>A new smart filter name</returns>
        public static string CreateNewFilterName(FilterCategory filterCategory)
        {
            string filterPrefix;
            // Each category maps to a fixed prefix; the timestamp is appended with no separator.
            switch (filterCategory)
            {
                case FilterCategory.AutomationSchedulerCve:
                    filterPrefix = Properties.Resources.Cve;
                    break;

                case FilterCategory.Custom:
                    filterPrefix = Properties.Resources.Custom;
                    break;

                case FilterCategory.Default:
                    // Default never gets a generated name, so callers must not ask for one.
                    throw new InvalidOperationException(
                        Properties.Resources.DefaultFilterNameAlreadyExists);

                case FilterCategory.RecommendedProducts:
                    filterPrefix = SmartFilterResources.SmartFilter_RecommendedProducts;
                    break;

                case FilterCategory.RecommendedUpdates:
                    filterPrefix = SmartFilterResources.SmartFilter_RecommendedUpdates;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(filterCategory), filterCategory, null);
            }

            // Invariant culture and a fixed pattern keep the suffix culture independent, e.g.
            // 20240105093007; two names made in the same second for the same category are
            // identical.
            return filterPrefix + DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///   A SmartFilter that includes the recommended products.
        /// </summary>
        /// <param name="packages">
        ///   The packages one may base their recommendations from.
        /// </param>
        /// <param name="commandsFactory">
        ///   The command factory that provides API to the an sccm connections.
        /// </param>
        /// <param name="sccmConnection">
        ///   The SCCM connection used to retreive products installed on the
        ///   clients.
        /// </param>
        /// <param name="smartFiltersController">
        ///   The smart filter controller that provides fields and has access to the sccm
        ///   connection.
        /// </param>
        /// <param name="cancellationToken">Used to cancel the task to stop retrieving recommended products.</param>
        /// <returns>
        ///   The recommended products filter.
        /// </returns>
        public static async Task<SmartFilterGroup> CreateRecommendedProductsFilterAsync(
            IReadOnlyCollection<PackageInfo> packages,
            ISccmCommandsFactory commandsFactory,
            ISccmConnection sccmConnection,
            ISmartFiltersController smartFiltersController,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(packages, nameof(packages));
            Argument.NotNull(commandsFactory, nameof(commandsFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            // Installed names are compared case-insensitively, so names differing only in case
            // count as one product.
            var installed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Query all the software on the clients.
            await ProductRecommender.GetAllSoftwareOnClientsAsync(installed, commandsFactory, sccmConnection,
                cancellationToken).ConfigureAwait(false);

            var recommendedProducts =
                await ProductRecommender.GetRecommendedProductsFromPackagesAsync(
                    packages, installed, cancellationToken).ConfigureAwait(false);

            // Only products marked Selected are included; the timestamp here is local time, unlike
            // the UTC used for names and age checks.
            return SmartFilterGroupFactory.BuildRecommendedProductsFilter(
                recommendedProducts.Where(x => x.Selected).Select(x => x.DisplayName).ToArray(), DateTime.Now);
        }

        /// <summary>
        ///   Gets the newest recommended products filter.
        /// </summary>
        /// <param name="smartFiltersController">
        ///   The smart filter controller that provides fields and has access to the sccm
        ///   connection.
        /// </param>
        public static SmartFilterGroup GetNewestRecommendedProductsFilter(
            ISmartFiltersController smartFiltersController)
        {
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            // Newest by LastModifiedDate; null when no recommended products filter exists.
            return smartFiltersController.SmartFilters.Where(
                    filter => filter.FilterCategory == FilterCategory.RecommendedProducts)
                .OrderByDescending(filter => filter.LastModifiedDate)
                .FirstOrDefault();
        }

        /// <summary>
        ///   Determines whether a new recommended products filter is required.
        /// </summary>
        /// <param name="smartFiltersController">
        ///   The smart filter controller that provides fields and has access to the sccm
        ///   connection.
        /// </param>
        /// <param name="validAgeInDays"> The valid age in days.</param>
        /// <returns>
        ///   <c>true</c> if there is no recommended products filter or the newest one is older
        ///   than <paramref name="validAgeInDays" />; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNewRecommendedProductsFilterRequired(
            ISmartFiltersController smartFiltersController, int validAgeInDays)
        {
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            var filter = GetNewestRecommendedProductsFilter(smartFiltersController);

            // Age is measured against UtcNow, so LastModifiedDate is taken to be UTC; an age equal
            // to validAgeInDays is still valid, and a negative or zero limit makes any filter
            // older than that stale.
            return filter == null || DateTime.UtcNow.Subtract(filter.LastModifiedDate).TotalDays > validAgeInDays;
        }
    }
}
