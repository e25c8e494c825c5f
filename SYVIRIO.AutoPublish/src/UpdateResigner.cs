/*
 * Re-signs already published updates listed in a serialized file and records each outcome.
 * ResignUpdatesAsync checks the license, reads the update IDs, then calls ResignUpdateAsync for
 * each in turn. That method finds the matching WsusUpdate in the list given to the constructor,
 * runs PerformResignPackage and writes a success or error state to the active operation store. The
 * run succeeds only when every listed update is re-signed or returns SkipResign.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers;
using ReturnCode = SYVIRIO.Controllers.ReturnCode;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.AutoPublish
{
    internal sealed class UpdateResigner
    {
        private readonly PackagePublisher _packagePublisher;
        private readonly SettingsData _settingsData;
        private readonly PublisherUtilities _utilities;
        private readonly IReadOnlyList<WsusUpdate> _wsusUpdates;

        internal UpdateResigner(IReadOnlyList<WsusUpdate> wsusUpdates, PackagePublisher packagePublisher, PublisherUtilities publisherUtilities, SettingsData settingsData)
        {
            _wsusUpdates = wsusUpdates;
            _packagePublisher = packagePublisher;
            _utilities = publisherUtilities;
            _settingsData = settingsData;
        }

        /// <summary>
        /// Resign the update that corresponds to the updateId.
        /// </summary>
        /// <param name="updateId">The Update ID publication id used to find the <see cref="WsusUpdate"/>.</param>
        /// <returns>True if the package was resigned, otherwise false.</returns>
        internal async Task<bool> ResignUpdateAsync(Guid updateId)
        {
            bool success = false;
            // Updates are matched by UniqueId against the constructor's list. An ID missing from
            // that list is never passed to the publisher and is reported as an error.
            WsusUpdate wsusUpdate = _wsusUpdates.FirstOrDefault(update => update.UniqueId == updateId);
            if (wsusUpdate != null)
            {
                success = PerformResignPackage(wsusUpdate, updateId);
            }

            if (success)
            {
                await _utilities.UpdateOrAddStatusAsync(wsusUpdate, OperationStatus.Success, null).ConfigureAwait(false);
            }
            else if (wsusUpdate != null)
            {
                string detailMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorResigningUpdate_2, wsusUpdate.Title, updateId.ToString("D", CultureInfo.CurrentCulture));
                await _utilities.UpdateOrAddStatusAsync(wsusUpdate, OperationStatus.Error, detailMessage).ConfigureAwait(false);
            }
            else
            {
                // With no WsusUpdate there is no title and nothing to pass to
                // UpdateOrAddStatusAsync, so the state is updated by ID alone through
                // TryUpdateOperationStateAsync, which logs the database errors it catches instead
                // of throwing.
                string detailMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorResigningUpdate_2, null, updateId.ToString("D", CultureInfo.CurrentCulture));
                await TryUpdateOperationStateAsync(updateId, OperationStatus.Error, detailMessage).ConfigureAwait(false);
            }

            return success;
        }

        /// <summary>
        /// Resign the packages listed in the serialized UpdateRevisionId file.
        /// </summary>
        /// <param name="updateFile">Serialized UpdateRevisionId file.</param>
        /// <returns>ReturnCode result from the operation.</returns>
        internal async Task<ReturnCode> ResignUpdatesAsync(string updateFile)
        {
            if (!PublisherUtilities.CheckLicense())
            {
                return ReturnCode.ResignUpdatesFailed;
            }

            // A null list means the file was missing or was not a whole number of 20-byte
            // ID-plus-revision records. If the file existed, it has been deleted by now outside
            // debug builds.
            IReadOnlyList<UpdateRevisionId> updatesToResign = PublisherUtilities.GetUpdateRevisionIdList(updateFile);
            if (updatesToResign == null)
            {
                return ReturnCode.ResignUpdatesFailed;
            }

            Logging.WriteLog(Properties.Resources.ResigningUpdates);
            int successes = 0;
            // Updates are re-signed one at a time in file order. Only the UpdateId is used; the
            // revision number read with it is ignored here.
            foreach (UpdateRevisionId updateRevision in updatesToResign)
            {
                Guid updateId = updateRevision.UpdateId;
                if (await ResignUpdateAsync(updateId).ConfigureAwait(false))
                {
                    ++successes;
                }
            }

            int updatesAttempted = updatesToResign.Count;
            Logging.WriteLog(Properties.Resources.ResignedXofY_2, successes, updatesAttempted);

            // Any shortfall fails the run: for example, 3 successes out of 4 attempted returns
            // ResignUpdatesFailed, while an empty file gives 0 of 0 and returns Success.
            if (successes != updatesAttempted)
            {
                Logging.WriteLog(Properties.Resources.SeeSoftwareDistributionLog);
                return ReturnCode.ResignUpdatesFailed;
            }

            return ReturnCode.Success;
        }

        private static async Task TryUpdateOperationStateAsync(Guid updateId, OperationStatus status, string details)
        {
            // Only database and version exceptions are caught and logged; any other exception
            // propagates out of ResignUpdateAsync and the batch.
            try
            {
                await ActiveOperationStates.UpdateAsync(updateId, status, details, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception exception) when (exception is DatabaseFrameworkException || exception is System.Data.DataException || exception is VersionException)
            {
                Logging.WriteLog(exception.Message);
            }
        }

        private bool PerformResignPackage(WsusUpdate wsusUpdate, Guid updateId)
        {
            string logId = string.Empty;
            bool success = false;
            try
            {
                // The package folder is checked and recovered on the WSUS server before signing.
                // If this throws, logId is still empty, so the error line logged below carries no
                // update identifier.
                WsusManager.CheckAndRecoverPackageFolder(wsusUpdate, _settingsData.WsusServerName);

                logId = Logging.Id(wsusUpdate);
                switch (_packagePublisher.ResignPackage(updateId))
                {
                    case PackageOperationStatus.Success:
                        Logging.WriteLog(Properties.Resources.ResignSuccess_1, logId);
                        success = true;
                        break;
                    case PackageOperationStatus.NotFound:
                        Logging.WriteLog(Properties.Resources.ResignErrorNotFound_1, logId);
                        break;
                    case PackageOperationStatus.BadStatus:
                        Logging.WriteLog(Properties.Resources.ResignErrorNotLocallyPublished_1, logId);
                        break;
                    case PackageOperationStatus.FileNotFoundOnServer:
                        Logging.WriteLog(Properties.Resources.FileNotFoundOnServer_1, logId);
                        break;
                    // SkipResign counts as success even though nothing was signed, so such updates
                    // don't lower the batch total.
                    case PackageOperationStatus.SkipResign:
                        Logging.WriteLog(Properties.Resources.NotValidForMetadataOnly_1, logId);
                        success = true;
                        break;
                    default:
                        // Unrecognized statuses are logged with an empty detail and leave success
                        // false.
                        Logging.WriteLog(Properties.Resources.ErrorResigningUpdate_2, logId, string.Empty);
                        break;
                }
            }
            catch (Exception exception)
            {
                if (exception.IsCritical())
                {
                    throw;
                }

                // Exceptions whose message contains this code are logged with the
                // file-not-found-on-server text; all others log their own message. Either way the
                // method returns false rather than throwing.
                string errorText = exception.Message.Contains("2147942403")
                    ? string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileNotFoundOnServer_1, logId)
                    : exception.Message;
                Logging.WriteLog(Properties.Resources.ErrorResigningUpdate_2, logId, errorText);
            }

            return success;
        }
    }
}
