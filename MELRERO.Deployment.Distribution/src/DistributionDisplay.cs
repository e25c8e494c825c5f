/*
 * Turns deployment event codes and download progress reports into localized display strings by
 * looking up format strings by key in one shared static resource manager and formatting them with
 * the caller's culture. GetEventDisplayMessage casts the integer code to DistributionEventCode and
 * fills in the target's display name, plus the error message on failure. GetProgressDisplayMessage
 * chooses a key by progress type and fills in the file name and byte counts.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Resources;

using MELRERO.Core;

namespace  MELRERO.Deployment.Distribution 
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Object is stateless with no unmanaged objects")]
    public sealed class DistributionDisplay : IEventDisplay, IProgressDisplay
    {
        /// <summary>
        /// Static, so one manager serves every instance and every call; the class has no instance
        /// fields.
        /// </summary>
        private static readonly ResourceManager _rsMgr = new ResourceManager("ST.Deployment.Distribution.Properties.DisplayResources", typeof(DistributionDisplay).Assembly);

        public String GetEventDisplayMessage(Int32 eventCode, DeploymentStatus deploymentStatus, CultureInfo displayCulture)
        {
            Argument.NotNull(deploymentStatus, nameof(deploymentStatus));

            Argument.NotNull(displayCulture, nameof(displayCulture));

            // The integer is cast without a range check, so any value outside the enum's 0 to 4
            // reaches the default branch; for example, 4 selects TargetPushMachineFail.
            switch ((DistributionEventCode)eventCode)
            {

                case DistributionEventCode.TargetPushMachineStarting:

                    // The numeric suffix of each key matches the number of format arguments
                    // passed, so a key ending in _1 receives only the target's display name.
                    return String.Format(displayCulture, _rsMgr.GetString("TargetPushMachineStarting_1", displayCulture), deploymentStatus.Target.DisplayName);

                case DistributionEventCode.TargetPushMachineCopyingFiles:

                    return String.Format(displayCulture, _rsMgr.GetString("TargetPushMachineCopyingFiles_1", displayCulture), deploymentStatus.Target.DisplayName);

                case DistributionEventCode.TargetPushMachineScheduling:

                    return String.Format(displayCulture, _rsMgr.GetString("TargetPushMachineScheduling_1", displayCulture), deploymentStatus.Target.DisplayName);

                case DistributionEventCode.TargetPushMachineSuccess:

                    return String.Format(displayCulture, _rsMgr.GetString("TargetPushMachineSuccess_1", displayCulture), deploymentStatus.Target.DisplayName);

                case DistributionEventCode.TargetPushMachineFail:

                    // Failure passes a second argument, so deploymentStatus.Error must be non-null
                    // for this code or reading Message throws.
                    return String.Format(displayCulture, _rsMgr.GetString("TargetPushMachineFail_2", displayCulture), deploymentStatus.Target.DisplayName, deploymentStatus.Error.Message);

                default :

                    // Unknown event codes throw, whereas unknown progress types below return null.
                    throw new ArgumentOutOfRangeException(nameof(eventCode), eventCode, "Invalid event code");
            }
        }

        public string GetProgressDisplayMessage(DownloadProgress progressReportData, CultureInfo displayCulture )
        {
            Argument.NotNull(progressReportData, nameof(progressReportData));

            Argument.NotNull(displayCulture, nameof(displayCulture));

            switch (progressReportData.ProgressType)
            {
                case DownloadProgressType.Begin:

                    // Begin returns the resource string as stored, without formatting.
                    return _rsMgr.GetString("DownloadProcessStartEvent", displayCulture);

                case DownloadProgressType.FileBegin:

                    return String.Format(displayCulture, _rsMgr.GetString("DownloadFileStartEvent_1", displayCulture), progressReportData.STFileName);

                case DownloadProgressType.FileProgress:

                    return String.Format(displayCulture, _rsMgr.GetString("DownloadFileProgressEvent_2", displayCulture), progressReportData.STFileName, progressReportData.BytesReceived);

                case DownloadProgressType.FileComplete:

                    return String.Format(displayCulture, _rsMgr.GetString("DownloadFileCompleteEvent_2", displayCulture), progressReportData.STFileName, progressReportData.BytesReceived);

                case DownloadProgressType.End:

                    // End reports only the byte count, with no file name.
                    return String.Format(displayCulture, _rsMgr.GetString("DownloadProcessCompleteEvent_1", displayCulture), progressReportData.BytesReceived);

                default:

                    // Callers get null for progress types not listed above and must handle it.
                    return null;
            }
        }
    }
}
