/*
 * Names the stages of a download operation. Only seven distinct values exist, and every other
 * member is an alias that shares one of them, so a stored value cannot show which alias name was
 * used.
 */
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
    FileDownloadComplete,
    Error,
    Begin = OperationStarting,
    FsdProcessStart = OperationStarting,
    End = OperationComplete,
    FsdProcessComplete = OperationComplete,
    FileBegin = FileDownloadStarting,
    FileStart = FileDownloadStarting,
    FileProgress = FileDownloadProgress,
    FileComplete = FileDownloadComplete,
    FileCompleted = FileDownloadComplete,
    /// <summary>
    /// The delete stages reuse the operation values, so a switch cannot have a delete stage and its
    /// matching operation stage as separate cases.
    /// </summary>
    FileDeleteStarting = OperationStarting,
    FileDeleteCompleted = InterimOperationComplete,
    FileAllCompleted = OperationComplete,
    ChunkDownloadStarting = FileDownloadStarting,
    ChunkDownloadCompleted = FileDownloadComplete
}
