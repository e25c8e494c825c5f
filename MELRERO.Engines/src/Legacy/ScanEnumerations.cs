/*
 * Enums for the severity of scan messages and a scan's lifecycle state.
 */
namespace MELRERO.Engines.Legacy
{
    public enum MessageType
    {
        Info,
        Warning,
        Error
    }

    public enum ScanState
    {
        NoScan,
        Scanning,
        ScanComplete
    }
}
