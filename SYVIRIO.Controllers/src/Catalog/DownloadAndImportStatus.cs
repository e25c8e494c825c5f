/*
 * Outcomes of downloading and importing a catalog. The six distinct values run from None (0) to
 * Canceled (5), and the remaining members are other names for them.
 */
namespace SYVIRIO.Controllers.Catalog
{
    public enum DownloadAndImportStatus
    {
        None,
        Success,
        DownloadFailed,
        SignatureVerificationFailed,
        ImportFailed,
        Canceled,
        Cancelled = Canceled,
        UserCancelled = Canceled,
        Imported = Success,
        ParsingFailed = ImportFailed,
        UnableToVerifySigner = SignatureVerificationFailed,
    }
}
