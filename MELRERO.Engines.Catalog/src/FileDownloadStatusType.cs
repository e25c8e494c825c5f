namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// How the download of a file or a file set ended.
    /// </summary>
    public enum FileDownloadStatusType
    {
        Success,

        Failed,

        Canceled,

        InsufficientDiskSpace,

        Successful = Success,

        Completed = Success,

        Error = Failed,
    }
}
