/*
 * Values are implicit, running from 0 to 6, so MaxNumCommands equals the number of members before
 * it. Inserting a member shifts every later value.
 */
namespace Dalrotia.SoftwareUpdater.CommunicationManager.Enums
{
    public enum ECommandTypes
    {
        GetConfigurationFile,//0

        GetProductUpdates,//1

        SendLauncherMessage,//2

        NeedAttention,//3

        GetCurrentProductVersions,//4

        NoCommand,//5

        MaxNumCommands//6
    }
}
