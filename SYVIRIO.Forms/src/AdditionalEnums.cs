using System;

namespace SYVIRIO.Forms
{
    public enum ButtonChoice { None = 0, BundlesOnly = 1, BundlesAndUnlistedUpdates = 2, BundlesAndAllUpdates = 3 }
    /// <summary>
    /// Either is 3, equal to MetadataOnly | FullContentOnly, though this enum is not marked as
    /// flags.
    /// </summary>
    public enum MetadataOption { None = 0, MetadataOnly = 1, FullContentOnly = 2, Either = 3,
        // The names that 045's publication scheduler uses.
        OptionalContent = Either, FullContent = FullContentOnly }
    public enum OriginalState { Unedited = 0, Edited = 1, Custom = 2,
        // The names that 045's presenter uses.
        Ringtail = Unedited, RingtailRevised = Edited }
    public enum PublishedStatus { Cancelled = 0, RevisedMetadata = 1, RevisedContent = 2,
        // The names that 045's presenter uses: a revised update keeps its id (Published) or gets a new one (Revised).
        NotStarted = Cancelled, Published = RevisedMetadata, Revised = RevisedContent }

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
        WsusPublishedAsMetadataOnlyUrl =  6,
        // The names that 045's presenter uses for a catalog package (not yet on the update server, there as metadata
        // only, there with content) and for an update on the update server.
        Add = CatalogUnpublished, Custom = CatalogPublishedAsMetadataOnly, Ringtail = CatalogPublishedAsContent,
        Default = WsusPublishedAsContent, DefaultCustom = WsusPublishedAsMetadataOnly,
        // Origins that 045's publication scheduler tells apart and that nothing here sets.
        Manual = 7, FileImport = 8, SccmImport = 9, Catalog = 10, CatalogImport = 11, WsusDownload = 12
    }
}
