/*
 * Identifies the four alerts by the values 1 to 4. The later members are other names for those
 * same values, so they compare equal and pass Enum.IsDefined.
 */
namespace SYVIRIO.Controllers.Alerts
{
    public enum AlertId
    {
        /// <summary>
        /// The trigger methods refuse this value.
        /// </summary>
        None = 0x0, // default
        CatalogUpdateFailure = 0x1,
        UpdatesPublished = 0x2,
        PublicationFailure = 0x3,
        PublicationFailureNoAutoDownload = 0x4,

        // The names that the automation tool uses.
        CatalogDownloadFailed = CatalogUpdateFailure,
        DownloadCatalogFailed = CatalogUpdateFailure,
        PackageCatalogError = CatalogUpdateFailure,
        PublishComplete = UpdatesPublished,
        PublishError = PublicationFailure,
        PublishMissingUpdates = PublicationFailureNoAutoDownload
    }
}
