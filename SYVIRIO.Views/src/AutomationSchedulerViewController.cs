using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.EnterpriseManagement.UI.WpfViews;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms;

namespace SYVIRIO.Views
{
    /// <summary>
    /// The controller of the automation schedules' view (<see cref="AutomationSchedulerView"/>'s TypeOfViewController).
    /// The console makes it with the view's page and its connection to the site server (and the licence's expiry is told
    /// once a session); its commands open the schedulers of 043 (publish by a custom filter, by CVE, the installed
    /// products).
    /// </summary>
    public sealed class AutomationSchedulerViewController
    {
        private readonly SmartFiltersController _smartFiltersController = new SmartFiltersController(GroupTypes.AllPackage);

        public AutomationSchedulerViewController(Overview overview, ConnectionManagerBase connectionManager)
        {
            Argument.NotNull(overview, nameof(overview));
            Argument.NotNull(connectionManager, nameof(connectionManager));

            SccmConnection = new SccmConnectionFactory().GetSccmConnection();
            SccmConnection.SetSiteAndServer(connectionManager);
            LicenseExtensions.CheckForExpiringLicense();
        }

        /// <summary>The console's site server.</summary>
        public ISccmConnection SccmConnection { get; }

        public async Task PatchByCustomFilterAsync()
        {
            SettingsData settingsData = await LoadAsync().ConfigureAwait(true);
            if (settingsData != null)
            {
                DialogPresenter.ShowPatchByCustomFilter(settingsData, SccmConnection, _smartFiltersController);
            }
        }

        public async Task PatchByCveAsync()
        {
            SettingsData settingsData = await LoadAsync().ConfigureAwait(true);
            if (settingsData != null)
            {
                DialogPresenter.ShowPatchByCve(settingsData, SccmConnection, _smartFiltersController);
            }
        }

        public async Task PatchInstalledProductsAsync()
        {
            SettingsData settingsData = await LoadAsync().ConfigureAwait(true);
            if (settingsData != null)
            {
                DialogPresenter.ShowPatchInstalledProducts(settingsData, _smartFiltersController.SmartFilters, SccmConnection);
            }
        }

        /// <summary>
        /// The user's settings, with the smart filters that every scheduler offers. Settings that can't be read (no
        /// database, or one of another version) give null after the migration tool has been offered.
        /// </summary>
        private async Task<SettingsData> LoadAsync()
        {
            SettingsData settingsData = await SettingsCache.TryGetSettingsAsync(CancellationToken.None).ConfigureAwait(true);
            if (settingsData == null)
            {
                await DataMigrationPresenter.PresentMigrationDialogsAsync(CancellationToken.None).ConfigureAwait(true);
                return null;
            }

            await _smartFiltersController.LoadFiltersAsync(CancellationToken.None).ConfigureAwait(true);
            return settingsData;
        }
    }
}
