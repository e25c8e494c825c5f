/*
 * Saves Application objects to SCCM through an AppManWrapper and ApplicationFactory built on one
 * connection, then records the outcome for the matching ApplicationData in the repository.
 * Creating sets the import status before and after the save. Updating in place saves the rebuilt
 * existing object and returns the previous identity so the caller can delete it. Dispose releases
 * the wrapper; the callers shown create one importer per application and dispose it afterwards.
 */
using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema.Repositories;
using Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation;
using Microsoft.ConfigurationManagement.AdminConsole.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SYVIRIO.Controllers.ApplicationManagement.SCCM
{
    public sealed class SccmApplicationImporter : IDisposable
    {
        /// <summary>
        /// Passed to SccmApplicationCreator to resolve requirement references against DCM.
        /// </summary>
        private readonly IDcmStoreConnection _dcmConnection;
        private readonly ApplicationFactory _factory;
        private AppManWrapper? _wrapper;

        internal SccmApplicationImporter(WqlConnectionManager connectionManager)
        {
            _factory = new ApplicationFactory();
            _wrapper = AppManWrapper.Create(connectionManager, _factory) as AppManWrapper;
            _dcmConnection = new ConsoleDcmConnection(connectionManager, null);
        }

        /// <summary>
        /// Disposing twice is harmless because the field is cleared after the first call.
        /// </summary>
        public void Dispose()
        {
            _wrapper?.Dispose();
            _wrapper = null;
        }

        internal async Task CreateAndImportApplicationAsync(ApplicationData applicationData, CancellationToken cancellationToken)
        {
            // Status becomes ImportingToConfigManager before any parsing, so a parse exception
            // from the creator leaves it there unless the caller overwrites it.
            await ApplicationController.SetStatusAsync(applicationData, ImportStatus.ImportingToConfigManager, cancellationToken)
                .ConfigureAwait(false);
            var applicationCreator = new SccmApplicationCreator(applicationData);
            var application = applicationCreator.CreateApplication(_dcmConnection);
            // A null id means SCCM returned no CI_ID; the item is then marked FailureConfigManager
            // instead of being saved as imported.
            applicationData.SccmId = SaveToSccmDatabase(application);
            if (applicationData.SccmId != null)
            {
                Logging.WriteLog(Properties.Resources.SuccesfullySavedXSccm_2, application.Title, applicationData.SccmId);
                applicationData.SccmImportedVersion = applicationData.LatestVersion;
                applicationData.Status = ImportStatus.SuccessConfigManager;
                using (var repository = new ApplicationsRepository())
                {
                    await repository
                        .SaveApplicationAsync(applicationData.ToAccessor(), cancellationToken)
                        .ConfigureAwait(false);
                }
            }
            else
            {
                await ApplicationController.SetStatusAsync(applicationData, ImportStatus.FailureConfigManager, cancellationToken)
                    .ConfigureAwait(false);
                Logging.WriteLog(Properties.Resources.FailedToSaveApplicationX_1, application.Title);
            }
        }

        internal async Task<ApplicationData?> UpdateAndImportApplicationAsync((Application, ApplicationData) application, CancellationToken cancellationToken)
        {
            ApplicationData? applicationToCleanup = null;
            var applicationCreator = new SccmApplicationCreator(application.Item2);
            var updatedApplication = applicationCreator.UpdateApplication(application.Item1, _dcmConnection);
            var applicationId = SaveToSccmDatabase(updatedApplication);
            if (applicationId != null)
            {
                Logging.WriteLog(Properties.Resources.SuccessfullyUpdatedXInPlace_2, updatedApplication.Title, updatedApplication.SoftwareVersion);
                // The snapshot is taken before SccmId is overwritten below. It keeps the previous
                // SCCM id together with the application id and content folder for cleanup.
                applicationToCleanup = new ApplicationData
                {
                    ApplicationId = application.Item2.ApplicationId,
                    SccmId = application.Item2.SccmId,
                    ContentFolder = application.Item2.ContentFolder,
                };
                application.Item2.SccmId = applicationId;
                application.Item2.SccmImportedVersion = application.Item2.LatestVersion;
                using (var repository = new ApplicationsRepository())
                {
                    await repository
                        .SaveApplicationAsync(application.Item2.ToAccessor(), cancellationToken)
                        .ConfigureAwait(false);
                }
            }
            // Null when SCCM returned no id; the record is then left unsaved.
            return applicationToCleanup;
        }

        private string? SaveToSccmDatabase(Application application)
        {
            // Put writes the object and Get reloads it so that CI_ID can be read; a missing or
            // non-string value yields null.
            _wrapper.InnerAppManObject = application;
            _factory.PrepareResultObject(_wrapper);
            _wrapper.InnerResultObject.Put();
            _wrapper.InnerResultObject.Get();
            return _wrapper.InnerResultObject.PropertyList["CI_ID"] as string;
        }
    }
}
