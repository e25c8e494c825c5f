using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using MELRERO.Core;
using SYVIRIO.Controllers.ApplicationManagement.AppDistributionManager;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;

namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    /// <summary>
    /// Drives Intune application work for one connection: import, load, update and removal, with
    /// the import records kept in the local database.
    /// </summary>
    internal sealed class IntuneApplicationController
    {
        private readonly AzureConnection _connection;

        internal IntuneApplicationController(AzureConnection connection)
        {
            Argument.NotNull(connection, nameof(connection));
            _connection = connection;
        }

        /// <summary>
        /// Imports each application on its own; a parsing failure marks that one as failed and the
        /// others go on. A failed connection ends the import and is passed on, after marking the
        /// application it stopped as failed.
        /// </summary>
        internal async Task<ReturnCode> CreateApplicationsAsync(IReadOnlyCollection<ApplicationData> applications, CancellationToken cancellationToken)
        {
            Logging.WriteLog(Properties.Resources.CreatingXApplications_1, applications.Count);
            var failures = 0;
            foreach (var application in applications)
            {
                try
                {
                    if (!await new IntuneApplicationImporter(_connection).CreateApplicationsAsync(application, cancellationToken).ConfigureAwait(false))
                    {
                        failures++;
                    }
                }
                catch (ApplicationParsingException e)
                {
                    await ApplicationController.SetStatusAsync(application, ImportStatus.FailureIntune, cancellationToken).ConfigureAwait(false);
                    Logging.WriteLog("{0} - {1}", e.Message, application.Name);
                    failures++;
                }
                catch (AzureConnectionException)
                {
                    await ApplicationController.SetStatusAsync(application, ImportStatus.FailureIntune, cancellationToken).ConfigureAwait(false);
                    throw;
                }
            }

            return failures == 0 ? ReturnCode.Success : ReturnCode.FailedToImportApplications;
        }

        /// <summary>
        /// Removes every Intune app recorded for the application, then its records, and clears its
        /// imported version.
        /// </summary>
        internal async Task DeleteApplicationAsync(ApplicationData application, CancellationToken cancellationToken)
        {
            using (var repository = new IntuneApplicationRepository())
            {
                var recorded = await repository.GetByIdAsync(application.ApplicationId, cancellationToken).ConfigureAwait(false);
                foreach (var intuneApplication in recorded)
                {
                    await _connection.DeleteApplicationAsync(intuneApplication.IntuneId).ConfigureAwait(false);
                }

                await repository.ClearImportedVersionAndDeleteAsync(application, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The Win32 app of that id, or null when Intune has none.
        /// </summary>
        internal Task<Win32LobApp> LoadApplicationAsync(string intuneId) => _connection.GetWin32ApplicationAsync(intuneId);

        /// <summary>
        /// Downloads and uploads again the applications whose imported version is not the latest.
        /// </summary>
        internal async Task UpdateApplicationsAsync(IReadOnlyList<ApplicationData> importedApplications, CancellationToken cancellationToken)
        {
            var outdated = importedApplications
                .Where(item => !string.Equals(item.IntuneImportedVersion, item.LatestVersion, StringComparison.OrdinalIgnoreCase))
                .ToArray();
            Logging.WriteLog("Found {0} applications to update in Intune.", outdated.Length);
            var downloaded = await new ApplicationDownloader(outdated).DownloadApplicationsAsync(false, cancellationToken).ConfigureAwait(false);
            await new IntuneApplicationUpdater(_connection, downloaded).UpdateApplicationsAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
