using System;

namespace SYVIRIO.Forms
{
    public enum ButtonChoice { None = 0, BundlesOnly = 1, BundlesAndUnlistedUpdates = 2, BundlesAndAllUpdates = 3 }
    /// <summary>
    /// Either is 3, equal to MetadataOnly | FullContentOnly, though this enum is not marked as
    /// flags.
    /// </summary>
    public enum MetadataOption { None = 0, MetadataOnly = 1, FullContentOnly = 2, Either = 3 }
    public enum OriginalState { Unedited = 0, Edited = 1, Custom = 2 }
    public enum PublishedStatus { Cancelled = 0, RevisedMetadata = 1, RevisedContent = 2 }

    [Flags]
    public enum SchedulerPickerOptions
    {
        None = 0,
        /// <summary>
        /// All is 31, the OR of every single-bit option (1|2|4|8|16); a new option needs the next
        /// power of two and a raised All.
        /// </summary>
        RunNow = 1, RunOnce = 2, RunAtNextReboot = 4, RunHourly = 8, RunRecurring = 16, All = 31
    }
    public enum UpdateOrigin
    {
        None = 0,
        CatalogUnpublished = 1,
        CatalogPublishedAsMetadataOnly = 2,
        CatalogPublishedAsContent = 3,
        WsusPublishedAsContent = 4,
        WsusPublishedAsMetadataOnly = 5,
        WsusPublishedAsMetadataOnlyUrl =  6
    }
}
