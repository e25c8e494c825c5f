/*
 * Finds the catalog products that the site's clients have installed. GetAllSoftwareOnClientsAsync
 * reads the clients' software through commands made for the connection and adds the display names
 * to the caller's set; GetRecommendedProductsFromPackagesAsync only reads that set and matches
 * package product names against it. The shared set links the two calls, so it must be filled
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.Controllers.Products
{
    /// <summary>
    /// Recommends the catalog's products that the site's clients have installed.
    /// </summary>
    public static class ProductRecommender
    {
        /// <summary>
        /// Reads the software installed on the clients and adds each display name to <paramref name="installed"/>.
        /// </summary>
        public static async Task<List<InstalledClientSoftware>> GetAllSoftwareOnClientsAsync(HashSet<string> installed,
            ISccmCommandsFactory commandsFactory, ISccmConnection sccmConnection, CancellationToken cancellationToken)
        {
            Argument.NotNull(installed, nameof(installed));
            Argument.NotNull(commandsFactory, nameof(commandsFactory));

            IReadOnlyList<InstalledClientSoftware> software;
            // The commands are disposed as soon as the list is read; the list itself outlives
            // them.
            using (var commands = commandsFactory.CreateSccmCommands(sccmConnection))
            {
                software = await commands.FindAllSoftwareInstalledOnClientsAsync(cancellationToken).ConfigureAwait(false);
            }

            // Blank or whitespace-only names are skipped, and the set drops duplicates by its own
            // comparer.
            installed.UnionWith(software.Where(item => !string.IsNullOrWhiteSpace(item.DisplayName)).Select(item => item.DisplayName));
            return software.ToList();
        }

        /// <summary>
        /// The products of the packages whose name is part of an installed display name, once each.
        /// </summary>
        public static Task<BindingList<RecommendedProduct>> GetRecommendedProductsFromPackagesAsync(IReadOnlyCollection<PackageInfo> packages,
            HashSet<string> installed, CancellationToken cancellationToken)
        {
            Argument.NotNull(packages, nameof(packages));
            Argument.NotNull(installed, nameof(installed));

            // A token already cancelled keeps the work from starting at all.
            return Task.Run(() =>
            {
                var products = new BindingList<RecommendedProduct>();
                // Ignoring case, "Reader" and "READER" yield one recommendation, with the vendor
                // of the first such package.
                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var package in packages.Where(package => !string.IsNullOrWhiteSpace(package.ProductName)))
                {
                    // Checked once per package; cancelling faults the task with
                    // OperationCanceledException.
                    cancellationToken.ThrowIfCancellationRequested();
                    // A substring match ignoring case: product "Chrome" matches installed "Google
                    // Chrome (64-bit)".
                    if (!seen.Contains(package.ProductName)
                        && installed.Any(name => name.IndexOf(package.ProductName, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        seen.Add(package.ProductName);
                        products.Add(new RecommendedProduct(package.VendorName, package.ProductName));
                    }
                }

                return products;
            }, cancellationToken);
        }
    }
}
