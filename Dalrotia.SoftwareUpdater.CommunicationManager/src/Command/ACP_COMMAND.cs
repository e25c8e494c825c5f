namespace Dalrotia.SoftwareUpdater.CommunicationManager.Command
{
    // ReSharper disable once InconsistentNaming
    public enum ACP_COMMAND
    {
        SendNotification
    }
}
