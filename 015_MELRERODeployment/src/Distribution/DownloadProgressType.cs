namespace MELRERO.Deployment.Distribution;

/// <summary>
/// The stage of a download operation that a DownloadProgress record reports.
/// </summary>
public enum DownloadProgressType
{
    OperationStarting,
    InterimOperationComplete,
    OperationComplete,
    FileDownloadStarting,
    FileDownloadProgress,
    FileDownloadComplete
}
