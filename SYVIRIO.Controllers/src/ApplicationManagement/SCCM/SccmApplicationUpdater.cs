/*
 * Splits applications that need a newer version by their UpdateInPlace flag and saves each to SCCM
 * through a fresh SccmApplicationImporter per item. Items not updated in place are created as new
 * applications first. In-place items are then rebuilt from their existing SCCM object, and the
 * records they replace are returned for deletion.
 */
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.ApplicationManagement.SCCM
{
    internal sealed class SccmApplicationUpdater
    {
        private readonly IReadOnlyCollection<(Application, ApplicationData)> _applications;
        private readonly WqlConnectionManager _connection;

        internal SccmApplicationUpdater(
            WqlConnectionManager connection,
            IReadOnlyCollection<(Application, ApplicationData)> applications)
        {
            _applications = applications;
            _connection = connection;
        }

        /// <summary>
        /// Only the in-place group contributes to the returned list; new copies add nothing to it.
        /// </summary>
        internal async Task<IReadOnlyCollection<ApplicationData>> UpdateApplicationsAsync(
            CancellationToken cancellationToken)
        {
            var updateInPlace = new List<(Application, ApplicationData)>();
            var newApp = new List<ApplicationData>();
            foreach (var (application, applicationData) in _applications)
            {
                if (applicationData.UpdateInPlace)
                {
                    updateInPlace.Add((application, applicationData));
                }
                else
                {
                    newApp.Add(applicationData);
                }
            }

            await CreateNewApplicationAsync(newApp, cancellationToken).ConfigureAwait(false);
            return await UpdateInPlaceAsync(updateInPlace, cancellationToken).ConfigureAwait(false);
        }

        private async Task CreateNewApplicationAsync(
            IReadOnlyCollection<ApplicationData> applicationDatas,
            CancellationToken cancellationToken)
        {
            Logging.WriteLog(Properties.Resources.CreatingNewCopiesOf_1, applicationDatas.Count);
            foreach (var applicationData in applicationDatas)
            {
                using (var applicationImporter = new SccmApplicationImporter(_connection))
                {
                    // A parse failure is only logged and the next item continues. This method sets
                    // no failure status itself, and any other exception stops the run.
                    try
                    {
                        await applicationImporter
                            .CreateAndImportApplicationAsync(applicationData, cancellationToken)
                            .ConfigureAwait(false);
                    }
                    catch (ApplicationParsingException e)
                    {
                        Logging.WriteLog("{0} - {1}", e.Message, applicationData.Name);
                    }
                }
            }
        }

        private async Task<IReadOnlyCollection<ApplicationData>> UpdateInPlaceAsync(
            IReadOnlyCollection<(Application Latest, ApplicationData Converted)> applications,
            CancellationToken cancellationToken)
        {
            Logging.WriteLog(Properties.Resources.UpdatingXInPlace_1, applications.Count);
            var applicationsToCleanup = new List<ApplicationData>();
            // Each pair keeps the Application loaded from SCCM with its data. On success the
            // importer changes the data's SccmId and imported version.
            foreach (var application in applications)
            {
                using (var applicationImporter = new SccmApplicationImporter(_connection))
                {
                    try
                    {
                        var applicationToCleanup = await applicationImporter
                            .UpdateAndImportApplicationAsync(application, cancellationToken)
                            .ConfigureAwait(false);
                        // A null result means SCCM returned no id, so there is nothing to clean up
                        // for that item.
                        if (applicationToCleanup != null)
                        {
                            applicationsToCleanup.Add(applicationToCleanup);
                        }
                    }
                    catch (ApplicationParsingException e)
                    {
                        Logging.WriteLog("{0} - {1}", e.Message, application.Converted.Name);
                    }
                }
            }
            return applicationsToCleanup;
        }
    }
}
