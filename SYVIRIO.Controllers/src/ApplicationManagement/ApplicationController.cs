/*
 * Coordinates application import, update and deletion across SCCM and Intune, using either, both
 * or neither target depending on what the constructor receives. Imports download the applications
 * first, then reconcile them against what each target and the local database still hold, and only
 * then send each target the applications it does not yet have. Reconciliation clears stale
 * imported versions, removes database records that neither target still holds, and saves any
 * changed applications in one batch. The static status helpers set an application's import status
 * in memory and write it to the database, logging storage failures instead of throwing them.
 * Dispose releases only the SCCM connection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using MELRERO.Core;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using SYVIRIO.Controllers.ApplicationManagement.SCCM;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.WQL;
using Application = Microsoft.ConfigurationManagement.ApplicationManagement.Application;

namespace SYVIRIO.Controllers.ApplicationManagement
{
    /// <summary>
    /// Each target is enabled once in the constructor and never changes afterwards, so every public
    /// method checks the _useSccm and _useIntune flags before calling the matching per-target
    /// controller.
    /// </summary>
    public sealed class ApplicationController : IDisposable
    {
        private readonly AzureConnection _azureConnection;
        private readonly IntuneApplicationController _intuneController;
        private readonly WqlConnectionManager _sccmConnection;
        private readonly SccmApplicationController _sccmController;
        private readonly bool _useIntune;
        private readonly bool _useSccm;

        /// <summary>
        /// A null or empty serverName leaves SCCM disabled and its connection and controller null,
        /// and a null azureConnection leaves Intune disabled, so an instance with neither target is
        /// valid and its operations do little or nothing.
        /// </summary>
        public ApplicationController(string serverName, AzureConnection azureConnection)
        {
            _useSccm = !string.IsNullOrEmpty(serverName);
            if (_useSccm)
            {
                // The connection is kept in a field so that Dispose can release it; the SCCM
                // controller shares this same connection.
                _sccmConnection = new WqlConnectionManager();
                _sccmConnection.Connect(serverName);
                _sccmController = new SccmApplicationController(_sccmConnection);

                Logging.WriteLog(Properties.Resources.ConnectedToSccmAppManagement);
            }

            _useIntune = azureConnection != null;
            if (_useIntune)
            {
                _azureConnection = azureConnection;
                _intuneController = new IntuneApplicationController(azureConnection);

                Logging.WriteLog(Properties.Resources.ConnectedToIntuneAppMangement);
            }
        }

        /// <summary>
        ///   Deletes the application from SCCM and Intune, where it was imported.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="cancellationToken">To be able to cancel the task.</param>
        /// <returns>A <see cref="Task" />.</returns>
        public async Task DeleteApplicationAsync(ApplicationData application, CancellationToken cancellationToken)
        {
            // SCCM and Intune are handled independently: a logged SCCM failure does not stop the
            // Intune deletion from being attempted.
            Argument.NotNull(application, nameof(application));

            // Only SmsException and WqlQueryException are caught and logged; any other exception
            // from the SCCM deletion propagates and skips the Intune step.
            if (_useSccm && application.ImportedInSccm)
            {
                try
                {
                    await _sccmController.DeleteApplicationAsync(application, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is SmsException || ex is WqlQueryException)
                {
                    Logging.WriteLog(Properties.Resources.FailedToDeleteApplication);
                    Logging.WriteLog(ex.Message);
                }
            }

            // Returns early when Intune is disabled or the application was never imported there,
            // so the Intune controller is not called.
            if (!_useIntune || !application.ImportedInIntune)
            {
                return;
            }

            try
            {
                await _intuneController.DeleteApplicationAsync(application, cancellationToken).ConfigureAwait(false);
            }
            catch (AzureConnectionException ex)
            {
                Logging.WriteLog(Properties.Resources.FailedToDeleteApplication);
                Logging.WriteLog(ex.Message);
            }
        }

        /// <summary>
        ///   Imports the applications from the specified data in both Sccm and Intune, if available to the region/tenant.
        /// </summary>
        /// <param name="applications">The applications to import.</param>
        /// <param name="assignmentOption">The optional group assignment option.</param>
        /// <param name="assignment">The assignment.</param>
        /// <param name="runDisconnected">Whether to run without internet access</param>
        /// <param name="cancellationToken">To be able to cancel the task.</param>
        /// <returns>A <see cref="Task" />.</returns>
        public async Task<ReturnCode> ImportApplicationsAsync(
            IReadOnlyCollection<ApplicationData> applications,
            AssignmentOption assignmentOption,
            string assignment,
            bool runDisconnected,
            CancellationToken cancellationToken)
        {
            // Returns Success only when every requested application downloaded and both enabled
            // targets reported Success; a disabled target counts as Success.
            Argument.NotNull(applications, nameof(applications));

            var downloader = new ApplicationDownloader(applications);
            var downloaded = await downloader.DownloadApplicationsAsync(runDisconnected, cancellationToken)
                .ConfigureAwait(false);

            // Applications that failed to download are counted here and are not imported, so the
            // call reports failure later. For example, 10 requested and 8 downloaded gives 2
            // failures.
            var failures = applications.Count - downloaded.Count;

            // Only downloaded applications are reconciled, which also clears stale imported
            // versions before the per-target filtering below.
            var (importedInSccm, importedInIntune) =
                await ReconcileApplicationsAsync(downloaded, cancellationToken).ConfigureAwait(false);

            var sccmReturnCode = ReturnCode.Success;
            var intuneReturnCode = ReturnCode.Success;

            if (_useSccm)
            {
                // Removes applications whose SCCM counterpart still exists. For example, 5
                // downloaded with 2 confirmed in SCCM leaves 3 to import and logs a count of 2.
                var notImported = downloaded.Except(importedInSccm.Select(item => item.applicationData)).ToArray();

                var count = downloaded.Count - notImported.Length;
                if (count > 0)
                {
                    Logging.WriteLog(Properties.Resources.FoundXAlreadyImportSccm_1, count);
                }

                sccmReturnCode = await _sccmController.ImportApplicationsAsync(notImported, cancellationToken)
                    .ConfigureAwait(false);
            }

            if (_useIntune)
            {
                // Intune reconciliation returns plain ApplicationData values, so Except is applied
                // to them directly, unlike the SCCM tuples above.
                var notImported = downloaded.Except(importedInIntune).ToArray();

                var count = downloaded.Count - notImported.Length;
                if (count > 0)
                {
                    Logging.WriteLog(Properties.Resources.FoundXAlreadyImportIntune_1, count);
                }

                intuneReturnCode =
                    await ImportToIntuneAsync(notImported, assignmentOption, assignment, cancellationToken)
                        .ConfigureAwait(false);
            }

            // For example, both targets returning Success with 2 download failures still gives
            // FailedToImportApplications.
            if (sccmReturnCode == ReturnCode.Success && intuneReturnCode == ReturnCode.Success && failures == 0)
            {
                return ReturnCode.Success;
            }

            return ReturnCode.FailedToImportApplications;
        }

        /// <summary>
        ///   Gets the application from the given intune id.
        /// </summary>
        /// <param name="intuneId">The intune id of the application.</param>
        /// <returns>The application object associated with the intune id.</returns>
        public Task<Microsoft.Graph.Win32LobApp> LoadIntuneApplicationAsync(string intuneId)
        {
            // Returns a completed task holding null when Intune is disabled, so callers must
            // handle a null result.
            if (!_useIntune)
            {
                return Task.FromResult<Microsoft.Graph.Win32LobApp>(null);
            }

            return _intuneController.LoadApplicationAsync(intuneId);
        }

        /// <summary>
        ///   Gets the sccm application from the specified <paramref name="sccmId" />.
        /// </summary>
        /// <param name="sccmId">The SCCM identifier.</param>
        /// <returns>The sccm application which matches the specified <paramref name="sccmId" />.</returns>
        public Application LoadSccmApplication(string sccmId)
        {
            // Returns null when SCCM is disabled, which callers cannot tell apart from an
            // application that was not found.
            if (!_useSccm)
            {
                return null;
            }

            return _sccmController.LoadApplication(sccmId);
        }

        /// <summary>
        ///   Updates the specified applications in both Sccm and Intune, if available to the region/tenant.
        /// </summary>
        /// <param name="applications">The applications to update.</param>
        /// <param name="runDisconnected">Whether to run without internet access</param>
        /// <param name="cancellationToken">To be able to cancel the task.</param>
        public async Task UpdateApplicationsAsync(
            IReadOnlyCollection<ApplicationData> applications, bool runDisconnected, CancellationToken cancellationToken)
        {
            // Applications not imported into either target are skipped, so reconciliation neither
            // checks them nor deletes their records.
            var importedApplications = applications.Where(app => app.Imported).ToArray();

            var (importedInSccm, importedInIntune) =
                await ReconcileApplicationsAsync(importedApplications, cancellationToken).ConfigureAwait(false);

            if (_useSccm)
            {
                // The SCCM controller receives pairs of the loaded SCCM Application and its data,
                // which reconciliation already fetched, so it does not have to look them up again.
                await _sccmController.UpdateApplicationsAsync(importedInSccm, runDisconnected, cancellationToken)
                    .ConfigureAwait(false);
            }

            if (_useIntune)
            {
                await _intuneController.UpdateApplicationsAsync(importedInIntune, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        public void Dispose()
        {
            // The AzureConnection passed to the constructor is not disposed here and remains the
            // caller's to release.
            _sccmConnection?.Dispose();
        }

        /// <summary>
        /// The status is assigned in memory before saving, so after a logged save failure the
        /// object holds the new status while the database may still hold the old one.
        /// </summary>
        internal static async Task SetStatusAsync(
            ApplicationData applicationData, ImportStatus status, CancellationToken cancellationToken)
        {
            Argument.NotNull(applicationData, nameof(applicationData));

            try
            {
                using (var repository = new ApplicationsRepository())
                {
                    applicationData.Status = status;
                    await repository.SaveApplicationAsync(applicationData.ToAccessor(), cancellationToken)
                        .ConfigureAwait(false);
                }
            }
            catch (Exception ex) when (ex is SYVIRIO.Controllers.DatabaseSchema.DatabaseFrameworkException || ex is System.Data.DataException ||
                                       ex is SYVIRIO.Controllers.DatabaseSchema.VersionException || ex is OperationCanceledException)
            {
                Logging.WriteLog(Properties.Resources.FailedToUpdateImportStatus);
                Logging.WriteLog(ex.Message);
            }
        }

        internal static async Task SetStatusesAsync(
            IReadOnlyCollection<ApplicationData> applicationDatas, ImportStatus status, CancellationToken cancellationToken)
        {
            Argument.NotNull(applicationDatas, nameof(applicationDatas));

            // All statuses are set before the single batched save, so a failed save leaves every
            // item changed in memory but possibly unchanged in storage.
            foreach (var applicationData in applicationDatas)
            {
                applicationData.Status = status;
            }

            try
            {
                using (var repository = new ApplicationsRepository())
                {
                    await repository.SaveApplicationsAsync(
                            applicationDatas.Select(item => item.ToAccessor()).ToArray(), cancellationToken)
                        .ConfigureAwait(false);
                }
            }
            catch (Exception ex) when (ex is SYVIRIO.Controllers.DatabaseSchema.DatabaseFrameworkException || ex is System.Data.DataException ||
                                       ex is SYVIRIO.Controllers.DatabaseSchema.VersionException || ex is OperationCanceledException)
            {
                Logging.WriteLog(Properties.Resources.FailedToUpdateImportStatus);
                Logging.WriteLog(ex.Message);
            }
        }

        private async Task<ReturnCode> ImportToIntuneAsync(
            IReadOnlyCollection<ApplicationData> notImported,
            AssignmentOption assignmentOption,
            string assignment,
            CancellationToken cancellationToken)
        {
            // Assignments are attached only when an option other than None and a non-empty
            // assignment name are both given; otherwise applications are created without any.
            if (assignmentOption != AssignmentOption.None && !string.IsNullOrEmpty(assignment))
            {
                var appAssignments = new Microsoft.Graph.MobileAppAssignmentsCollectionPage();
                // A case-insensitive match against the AllUsers resource text selects the
                // all-licensed-users target instead of a group lookup.
                if (string.Equals(assignment, Properties.Resources.AllUsers, StringComparison.OrdinalIgnoreCase))
                {
                    appAssignments.Add(
                        new Microsoft.Graph.MobileAppAssignment
                        {
                            Intent = assignmentOption == AssignmentOption.Required
                                ? Microsoft.Graph.InstallIntent.Required
                                : Microsoft.Graph.InstallIntent.Available,
                            Target =
                                new Microsoft.Graph.AllLicensedUsersAssignmentTarget()
                        });

                    // The same assignments page object is added under every installer's Id for
                    // every application, so all installers share one instance.
                    notImported.ForEach(
                        app => app.Installers.ForEach(item => app.Assignments.Add(item.Id, appAssignments)));
                }
                else
                {
                    try
                    {
                        // The group list's keys are compared to the assignment case-insensitively,
                        // and the matching entry's value is used as the group id; a null groupId
                        // below means no group matched.
                        var groupId = (await _azureConnection.GetGroupsAsync().ConfigureAwait(false))
                            .FirstOrDefault(
                                item => string.Equals(assignment, item.Key, StringComparison.OrdinalIgnoreCase))
                            .Value;

                        if (groupId != null)
                        {
                            appAssignments.Add(
                                new Microsoft.Graph.MobileAppAssignment
                                {
                                    Intent = assignmentOption == AssignmentOption.Required
                                        ? Microsoft.Graph.InstallIntent.Required
                                        : Microsoft.Graph.InstallIntent.Available,
                                    Target =
                                        new Microsoft.Graph.GroupAssignmentTarget
                                        {
                                            GroupId = groupId
                                        }
                                });

                            notImported.ForEach(app => app.Installers.ForEach(
                                item => app.Assignments.Add(item.Id, appAssignments)));
                        }
                        else
                        {
                            // An unknown group is logged and the import continues without
                            // assignments rather than failing.
                            Logging.WriteLog(Properties.Resources.FailedToAddAssignment_1, assignment);
                        }
                    }
                    catch (AzureConnectionException ex)
                    {
                        Logging.WriteLog(Properties.Resources.FailedToAddAssignment_1);
                        Logging.WriteExceptionAndInnerExceptions(ex);
                    }
                }
            }

            // Filtering happens after assignments are attached, so skipped applications keep the
            // assignments but are not sent. For example, 4 not imported with 1 unavailable for
            // Intune creates 3 and logs 1.
            var filtered = notImported.Where(item => item.AvailableForIntune).ToArray();
            var count = notImported.Count - filtered.Length;
            if (count > 0)
            {
                Logging.WriteLog(Properties.Resources.SkippingImportIncompatibleWithIntune_1, count);
            }

            return await _intuneController.CreateApplicationsAsync(filtered, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the applications confirmed to still exist in SCCM, paired with their loaded SCCM
        /// objects, together with those still present in Intune, and updates the database as a side
        /// effect.
        /// </summary>
        private async Task<(
            IReadOnlyCollection<(Application application, ApplicationData applicationData)> ApplicationsImportedInSccm,
            IReadOnlyList<ApplicationData> ApplicationsImportedInIntune)> ReconcileApplicationsAsync(
            IReadOnlyCollection<ApplicationData> applications, CancellationToken cancellationToken)
        {
            using (var repository = new ApplicationsRepository())
            {
                var importedInSccm = new List<(Application application, ApplicationData applicationData)>();
                var importedInIntune = new List<ApplicationData>();

                // Collects applications whose imported version was cleared so they are written in
                // one batch at the end; the same application can be added once per target.
                var requiresSave = new List<ApplicationData>();

                foreach (var application in applications)
                {
                    if (_sccmController != null && application.ImportedInSccm)
                    {
                        // A null result means the SCCM application no longer exists, so its stored
                        // SCCM version is cleared instead of treating it as imported.
                        var sccmApplication = _sccmController.LoadApplication(application.SccmId);
                        if (sccmApplication == null)
                        {
                            Logging.WriteLog(
                                Properties.Resources.XHasBeenDeletedFromSccm_1, application.Name);
                            application.SccmImportedVersion = string.Empty;
                            requiresSave.Add(application);
                        }
                        else
                        {
                            importedInSccm.Add((sccmApplication, application));
                        }
                    }

                    if (_intuneController != null && application.ImportedInIntune)
                    {
                        IReadOnlyList<IntuneApplicationAccessor> intunes;

                        using (var intuneRepository = new IntuneApplicationRepository())
                        {
                            // The Intune repository lists the local Intune records for this
                            // application, and each record's IntuneId is then checked against
                            // Intune itself.
                            intunes = await intuneRepository.GetByIdAsync(application.ApplicationId, cancellationToken)
                                .ConfigureAwait(false);
                        }

                        if (intunes.IsEmpty())
                        {
                            // No Intune records remain for this application, so its stored Intune
                            // version is cleared and queued for saving.
                            application.IntuneImportedVersion = string.Empty;
                            requiresSave.Add(application);
                        }

                        foreach (var intune in intunes)
                        {
                            var intuneApplication =
                                await _intuneController.LoadApplicationAsync(intune.IntuneId).ConfigureAwait(false);
                            if (intuneApplication == null)
                            {
                                Logging.WriteLog(
                                    Properties.Resources.XHasBeenDeletedFromIntune_1, application.Name);
                                // The first missing Intune application makes the whole application
                                // be deleted from Intune, and the break stops checking its
                                // remaining records.
                                await _intuneController.DeleteApplicationAsync(application, cancellationToken)
                                    .ConfigureAwait(false);
                                break;
                            }
                        }

                        // Read again after the check loop, so the result reflects the
                        // application's state after any delete above.
                        if (application.ImportedInIntune)
                        {
                            importedInIntune.Add(application);
                        }
                    }

                    // If the application.ImportedInIntune/Sccm=false then delete the application and all associated data from the database
                    if (!application.ImportedInIntune && !application.ImportedInSccm)
                    {
                        // When the record is deleted, every queued entry for the same instance is
                        // removed so the final batch does not write it back.
                        await repository.DeleteByIdIncludeIntuneAsync(application.ApplicationId, cancellationToken)
                            .ConfigureAwait(false);
                        requiresSave.RemoveAll(item => ReferenceEquals(item, application));
                    }
                }

                // Distinct removes duplicates queued by both the SCCM and the Intune branches, and
                // the batch is saved even when it is empty.
                await repository.SaveApplicationsAsync(
                        requiresSave.Distinct().Select(item => item.ToAccessor()).ToArray(), cancellationToken)
                    .ConfigureAwait(false);

                return (importedInSccm, importedInIntune);
            }
        }
    }
}
