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
    /// The console makes it with the view's page and its connection to the site server; its commands open the
    /// schedulers of 043 (publish by a custom filter, by CVE, the installed products).
    /// </summary>
    public sealed class AutomationSchedulerViewController
    {
        private readonly SmartFiltersController _smartFiltersController = new SmartFiltersController(GroupTypes.All);

        public AutomationSchedulerViewController(Overview overview, ConnectionManagerBase connectionManager)
        {
            Argument.NotNull(overview, nameof(overview));
            Argument.NotNull(connectionManager, nameof(connectionManager));

            SccmConnection = new SccmConnection();
            SccmConnection.SetSiteAndServer(connectionManager);
            MainViewController.SccmConnection = SccmConnection;
        }

        /// <summary>The console's site server.</summary>
        public ISccmConnection SccmConnection { get; }

        public async Task PatchByCustomFilterAsync()
        {
            SettingsData settingsData = await LoadAsync().ConfigureAwait(true);
            DialogPresenter.ShowPatchByCustomFilter(settingsData, SccmConnection, _smartFiltersController);
        }

        public async Task PatchByCveAsync()
        {
            SettingsData settingsData = await LoadAsync().ConfigureAwait(true);
            DialogPresenter.ShowPatchByCve(settingsData, SccmConnection, _smartFiltersController);
        }

        public async Task PatchInstalledProductsAsync()
        {
            SettingsData settingsData = await LoadAsync().ConfigureAwait(true);
            DialogPresenter.ShowPatchInstalledProducts(settingsData, _smartFiltersController.SmartFilters, SccmConnection);
        }

        /// <summary>The user's settings and smart filters, which every scheduler offers.</summary>
        private async Task<SettingsData> LoadAsync()
        {
            await _smartFiltersController.LoadFiltersAsync(CancellationToken.None).ConfigureAwait(true);
            return await SettingsCache.TryGetSettingsAsync(CancellationToken.None).ConfigureAwait(true);
        }
    }
}
