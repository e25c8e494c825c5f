/*
 * Actions the web UI reacts to, as bits of a long so that they can be combined. Bits 0 to 18 name
 * scan, download and install events. A second set of names aliases some of those bits with plainer
 * wording. Bits 28 to 31 are markers that can be added to an event. NeedsCachesReset sits at bit
 * 31, which needs the long base type.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{
    /// <summary>
    /// Actions the web UI reacts to (flags: NeedsCachesReset marks actions after which cached lists are reloaded).
    /// </summary>
    [Flags]
    public enum EuiActionName : long
    {
        None = 0,
        eScanStarted = 1L << 0,
        eScanStartedEx = 1L << 1,
        eScanEnded = 1L << 2,
        eScanForFirstTimeEnded = 1L << 3,
        eChangeStarted = 1L << 4,
        eDownloadInProgress = 1L << 5,
        eDownloadComplete = 1L << 6,
        eProductInstallStateChanged = 1L << 7,
        eInstallInProgress = 1L << 8,
        eInstallCompleted = 1L << 9,
        eProductStartInstall = 1L << 10,
        eProductStarted = 1L << 11,
        eProductStoppedManuel = 1L << 12,
        GeneralHeadlineMessage = 1L << 13,
        UpdateJobStarted = 1L << 14,
        UpdateJobFinished = 1L << 15,
        AddedProgramToJob = 1L << 16,
        StartSingleUpdate = 1L << 17,
        InstallationJobFinished = 1L << 18,
        /// <summary>
        /// These are aliases: each one equals an e-prefixed member, so testing either name checks
        /// the same bit, and ToString may print either name.
        /// </summary>
        ScanFinished = eScanEnded,
        /// <summary>
        /// DownloadStarted shares its bit with eProductStarted, not with a download member.
        /// </summary>
        DownloadStarted = eProductStarted,
        DownloadProgressing = eDownloadInProgress,
        DownloadCompleted = eDownloadComplete,
        InstallWaiting = eProductInstallStateChanged,
        Preparing = eProductStartInstall,
        CancelRequested = eProductStoppedManuel,
        InstallStarted = eInstallInProgress,
        InstallCompleted = eInstallCompleted,
        /// <summary>
        /// The markers start at bit 28, apart from the event bits 0 to 18, so a value such as
        /// eScanEnded | NeedsCachesReset keeps both meanings.
        /// </summary>
        SetDataChanged = 1L << 28,
        ShowXmasAd = 1L << 29,
        Finished = 1L << 30,
        /// <summary>
        /// 1L &lt;&lt; 31 is 2147483648, which fits in a positive long but would become negative in
        /// an int-based enum.
        /// </summary>
        NeedsCachesReset = 1L << 31
    }
}
