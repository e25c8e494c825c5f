namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// The state of one file's download.
    /// </summary>
    public enum SingleDownloadStatus
    {
        Unknown,

        WaitingForPackage,

        DownloadingFile,

        Retry,

        CancelRequested,

        Canceled,

        Committed,

        Error,
    }
}
