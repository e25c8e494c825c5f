using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.Categories
{
    /// <summary>
    /// Removes update categories and updates from the update server. A company category is correct when its id is the
    /// hash of its lower-cased, trimmed name, as the publisher creates it; any other company category is a duplicate.
    /// </summary>
    public sealed class CategoryCleaner : IDisposable
    {
        private readonly SettingsData _settingsData;
        private readonly IWsusAccessor _accessor;

        public CategoryCleaner(SettingsData settingsData, IWsusConnection wsusConnection, ISccmConnection sccmConnection)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(wsusConnection, nameof(wsusConnection));
            _settingsData = settingsData;
            _accessor = wsusConnection.CreateAccessor();
        }

        /// <summary>
        /// Writes the unique ids of the categories to a file and starts the automation tool with the action's switch,
        /// that file and the site server.
        /// </summary>
        public static void StartAutoPublishProcess(string serverName, string action, IEnumerable<Category> categories)
        {
            Argument.NotNull(categories, nameof(categories));
            var listFile = Path.GetTempFileName();
            File.WriteAllText(listFile, string.Join(",", categories.Select(category => category.CategoryInstanceUniqueId)));
            Process.Start(PropertiesController.PublisherExecutablePath, $"-{action} \"{listFile}\" -sccmServer \"{serverName}\"");
        }

        /// <summary>
        /// Deletes the updates; with removeUnusedCategories also the company and product categories that no update
        /// left on the server uses. True when the updates are gone and every category was removed.
        /// </summary>
        public async Task<bool> DeleteUpdatesAsync(IReadOnlyList<WsusUpdate> updates, bool removeUnusedCategories)
        {
            Argument.NotNull(updates, nameof(updates));
            await Task.Run(() => { foreach (var update in updates) { _accessor.DeleteUpdate(update); } }).ConfigureAwait(false);
            var remaining = GetUpdates();
            var deleted = !remaining.Any(update => updates.Any(gone => gone.UniqueId == update.UniqueId));
            if (!removeUnusedCategories)
            {
                return deleted;
            }

            // Products go before their companies, so no product is left without its parent.
            var usedCompanies = new HashSet<string>(remaining.Select(update => update.Vendor), StringComparer.OrdinalIgnoreCase);
            var usedProducts = new HashSet<string>(remaining.Select(update => update.VendorProduct), StringComparer.OrdinalIgnoreCase);
            var unused = _accessor.ExistingCategories()
                .Where(category => (category.CategoryType == CategoryType.Company && !usedCompanies.Contains(category.Name)) ||
                                   (category.CategoryType == CategoryType.Product && !usedProducts.Contains(category.Company + "\\" + category.Name)))
                .OrderBy(category => category.CategoryType == CategoryType.Company).ToList();
            return await RemoveCategoriesAsync(unused).ConfigureAwait(false) && deleted;
        }

        public void Dispose()
        {
        }

        public IReadOnlyList<Guid> GetIncorrectCompanyIds()
        {
            return _accessor.ExistingCategories()
                .Where(category => category.CategoryType == CategoryType.Company && !string.IsNullOrWhiteSpace(category.Name) &&
                                   category.Id != UpdatePublisher.HashStringToGuid(category.Name.Trim().ToLowerInvariant()))
                .Select(category => category.Id).ToList();
        }

        /// <summary>
        /// The updates whose company is one of the given company categories; a server that can't be read throws
        /// ConnectionException.
        /// </summary>
        public IReadOnlyList<WsusUpdate> GetUpdatesWithIncorrectCategories(IReadOnlyList<Guid> incorrectIds)
        {
            Argument.NotNull(incorrectIds, nameof(incorrectIds));
            var names = new HashSet<string>(_accessor.ExistingCategories().Where(category => incorrectIds.Contains(category.Id))
                .Select(category => category.Name), StringComparer.OrdinalIgnoreCase);
            return GetUpdates().Where(update => names.Contains(update.Vendor)).ToList();
        }

        public bool IsCompanyDeduplicationRequired() => GetIncorrectCompanyIds().Count > 0;

        /// <summary>
        /// Deletes the categories from the update server; the site server drops them at its next synchronization.
        /// </summary>
        public Task<bool> RemoveCategoriesAsync(IReadOnlyList<Category> categories)
        {
            Argument.NotNull(categories, nameof(categories));
            return Task.Run(() => categories.Aggregate(true, (removed, category) => _accessor.DeleteUpdateById(category.Id) && removed));
        }

        private IReadOnlyList<WsusUpdate> GetUpdates()
        {
            try
            {
                var server = AdminProxy.GetUpdateServer(_settingsData.WsusServerName, _settingsData.IsSecureConnection, _settingsData.WsusServerPort);
                return server.GetUpdates().Cast<IUpdate>().Select(update => new WsusUpdate(update, false)).ToList();
            }
            catch (Exception ex) when (!ex.IsCritical())
            {
                throw new ConnectionException(ex.Message);
            }
        }
    }
}
