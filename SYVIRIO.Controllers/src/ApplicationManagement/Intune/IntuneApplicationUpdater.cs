/*
 * Republishes a collection of applications to Intune, one at a time in collection order. Each
 * application is either imported as a new Intune app, or, when flagged for in-place update, its
 * existing Intune instances are looked up in the repository, their assignments are copied into the
 * application data, the replacement is imported and only then are the old instances deleted.
 * Parsing failures are logged per application and the loop moves on; any other exception ends the
 * run for the remaining applications.
 */
using Microsoft.Graph;
using MELRERO.Core;
using SYVIRIO.Controllers.ApplicationManagement.AppDistributionManager;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    internal sealed class IntuneApplicationUpdater
    {
        private readonly IReadOnlyCollection<ApplicationData> _applications;
        private readonly AzureConnection _connection;

        public IntuneApplicationUpdater(AzureConnection connection, IReadOnlyCollection<ApplicationData> applications)
        {
            Argument.NotNull(connection, nameof(connection));
            Argument.NotNull(applications, nameof(applications));
            _applications = applications;
            _connection = connection;
        }

        /// <summary>
        /// Applications are processed sequentially, each awaited before the next starts, so Intune
        /// calls never overlap.
        /// </summary>
        internal async Task UpdateApplicationsAsync(CancellationToken cancellationToken)
        {
            foreach (var app in _applications)
            {
                if (app.UpdateInPlace)
                {
                    await UpdateInPlaceAsync(app, cancellationToken).ConfigureAwait(false);
                    continue;
                }
                await CreateNewAsync(app, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A parsing failure is logged with the application name and swallowed, so the caller's
        /// loop continues with the next application.
        /// </summary>
        private async Task CreateNewAsync(ApplicationData applicationData, CancellationToken cancellationToken)
        {
            var importer = new IntuneApplicationImporter(_connection);
            try
            {
                await importer.CreateApplicationsAsync(applicationData, cancellationToken).ConfigureAwait(false);
            }
            catch (ApplicationParsingException exception)
            {
                Logging.WriteLog(Properties.Resources.FailedToUpdateApplication_1, applicationData.Name);
                Logging.WriteLog(exception.Message);
                return;
            }
        }

        private async Task UpdateInPlaceAsync(ApplicationData applicationData, CancellationToken cancellationToken)
        {
            // The repository is disposed when this method exits, including when a lookup or Intune
            // call throws.
            using (var repository = new IntuneApplicationRepository())
            {
                // Each accessor returned is one existing Intune instance of this application,
                // carrying its Intune id, deployment type id and instance name.
                var accessors = await repository.GetByIdAsync(applicationData.ApplicationId, cancellationToken).ConfigureAwait(false);
                foreach (var accessor in accessors)
                {
                    var assignments = await _connection.GetWin32ApplicationAssignmentsAsync(accessor.IntuneId).ConfigureAwait(false);
                    // Instances with a null or empty assignment list add nothing, so the importer
                    // only sees assignments that exist.
                    if (assignments != null && assignments.Count > 0)
                    {
                        // Assignments are stored under the instance's deployment type id in the
                        // application data passed to the importer.
                        applicationData.Assignments.Add(accessor.DeploymentTypeId, assignments);
                        Logging.WriteLog(Properties.Resources.FoundXAssignments_2, accessor.InstanceName, assignments.Count);
                    }
                }
                try
                {
                    var importer = new IntuneApplicationImporter(_connection);
                    // If the import reports failure, the method returns before the deletion loop,
                    // so the old Intune instances stay in place.
                    if (!await importer.CreateApplicationsAsync(applicationData, cancellationToken).ConfigureAwait(false))
                    {
                        Logging.WriteLog(Properties.Resources.FailedToUpdateApplication_1, applicationData.Name);
                        return;
                    }
                    // Deletion runs only after a successful import, so an application is not
                    // removed before its replacement exists.
                    foreach (var accessor in accessors)
                    {
                        await _connection.DeleteApplicationAsync(accessor.IntuneId).ConfigureAwait(false);
                    }
                }
                catch (ApplicationParsingException exception)
                {
                    Logging.WriteLog(Properties.Resources.FailedToUpdateApplication_1, applicationData.Name);
                    Logging.WriteLog(exception.Message);
                }
            }
        }
    }
}
