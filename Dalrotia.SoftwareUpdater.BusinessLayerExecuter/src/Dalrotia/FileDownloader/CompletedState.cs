/*
 * The three ways a download can end, as FileDownloader reports it.
 */
namespace Dalrotia.FileDownloader
{
    public enum CompletedState
    {
        Succeeded,
        Failed,
        Canceled
    }
}
