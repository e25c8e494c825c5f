/*
 * Drives the Configuration Manager side of application management over one shared
 * WqlConnectionManager. It loads an exported Application by id, imports new applications, brings
 * imported ones up to date and deletes them. The update path runs in a fixed order: it compares
 * the versions in SCCM with each item's latest version, saves items that are already current to
 * the repository, downloads the rest, and hands the downloaded ones to SccmApplicationUpdater.
 * Last, it deletes the older objects the updater reports. Each database write opens its own
 * ApplicationsRepository and disposes it afterwards.
 */
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using SYVIRIO.Controllers.Properties;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.WQL;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.ApplicationManagement.SCCM
{
    internal sealed class SccmApplicationController
    {
        /// <summary>
        /// WMI's not-found HRESULT, compared against SmsQueryException.ErrorCode so that deleting
        /// an object that no longer exists is logged instead of thrown.
        /// </summary>
        private const int WbemNotFound = unchecked((int)0x80041002);

        private readonly WqlConnectionManager _connection;

        internal SccmApplicationController(WqlConnectionManager connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Argument.NotNull rejects a null sccmId; otherwise a new accessor on the shared
        /// connection exports the application with that id.
        /// </summary>
        public Application LoadApplication(string sccmId)
        {
            Argument.NotNull(sccmId, nameof(sccmId));

            var applicationAccessor = new SccmApplicationAccessor(_connection);
            return applicationAccessor.ExportApplication(sccmId);
        }

        /// <summary>
        /// Removes the application from SCCM, then clears its imported version and status and saves
        /// it. A not-found error is logged and the database reset still happens. Any other failure
        /// from the delete propagates and skips the reset. The token is used only for the save.
        /// </summary>
        internal async Task DeleteApplicationAsync(ApplicationData application, CancellationToken cancellationToken)
        {
            try
            {
                var applicationAccessor = new SccmApplicationAccessor(_connection);
                applicationAccessor.DeleteApplication(application.SccmId);
            }
            catch (SmsQueryException e)
            when ((int)e.ErrorCode == WbemNotFound)
            {
                Logging.WriteLog(Resources.FailedToDeleteApplication);
                Logging.WriteLog(e.Message);
            }

            using (var repository = new ApplicationsRepository())
            {
                application.SccmImportedVersion = null;
                application.Status = null;
                await repository
                    .SaveApplicationAsync(application.ToAccessor(), cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Imports each item with its own importer, disposed after that item. An
        /// ApplicationParsingException marks the item FailureConfigManager and the loop continues;
        /// any other exception ends the run. For example, 5 items with 2 parse failures log the
        /// count 2 and return FailedToImportApplications; with no failures the result is Success.
        /// </summary>
        internal async Task<ReturnCode> ImportApplicationsAsync(
            IReadOnlyCollection<ApplicationData> applications,
            CancellationToken cancellationToken)
        {
            Logging.WriteLog(Resources.CreatingXApplications_1, applications.Count);

            var parsingFailures = 0;
            foreach (var applicationData in applications)
            {
                using (var applicationImporter = new SccmApplicationImporter(_connection))
                {
                    try
                    {
                        await applicationImporter
                            .CreateAndImportApplicationAsync(applicationData, cancellationToken)
                            .ConfigureAwait(false);
                    }
                    catch (ApplicationParsingException e)
                    {
                        await ApplicationController
                            .SetStatusAsync(applicationData, ImportStatus.FailureConfigManager, cancellationToken)
                            .ConfigureAwait(false);
                        Logging.WriteLog("{0} - {1}", e.Message, applicationData.Name);
                        parsingFailures++;
                    }
                }
            }

            if (parsingFailures > 0)
            {
                Logging.WriteLog(Resources.FailedToImportApplicationsConfigManager_1, parsingFailures);
                return ReturnCode.FailedToImportApplications;
            }

            return ReturnCode.Success;
        }

        internal async Task UpdateApplicationsAsync(
            IReadOnlyCollection<(Application Latest, ApplicationData Converted)> importedApplications,
            bool runDisconnected,
            CancellationToken cancellationToken)
        {
            Logging.WriteLog(Resources.FoundXImportedApplicationsSccm_1, importedApplications.Count);
            var requiresUpdate = await ReconcileApplicationsWithSccmAsync(importedApplications, cancellationToken)
                .ConfigureAwait(false);

            Logging.WriteLog(Resources.FoundXApplicationsToUpdateSccm_1, requiresUpdate.Count);
            // Only the ApplicationData half of each pair is downloaded. The result is matched back
            // to the pairs with Contains, so items that were not downloaded drop out of the
            // update.
            var downloader = new ApplicationDownloader(requiresUpdate.Select(item => item.Item2).ToArray());
            var downloaded = await downloader
                .DownloadApplicationsAsync(runDisconnected, cancellationToken)
                .ConfigureAwait(false);

            var updater = new SccmApplicationUpdater(
                _connection,
                requiresUpdate.Where(item => downloaded.Contains(item.Item2)).ToArray());
            // The updater returns the previous records left behind by in-place updates, and only
            // for saves that produced an id. Deleting them afterwards means an old object is
            // removed only once its replacement was saved.
            var applicationsToDelete = await updater.UpdateApplicationsAsync(cancellationToken).ConfigureAwait(false);

            await CleanupApplicationsAsync(applicationsToDelete, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes old Application objects in the database.
        /// </summary>
        /// <param name="applicationsToDelete">Applications that was updated in-place.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        private async Task CleanupApplicationsAsync(
            IReadOnlyCollection<ApplicationData> applicationsToDelete,
            CancellationToken cancellationToken)
        {
            // Deletes one item at a time. An SmsException or WqlQueryException is logged and the
            // next item is still tried; other exceptions stop the loop.
            foreach (var applicationData in applicationsToDelete)
            {
                try
                {
                    await DeleteApplicationAsync(applicationData, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e) when (e is SmsException || e is WqlQueryException)
                {
                    Logging.WriteLog(Resources.FailedToDeleteApplication);
                    Logging.WriteLog(e.Message);
                }
            }
        }

        /// <summary>
        /// Compares the versions in SCCM with the latest versions.  Applications already up to date are saved to the database and not updated.
        /// </summary>
        /// <param name="importedApplications">Application objects paired with their application data.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>IReadOnlyCollection of Application objects.</returns>
        private static async Task<IReadOnlyCollection<(Application, ApplicationData)>> ReconcileApplicationsWithSccmAsync(
            IReadOnlyCollection<(Application, ApplicationData)> importedApplications,
            CancellationToken cancellationToken)
        {
            var requiresUpdate = new List<(Application, ApplicationData)>();
            // Holds data for applications already current in SCCM whose recorded imported version
            // differs. Only these are written back, with the SCCM version recorded as imported.
            var notFound = new List<ApplicationData>();
            using (var repository = new ApplicationsRepository())
            {
                // Versions are parsed with System.Version, so the number of components matters:
                // "2.1" has no build part and compares less than "2.1.0".
                foreach (var (application, data) in importedApplications)
                {
                    var appVersion = new Version(application.SoftwareVersion);
                    // Example: SoftwareVersion 2.1 in SCCM, LatestVersion 2.0 and
                    // SccmImportedVersion 1.9 take this branch and record 2.1 as imported.
                    // SoftwareVersion 1.5 against LatestVersion 2.0 goes to the else branch and is
                    // queued for update.
                    if (appVersion >= new Version(data.LatestVersion))
                    {
                        // application is already at the latest version in SCCM
                        if (appVersion != new Version(data.SccmImportedVersion))
                        {
                            Logging.WriteLog(
                                Resources.FoundANewerVersionOfX_2,
                                data.Name,
                                application.SoftwareVersion);
                            data.SccmImportedVersion = application.SoftwareVersion;
                            notFound.Add(data);
                        }
                    }
                    else
                    {
                        Logging.WriteLog(
                            Resources.NewerVersionForX_3,
                            data.Name,
                            data.SccmImportedVersion,
                            data.LatestVersion);
                        requiresUpdate.Add((application, data));
                    }
                }

                // One batch save after the loop; pairs queued for update are not saved here.
                await repository
                    .SaveApplicationsAsync(notFound.Select(item => item.ToAccessor()).ToArray(), cancellationToken)
                    .ConfigureAwait(false);
            }

            return requiresUpdate;
        }
    }
}
