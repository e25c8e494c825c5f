/*
 * Turns publisher download and publication events into log lines and into per-package status
 * records, all under one publication id. Download progress arrives through
 * HandleDownloaderProgressEvents. Every publication step arrives through
 * HandlePublicationEventsAsync, which checks IsError first and then dispatches on the step to a
 * small handler. Both paths share _lastProgressPercentage, which limits progress logging to
 * roughly five-point steps and is reset at step boundaries. Errors also mark the matching entry in
 * the caller's filtered package list as Failed, so the caller can see the failure in that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// One instance serves a single publication run: the id, the metadata flag and the package list
    /// are fixed at construction, while the progress counter changes from event to event.
    /// </summary>
    internal class PublicationEventHandler
    {
        /// <summary>
        /// Smallest gap in whole percentage points between two logged progress values. For
        /// packaging progress a value of 100 bypasses the gap check.
        /// </summary>
        private const int PercentageIncrement = 5;

        /// <summary>
        /// Stores the list reference the caller passed in, so a status set on one of its entries is
        /// visible to the caller.
        /// </summary>
        private readonly List<PackageInfo> _filteredPackages;

        /// <summary>
        /// When true, status records carry a "Metadata" detail, the log adds the metadata-only
        /// text, and packaging is reported as Republishing instead of Extracting.
        /// </summary>
        private readonly bool _metadataOnly;

        private readonly Guid _publicationId;

        /// <summary>
        /// Last percentage that was logged, shared by download and packaging progress. It is reset
        /// to 0 when a package starts downloading, when packaging or publishing begins, and after a
        /// download reaches 100.
        /// </summary>
        private int _lastProgressPercentage;

        public PublicationEventHandler(Guid publicationId, bool metadataOnly, List<PackageInfo> filteredPackages)
        {
            _publicationId = publicationId;
            _metadataOnly = metadataOnly;
            _filteredPackages = filteredPackages;
        }

        /// <summary>
        /// Three exclusive cases. A cached file whose hash did not verify is logged with its title.
        /// An uncached download is logged only when it has moved at least five points since the
        /// last log: with the base at 0, 3 is skipped, 7 is logged and becomes the base, 11 is
        /// skipped and 12 is logged. A value of 100 resets the base for the next file and logs any
        /// error details. A cached, verified file below 100 produces nothing.
        /// </summary>
        public void HandleDownloaderProgressEvents(object sender, DownloadAndVerifyPackageProgressEventArgs e)
        {
            if (e.FoundInCache && !e.VerifiedHash)
            {
                Logging.WriteLog(Resources.BadHash_1, e.Title);
                if (!String.IsNullOrEmpty(e.ErrorDetails)) { Logging.WriteLog(e.ErrorDetails); }
            }
            else if ((!e.FoundInCache) && e.ProgressPercentage != 100 &&
                     (e.ProgressPercentage - _lastProgressPercentage >= PercentageIncrement))
            {
                //monitor download progress EXCEPT when it is 100%... that will be handled below
                _lastProgressPercentage = e.ProgressPercentage;
                Logging.WriteLog(Resources.DowloadingXPercentY_2, e.DownloadUri, e.ProgressPercentage);
            }
            else if (e.ProgressPercentage == 100)
            {
                _lastProgressPercentage = 0;
                if (!String.IsNullOrEmpty(e.ErrorDetails)) { Logging.WriteLog(e.ErrorDetails); }
            }
        }

        /// <summary>
        /// The async void signature fits the event handler, so the publisher regains control at the
        /// first await rather than when the status write finishes. Error events return right after
        /// error handling and never reach the step switch.
        /// </summary>
        public async void HandlePublicationEventsAsync(object sender, PublishSoftwareDistributionPackageEventArgs e)
        {
            if (e.IsError)
            {
                await HandlePublicationErrorEventsAsync(e).ConfigureAwait(false);
                return;
            }

            switch (e.Step)
            {
                case PublicationStep.BeforeDownloading:
                {
                    await HandleBeforeDownloadingStepProgressEventsAsync(e).ConfigureAwait(false);
                    break;
                }
                case PublicationStep.DownloadFoundFile:
                {
                    HandlePatchFileFound(e);
                    break;
                }
                case PublicationStep.AfterDownloading:
                {
                    HandleAfterDownloadingStepProgressEvents(e);
                    break;
                }
                case PublicationStep.BeforePackagingAndPublishing:
                {
                    await HandleBeforePackageAndPublishStepProgressEventsAsync(e).ConfigureAwait(false);
                    break;
                }
                case PublicationStep.PackagingAndPublishingProgress:
                {
                    HandlePackageAndPublishProgressStepProgressEvents(e);
                    break;
                }
                case PublicationStep.BeforePublishing:
                {
                    await HandleBeforePublishStepProgressEventsAsync(e).ConfigureAwait(false);
                    break;
                }
                case PublicationStep.AfterPublishing:
                {
                    await HandleAfterPublishStepProgressEventsAsync(e).ConfigureAwait(false);
                    break;
                }
                case PublicationStep.BeforeDelete:
                {
                    await HandleBeforeDeleteStepProgressEventAsync(e).ConfigureAwait(false);
                    break;
                }
                case PublicationStep.Revising:
                {
                    await HandleRevisingStepProgressEventAsync(e).ConfigureAwait(false);
                    break;
                }
                case PublicationStep.ReviseComplete:
                {
                    await HandleAfterReviseStepProgressEventAsync(e).ConfigureAwait(false);
                    break;
                }
                // These steps are accepted without any log or status, so they don't fall through
                // to the unexpected-step log below.
                case PublicationStep.BeforeDeleting:
                case PublicationStep.BeforeExpire:
                {
                    break;
                }
                default:
                {
                    Logging.WriteLog(Resources.UnexpectedPublicationStep_1, e.Step);
                    break;
                }
            }
        }

        /// <summary>
        /// Appends a readable label when the message ends with one of two specific numeric codes;
        /// any other message is returned unchanged. The match is an ordinal suffix test, so the
        /// code must be the very last characters of the message.
        /// </summary>
        private static string ExpandErrorCode(string message)
        {
            if (message.EndsWith("2147954556", StringComparison.Ordinal))
            {
                return String.Format(CultureInfo.CurrentCulture, "{0} (ERROR_HTTP_REDIRECT_FAILED)", message);
            }

            if (message.EndsWith("2147954407", StringComparison.Ordinal))
            {
                return String.Format(CultureInfo.CurrentCulture, "{0} (ERROR_INTERNET_NAME_NOT_RESOLVED)", message);
            }

            return message;
        }

        private static void HandleAfterDownloadingStepProgressEvents(PublishSoftwareDistributionPackageEventArgs e)
        {
            Logging.WriteLog(Resources.PackageXDownloadComplete_1, Logging.Id(e));
        }

        private static void HandlePatchFileFound(PublishSoftwareDistributionPackageEventArgs e)
        {
            Logging.WriteLog(Resources.PackageXDownloadFound_1, Logging.Id(e));
        }

        /// <summary>
        /// Records the package as Publishing, with "Metadata" as the detail for metadata-only runs
        /// and no detail otherwise. The task is returned so the dispatcher can await the status
        /// write.
        /// </summary>
        private Task HandleAfterPublishStepProgressEventsAsync(PublishSoftwareDistributionPackageEventArgs e)
        {
            Logging.WriteLog(Resources.PackageXPublishingComplete_1, Logging.Id(e));
            return
                ActiveOperationStates.UpdateOrAddAsync(
                    _publicationId,
                    e.PackageId,
                    e.Title,
                    OperationStatus.Publishing,
                    _metadataOnly ? "Metadata" : null);
        }

        private Task HandleAfterReviseStepProgressEventAsync(PublishSoftwareDistributionPackageEventArgs e)
        {
            Logging.WriteLog(Resources.PackageXPublishingComplete_1, Logging.Id(e));
            return
                ActiveOperationStates.UpdateOrAddAsync(
                    _publicationId,
                    e.PackageId,
                    e.Title,
                    OperationStatus.Revised,
                    _metadataOnly ? "Metadata" : null);
        }

        /// <summary>
        /// Only the status changes here; no log line is written before a delete.
        /// </summary>
        private Task HandleBeforeDeleteStepProgressEventAsync(PublishSoftwareDistributionPackageEventArgs e)
        {
            return
                ActiveOperationStates.UpdateOrAddAsync(
                    _publicationId,
                    e.PackageId,
                    e.Title,
                    OperationStatus.Deleting);
        }

        /// <summary>
        /// A previously published package is flagged to be skipped and gets no status record.
        /// Otherwise the progress base is reset and a Downloading record is created with AddAsync,
        /// whereas the later steps use UpdateOrAddAsync.
        /// </summary>
        private async Task HandleBeforeDownloadingStepProgressEventsAsync(PublishSoftwareDistributionPackageEventArgs e)
        {
            if (e.PreviouslyPublished)
            {
                Logging.WriteLog(Resources.PackageXPreviouslyPublished_1, Logging.Id(e));
                // This is set before any await, so the flag is already on the event args when the
                // publisher regains control from the async void handler.
                e.SkipPublication = true;
            }
            else
            {
                _lastProgressPercentage = 0;
                Logging.WriteLog(Resources.PackageXDownloadStarting_1, Logging.Id(e));

                // kick off the progress meter
                await
                    ActiveOperationStates.AddAsync(
                        _publicationId,
                        e.PackageId,
                        e.Title,
                        OperationStatus.Downloading).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Metadata-only runs go straight to Republishing; full runs report Extracting.
        /// </summary>
        private Task HandleBeforePackageAndPublishStepProgressEventsAsync(
            PublishSoftwareDistributionPackageEventArgs e)
        {
            _lastProgressPercentage = 0;
            Logging.WriteLog(
                Resources.PublishingPackage_2,
                Logging.Id(e),
                _metadataOnly ? Resources.MetadataOnly : String.Empty);

            return
                ActiveOperationStates.UpdateOrAddAsync(
                    _publicationId,
                    e.PackageId,
                    e.Title,
                    _metadataOnly ? OperationStatus.Republishing : OperationStatus.Extracting);
        }

        /// <summary>
        /// Logs the same text as the packaging step, but always records Republishing, whatever the
        /// metadata flag.
        /// </summary>
        private Task HandleBeforePublishStepProgressEventsAsync(PublishSoftwareDistributionPackageEventArgs e)
        {
            _lastProgressPercentage = 0;
            Logging.WriteLog(
                Resources.PublishingPackage_2,
                Logging.Id(e),
                _metadataOnly ? Resources.MetadataOnly : String.Empty);

            return
                ActiveOperationStates.UpdateOrAddAsync(
                    _publicationId,
                    e.PackageId,
                    e.Title,
                    OperationStatus.Republishing);
        }

        /// <summary>
        /// Converts CurrentProgress / UpperProgressBound into a truncated whole percentage: 37 of
        /// 200 gives 18.5, which is logged as 18. A bound of 0 or less logs nothing and avoids
        /// dividing by zero. Below 100, a value less than five points above the last logged one is
        /// dropped; 100 is always logged.
        /// </summary>
        private void HandlePackageAndPublishProgressStepProgressEvents(PublishSoftwareDistributionPackageEventArgs e)
        {
            // After a logged 100 the base restarts at 0, so the next packaging pass starts logging
            // again instead of being compared against 100.
            if (_lastProgressPercentage == 100)
            {
                _lastProgressPercentage = 0;
            }

            int progressPercent;
            if (e.PublishingEventArgs.UpperProgressBound > 0)
            {
                progressPercent =
                    Convert.ToInt32(
                        Math.Truncate(
                            e.PublishingEventArgs.CurrentProgress / (decimal)e.PublishingEventArgs.UpperProgressBound *
                            100));
                if (progressPercent != 100 && progressPercent - _lastProgressPercentage < PercentageIncrement)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            _lastProgressPercentage = progressPercent;

            Logging.WriteLog(
                Resources.PublicationProgress_3,
                e.PublishingEventArgs.ProgressInfo,
                e.PublishingEventArgs.ProgressStep,
                _lastProgressPercentage);
        }

        /// <summary>
        /// Expands the error code, logs it and marks the first package in the filtered list with
        /// the same PackageId as Failed; if no package matches, the list is left alone. The
        /// expanded message is stored as the failure detail in the operation state.
        /// </summary>
        private Task HandlePublicationErrorEventsAsync(PublishSoftwareDistributionPackageEventArgs e)
        {
            string message = ExpandErrorCode(e.Message);
            Logging.WriteLog(Resources.PublishingError_2, Logging.Id(e), message);

            PackageInfo info = _filteredPackages.FirstOrDefault(pkg => pkg.PackageId == e.PackageId);

            if (info != null)
            {
                info.OperationStatus = OperationStatus.Failed;
            }

            return
                ActiveOperationStates.UpdateOrAddAsync(
                    _publicationId,
                    e.PackageId,
                    e.Title,
                    OperationStatus.Failed,
                    message);
        }

        private Task HandleRevisingStepProgressEventAsync(PublishSoftwareDistributionPackageEventArgs e)
        {
            return
                ActiveOperationStates.UpdateOrAddAsync(
                    _publicationId,
                    e.PackageId,
                    e.Title,
                    OperationStatus.Revising);
        }
    }
}
